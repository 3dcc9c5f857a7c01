using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Startup component that opens the entry scene only once the main expansion file path
	/// resolves.
	/// </summary>
	public class MainOBB : MonoBehaviour {
		// Use this for initialization
		void Start () {
			CheckObb();	
		}
		
		private void LoadEntryScene()
		{
			SceneManager.LoadScene("EntryScene");
		}
		
		private void CheckObb()
		{
			// Check expansion path
			string pathExp = GooglePlayDownloader.GetExpansionFilePath();
			if (pathExp == null)
			{
				Debug.Log("External storage is not available!");
			} else {
				// main file
				string pathMain = GooglePlayDownloader.GetMainOBBPath(pathExp);
				Debug.Log("Main = ..." + (pathMain == null ? " NOT AVAILABLE" : pathMain.Substring(pathExp.Length)));

				// If don't have obb main file yet, let's the extender check the obb again - an auto check
				if (pathMain == null)
				{
					GooglePlayDownloader.FetchOBB();
					// The main file is missing, so after asking the downloader to fetch it, keep
					// polling until it appears.
					StartCoroutine(ValidateObb());
				} else {
					LoadEntryScene();
				}
			}
		}

		/// periodically checks whether the main file extension exists. 
		/// once it has been found, load the entry scene.
		IEnumerator ValidateObb ()
		{
			string pathExp = GooglePlayDownloader.GetExpansionFilePath();
			string pathMain = null;
			
			do
			{
				// Waits before each check, so the path is rechecked every half second with no
				// limit on attempts.
				yield return new WaitForSeconds(0.5f);
				pathMain = GooglePlayDownloader.GetMainOBBPath(pathExp);
			} while (pathMain == null);
			
			LoadEntryScene();
		}
	}
}
