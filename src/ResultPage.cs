/*
 * Result screen page whose continue button can show up to two extra views before the page closes.
 * The first press shows one-time rewards if the bag holds any. The next press shows the difficulty
 * key view if the result view allows it, and a flag keeps each of these steps to a single showing.
 * A later press either starts a gameplay tutorial or restores the main page and player info and
 * pops the cover pages after a delay. The restored objects are found by name in InitPageContent,
 * which must run before continue is pressed.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class ResultPage : UIPage
    {
        [SerializeField]
        private FunctionBar FunctionBarTemplate = null;
        private FunctionBar FunctionBarController = null;
        [SerializeField]
        private ResultView m_ResultView = null;
        [SerializeField]
        private Animator m_PageAnimtor = null;
        private GameObject m_MainSlidePage = null;
        private GameObject m_PlayerInfoObject = null;

        /// <summary>
        /// Each flag is cleared when its view is shown, so each extra view appears at most once per
        /// page instance.
        /// </summary>
        private bool m_CanEnterNewDiff = true;
        private bool m_CanShowOneTimeRewards = true;
        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            m_MainSlidePage = GameObject.Find("MainSlidePage");
            m_PlayerInfoObject = GameObject.Find("PlayerInfoNew");
            SetFunctionBar();
        }

        private void SetFunctionBar()
        {
            // A new function bar is created on each InitPageContent call and drawn on the Top
            // sorting layer. Button slot 1 becomes the continue button.
            FunctionBarController = Instantiate(FunctionBarTemplate);
            FunctionBarController.GetComponent<Canvas>().sortingLayerName = "Top";
            FunctionBarController.GetComponent<WorldRaycaster>().SortOrder = 0;
            FunctionBarController.transform.SetParent(transform, false);
            FunctionBarController.transform.localScale = Vector3.one;

            FunctionBarController.SetCenterButtonLayout();
            FunctionBarController.SetButtonByIndex(1, "id_functionbar_continue", SpriteManager.FunctionBarContinueSprite, SpriteManager.FunctionBarContinueGraySprite, OnContinueButtonClick);
        }

        public void OnContinueButtonClick()
        {
            // One-time rewards are checked before the key view. Each return ends the press, so a
            // single press takes one step.
            if (m_CanShowOneTimeRewards)
            {
                if (m_ResultView != null && BagSystem.Instance.OneTimeDropRewardList.Count > 0)
                {
                    m_CanShowOneTimeRewards = false;
                    m_ResultView.ChangeToOneTimeReward();
                    return;
                }
            }

            if (m_CanEnterNewDiff)
            {
                if (m_ResultView != null && m_ResultView.CanShowKey())
                {
                    m_CanEnterNewDiff = false;
                    m_ResultView.ChangeToDiff();
                    return;
                }
            }

            // The music starts before the branch, so both the tutorial path and the normal exit
            // play it.
            AudioManager.Instance.PlayMusic("BGM/BGM_2C_001", 1f, false, -1f, true);
            if (TutorialLauncher.HasTutorial && TutorialLauncher.IsGamePlayTutorialType)
            {
                TutorialLauncher.StartTutorial();
            }
            else
            {
                if (m_MainSlidePage != null)
                {
                    m_MainSlidePage.SetActive(true);
                }

                if (m_PlayerInfoObject != null)
                {
                    m_PlayerInfoObject.SetActive(true);
                }

                if (m_PageAnimtor != null)
                {
                    m_PageAnimtor.Play("StaDiffReadyInfoAniDown");
                }

                // The pages are popped after a delay, which gives the down animation time to play.
                StartCoroutine(PopAllPage(UIPageSystem.DefaultPopPageDelayTime));
            }
        }

        private IEnumerator PopAllPage(float waitSecond)
        {
            // The UI event system is disabled before the wait, so clicks are not processed while
            // the pages close.
            UIPageManager.Instance.UIEventSystem.enabled = false;
            yield return new WaitForSeconds(waitSecond);

            UIPageSystem t_CoverPageSystem = UIPageManager.Instance.GetPageSystem("Cover");
            if (null != t_CoverPageSystem)
            {
                // The chapter unlock animation plays only when no tutorial is pending.
                if (!TutorialLauncher.HasTutorial)
                {
                    FindObjectOfType<UnlockChapterEffectComponent>().ShowUnlockAnimation();
                }
                t_CoverPageSystem.PopAllPageObject();
            }
            
            // Tutorials that are not of the gameplay type start here, after the cover pages are
            // popped. Gameplay tutorials were already started by the continue press.
            if (TutorialLauncher.HasTutorial && !TutorialLauncher.IsGamePlayTutorialType)
            {
                TutorialLauncher.StartTutorial();
            }
        }
    }
}
