/*
 * Binds three toggles to their settings: music, sound effects and the hero indicator. At Start
 * each toggle takes its stored value, with volumes above zero counting as on, and gets its label.
 * After that, every change writes the toggle state back to AudioManager or PlayerSystem and
 * refreshes the localized label and icon. Each block is skipped when its toggle is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;


namespace GalriVo.Inverse
{
    public class MenuContentComponent : MonoBehaviour
    {

        public Toggle MusicSwitch;
        public Text MusicSwitchText;
        public Image MusicIcon;
        public Sprite MusicOn;
        public Sprite MusicOff;
        public Toggle SfxSwitch;
        public Text SfxSwitchText;
        public Image SfxIcon;
        public Sprite SfxOn;
        public Sprite SfxOff;
        public Toggle IndicatorSwitch;
        public Text IndicatorSwitchText;
        public Image IndicatorIcon;
        public Sprite IndicatorOn;
        public Sprite IndicatorOff;

        public void Start()
        {
            SetupMusicSwitch();
            SetupSfxSwitch();
            SetupIndicatorSwitch();
        }

        protected void SetupMusicSwitch()
        {
            if (null != MusicSwitch)
            {
                // The listener is added before isOn is assigned. When the stored state differs
                // from the toggle's serialized value, setting isOn fires the handler and writes
                // that same state back once. The sfx and indicator setups follow the same order.
                MusicSwitch.onValueChanged.AddListener(OnMusicButtonClicked);
                MusicSwitch.isOn = AudioManager.Instance.MusicVolume > 0f;
                UpdateMusicText();
            }
        }

        protected void SetupSfxSwitch()
        {
            if (null != SfxSwitch)
            {
                SfxSwitch.onValueChanged.AddListener(OnSfxButtonClicked);
                SfxSwitch.isOn = AudioManager.Instance.SfxVolume > 0f;
                UpdateSfxText();
            }
        }

        protected void SetupIndicatorSwitch()
        {
            if (null != IndicatorSwitch)
            {
                IndicatorSwitch.onValueChanged.AddListener(OnIndicatorButtonClicked);
                IndicatorSwitch.isOn = PlayerSystem.Instance.IsShowHeroIndicator;
                UpdateIndicatorText();
            }
        }

        /// <summary>
        /// The bool argument is not read; the handler uses the toggle's current isOn, which holds
        /// that value when called through onValueChanged.
        /// </summary>
        public void OnMusicButtonClicked(bool isClicked)
        {
            if (null != MusicSwitch)
            {
                AudioManager.Instance.SetMusicActive(MusicSwitch.isOn);
                UpdateMusicText();
            }
        }

        public void OnSfxButtonClicked(bool isClicked)
        {
            if (null != SfxSwitch)
            {
                AudioManager.Instance.SetSfxActive(SfxSwitch.isOn);
                UpdateSfxText();
            }
        }

        public void OnIndicatorButtonClicked(bool isClicked)
        {
            if (null != IndicatorSwitch)
            {
                PlayerSystem.Instance.IsShowHeroIndicator = IndicatorSwitch.isOn;
                UpdateIndicatorText();
            }
        }

        protected void UpdateMusicText()
        {
            if (null != MusicSwitchText)
            {
                // Each refresh looks up the label text again through SSLocalization by its on or
                // off key. Only the label is null-checked here, so MusicSwitch and MusicIcon need
                // to be assigned along with it.
                MusicSwitchText.text = MusicSwitch.isOn ? SSLocalization.Instance.GetString("id_settingpage_musicon_text") : SSLocalization.Instance.GetString("id_settingpage_musicoff_text");
                MusicIcon.sprite = MusicSwitch.isOn ? MusicOn : MusicOff;
            }
        }

        protected void UpdateSfxText()
        {
            if (null != SfxSwitchText)
            {
                SfxSwitchText.text = SfxSwitch.isOn ? SSLocalization.Instance.GetString("id_settingpage_sfxon_text") : SSLocalization.Instance.GetString("id_settingpage_sfxoff_text");
                SfxIcon.sprite = SfxSwitch.isOn ? SfxOn : SfxOff;
            }
        }

        protected void UpdateIndicatorText()
        {
            if (null != IndicatorSwitchText)
            {
                IndicatorSwitchText.text = IndicatorSwitch.isOn ? SSLocalization.Instance.GetString("id_settingpage_indicator_on_text") : SSLocalization.Instance.GetString("id_settingpage_indicator_off_text");
                IndicatorIcon.sprite = IndicatorSwitch.isOn ? IndicatorOn : IndicatorOff;
            }
        }


    }
}
