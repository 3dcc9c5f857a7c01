/*
 * Shows the player's level, experience progress, stamina, gold, crystal and stamina-package count,
 * and routes store shortcut buttons. Start subscribes UpdateInfo to change events from the player
 * and bag systems and draws once. OnDestroy removes those subscriptions unless the application is
 * quitting. Update polls stamina and the next recovery time every frame and shows a countdown
 * while stamina is below max. Stamina changes go through SetStamina, which keeps the last value in
 * m_LastStamina so the stamina redraw restarts only when the number changes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class PlayerInfoView : MonoBehaviour
    {            
        [SerializeField]
        private Text LevelText = null;
        [SerializeField]
        private Text PlayerExpText = null;
        [SerializeField]
        private Slider PlayerExpSlider = null;
        [SerializeField]
        private Text StaminaText = null;
        [SerializeField]
        private Text GoldText = null;
        [SerializeField]
        private Text CrystalText = null;
        [SerializeField]
        private Slider StaminaSlider = null;
        [SerializeField]
        private Text StaminaTime = null;
        [SerializeField]
        private GameObject TimeBG = null;

        [SerializeField]
        private GameObject LvDetail = null;
        [SerializeField]
        private Text LvDetailText = null;
        [SerializeField]
        private GameObject StaminaDetail = null;
        [SerializeField]
        private Text StaminaPackageCountText = null;
        [SerializeField]
        private Text StaminaDetailText = null;
        [SerializeField]
        private UIPageSystem m_MainPageSystem = null;

        private UIButtonID[] m_UIButtonIDList = null;

        /// <summary>
        /// -1 means no stamina has been shown yet, so the first real value always counts as a
        /// change and triggers a redraw.
        /// </summary>
        private int m_LastStamina = -1;

        public void Update()
        {
            int stamina = 0;
            float second = 0;

            // Continues only when the call reports success and the seconds value is a number.
            // Otherwise the countdown and the stamina display keep their previous state.
            if (PlayerSystem.Instance.GetStaminaAndNextRecoveryTime(out stamina, out second)
                && !float.IsNaN(second))
            {
                if (stamina < PlayerSystem.Instance.MaxStamina)
                {
                    if (TimeBG != null && TimeBG.activeSelf == false)
                    {
                        TimeBG.SetActive(true);
                    }

                    // Only the minutes and seconds parts are shown. For example, 125 seconds gives
                    // "2:05", and 3725 seconds also gives "2:05" because the hour part is not
                    // included.
                    TimeSpan t_TimeSpan = TimeSpan.FromSeconds(second);
                    SetTime(string.Format("{0:D1}:{1:D2}", t_TimeSpan.Minutes, t_TimeSpan.Seconds));
                }
                else
                {
                    // At or above max, the countdown text is cleared and its background hidden.
                    // The activeSelf checks skip SetActive when the state already matches.
                    SetTime(string.Empty);

                    if (TimeBG != null && TimeBG.activeSelf)
                    {
                        TimeBG.SetActive(false);
                    }
                }

                // This runs every frame, but SetStamina restarts the redraw only when the value
                // differs from the last one.
                SetStamina(stamina, PlayerSystem.Instance.MaxStamina);
            }
        }

        private void Start()
        {
            // Both systems raise change events handled by the same full refresh, so a change in
            // either redraws every field.
            BagSystem.Instance.BagInfoObject.PlayerInfoChangedHandler += UpdateInfo; //增加对玩家信息的监听
            PlayerSystem.Instance.PlayerInfoChangedHandler += UpdateInfo; //增加对玩家信息的监听
            UpdateInfo();

            // Buttons in this HUD, including inactive ones, are registered with the page manager
            // here and unregistered in OnDestroy.
            m_UIButtonIDList = GetComponentsInChildren<UIButtonID>(true);

            if (m_UIButtonIDList != null)
            {
                for (int i = 0; i < m_UIButtonIDList.Length; i++)
                {
                    UIPageManager.Instance.RegisterUIButtonID(m_UIButtonIDList[i]);
                }
            }
        }

        private void OnDestroy()
        {
            StopAllCoroutines();

            // During application quit the unsubscription is skipped, so the system instances are
            // not accessed at that point.
            if (!ManagerList.IsQuitting)
            {
                BagSystem.Instance.BagInfoObject.PlayerInfoChangedHandler -= UpdateInfo;
                PlayerSystem.Instance.PlayerInfoChangedHandler -= UpdateInfo;
            }

            if (m_UIButtonIDList != null)
            {
                for (int i = 0; i < m_UIButtonIDList.Length; i++)
                {
                    UIPageManager.UnRegisterUIButtonID(m_UIButtonIDList[i]);
                }
            }
        }

        public void UpdateInfo()
        {
            PlayerInfo t_PlayerInfo = PlayerSystem.Instance.PlayerInfo;
            if (t_PlayerInfo != null)
            {
                if (LevelText != null)
                    LevelText.text = t_PlayerInfo.Level.ToString();
                // Level 100 and above shows a localized max-level text and a full bar instead of
                // computing progress.
                if (t_PlayerInfo.Level >= 100)
                {
                    if (PlayerExpText != null) PlayerExpText.text = SSLocalization.Instance.GetString("id_expbar_levelreached");
                    if (PlayerExpSlider != null) PlayerExpSlider.value = 1.0f;
                }
                else
                {
                    // Progress within the current level is (experience − threshold of this level)
                    // / (threshold of next level − threshold of this level). For example,
                    // thresholds 1000 and 1500 with experience 1200 give 200/500 = 0.4.
                    float precentage = ((float)t_PlayerInfo.Experience - PlayerSystem.Instance.GetLvExp(t_PlayerInfo.Level)) / (PlayerSystem.Instance.GetLvExp(t_PlayerInfo.Level + 1) - PlayerSystem.Instance.GetLvExp(t_PlayerInfo.Level));
                    // The int cast truncates, so 0.4 shows "40%" and 0.999 shows "99%". The detail
                    // text below would show "200/500" for the same example.
                    if (PlayerExpText != null) PlayerExpText.text = (int)(precentage * 100f) + "%";
                    if (PlayerExpSlider != null) PlayerExpSlider.value = precentage;
                    if (LvDetailText != null) LvDetailText.text = ((float)t_PlayerInfo.Experience - PlayerSystem.Instance.GetLvExp(t_PlayerInfo.Level)) + "/" + (PlayerSystem.Instance.GetLvExp(t_PlayerInfo.Level + 1) - PlayerSystem.Instance.GetLvExp(t_PlayerInfo.Level));
                }

                SetStamina(t_PlayerInfo.Stamina, t_PlayerInfo.MaxStamina);
                
            }

            //GET VALUE FROM BAGSYSTEM
            if (GoldText != null) GoldText.text = BagSystem.Instance.Gold.ToString();
            if (CrystalText != null) CrystalText.text = BagSystem.Instance.Crystal.ToString();    

            // Looks up the stamina consumable with ID 1. If it is not found, the package count and
            // detail texts keep their previous values.
            ConsumptiveItemInfo t_StaminaItemInfo = BagSystem.Instance.BagInfoObject.GetStaminaItemInfoByID(1);
            if(t_StaminaItemInfo != null)
            {
                if (StaminaPackageCountText != null) StaminaPackageCountText.text = string.Format("x{0}", t_StaminaItemInfo.Quantity);
                if (StaminaDetailText != null) StaminaDetailText.text = string.Format(SSLocalization.Instance.GetString("id_player_info_stamina_package"), t_StaminaItemInfo.ItemValue);
            }
        }

        public void SetStamina(int stamina, int totalStamina)
        {
            // A change stops any running redraw and starts a new one. When the object is inactive
            // no coroutine is started, but the value is still recorded, so the label is not
            // redrawn until a later change.
            if (m_LastStamina != stamina)
            {
                StopAllCoroutines();

                if (isActiveAndEnabled)
                {
                    StartCoroutine(AnimateStamina(m_LastStamina, stamina, totalStamina, 0.3f));
                }
            }

            m_LastStamina = stamina;
        }

        /// <summary>
        /// Writes the final value to the UI every frame for about time seconds, then once more
        /// after the loop. Nothing is drawn when total is zero or less.
        /// </summary>
        public IEnumerator AnimateStamina(int last, int current, int total, float time)
        {
            if (total > 0)
            {
                float progress = 0;

                while (progress <= time)
                {
                    progress += Time.deltaTime;
                    UpdateStaminaUI(current, total);
                    yield return null;
                }

                UpdateStaminaUI(current, total);
            }
        }

        private void SetStamina()
        {
            PlayerInfo t_PlayerInfo = PlayerSystem.Instance.PlayerInfo;
            if (t_PlayerInfo != null)
            {
                UpdateStaminaUI(t_PlayerInfo.Stamina, t_PlayerInfo.MaxStamina);
            }
        }

        /// <summary>
        /// For example, 45 and 120 show "45/120" with a slider value of 0.375.
        /// </summary>
        private void UpdateStaminaUI(float current, float total)
        {
            if (StaminaText != null)
                StaminaText.text = string.Format("{0}/{1}", current, total);
            if (StaminaSlider != null)
                StaminaSlider.value = ((float)current / (float)total);
        }

        private void SetTime(string time)
        {
            if (null != StaminaTime)
            {
                StaminaTime.text = time;
            }
        }

        /// <summary>
        /// The level detail is toggled only below the max level. At the max level it is left as it
        /// is.
        /// </summary>
        public void SetLvDetail(bool active)
        {
            if(PlayerSystem.Instance.PlayerInfo.Level < PlayerSystem.Instance.MaxLevel
                && LvDetail != null )
                LvDetail.SetActive(active);
        }
        public void SetStaminaDetail(bool active)
        {
            if (StaminaDetail != null) StaminaDetail.SetActive(active);
        }

        /// <summary>
        /// tag selects the store area: 1 is stamina, 2 is gold and 3 is crystal. Any other value
        /// opens the store without focusing an area. The main page system first pops to the loot
        /// page and the map page is reset. Nothing happens when m_MainPageSystem is not set.
        /// </summary>
        public void JumpToStorePage(int tag)
        {
            if (m_MainPageSystem != null)
            {
                m_MainPageSystem.PopToLootPage();
                MapPage t_MapPage = UIPageManager.Instance.GetPage<MapPage>();
                if (t_MapPage != null)
                    t_MapPage.ResetMapPage();
                UIPageManager.Instance.SwitchPage(UIPageTag.StorePage);
                StorePage t_StorePage = UIPageManager.Instance.GetPage<StorePage>();
                if (t_StorePage != null)
                {
                    switch (tag)
                    {
                        case 1:
                            t_StorePage.FocusToArea(t_StorePage.StaminaAreaIndex);
                            break;
                        case 2:
                            t_StorePage.FocusToArea(t_StorePage.GoldAreaIndex);
                            break;
                        case 3:
                            t_StorePage.FocusToArea(t_StorePage.CrystalAreaIndex);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
}
