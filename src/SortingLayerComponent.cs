/*
 * Puts every active Renderer on this object and its children on the named sorting layer, once at
 * Start and again whenever LayerName is set; an empty or null name changes nothing.
 */
using UnityEngine;

namespace GalriVo.Inverse {
    [AddComponentMenu("Inverse/Effect/SortingLayerComponent")]
    public class SortingLayerComponent:MonoBehaviour
    {
        [UnityEngine.SerializeField]
        private string m_LayerName = string.Empty;
        public string LayerName
        {
            get {return m_LayerName;}
            set {
                m_LayerName = value;
                SetLayer();
            }
        }

        #region MONOBEHAVIOUR METHODS

        void Start () 
        {
            SetLayer();
        }
        #endregion // MONOBEHAVIOUR METHODS
        protected void SetLayer()
        {
            if (!string.IsNullOrEmpty(LayerName))
            {
                // Renderers that are inactive at the time of the call are skipped and keep their
                // layer.
                foreach (Renderer obj in gameObject.GetComponentsInChildren<Renderer>())
                {
                    obj.sortingLayerName = LayerName; 
                }
            }
        }
    }
}
