/*
 * Shows the four members of one of three teams and switches between them. Start shows TeamSystem's
 * active team. SwitchTeam takes a 1-based button number, reloads the slots, lifts the four member
 * items and drops them back with staggered tweens, then saves the new index in TeamSystem and
 * under "mainTeam" in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Team selection view.
    /// </summary>
    public class TeamSelectionView : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Image CollectionBG;

        /// <summary>
        /// 0-based index of the shown team; SwitchTeam compares its 1-based argument against this
        /// value plus one.
        /// </summary>
        public int TeamIndex;

        [SerializeField]
        private List<RectTransform> TeamSwitchButtonBG = new List<RectTransform>();

        [SerializeField]
        private List<MemberItem> TeamSlotItem = new List<MemberItem>();

        [SerializeField]
        private List<UnityEngine.UI.Image> FrameImageList = new List<UnityEngine.UI.Image>();

        void Start()
        {
            TeamIndex = TeamSystem.Instance.ActiveTeamIndex;
            LoadTeamDataByIndex(TeamSystem.Instance.ActiveTeamIndex);
        }

        int TeamSize = 4;
        /// <summary>
        /// Takes a 0-based team index. Fills the four slots from that team's member array, then
        /// tweens the frames to an opaque team colour and the background to a tint at alpha 0.2
        /// over 0.8 s.
        /// </summary>
        public void LoadTeamDataByIndex(int teamIndex)
        {
            for (int i = 0; i < TeamSize; i++)
            {
                TeamSlotItem[i].InitTeamSlotItem(TeamSystem.Instance.TeamList[teamIndex].TeamMemberArray[i]);
            }

            if (teamIndex == 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    iTween.ColorTo(FrameImageList[i].gameObject, iTween.Hash("color", new Color(0.94f, 0.19f, 0.27f, 1.0f), "time", 0.8f));
                }

                if (CollectionBG != null)
                {
                    iTween.ColorTo(CollectionBG.gameObject, iTween.Hash("color", new Color(0.94f, 0.19f, 0.27f, 0.2f), "time", 0.8f));
                }
            }
            else if (teamIndex == 1)
            {
                for (int i = 0; i < 4; i++)
                {
                    iTween.ColorTo(FrameImageList[i].gameObject, iTween.Hash("color", new Color(0.22f, 0.69f, 0.96f, 1.0f), "time", 0.8f));
                }

                if (CollectionBG != null)
                {
                    iTween.ColorTo(CollectionBG.gameObject, iTween.Hash("color", new Color(0.22f, 0.69f, 0.96f, 0.2f), "time", 0.8f));
                }
            }
            else if (teamIndex == 2)
            {
                for (int i = 0; i < 4; i++)
                {
                    iTween.ColorTo(FrameImageList[i].gameObject, iTween.Hash("color", new Color(0.44f, 0.79f, 0.21f, 1.0f), "time", 0.8f));
                }

                if (CollectionBG != null)
                {
                    iTween.ColorTo(CollectionBG.gameObject, iTween.Hash("color", new Color(0.24f, 0.94f, 0.11f, 0.2f), "time", 0.8f));
                }
            }

            // Activates only the background whose index equals teamIndex.
            for (int i = 0; i < 3; ++i)
            {
                if (i == teamIndex)
                {
                    TeamSwitchButtonBG[i].gameObject.SetActive(true);
                }
                else
                {
                    TeamSwitchButtonBG[i].gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// Takes a 1-based button number; choosing the shown team does nothing, e.g. 2 while
        /// TeamIndex is 1.
        /// </summary>
        public void SwitchTeam(int teamIndex)
        {
            if (teamIndex - 1 != TeamIndex)
            {
                if (teamIndex == 1)
                {
                    LoadTeamDataByIndex(0);
                    TeamIndex = 0;
                }
                else if (teamIndex == 2)
                {
                    LoadTeamDataByIndex(1);
                    TeamIndex = 1;
                }
                else if (teamIndex == 3)
                {
                    LoadTeamDataByIndex(2);
                    TeamIndex = 2;
                }

                // Stops tweens still running from an earlier switch before the items are moved
                // again.
                iTween.Stop(TeamSlotItem[0].gameObject);
                iTween.Stop(TeamSlotItem[1].gameObject);
                iTween.Stop(TeamSlotItem[2].gameObject);
                iTween.Stop(TeamSlotItem[3].gameObject);

                for (int i = 0; i < 4; i++)
                {
                    // Lifts each item 400 local units so TweenHero can drop it back into place.
                    TeamSlotItem[i].transform.localPosition += new Vector3(0, 400, 0);
                }

                // The delays grow by 0.05 s from 0.01 s, so the four items land one after another.
                TweenHero(TeamSlotItem[0], 0.01f);
                TweenHero(TeamSlotItem[1], 0.06f);
                TweenHero(TeamSlotItem[2], 0.11f);
                TweenHero(TeamSlotItem[3], 0.16f);

                TeamSystem.Instance.ActiveTeamIndex = teamIndex - 1;
                PlayerPrefs.SetInt("mainTeam", teamIndex - 1);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Keeps the item's local x and z and moves it to local y 0.5 over 0.8 s with an ease-out
        /// curve.
        /// </summary>
        void TweenHero(MemberItem m_heroItem, float delay)
        {
            iTween.MoveTo(m_heroItem.gameObject, iTween.Hash("x", m_heroItem.transform.localPosition.x, "y", 0.5f, "z", m_heroItem.transform.localPosition.z, "islocal", true, "time", 0.8f, "delay", delay, "easetype", "easeOutExpo"));
        }
    }
}
