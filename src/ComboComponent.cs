/*
 * Displays the combo counter. Start registers the component with ComboManager and hides it. ShowUI
 * reveals it and draws the count as per-digit text, toggles two text effects from the combo data,
 * and shows the attack rate as a percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class ComboComponent : MonoBehaviour
    {
        [SerializeField]
        private Text m_ComboRate;
        public List<ComboTextComponent> ComboText;
        public List<GameObject> ComboTextEffect;
        private int m_SampleTextIndex = 0;

        private void Start()
        {
            ComboManager.Instance.ComboComponentObject = this;
            ActiveUI(false);
        }

        public void ShowUI(int comboCount)
        {
            // Counts of 0 or 1 leave the display as it is.
            if(comboCount > 1)
            {
                ActiveUI(true);
                UpdateUI(comboCount);
            }
        }

        private void UpdateUI(int comboCount)
        {
            if (ComboTextEffect != null && ComboTextEffect.Count > 1)
            {
                GameConfig.ComboDataInfo info = ComboManager.Instance.GetComboData(comboCount);

                // TextEffect is a bit mask: bit 1 drives ComboTextEffect[0] and bit 2 drives
                // ComboTextEffect[1], so 3 shows both and 2 only the second. Toggling happens only
                // when the value changes, so with the initial 0 a first value of 0 leaves both as
                // they were.
                if (m_SampleTextIndex != info.TextEffect)
                {
                    m_SampleTextIndex = info.TextEffect;
                    if (ComboTextEffect[0] != null)
                    {
                        ComboTextEffect[0].SetActive(((info.TextEffect & 1) != 0));
                    }

                    if (ComboTextEffect[1] != null)
                    {
                        ComboTextEffect[1].SetActive(((info.TextEffect & 2) != 0));
                    }
                }               
            }
            
            if (ComboText != null)
            {
                int number = comboCount;
                // Slot 0 holds the ones digit: 125 with four slots shows 5, 2, 1 and hides the
                // fourth, and digits beyond the slot count are dropped.
                for(int i = 0; i < ComboText.Count; i++)
                {
                    if(number == 0)
                    {
                        ComboText[i].gameObject.SetActive(false);  
                        continue;
                    }                                      
                    
                    int sampleNumber = number % 10;
                    number = number / 10;
                    
                    ComboText[i].gameObject.SetActive(true);                    
                    ComboText[i].SetText(sampleNumber);
                }   
            }         

            if(m_ComboRate)
            {
                // A rate of 1.25 shows as 125%.
                m_ComboRate.text = (ComboManager.Instance.GetAttackRate(comboCount) * 100f).ToString("0")+ "%";
            }
        }

        public void ActiveUI(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
