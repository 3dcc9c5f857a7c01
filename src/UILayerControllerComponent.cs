/*
 * At Awake, finds a scene object by name and, at Start, moves the assigned UI container under it
 * so the container sits in that layer. Once moved, the container is no longer destroyed with this
 * object's hierarchy, so it is destroyed explicitly when this component is destroyed.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/UILayerControllerComponent")]
    public class UILayerControllerComponent : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_UIContainer;

        [SerializeField]
        private string m_LayerName;

        private GameObject m_LayerNode;

        void Awake()
        {
            m_LayerNode = GameObject.Find(m_LayerName);
            if (null == m_LayerNode)
            {
                Debug.LogError("Layer not found: " + m_LayerName + ", GameObject name: " + this.gameObject.name);
            }
        }

        void Start()
        {
            if (null != m_UIContainer && null != m_LayerNode)
            {
                m_UIContainer.transform.SetParent(m_LayerNode.transform);
            }
        }

        void OnDestroy()
        {
            if (null != m_UIContainer)
            {
                Destroy(m_UIContainer);
            }
        }
    }
}
