/*
 * Integer codes for content categories, item kinds, reward kinds and weapon kinds, plus a default
 * button sound id. The content type codes are spaced apart, while the other groups each count up
 * from 1, so the same number recurs across groups and only has meaning next to the field it is
 * compared with.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class ContentValueDefine
    {
        public const int ContentTypeCustomSkill = 22;
        public const int ContentTypeHero = 25;
        public const int ContentTypeHeroClass = 26;
        public const int ContentTypeItem = 28;

        /// <summary>
        /// Item kinds share the values 1 to 4 with the reward and weapon groups below.
        /// </summary>
        public const int ContentItemTypeWeapon = 1;
        public const int ContentItemTypeArmor = 2;
        public const int ContentItemTypeTrinket = 3;
        public const int ContentItemTypeAugmentation = 4;

        public const int ContentRewardTypeEquipment = 1;
        public const int ContentRewardTypeHeroClass = 2;
        public const int ContentRewardTypeCrystal = 3;
        public const int ContentRewardTypeGachaTicket = 4;
        public const int ContentRewardTypeHero = 5;
        public const int ContentRewardTypeCoin = 6;
        public const int ContentRewardTypeExperience = 7;
        public const int ContentRewardTypeStamina = 8;
        public const int ContentRewardTypeDropGroup = 9;

        public const int ContentWeaponTypeKnife = 1;
        public const int ContentWeaponTypeSword = 2;
        public const int ContentWeaponTypeClaw = 3;
        public const int ContentWeaponTypeCane = 4;

        // UI
        public const int DefaultUIButtonSoundID = 1001;
    }
}
