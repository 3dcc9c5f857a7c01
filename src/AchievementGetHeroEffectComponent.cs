/*
 * Shows a hero reward popup: Init fills in the hero name and loads the hero class image, then
 * wires the finish button. A one-second coroutine sets m_CanFinish, and only after that does a
 * click run onFinish and destroy the popup's GameObject.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class AchievementGetHeroEffectComponent : MonoBehaviour {
		[SerializeField] private Text m_HeroNameText;
		[SerializeField] private Image m_HeroImage;
		[SerializeField] private Button m_FinishButton;

		private bool m_CanFinish;

		public void Init(int heroID, int heroClassID, System.Action onFinish)
		{
			StartCoroutine(WaitForAnimation());

			if(m_HeroNameText != null) {
				m_HeroNameText.text = ContentLocaleTable.GetHeroName(heroID);
			}
			if(m_HeroImage != null) {
				ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetHeroClassFullImageName(heroClassID), m_HeroImage, null);
			}
			if(m_FinishButton != null) {
				// Clicks during the first second are ignored, but the listener stays attached, so
				// a later click still finishes.
				m_FinishButton.onClick.AddListener(() => {
					if(m_CanFinish) {
						if(onFinish != null) {
							onFinish();
						}
						Destroy(gameObject);
					}
				});	
			}
		}

		IEnumerator WaitForAnimation()
		{
			yield return new WaitForSeconds(1f);
			m_CanFinish = true;
		}
	}
}
