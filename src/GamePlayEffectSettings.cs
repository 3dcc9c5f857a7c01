/*
 * Holds colours, editable in the inspector, for floating combat text: one outline colour plus a
 * top and bottom gradient pair for each of damage, heal, shield and critical-damage text. Other
 * code reads them through the static Instance, which the first instance to run Awake claims.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class GamePlayEffectSettings : MonoBehaviour
    {
        /// <summary>
        /// Stays null until a GamePlayEffectSettings has run Awake, so readers must not touch it
        /// earlier.
        /// </summary>
        public static GamePlayEffectSettings Instance;

        public Color DamageTextOutlineColor = new Color(0.796f, 0.2f, 0.2f);
        public Color HealTextOutlineColor = new Color(0.22f, 0.796f, 0.2f);
        public Color ShieldTextOutlineColor = new Color(0.796f, 0.408f, 0.2f);
        public Color CriticalDamageTextOutlineColor = new Color(0.161f, 0.161f, 0.161f);

        public Color DamageTextGradientColorTop = new Color(1f, 0.867f, 0.698f);
        public Color DamageTextGradientColorBottom = new Color(1f, 0.659f, 0.227f);

        public Color HealTextGradientColorTop = new Color(1f, 0.867f, 0.698f);
        public Color HealTextGradientColorBottom = new Color(1f, 0.659f, 0.227f);

        public Color ShieldTextGradientColorTop = new Color(1f, 0.867f, 0.698f);
        public Color ShieldTextGradientColorBottom = new Color(1f, 0.659f, 0.227f);

        public Color CriticalDamageTextGradientColorTop = new Color(1f, 0.941f, 0.741f);
        public Color CriticalDamageTextGradientColorBottom = new Color(0.957f, 0.875f, 0.204f);

        void Awake ()
        {
            // A later instance does not replace the first one. It keeps its own field values, but
            // Instance never points to it.
            if (null == Instance)
            {
                Instance = this;
            }
        }
    }
}
