// Engine stand-in: UnityEngine.Advertisements. No ads are fetched or shown: an ad is always ready and a shown ad
// ends as Finished on the next frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static void Initialize(string gameId) { }
		public static bool IsReady() { return true; }
		public static void Show(string placementId, ShowOptions options) { new GameObject("Advertisement").AddComponent<ShownAd>().options = options; }

		class ShownAd : MonoBehaviour
		{
			public ShowOptions options;
			void Update()
			{
				Destroy(gameObject);
				if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
			}
		}
	}
}
