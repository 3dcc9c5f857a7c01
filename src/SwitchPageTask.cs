/*
 * Switches a UIPageSystem to a new page. Every UIPage directly under the system's transform is
 * ended in turn. Unless one refuses while StuckPage is set, the task plays the out animation,
 * calls PopAllPageObject, loads and pushes the prefab named by PageName, and plays the in
 * animation. It differs from a replace only in removing all page objects rather than one, and sets
 * IsDone on every path out.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class SwitchPageTask : UIPageTask
    {
        public SwitchPageTask(string pageName, string pageID , UIPageSystem targetSystem)
            : base(pageName, pageID , targetSystem)
        {

        }

        public override IEnumerator Update()
        {
            if (TargetPageSystem != null)
            {
                // AND of all end results, true when there are no UIPage children; any false result
                // blocks the switch when StuckPage is set.
                bool EndProcess = true;
                for (int i = 0; i < TargetPageSystem.transform.childCount; ++i)
                {
                    Transform child = TargetPageSystem.transform.GetChild(i);
                    UIPage page = child.GetComponent<UIPage>();
                    if (page != null)
                    {
                        // Each child is ended and awaited before the next, so pages end one at a
                        // time in sibling order.
                        page.PageEnd();

                        while (page.EndProcessDone == false)
                        {
                            yield return null;
                        }
                        EndProcess &= page.EndProcessResult;
                    }
                }

                if (TargetPageSystem.StuckPage && EndProcess == false)
                {
                    // On refusal nothing is removed or loaded; ClearNotProcessingTasks is called
                    // instead of switching.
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
                        TargetPageSystem.RootAnimator.Play(PageOutAnimationHash , 0 , 0);
                        yield return null;
                        var state = TargetPageSystem.RootAnimator.GetCurrentAnimatorStateInfo(0);
                        while (state.normalizedTime < 1) {
                            yield return null;
                            state = TargetPageSystem.RootAnimator.GetCurrentAnimatorStateInfo(0);
                        }
                        TargetPageSystem.RootAnimator.enabled = false;
                    }

                    // Removal precedes loading, so any frames spent on an async load pass after
                    // PopAllPageObject and before the new page is pushed.
                    TargetPageSystem.PopAllPageObject();

                    // With an empty PageName the switch only removes the pages and still runs the
                    // in animation.
                    if (!string.IsNullOrEmpty(PageName))
                    {
                        string path = string.Format("{0}{1}",
                            "Prefabs/UI/UIPages/",
                            PageName);

                        UnityEngine.Object source = null;

                        // Async loading needs LoadPageAsync, a Pro license and ImmediatePushing
                        // off; ImmediatePushing also skips both animations, so that path has no
                        // load or animation yields.
                        if (TargetPageSystem.LoadPageAsync && Application.HasProLicense() && !TargetPageSystem.ImmediatePushing)
                        {
                            ResourceRequest request = Resources.LoadAsync(path);
                            while (request != null && !request.isDone)
                            {
                                yield return null;
                            }
                            source = request.asset;
                        }
                        else
                        {
                            source = Resources.Load(path);
                        }

                        // A missing prefab is only logged; the earlier removal is not undone.
                        if (source != null)
                        {
                            GameObject page = UnityEngine.Object.Instantiate(source) as GameObject;

                            TargetPageSystem.PushPageObject(this, page);
                        }
                        else
                        {
                            Debug.LogWarning(string.Format("Object ({0}) is not found", PageName));
                        }
                    }

                    //effect
                    if (PageInAnimationHash != 0
                        && TargetPageSystem.PlayPageAnimation
                        && !TargetPageSystem.ImmediatePushing
                        && TargetPageSystem.RootAnimator != null)
                    {
                        // Runs whether or not a page was pushed; one yield lets Play apply, then
                        // the loop waits for normalizedTime 1 before disabling the Animator.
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

            IsDone = true;
        }
    }
}
