/*
 * Gives the credits page its entry and exit behaviour. Initialisation plays an entry animation and
 * builds a function bar with a single back button. That button plays an exit animation, then
 * removes the page after the page system's default delay.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
    public class CreditsPage : UIPage
    {
        [SerializeField]
        private FunctionBar m_FunctionBarTemplate = null;
        [SerializeField]
        private Animator m_PageInAnimator = null;

        private FunctionBar m_FunctionBarController;

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            // The animator is optional: with none assigned, the page still opens and closes, just
            // without animation.
            if (m_PageInAnimator != null)
            {
                m_PageInAnimator.Play("StaDiffReadyInfoAniTop");
            }

            SetFunctionBar();
        }

        void OnBackButtonClick()
        {
            if (m_PageInAnimator != null)
            {
                m_PageInAnimator.Play("StaDiffReadyInfoAniDown");
            }

            // Popping is deferred by UIPageSystem.DefaultPopPageDelayTime, so the exit animation
            // has that long to play before the page is removed.
            StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
        }

        IEnumerator PopLastPage(float waitSecond)
        {
            yield return new WaitForSeconds(waitSecond);

            // Calls the parameterless PopLastPage overload; the float overload above only wraps it
            // in a delay.
            PopLastPage();
        }

        void SetFunctionBar()
        {
            m_FunctionBarController = Instantiate(m_FunctionBarTemplate);
            if (m_FunctionBarController != null)
            {
                // Passing false keeps the bar's local layout from the template instead of
                // preserving its world position under the page.
                m_FunctionBarController.transform.SetParent(this.transform, false);
                m_FunctionBarController.transform.localScale = Vector3.one;
                m_FunctionBarController.SetOneButtonLayout();

                m_FunctionBarController.SetButtonByIndex(
                0,                                      // function bar index
                "id_functionbar_back",                  // localization key
                SpriteManager.FunctionBarBackSprite,            // sprite 
                SpriteManager.FunctionBarBackGraySprite,        // gray sprite
                OnBackButtonClick);                     // button call back
            }
        }
    }
}
