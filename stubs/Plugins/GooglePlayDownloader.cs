// Stand-in for the Google Play expansion-file (OBB) downloader: the folder is a setting; nothing
// can be downloaded here.
using System;
using System.IO;

public static class GooglePlayDownloader {
	public static string expansionFolder = Environment.GetEnvironmentVariable("GAME_OBB_FOLDER");
	public static bool fetchRequested;

	/// <summary>
	/// The folder, or null when unset or missing.
	/// </summary>
	public static string GetExpansionFilePath() {
		return Directory.Exists(expansionFolder) ? expansionFolder : null;
	}

	/// <summary>
	/// The first main.*.obb in the folder, or null.
	/// </summary>
	public static string GetMainOBBPath(string path) {
		if (!Directory.Exists(path)) return null;
		string[] files = Directory.GetFiles(path, "main.*.obb");
		Array.Sort(files);
		return files.Length > 0 ? files[0] : null;
	}

	public static void FetchOBB() {
		if (!fetchRequested) Console.WriteLine("GooglePlayDownloader: cannot download the expansion file here.");
		fetchRequested = true;
	}
}
