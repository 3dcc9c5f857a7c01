/*
 * Converts a server bonus schema into client fields, wrapping each reward item in a RewardInfo and
 * queueing content loads for some of them.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerSchema;

namespace GalriVo.Inverse
{
	public class BonusInfo
	{
		public int Countdown = 0;
		public int RemainingClaimCount = 0;
		public bool HasFixClaimCount = false;
		public List<RewardInfo> RewardInfoList = new List<RewardInfo>();

		public BonusInfo (BonusRewardItemDataSchema schema)
		{
			Countdown = schema.Countdown;
			RemainingClaimCount = schema.RemainingClaimTimes;
			HasFixClaimCount = schema.HasFixedClaimTimes;

			RewardInfoList.Clear();

			for(int i = 0; i < schema.RewardItemDataList.Count; ++i)
			{
				RewardInfo newRewardInfo = new RewardInfo(schema.RewardItemDataList[i]);
				RewardInfoList.Add(newRewardInfo);

				// Equipment, hero class and hero rewards each queue their ID with a different
				// fixed number and a true flag; rewards of any other type are only added to the
				// list.
				if(newRewardInfo.RewardTypeObject == RewardInfo.RewardType.Equipment)
				{    
					ContentLoaderScheduler.Instance.AddLoadContent(newRewardInfo.ID, 28, true);
				}
                else if (newRewardInfo.RewardTypeObject == RewardInfo.RewardType.HeroClass)
                {
                    ContentLoaderScheduler.Instance.AddLoadContent(newRewardInfo.ID, 26, true);
                }
				else if (newRewardInfo.RewardTypeObject == RewardInfo.RewardType.Hero)
				{
					ContentLoaderScheduler.Instance.AddLoadContent(newRewardInfo.ID, 25, true);
				}
			}
		}
	}
}
