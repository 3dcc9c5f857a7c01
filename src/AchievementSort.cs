/*
 * Sorts achievements so that unclaimed rewards come before claimed ones, breaking ties by Index.
 * SetStatus maps each entry to 1 or 2, and a null entry counts as 2.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class AchievementSort : IComparer<AchievementInfo>
	{
		private int xstatus = 0;
		private int ystatus = 0;

		public AchievementSort()
		{

		}

		public int Compare(AchievementInfo x, AchievementInfo y)
		{
			xstatus = SetStatus(x);
			ystatus = SetStatus(y);

			int res = xstatus.CompareTo(ystatus);
			if (res == 0) {
				res = x.Index.CompareTo(y.Index);
			}
			return res;
		}

		private int SetStatus(AchievementInfo info)
		{
			if (info != null && !info.IsGetReward) {
				return 1;
			}

			return 2;
		}
	}

}
