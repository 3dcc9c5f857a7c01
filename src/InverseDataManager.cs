/*
 * Comparers for sorting TeamInfo.MemberInfo lists by a single stat. Each stat has a pair: the Mts
 * form orders highest first and the stM form lowest first. The HP, attack, defense and ability
 * comparers compare base plus equipped values. Apart from the two ItemID-only comparers, ties fall
 * back to ItemID ascending in both directions, so equal-stat members get a fixed order whichever
 * way the list is sorted.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Orders by ItemID alone, smallest first. Equal IDs compare as equal.
    /// </summary>
    public class IcpId_stM : IComparer<TeamInfo.MemberInfo>
    {
        public int Compare(TeamInfo.MemberInfo x, TeamInfo.MemberInfo y)
        {
            return (x.Info.ItemID.CompareTo(y.Info.ItemID));
        }
    }
    /// <summary>
    /// Swapping the arguments orders by ItemID, largest first.
    /// </summary>
    public class IcpId_Mts : IComparer<TeamInfo.MemberInfo>
    {
        public int Compare(TeamInfo.MemberInfo x, TeamInfo.MemberInfo y)
        {
            return (y.Info.ItemID.CompareTo(x.Info.ItemID));
        }
    }

    /// <summary>
    /// Uses a three-level key: Rank highest first, then Level highest first, then ItemID smallest
    /// first. So Rank 3 Level 10 precedes Rank 3 Level 5, which precedes Rank 2 Level 40.
    /// </summary>
    public class IcpLv_Mts : IComparer<TeamInfo.MemberInfo>
    {
        public int Compare(TeamInfo.MemberInfo x, TeamInfo.MemberInfo y)
        {
            int compare_value = y.Info.Rank.CompareTo(x.Info.Rank);
            if (compare_value == 0)
            {
                compare_value = y.Level.CompareTo(x.Level);
                if (compare_value == 0)
                {
                    return (x.Info.ItemID.CompareTo(y.Info.ItemID));
                }
            }
            return compare_value;
        }
    }

    /// <summary>
    /// Same keys as IcpLv_Mts but with Rank and Level ascending. The ItemID tiebreak stays
    /// ascending.
    /// </summary>
    public class IcpLv_stM : IComparer<TeamInfo.MemberInfo>
    {
        public int Compare(TeamInfo.MemberInfo x, TeamInfo.MemberInfo y)
        {
            int compare_value = x.Info.Rank.CompareTo(y.Info.Rank);
            if (compare_value == 0 )
            {
                compare_value = x.Level.CompareTo(y.Level);
                if (compare_value == 0)
                {
                    return (x.Info.ItemID.CompareTo(y.Info.ItemID));
                }
            }
            return compare_value;
        }
    }


    /// <summary>
    /// Highest total HP first. A member with 90 HP and 40 equipped (130) precedes one with 100 and
    /// 20 (120).
    /// </summary>
    public class IcpHp_Mts : IComparer<TeamInfo.MemberInfo>
    {
        public int Compare(TeamInfo.MemberInfo x, TeamInfo.MemberInfo y)
        {
            int compare_value = (y.HP + y.EquippedHP).CompareTo((x.HP + x.EquippedHP));
            if (compare_value == 0)
            {
                return (x.Info.ItemID.CompareTo(y.Info.ItemID));
            }
            return compare_value;
        }
    }
    /// <summary>
    /// Lowest total HP first, with ties by ItemID ascending.
    /// </summary>
    public class IcpHp_stM : IComparer<TeamInfo.MemberInfo>
    {
        public int Compare(TeamInfo.MemberInfo x, TeamInfo.MemberInfo y)
        {
            int compare_value = (x.HP + x.EquippedHP).CompareTo((y.HP + y.EquippedHP));
            if (compare_value == 0)
            {
                return (x.Info.ItemID.CompareTo(y.Info.ItemID));
            }
            return compare_value;
        }
    }

    /// <summary>
    /// Highest attack plus equipped attack first.
    /// </summary>
    public class IcpAtk_Mts : IComparer<TeamInfo.MemberInfo>
    {
        public int Compare(TeamInfo.MemberInfo x, TeamInfo.MemberInfo y)
        {
            int compare_value = (y.Attack + y.EquippedAttack).CompareTo((x.Attack + x.EquippedAttack));
            if (compare_value == 0)
            {
                return (x.Info.ItemID.CompareTo(y.Info.ItemID));
            }
            return compare_value;
        }
    }
    /// <summary>
    /// Lowest attack plus equipped attack first.
    /// </summary>
    public class IcpAtk_stM : IComparer<TeamInfo.MemberInfo>
    {
        public int Compare(TeamInfo.MemberInfo x, TeamInfo.MemberInfo y)
        {
            int compare_value = (x.Attack + x.EquippedAttack).CompareTo((y.Attack + y.EquippedAttack));
            if (compare_value == 0)
            {
                return (x.Info.ItemID.CompareTo(y.Info.ItemID));
            }
            return compare_value;
        }
    }
    
    /// <summary>
    /// Highest defense plus equipped defense first.
    /// </summary>
    public class IcpDef_Mts : IComparer<TeamInfo.MemberInfo>
    {
        public int Compare(TeamInfo.MemberInfo x, TeamInfo.MemberInfo y)
        {
            int compare_value = (y.Defense + y.EquippedDefense).CompareTo((x.Defense + x.EquippedDefense));
            if (compare_value == 0)
            {
                return (x.Info.ItemID.CompareTo(y.Info.ItemID));
            }
            return compare_value;
        }
    }
    /// <summary>
    /// Lowest defense plus equipped defense first.
    /// </summary>
    public class IcpDef_stM : IComparer<TeamInfo.MemberInfo>
    {
        public int Compare(TeamInfo.MemberInfo x, TeamInfo.MemberInfo y)
        {
            int compare_value = (x.Defense + x.EquippedDefense).CompareTo((y.Defense + y.EquippedDefense));
            if (compare_value == 0)
            {
                return (x.Info.ItemID.CompareTo(y.Info.ItemID));
            }
            return compare_value;
        }
    }

    /// <summary>
    /// Highest AbilityPoint plus EquippedAbilityPoint first.
    /// </summary>
    public class IcpAp_Mts : IComparer<TeamInfo.MemberInfo>
    {
        public int Compare(TeamInfo.MemberInfo x, TeamInfo.MemberInfo y)
        {
            int compare_value = (y.AbilityPoint + y.EquippedAbilityPoint).CompareTo((x.AbilityPoint + x.EquippedAbilityPoint));
            if (compare_value == 0)
            {
                return (x.Info.ItemID.CompareTo(y.Info.ItemID));
            }
            return compare_value;
        }
    }

    /// <summary>
    /// Lowest AbilityPoint plus EquippedAbilityPoint first.
    /// </summary>
    public class IcpAp_stM : IComparer<TeamInfo.MemberInfo>
    {
        public int Compare(TeamInfo.MemberInfo x, TeamInfo.MemberInfo y)
        {
            int compare_value = (x.AbilityPoint + x.EquippedAbilityPoint).CompareTo((y.AbilityPoint + y.EquippedAbilityPoint));
            if (compare_value == 0)
            {
                return (x.Info.ItemID.CompareTo(y.Info.ItemID));
            }
            return compare_value;
        }
    }

}
