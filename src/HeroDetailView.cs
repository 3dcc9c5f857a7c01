/*
 * Fills a hero detail view's stat table from class and hero info, and hides the view when the back
 * button is clicked.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HeroDetailView : BaseHeroDetailView
    {
        public HeroDetailView() : base()
        {
        }
        protected override void FillInParameter()
        {
            // Without both infos the parameter table is left as it was.
            if (m_ClassInfo == null || m_HeroInfo == null)
            {
                return;
            }
            m_HeroParameters["$HP"] = (float)Mathf.Max(m_ClassInfo.GetHPByLevel(m_HeroInfo.Level, m_HeroInfo.Rank), 1);
            m_HeroParameters["$DEF"] = (float)Mathf.Max(m_ClassInfo.GetDefenseByLevel(m_HeroInfo.Level, m_HeroInfo.Rank), 0);
            m_HeroParameters["$ATK"] = (float)Mathf.Max(m_ClassInfo.GetAttackByLevel(m_HeroInfo.Level, m_HeroInfo.Rank), 1);
            m_HeroParameters["$AP"] = (float)Mathf.Max(m_ClassInfo.GetAbilityPointByLevel(m_HeroInfo.Level, m_HeroInfo.Rank), 1);
            // Equipment entries take fixed values matching the same floors.
            m_HeroParameters["$EQHP"] = 1;
            m_HeroParameters["$EQDEF"] = 0;
            m_HeroParameters["$EQATK"] = 1;
            m_HeroParameters["$EQAP"] = 1;
            // Max values copy the clamped base values, so $MAXHP always equals $HP here.
            m_HeroParameters["$MAXHP"] = m_HeroParameters["$HP"];
            m_HeroParameters["$MAXDEF"] = m_HeroParameters["$DEF"];
            m_HeroParameters["$MAXATK"] = m_HeroParameters["$ATK"];
            m_HeroParameters["$MAXAP"] = m_HeroParameters["$AP"];

        }
        public override void SetUpInfo()
        {
            // The sorting layer is set before the base setup runs.
            SetSpinSortingLayer("TopMost");
            base.SetUpInfo();
        }
        public void OnBackButtonClick()
        {
            // Deactivates the view's GameObject rather than destroying it.
            this.gameObject.SetActive(false);
        }
    }
}
