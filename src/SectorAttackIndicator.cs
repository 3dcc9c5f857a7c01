/*
 * Exposes the most recently awakened instance through a static field and switches indicator
 * objects in its serialized list on or off by index. A missing list or an out-of-range index is
 * ignored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/SectorAttackIndicator")]
    public class SectorAttackIndicator : MonoBehaviour
    {
        public static SectorAttackIndicator Instance = null;

        [SerializeField]
        private List<GameObject> m_IndicatorList = null;

        void Awake()
        {
            Instance = this;
        }

        public void EnableIndicator(int index, bool enable = true)
        {
            if (null != m_IndicatorList &&
                0 <= index &&
                index < m_IndicatorList.Count)
            {
                m_IndicatorList[index].SetActive(enable);
            }
        }
    }
}
