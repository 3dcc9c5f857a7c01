// Engine stand-in: UnityEngine.SceneManagement - loading a scene clears every root not kept by DontDestroyOnLoad; scenes are empty.
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_Name;
		public string name => m_Name ?? "";
	}

	public static class SceneManager
	{
		internal static Scene active;
		public static Scene GetActiveScene() => active;
		/// <summary>Destroys (at the end of this frame) every root object not kept, and makes the named scene active.</summary>
		public static void LoadScene(string sceneName)
		{
			foreach (var go in FrameLoop.objects.Where(g => g.transform.parent is null && !g.keep).ToList()) Object.Destroy(go);
			active = new Scene { m_Name = sceneName };
		}
		public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
	}
}
