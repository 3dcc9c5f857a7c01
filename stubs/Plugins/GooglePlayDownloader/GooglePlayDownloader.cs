// Plug-in stand-in (Google Play OBB downloader): the expansion folder is Application.persistentDataPath; nothing is
// downloaded, so a main file is there only if someone put a main.*.obb there.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static string GetExpansionFilePath() => Application.persistentDataPath;

	public static string GetMainOBBPath(string expansionFilePath)
	{
		string[] files = Directory.Exists(expansionFilePath) ? Directory.GetFiles(expansionFilePath, "main.*.obb") : new string[0];
		return files.Length > 0 ? files[0] : null;
	}

	public static void FetchOBB() { }
}
