/*
 * SetDirty takes a PlayMaker Fsm and returns without doing anything.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker
{
	public class UpdateHelper
	{
		public static void SetDirty(Fsm fsm)
		{

		}
	}
}
