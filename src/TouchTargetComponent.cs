/*
 * Turns a mouse release on this object into choosing its parent's character as the monster team's
 * target.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/TouchTargetComponent")]
    public class TouchTargetComponent : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// Unity calls this when a mouse press and release both hit this object's collider; with no
        /// parent, or no CharacterComponent on it, null is passed to SetTarget.
        /// </summary>
        public void OnMouseUp()
        {
            CharacterComponent c = null;
            if (gameObject.transform.parent != null)
            {
                c = gameObject.transform.parent.GetComponent<CharacterComponent>();
            }

            MonsterTeamComponent.Current.SetTarget(c);
        }
    }
}
