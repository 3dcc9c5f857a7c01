/*
 * Supplies IComparer<EquipmentInfo> orderings for sorting equipment lists, each choosing a primary
 * key and a fixed chain of tie-breakers. Classes ending in _Mts put larger primary values first
 * and those ending in _stM put smaller ones first, by swapping which argument's CompareTo is
 * called. The stat-based comparers fall back to star, item type and item ID, while the rank
 * comparers fall back to item type, item ID and level. The time comparers compare GUIDs alone.
 * None of them keeps state, so one instance can be reused for any number of sorts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	#region EquipmentInfo Sort
	//星數由高到低
	public class EquipmentInfoRank_Mts : IComparer<EquipmentInfo>
	{
		public EquipmentInfoRank_Mts()
		{
		}

		/// <summary>
		/// Returns negative when x sorts first; each key is consulted only when every earlier key
		/// ties, so the order is star, item type, item ID, then level.
		/// </summary>
		public int Compare(EquipmentInfo x, EquipmentInfo y)
		{
			// Calling CompareTo on y gives descending order: with x.Star 3 and y.Star 5 the result
			// is positive, so the 5-star item comes first.
			int result = y.Star.CompareTo(x.Star);
			if (result == 0)
			{
				// Item type and item ID ascend, keeping equal-star items grouped by type and then
				// by ID.
				result = x.ItemType.CompareTo(y.ItemType);
				if (result == 0)
				{
					result = x.ItemID.CompareTo(y.ItemID);
					if (result == 0)
					{
                        // Level is reversed here, so among copies of the same item the higher
                        // level is listed first.
                        result = y.Level.CompareTo(x.Level);
					}
				}
			}
			return result;
		}
	}

	//星數由低到高
	public class EquipmentInfoRank_stM : IComparer<EquipmentInfo>
	{
		public EquipmentInfoRank_stM()
		{
		}

		public int Compare(EquipmentInfo x, EquipmentInfo y)
		{
			// Only the star key is flipped relative to the descending comparer; the item type,
			// item ID and level tie-breakers stay the same.
			int result = x.Star.CompareTo(y.Star);
			if (result == 0)
			{
				result = x.ItemType.CompareTo(y.ItemType);
				if (result == 0)
				{
					result = x.ItemID.CompareTo(y.ItemID);
					if (result == 0)
					{
                        result = y.Level.CompareTo(x.Level);
					}
				}
			}
			return result;
		}
	}

	//生命力由高到低
	public class EquipmentInfoHP_Mts : IComparer<EquipmentInfo>
	{
		public EquipmentInfoHP_Mts()
		{
		}

		public int Compare(EquipmentInfo x, EquipmentInfo y)
		{
			// Ties on max HP fall to star, item type and item ID; level is not a tie-breaker in
			// the stat comparers.
			int result = y.GetMaxHp().CompareTo(x.GetMaxHp());
			if (result == 0)
			{
				result = y.Star.CompareTo(x.Star);
				if (result == 0)
				{
					result = x.ItemType.CompareTo(y.ItemType);
					if (result == 0)
					{
						result = x.ItemID.CompareTo(y.ItemID);
					}
				}
			}
			return result;
		}
	}

	//生命力由低到高
	public class EquipmentIntoHP_stM : IComparer<EquipmentInfo>
	{
		public EquipmentIntoHP_stM()
		{
		}

		public int Compare(EquipmentInfo x, EquipmentInfo y)
		{
			int result = x.GetMaxHp().CompareTo(y.GetMaxHp());
			if (result == 0)
			{
				// Even in the ascending-HP order, equal-HP items still list higher stars first,
				// because this line keeps the descending form.
				result = y.Star.CompareTo(x.Star);
				if (result == 0)
				{
					result = x.ItemType.CompareTo(y.ItemType);
					if (result == 0)
					{
						result = x.ItemID.CompareTo(y.ItemID);
					}
				}
			}
			return result;
		}
	}

	//攻擊力由高到低
	public class EquipmentInfoAtk_Mts : IComparer<EquipmentInfo>
	{
		public EquipmentInfoAtk_Mts()
		{
		}

		public int Compare(EquipmentInfo x, EquipmentInfo y)
		{
			int result = y.GetAttack().CompareTo(x.GetAttack());
			if (result == 0)
			{
				result = y.Star.CompareTo(x.Star);
				if (result == 0)
				{
					result = x.ItemType.CompareTo(y.ItemType);
					if (result == 0)
					{
						result = x.ItemID.CompareTo(y.ItemID);
					}
				}
			}
			return result;
		}
	}

	//攻擊力由低到高
	public class EquipmentInfoAtk_stM : IComparer<EquipmentInfo>
	{
		public EquipmentInfoAtk_stM()
		{
		}

		public int Compare(EquipmentInfo x, EquipmentInfo y)
		{
			// Same chain as the descending attack comparer; only the attack key is flipped.
			int result = x.GetAttack().CompareTo(y.GetAttack());
			if (result == 0)
			{
				result = y.Star.CompareTo(x.Star);
				if (result == 0)
				{
					result = x.ItemType.CompareTo(y.ItemType);
					if (result == 0)
					{
						result = x.ItemID.CompareTo(y.ItemID);
					}
				}
			}
			return result;
		}
	}

	//防禦力由高到低
	public class EquipmentInfoDef_Mts : IComparer<EquipmentInfo>
	{
		public EquipmentInfoDef_Mts()
		{
		}

		public int Compare(EquipmentInfo x, EquipmentInfo y)
		{
			int result = y.GetDefense().CompareTo(x.GetDefense());
			if (result == 0)
			{
                result = y.Star.CompareTo(x.Star);
				if (result == 0)
				{
					result = x.ItemType.CompareTo(y.ItemType);
					if (result == 0)
					{
						result = x.ItemID.CompareTo(y.ItemID);
					}
				}
			}
			return result;
		}
	}

	//防禦力由低到高
	public class EquipmentInfoDef_stM : IComparer<EquipmentInfo>
	{
		public EquipmentInfoDef_stM()
		{
		}

		public int Compare(EquipmentInfo x, EquipmentInfo y)
		{
			// Defense ascends, but the tie-breakers match every other stat comparer: star
			// descending, then item type and item ID ascending.
			int result = x.GetDefense().CompareTo(y.GetDefense());
			if (result == 0)
			{
                result = y.Star.CompareTo(x.Star);
				if (result == 0)
				{
					result = x.ItemType.CompareTo(y.ItemType);
					if (result == 0)
					{
						result = x.ItemID.CompareTo(y.ItemID);
					}
				}
			}
			return result;
		}
	}

	//技能威力由高到低
	public class EquipmentInfoSp_Mts : IComparer<EquipmentInfo>
	{
		public EquipmentInfoSp_Mts()
		{
		}


		public int Compare(EquipmentInfo x, EquipmentInfo y)
		{
			int result = y.GetSkillPower().CompareTo(x.GetSkillPower());
			if (result == 0)
			{
                result = y.Star.CompareTo(x.Star);
				if (result == 0)
				{
					result = x.ItemType.CompareTo(y.ItemType);
					if (result == 0)
					{
						result = x.ItemID.CompareTo(y.ItemID);
					}
				}
			}
			return result;
		}
	}

	//技能威力由低到高
	public class EquipmentInfoSp_stM : IComparer<EquipmentInfo>
	{
		public EquipmentInfoSp_stM()
		{
		}

		public int Compare(EquipmentInfo x, EquipmentInfo y)
		{
			int result = x.GetSkillPower().CompareTo(y.GetSkillPower());
			if (result == 0)
			{
                result = y.Star.CompareTo(x.Star);
				if (result == 0)
				{
					result = x.ItemType.CompareTo(y.ItemType);
					if (result == 0)
					{
						result = x.ItemID.CompareTo(y.ItemID);
					}
				}
			}
			return result;
		}
	}

    public class EquipmentInfoTime_Mts : IComparer<EquipmentInfo>
    {
        public EquipmentInfoTime_Mts()
        {
        }

        public int Compare(EquipmentInfo x, EquipmentInfo y)
        {
            // GUID is the only key, so items with equal GUIDs compare as equal and their relative
            // order depends on the sort algorithm.
            return y.GUID.CompareTo(x.GUID);
        }
    }

    public class EquipmentInfoTime_stM : IComparer<EquipmentInfo>
    {
        public EquipmentInfoTime_stM()
        {
        }

        public int Compare(EquipmentInfo x, EquipmentInfo y)
        {
            // The ascending counterpart swaps the operands and has no tie-breakers either.
            return x.GUID.CompareTo(y.GUID);
        }
    }
	#endregion EquipmentInfo Sort

}
