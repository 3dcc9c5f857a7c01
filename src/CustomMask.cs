using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// A dimming overlay with up to two round holes, drawn by the Image's material. Centres and
    /// radii are fractions (0 to 1) of the overlay's rect. A Target mask puts hole 1 over Target01,
    /// sized to it when AutoCalculateRadius is set; a Free mask keeps the values it is given.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class CustomMask : MonoBehaviour
    {
        public enum MaskType
        {
            Target,
            Free,
        }

        public MaskType Type = MaskType.Target;
        public GameObject Target01;
        public Vector2 Center01 = new Vector2(0.5f, 0.5f);
        public Vector2 Radius01;
        [SerializeField] private Vector2 m_Center02 = new Vector2(0.5f, 0.5f);
        public Vector2 Radius02;
        public float BaseAlpha = 0.5f;
        public bool AutoCalculateRadius = true;
        /// <summary>
        /// Renders again every frame, so the hole follows a moving target.
        /// </summary>
        public bool AlwaysUpdate;

        void LateUpdate()
        {
            if (AlwaysUpdate)
            {
                Render();
            }
        }

        public void Render()
        {
            RectTransform self = transform as RectTransform;
            if (Type == MaskType.Target && Target01 != null && self != null && self.rect.width > 0 && self.rect.height > 0)
            {
                Vector3 local = transform.InverseTransformPoint(Target01.transform.position);
                Center01 = new Vector2(local.x / self.rect.width + self.pivot.x, local.y / self.rect.height + self.pivot.y);
                RectTransform target = Target01.transform as RectTransform;
                if (AutoCalculateRadius && target != null)
                {
                    Radius01 = new Vector2(target.rect.width / self.rect.width, target.rect.height / self.rect.height) * 0.5f;
                }
            }
            Image image = GetComponent<Image>();
            if (image != null && image.material != null)
            {
                image.material.SetVector("_Center01", Center01);
                image.material.SetVector("_Radius01", Radius01);
                image.material.SetVector("_Center02", m_Center02);
                image.material.SetVector("_Radius02", Radius02);
                image.material.SetFloat("_BaseAlpha", BaseAlpha);
            }
        }
    }
}
