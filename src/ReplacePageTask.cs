/*
 * Replaces the top page of a UIPageSystem. Every UIPage directly under the system's transform is
 * asked to end, one after another. Unless one refuses while StuckPage is set, the task plays the
 * out animation, pops one page object, loads and pushes the named prefab, and plays the in
 * animation. Update is a coroutine that yields while pages end, assets load and animations run,
 * and sets IsDone on every path out.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class ReplacePageTask : UIPageTask
    {
        public ReplacePageTask(string pageName, string pageID, UIPageSystem targetSystem)
            : base(pageName, pageID, targetSystem)
        {

        }

        public override IEnumerator Update()
        {
            if (TargetPageSystem != null)
            {
                // Starts true and is ANDed with each page's result, so a single refusal wins:
                // results true, false, true give false. With no UIPage children it stays true.
                bool EndProcess = true;
                // Only direct children are checked, in sibling order, and each must finish its end
                // process before the next is asked, so one slow page delays all later ones.
                for (int i = 0; i < TargetPageSystem.transform.childCount; ++i)
                {
                    Transform child = TargetPageSystem.transform.GetChild(i);
                    UIPage page = child.GetComponent<UIPage>();
                    if (page != null)
                    {
                        page.PageEnd();
                        while (page.EndProcessDone == false)
                        {
                            yield return null;
                        }
                        EndProcess &= page.EndProcessResult;
                    }
                }
                // When StuckPage is set and any page refused, nothing is popped or loaded;
                // ClearNotProcessingTasks is called instead.
                if (TargetPageSystem.StuckPage && EndProcess == false)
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
                        TargetPageSystem.RootAnimator.Play(PageOutAnimationHash , 0 , 0);
                        yield return null;
                        var state = TargetPageSystem.RootAnimator.GetCurrentAnimatorStateInfo(0);
                        while (state.normalizedTime < 1) {
                            yield return null;
                            state = TargetPageSystem.RootAnimator.GetCurrentAnimatorStateInfo(0);
                        }
                        TargetPageSystem.RootAnimator.enabled = false;
                    }

                    // The pop runs before the load starts, so with async loading the frames spent
                    // waiting come after it.
                    TargetPageSystem.PopPageObject();

                    // An empty PageName turns this into a plain pop followed by the in animation.
                    if (!string.IsNullOrEmpty(PageName))
                    {
                        string path = string.Format("{0}{1}",
                            "Prefabs/UI/UIPages/",
                            PageName);

                        UnityEngine.Object source = null;

                        // Same load rule as a push: async only with LoadPageAsync, a Pro license
                        // and ImmediatePushing off.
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

                        // A missing prefab only logs; the pop has already happened and the in
                        // animation below still plays.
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
                        // Plays even when no page was pushed; the yield before reading state lets
                        // the Play call take effect.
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
