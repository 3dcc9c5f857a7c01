/*
 * PlayMaker action that claims UIPageManager's single running-tutorial slot for this FSM's owner.
 * It succeeds when the slot is empty and the given main menu page is current, and sends Success;
 * otherwise it sends Failed.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    [ActionCategoryAttribute("UI")]
    [Tooltip("Request tutorial token to run the tutorial")]
    public class UITutorialRequestToken : FsmStateAction
    {
        [Tooltip("Repeat every frame. Useful if the variables are changing.")]
        public bool EveryFrame = false;

		public TutorialLauncher.MainMenuPages PageIndex;

        public FsmEvent Success;
		public FsmEvent Failed;

		public override void OnEnter ()
		{
			GetFlagValue();

			if (!EveryFrame)
				Finish();
		}
		
		public override void OnUpdate ()
		{
			GetFlagValue();
		}

        protected void GetFlagValue()
		{
            // Once the owner is stored as RunningTutorial, the null check fails, so any later
            // request sends Failed while that slot stays filled. With EveryFrame, the check
            // repeats on every update.
            if (UIPageManager.Instance.RunningTutorial == null
                 && UIPageManager.Instance.IsCurrentPage(Owner, PageIndex))
			{
				if (Success != null)
				    Fsm.Event(Success);

                if (Owner != null)
                {
                    UIPageManager.Instance.RunningTutorial = Owner;
                }
			}
			else
			{
				if (Failed != null)
					Fsm.Event(Failed);
			}
		}
    }
}
