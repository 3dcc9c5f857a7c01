/*
 * Loads a page prefab from Resources by name, plays the page system's out animation over the
 * current page, instantiates the prefab and hands it with this task to
 * UIPageSystem.PushPageObject, then plays the in animation. Update runs as a coroutine and sets
 * IsDone on every path out. An empty PageName or a missing system skips everything, and a prefab
 * that cannot be found only logs a warning.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class PushPageTask : UIPageTask
    {
        public PushPageTask(string pageName, string pageID, UIPageSystem targetSystem)
            : base(pageName, pageID, targetSystem)
        {

        }

        public override IEnumerator Update()
        {
            if(!string.IsNullOrEmpty(PageName) && TargetPageSystem != null)
            {
                // The path is relative to a Resources folder: PageName "Shop" gives
                // "Prefabs/UI/UIPages/Shop".
                string path = string.Format("{0}{1}", 
                    "Prefabs/UI/UIPages/", 
                    PageName);

                UnityEngine.Object source = null;

                // Asynchronous loading needs LoadPageAsync, a Pro license as reported by
                // Application.HasProLicense, and ImmediatePushing off; otherwise Resources.Load
                // completes the load within this frame without yielding.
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
                
                // The out animation plays only once the prefab is known to exist, so a failed load
                // leaves the current page untouched.
                if (source != null)
                {    
                    //Hide last page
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

                    //Create new page
                    GameObject page = UnityEngine.Object.Instantiate(source) as GameObject;

                    // Instantiate's result is null here when the loaded asset is not a GameObject;
                    // then nothing is pushed and no in animation plays.
                    if(page != null)
                    {
                        TargetPageSystem.PushPageObject(this, page);

                        // Same wait as the out animation: one yield so the Play call takes effect,
                        // then frames until normalizedTime reaches 1, then the Animator is
                        // disabled.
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
                else
                {
                    Debug.LogWarning(string.Format("Object ({0}) is not found", PageName));
                }
            }

            IsDone = true;
        }
    }
}
