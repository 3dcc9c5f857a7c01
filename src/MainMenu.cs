/*
 * Prepares the main menu scene. Awake loads the listed sprite atlases before initializing the
 * sprite manager and applies the menu performance settings. Start then notifies the relay station
 * that the scene has been entered.
 */
namespace GalriVo.Inverse
{
	using UnityEngine;
	using System.Collections.Generic;

	public class MainMenu : MonoBehaviour
	{
		[SerializeField]
		private List<GameObject> m_IphoneXObjectList;

		void Awake()
		{
			var sp = SpriteManager.Instance;

			List<string> atlasNames = new List<string>();
			atlasNames.Add("Core");
			atlasNames.Add("UI02");
			atlasNames.Add("Tutorial");
			sp.LoadTextures(atlasNames);

			SpriteManager.Instance.Initialize();
			PerformanceSetting.SetMainMenuPerformance();

			//Iphone X 圖片切換
			if (CommonUtility.IsLowerScreenAspectRatio())
			{
				for (int i = 0; i < m_IphoneXObjectList.Count; i++)
				{
					m_IphoneXObjectList[i].SetActive(true);
				}
			}
		}

		void Start()
		{
			SceneRelayStation.Instance.MainMenuObject.OnEnterScene();
		}
	}
}
