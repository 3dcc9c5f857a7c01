/*
 * Prepares shared gameplay services when the scene loads. Awake loads sprite textures from five
 * folders before initializing SpriteManager, the hero team, battle effects and performance
 * settings. Start then runs a coroutine that waits eight seconds.
 */
using Spine.Unity.Modules;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
	[AddComponentMenu("Inverse/Main")]
	public class Main : MonoBehaviour 
	{
		public GameObject LevelSceneFSMObject;
        // Use this for initialization
		void Awake () 
		{
            var instance = SpriteManager.Instance;
            List<string> folders = new List<string>();
            folders.Add("Core");
            folders.Add("GamePlay");
            folders.Add("UI02");
            folders.Add("Tutorial");
            folders.Add("GameText");

            // Textures are loaded before Initialize is called on the same SpriteManager.
            instance.LoadTextures(folders);
            SpriteManager.Instance.Initialize();

			HeroTeamComponent.Current.Initialized();
            BattleEffectManager.Instance.Initialized();

            PerformanceSetting.SetGamePlayPerformance();
		}

        void Start()
        {
            StartCoroutine(AsyncLoadAllUnitContent());
        }
        private IEnumerator AsyncLoadAllUnitContent()
        {
            // Yields once per frame until eight seconds of scaled game time have passed, then ends
            // with no further work.
            var stop_time = Time.time + 8f;
            while (Time.time < stop_time)
                yield return null;
        }
	}
}
