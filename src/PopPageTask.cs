/*
 * Ends the top page of a UIPageSystem and, unless that page refuses while the system has StuckPage
 * set, removes it, optionally wrapped in out and in animations on the system's root Animator.
 * Update is a coroutine that yields for each frame spent on the page's end process or an
 * animation. It sets IsDone on every path out, including when there is no system or no last page.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class PopPageTask : UIPageTask
    {
        public PopPageTask(string pageName, string pageID, UIPageSystem targetSystem)
            : base(pageName, pageID, targetSystem)
        {

        }

        public override IEnumerator Update()
        {
            if (TargetPageSystem != null && TargetPageSystem.LastPage != null)
            {
                UIPage page = TargetPageSystem.LastPage.GetComponent<UIPage>();
                if (page != null)
                {
                    page.PageEnd();

                    // The base UIPage.PageEnd sets EndProcessDone at once, so this loop exits
                    // without yielding; an override can keep it false to hold the pop for as many
                    // frames as it needs.
                    while (page.EndProcessDone == false)
                    {
                        yield return null;
                    }

                    // A false EndProcessResult only cancels when StuckPage is set: the page then
                    // stays and tasks not yet processing are cleared. With StuckPage off the
                    // result is ignored and the pop goes ahead.
                    if (TargetPageSystem.StuckPage && page.EndProcessResult == false)
                    {
                        TargetPageSystem.ClearNotProcessingTasks();
                    }
                    else
                    {
                        //effect
                        if (PageOutAnimationHash != 0
                            && TargetPageSystem.PlayPageAnimation
                            && !TargetPageSystem.ImmediatePushing
                            && TargetPageSystem.RootAnimator != null)
                        {
                            TargetPageSystem.RootAnimator.enabled = true;
                            // Plays the out state on layer 0 from normalized time 0. The single
                            // yield lets the Animator enter that state before its info is read.
                            // The loop then waits for normalizedTime to reach 1, and the Animator
                            // is disabled again.
                            TargetPageSystem.RootAnimator.Play(PageOutAnimationHash , 0 , 0);
                            yield return null;
                            var state = TargetPageSystem.RootAnimator.GetCurrentAnimatorStateInfo(0);
                            while (state.normalizedTime < 1) {
                                yield return null;
                                state = TargetPageSystem.RootAnimator.GetCurrentAnimatorStateInfo(0);
                            }
                            TargetPageSystem.RootAnimator.enabled = false;
                        }

                        //pop
                        TargetPageSystem.PopPageObject();

                        if (PageInAnimationHash != 0
                            && TargetPageSystem.PlayPageAnimation
                            && !TargetPageSystem.ImmediatePushing
                            && TargetPageSystem.RootAnimator != null)
                        {
                            TargetPageSystem.RootAnimator.enabled = true;
                            TargetPageSystem.RootAnimator.Play(PageInAnimationHash, 0, 0);
                            yield return null;
                            var state = TargetPageSystem.RootAnimator.GetCurrentAnimatorStateInfo(0);
                            while (state.normalizedTime < 1) {
                                yield return null;
                                state = TargetPageSystem.RootAnimator.GetCurrentAnimatorStateInfo(0);
                            }
                            TargetPageSystem.RootAnimator.enabled = false;
                        }
                    }
                } 
            }

            IsDone = true;
        }
    }
}
