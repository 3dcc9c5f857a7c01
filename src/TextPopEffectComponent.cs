/*
 * A one-shot text popup: SetText shows a string and restarts its out animation, and the object
 * destroys itself when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class TextPopEffectComponent : MonoBehaviour
    {
        [SerializeField]
        private Text OutText;

        [SerializeField]
        private Animator TextOutAnim;

        void OnDisable()
        {
            //delete object
            Destroy(this.gameObject);
        }

        public void SetText(string text)
        {
            if (OutText != null)
            {
                OutText.text = text;
            }

            if (TextOutAnim != null)
            {
                // Layer -1 plays the first state with this name on any layer, from normalized time
                // 0, so a repeated call restarts the animation.
                TextOutAnim.Play("UI_Text_OutAni", -1, 0);
            }
        }

        //do via animation
        public void FinisTextOut()
        {
            //delete object
            Destroy(this.gameObject);
        }
    }
}
