/*
 * Fills the hero sell confirmation with a message, the hero's class icon and the crystal total.
 * Init does nothing when the hero is null.
 */
#pragma warning disable
namespace GalriVo.Inverse
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class HeroSellContentView : MonoBehaviour
    {
        [SerializeField]
        private Text Message;
        [SerializeField]
        private Image HeroIcon;
        [SerializeField]
        private Text CrystalText;

        public HeroSellContentView()
        {
        }

        public void Init(HeroInfo info)
        {
            if (info == null)
            {
                return;
            }

            int count = (int) info.Count;
            if (Message != null)
            {
                // Counts above one use the plural message key, and one or fewer use the singular
                // key. Both are formatted with the count.
                if (count > 1)
                {
                    Message.text = string.Format(SSLocalization.Instance.GetString("id_hero_sell_all_heros"), count);
                }
                else
                {
                    Message.text = string.Format(SSLocalization.Instance.GetString("id_hero_sell_a_hero"), count);
                }
            }

            // Rank is 1-based, so Rank 1 picks ClassList[0]. A rank outside the list leaves the
            // icon unchanged.
            int classIndex = info.Rank - 1;
            if (classIndex >= 0 && info.ClassList != null && classIndex < info.ClassList.Count)
            {
                ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetHeroClassIconImageName(info.ClassList[classIndex]), HeroIcon, null);
            }

            if (CrystalText != null)
            {
                // The total is the count times the configured per-hero value; for example, 3
                // heroes at 100 each show 300.
                CrystalText.text = (count * ContentManager.Instance.GetConfigContent().sellHeroValue).ToString();
            }
        }
    }
}
