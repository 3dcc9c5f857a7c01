/*
 * Displays one event stage in the stage list and keeps it in step with the event's schedule. Awake
 * records the authored background colors. Init looks up the EventLevelInfo for the level, and
 * InitLayout fills in the name, new marker, remaining time, event icon and difficulty markers from
 * it. Update refreshes the remaining-time text every half second. When the event moves into or out
 * of its schedule, Update rebuilds the layout and grays out or restores the backgrounds using the
 * recorded colors.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

namespace GalriVo.Inverse
{
    //******************************************************************
    // 代表活动关卡信息的界面类
    //******************************************************************
    public class EventStageItem : StageItem
    {
        [SerializeField]
        UnityEngine.UI.Text m_RemainTimeText;

        [SerializeField]
        private UnityEngine.UI.Image m_IconImage;


        [SerializeField]
        UnityEngine.UI.Image m_NormalBackgroundImage;

        [SerializeField]
        UiEffect.GradientColor m_NormalBackgroundGradientColor;

		[SerializeField]
		UiEffect.GradientColor m_NormalStageGradientColor;

        [SerializeField]
        UnityEngine.UI.Image m_BossBackgroundImage;

        [SerializeField]
        UiEffect.GradientColor m_BossBackgroundGradientColor;

        [SerializeField]
        UiEffect.GradientColor m_BossStageGradientColor;

        [SerializeField]
        UiEffect.GradientColor m_BossLogoGradientColor;

        [SerializeField]
        GameObject m_DirectionButton;

        /// <summary>
        /// Null when LevelSystem returns no event info for the level. Members then fall back: not
        /// in schedule, not new, item invalid, and no time or difficulty updates.
        /// </summary>
        EventLevelInfo m_EventLevelInfo;

        public bool IsInSchedule 
        {
            get
            {
                return m_EventLevelInfo != null ? m_EventLevelInfo.IsInSchedule : false;
            }
        }

        /// <summary>
        /// Seconds accumulated since the remaining-time text was last refreshed.
        /// </summary>
        float m_Timer;
        Color m_NormalBackgroundImageColor;
        Color m_NormalBackgroundTopColor;
        Color m_NormalBackgroundBottomColor;

        Color m_BossBackgroundImageColor;
        Color m_BossBackgroundTopColor;
        Color m_BossBackgroundBottomColor;
        Color m_BossBackgroundTopLogoColor;
        Color m_BossBackgroundBottomLogoColor;

        /// <summary>
        /// Starts at 0.5, which is neither grayed (1) nor normal (0), so the first GrayOutImages
        /// call always applies. Later calls for the state already shown return early.
        /// </summary>
        private float m_GrayOutAmount = 0.5f;
        private readonly float m_UpdateTime = 0.5f;
        /// <summary>
        /// Fixed gray tints that replace the image and gradient colors while the item is grayed.
        /// </summary>
        private readonly Color m_BackgroundGrayOutColor = new Color(0.667f, 0.667f, 0.667f, 1f);
        private readonly Color m_BackgroundTopGrayOutColor = new Color(0.627f, 0.627f, 0.627f, 1f);
        private readonly Color m_BackgroundBottomGrayOutColor = new Color(0.420f, 0.420f, 0.420f, 1f);
        /// <summary>
        /// Starts true, so an item whose event is out of schedule at its first Update is relaid out
        /// and grayed. An item already in schedule is left as Init and InitLayout set it.
        /// </summary>
        bool m_IsEnabled = true;

        void Awake()
        {
            // Colors are captured in Awake, before any gray-out can run, so restoring always
            // returns to the colors set on the prefab.
            InitColors();
        }

        public override void Init(string stageID, WorldContent.World.Map.Chapter.Level levelContent, StagePage parent)
        {
            // base.Init runs first so that LevelContent, which InitLayout reads, is set along with
            // the event info.
            base.Init(stageID, levelContent, parent);
            m_EventLevelInfo = LevelSystem.Instance.GetEventLevelInfoByID(levelContent.id);
        }

        public void InitLayout()
        {
            InitBackground();

            if (IsNewStage != null)
            {
                IsNewStage.SetActive(IsNew());
            }

            if (LevelName != null)
            {
                LevelName.text = ContentLocaleTable.GetEventLevelName(LevelContent.id);
            }

            if (m_EventLevelInfo != null)
            {
                if (m_RemainTimeText != null)
                {
                    m_RemainTimeText.text = m_EventLevelInfo.GetRemainTimeString();
                }

                if (m_RemainTimeText != null)
                {
                    // The remaining-time container is shown only for scheduled events.
                    m_RemainTimeText.transform.parent.gameObject.SetActive(m_EventLevelInfo.IsScheduled);
                }
            }

            if ((m_IconImage != null) && (m_DirectionButton != null))
            {
                // An icon id of zero or less means the event has no icon, so the directions button
                // is hidden too; ShowDirectionsContent looks up its text by the same id.
                if (LevelContent.eventIconID <= 0)
                {
                    m_IconImage.gameObject.SetActive(false);
                    m_DirectionButton.SetActive(false);
                }
                else
                {
                    m_IconImage.gameObject.SetActive(true);
                    m_DirectionButton.SetActive(true);
                    ContentResLoadManager.Instance.LoadImage(LevelSystem.Instance.GetEventIconImageNameByID(LevelContent.eventIconID), m_IconImage, null);
                }
            }

            SetDifficultyBar();
        }

        public override bool IsItemValid()
        {
            // The item counts as valid only if the base checks pass and the event is currently in
            // schedule.
            return base.IsItemValid() && m_EventLevelInfo != null && m_EventLevelInfo.IsInSchedule;
        }

        //------------------------------------
        public void RegisterEventScheduleChanged(Action<ProductSchedule> callback)
        {
            if (m_EventLevelInfo != null)
            {
                // Hooks only when event info exists. Unhook with the same delegate instance, since
                // C# removal matches delegates by target and method.
                m_EventLevelInfo.NotifyEventChangedHandler += callback; 
            }
        }

        //------------------------------------
        public void UnRegisterEventScheduleChanged(Action<ProductSchedule> callback)
        {
            if (m_EventLevelInfo != null)
            {
                m_EventLevelInfo.NotifyEventChangedHandler -= callback;
            }
        }

        protected override bool IsNew()
        {
            return m_EventLevelInfo != null && m_EventLevelInfo.IsNew;
        }

        private void Update()
        {
            if (m_EventLevelInfo != null)
            {
                if ((m_RemainTimeText != null)  && m_EventLevelInfo.IsScheduled)
                {
                    // The timer resets to 0 instead of subtracting the interval. For example,
                    // frames of 0.3 and 0.3 reach 0.6, refresh the text, and the extra 0.1 is
                    // dropped.
                    m_Timer += UnityEngine.Time.deltaTime;
                    if (m_Timer >= m_UpdateTime)
                    {
                        m_RemainTimeText.text = m_EventLevelInfo.GetRemainTimeString();
                        m_Timer = 0.0f;
                    }
                }

                // The layout is rebuilt only on a change of schedule state, tracked by
                // m_IsEnabled, not every frame.
                if (m_EventLevelInfo.IsInSchedule)
                {
                    if (!m_IsEnabled)
                    {
                        m_IsEnabled = true;
                        InitLayout();
                        GrayOutImages(false);
                    }
                }
                else
                {
                    if (m_IsEnabled)
                    {
                        m_IsEnabled = false;
                        InitLayout();
						GrayOutImages(true);
                    }
                }
            }
        }

        protected void GrayOutImages(bool isGrayOut)
        {
            float amount = isGrayOut ? 1.0f : 0.0f;
            if (!m_GrayOutAmount.Equals(amount))
            {
                Material grayOutMaterial = isGrayOut ? UISharedMaterial.GrayOutMaterial() : UISharedMaterial.NoneGrayOutMaterial();

                // Only backgrounds that are active right now are recolored. One that is hidden
                // keeps its previous look until a later toggle finds it active.
                if ((m_NormalBackGround != null) && m_NormalBackGround.activeSelf)
                {
                    if (m_NormalBackgroundImage != null)
                    {
                        m_NormalBackgroundImage.color = isGrayOut ? m_BackgroundGrayOutColor: m_NormalBackgroundImageColor;
                    }

                    if (m_NormalBackgroundGradientColor != null)
                    {
                        m_NormalBackgroundGradientColor.colorTop = isGrayOut ? m_BackgroundTopGrayOutColor : m_NormalBackgroundTopColor;
                        m_NormalBackgroundGradientColor.colorBottom = isGrayOut ? m_BackgroundBottomGrayOutColor : m_NormalBackgroundBottomColor;
                        m_NormalBackgroundGradientColor.Refresh();
                    }

		            if (m_NormalStageGradientColor != null)
		            {
			            // The stage gradient is switched off while grayed and switched back on
			            // when restored.
			            m_NormalStageGradientColor.enabled = !isGrayOut;
		            }
                    m_NormalBackgroundImage.material = grayOutMaterial;
                }

                if ((m_BossBackGround != null) && m_BossBackGround.activeSelf)
                {
                    if (m_BossBackgroundImage != null)
                    {
                        m_BossBackgroundImage.color = isGrayOut ? m_BackgroundGrayOutColor : m_BossBackgroundImageColor;
                    }

                    if (m_BossBackgroundGradientColor != null)
                    {
                        m_BossBackgroundGradientColor.colorTop = isGrayOut ? m_BackgroundTopGrayOutColor : m_BossBackgroundTopColor;
                        m_BossBackgroundGradientColor.colorBottom = isGrayOut ? m_BackgroundBottomGrayOutColor : m_BossBackgroundBottomColor;
                        m_BossBackgroundGradientColor.Refresh();
                    }

                    if (m_BossLogoGradientColor != null)
                    {
                        m_BossLogoGradientColor.colorTop = isGrayOut ? m_BackgroundTopGrayOutColor : m_BossBackgroundTopLogoColor;
                        m_BossLogoGradientColor.colorBottom = isGrayOut ? m_BackgroundBottomGrayOutColor : m_BossBackgroundBottomLogoColor;
                        m_BossLogoGradientColor.Refresh();
                    }

                    if (m_BossStageGradientColor != null)
                    {
                        m_BossStageGradientColor.enabled = !isGrayOut;
                    }
                    m_BossBackgroundImage.material = grayOutMaterial;
                }

                // The custom background only swaps material; its color is left unchanged.
                if ((m_CustomBackGround != null) && m_CustomBackGround.activeSelf && (m_CustomBackgroundImage != null))
                {
                    m_CustomBackgroundImage.material = grayOutMaterial;
                }

                // Recording the applied amount is what lets a repeated call for the same state
                // return early.
                m_GrayOutAmount = amount;
            }
        }

        //------------------------------------
        // 更新难度条
        //------------------------------------
        public void SetDifficultyBar()
        {
            if (m_EventLevelInfo != null)
            {
                if (DifficultyBar != null)
                {
                    // The difficulty bar appears only when the event level has more than one
                    // stage.
                    DifficultyBar.SetActive(m_EventLevelInfo.LevelContent.stageList.Count > 1);
                }

                int currentClearedStagesCount = -1;
                for (int i = 0; i < DifficultyNum.Count; ++i)
                {
                    if (DifficultyNum[i] != null)
                    {
                        // Each slot follows its finished count: above 0 shows the cleared sprite
                        // in white, 0 shows the uncleared sprite in UnlockSpriteColor, and a
                        // negative count hides the slot. For example, counts {2, 0, -1} give
                        // cleared, uncleared and hidden.
                        currentClearedStagesCount = m_EventLevelInfo.GetFinishedCountByDifficulty(i);
                        if (currentClearedStagesCount > 0)
                        {
                            DifficultyNum[i].sprite = SpriteManager.Instance.GetClearedStageNumberSprite(i);
                            DifficultyNum[i].color = Color.white;
                            DifficultyNum[i].gameObject.SetActive(true);
                        }
                        else if (currentClearedStagesCount == 0)
                        {
                            DifficultyNum[i].sprite = SpriteManager.Instance.GetUnclearedStageNumberSprite(i);
                            DifficultyNum[i].color = UnlockSpriteColor;
                            DifficultyNum[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            DifficultyNum[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        //------------------------------------
        public void ShowDirectionsContent()
        {
            // Opens an OK page with a fixed title key and the description looked up by the level's
            // event icon id.
            UIUtility.ShowOKPage("id_event_directions_title", ContentLocaleTable.GetLevelEventDesc(LevelContent.eventIconID));
        }

        //-----------------------------------------
        private void InitColors()
        {
            // Each color is captured only if its image or gradient is assigned; restoring later
            // reads these stored values.
            if (m_NormalBackgroundImage != null)
            {
                m_NormalBackgroundImageColor = m_NormalBackgroundImage.color;
            }
            if (m_NormalBackgroundGradientColor != null)
            {
                m_NormalBackgroundTopColor = m_NormalBackgroundGradientColor.colorTop;
                m_NormalBackgroundBottomColor = m_NormalBackgroundGradientColor.colorBottom;
            }

            if (m_BossBackgroundImage != null)
            {
                m_BossBackgroundImageColor = m_BossBackgroundImage.color;
            }
            if (m_BossBackgroundGradientColor != null)
            {
                m_BossBackgroundTopColor = m_BossBackgroundGradientColor.colorTop;
                m_BossBackgroundBottomColor = m_BossBackgroundGradientColor.colorBottom;
            }
            if (m_BossLogoGradientColor != null)
            {
                m_BossBackgroundTopLogoColor = m_BossLogoGradientColor.colorTop;
                m_BossBackgroundBottomLogoColor = m_BossLogoGradientColor.colorBottom;
            }
        }
    }
}
