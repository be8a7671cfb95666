/*
 * Keeps every setting and record in static fields, filled from PlayerPrefs by Init and written
 * back in full by Save. Each list is stored as one comma-joined string under the key at the same
 * position in names, so Lists and names must list the fields in the same order. Fields hold their
 * defaults until Init runs, and Save writes whatever is in memory, so a Save before Init replaces
 * the stored values with the defaults.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Settings and records, kept in PlayerPrefs. Lists hold 30 entries, indexed (stage-1)*4+level.
/// openMap is not saved: it only steers the next main menu of this run.
/// </summary>
public static class SaveManager {
	public static bool soundEnabled = true, musicEnabled = true, soundMuted, bigControls, openMap;
	public static int character, completeTime, allEnemies1, allEnemies2, allEnemies3, allEnemies4, allEnemies5, allEnemies6;
	public static string language = "en";
	/// <summary>
	/// Thirty false entries at first; the static constructor then opens index 1, which is stage 1
	/// level 1 under the indexing rule.
	/// </summary>
	public static List<bool> levelUnlocked = new List<bool>(new bool[30]);
	public static List<int> bananas = NewList(), coins = NewList(), scores = NewList(), time = NewList(),
		enemies1 = NewList(), enemies2 = NewList(), enemies3 = NewList(), enemies4 = NewList(), enemies5 = NewList(), enemies6 = NewList(),
		maxEnemies1 = NewList(), maxEnemies2 = NewList(), maxEnemies3 = NewList(), maxEnemies4 = NewList(), maxEnemies5 = NewList(), maxEnemies6 = NewList();
	static bool loaded;
	/// <summary>
	/// Key names in the same order as the lists Lists returns. Init and Save pair them by position,
	/// so a new list needs its name at the same place in both.
	/// </summary>
	const string names = "bananas,coins,scores,time,enemies1,enemies2,enemies3,enemies4,enemies5,enemies6,maxEnemies1,maxEnemies2,maxEnemies3,maxEnemies4,maxEnemies5,maxEnemies6";

	/// <summary>
	/// Runs before any field is first used, so level 1 is open on a first run; a stored
	/// levelUnlocked string later overwrites this in Init.
	/// </summary>
	static SaveManager() {
		levelUnlocked[1] = true;
	}

	/// <summary>
	/// A separate list for each field, so the sixteen lists never share storage.
	/// </summary>
	static List<int> NewList() {
		return new List<int>(new int[30]);
	}

	/// <summary>
	/// Built on each call from the current fields, so it holds whichever list objects they refer to
	/// at that moment.
	/// </summary>
	static List<int>[] Lists() {
		return new List<int>[] { bananas, coins, scores, time, enemies1, enemies2, enemies3, enemies4, enemies5, enemies6,
			maxEnemies1, maxEnemies2, maxEnemies3, maxEnemies4, maxEnemies5, maxEnemies6 };
	}

	/// <summary>
	/// The given default is used only when the key is absent.
	/// </summary>
	static int ReadInt(string key, int value) {
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : value;
	}

	/// <summary>
	/// Stored as an int: 0 reads as false and any other value as true.
	/// </summary>
	static bool ReadBool(string key, bool value) {
		return ReadInt(key, value ? 1 : 0) != 0;
	}

	/// <summary>
	/// An absent key gives no entries, so the loops in Init leave that field as it is.
	/// </summary>
	static string[] ReadList(string key) {
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key).Split(',') : new string[0];
	}

	/// <summary>
	/// Loads once per run; later calls keep what is in memory.
	/// </summary>
	public static void Init() {
		if (loaded) return;
		loaded = true;
		soundEnabled = ReadBool("soundEnabled", soundEnabled);
		musicEnabled = ReadBool("musicEnabled", musicEnabled);
		soundMuted = ReadBool("soundMuted", soundMuted);
		bigControls = ReadBool("bigControls", bigControls);
		character = ReadInt("character", character);
		completeTime = ReadInt("completeTime", completeTime);
		allEnemies1 = ReadInt("allEnemies1", allEnemies1);
		allEnemies2 = ReadInt("allEnemies2", allEnemies2);
		allEnemies3 = ReadInt("allEnemies3", allEnemies3);
		allEnemies4 = ReadInt("allEnemies4", allEnemies4);
		allEnemies5 = ReadInt("allEnemies5", allEnemies5);
		allEnemies6 = ReadInt("allEnemies6", allEnemies6);
		if (PlayerPrefs.HasKey("language")) language = PlayerPrefs.GetString("language");
		string[] s = ReadList("levelUnlocked");
		// Only the first 30 stored entries count, and a shorter string leaves the remaining
		// entries untouched. Any entry other than "1" reads as false.
		for (int i = 0; i < s.Length && i < 30; i++) levelUnlocked[i] = s[i] == "1";
		List<int>[] lists = Lists();
		string[] keys = names.Split(',');
		for (int n = 0; n < lists.Length; n++) {
			s = ReadList(keys[n]);
			for (int i = 0; i < s.Length && i < 30; i++) {
				int v;
				// On a malformed entry TryParse sets v to 0, so the entry becomes 0 and nothing is
				// thrown.
				int.TryParse(s[i], out v);
				lists[n][i] = v;
			}
		}
	}

	public static void Save() {
		PlayerPrefs.SetInt("soundEnabled", soundEnabled ? 1 : 0);
		PlayerPrefs.SetInt("musicEnabled", musicEnabled ? 1 : 0);
		PlayerPrefs.SetInt("soundMuted", soundMuted ? 1 : 0);
		PlayerPrefs.SetInt("bigControls", bigControls ? 1 : 0);
		PlayerPrefs.SetInt("character", character);
		PlayerPrefs.SetInt("completeTime", completeTime);
		PlayerPrefs.SetInt("allEnemies1", allEnemies1);
		PlayerPrefs.SetInt("allEnemies2", allEnemies2);
		PlayerPrefs.SetInt("allEnemies3", allEnemies3);
		PlayerPrefs.SetInt("allEnemies4", allEnemies4);
		PlayerPrefs.SetInt("allEnemies5", allEnemies5);
		PlayerPrefs.SetInt("allEnemies6", allEnemies6);
		PlayerPrefs.SetString("language", language);
		// Written in the form Init reads back: for example [false, true, false, ...] becomes
		// "0,1,0,...".
		PlayerPrefs.SetString("levelUnlocked", string.Join(",", levelUnlocked.ConvertAll(u => u ? 1 : 0)));
		List<int>[] lists = Lists();
		string[] keys = names.Split(',');
		// Each list becomes a string such as "0,120,0,..." under its key from names.
		for (int n = 0; n < lists.Length; n++) PlayerPrefs.SetString(keys[n], string.Join(",", lists[n]));
		PlayerPrefs.Save();
	}

	public static void SetSoundEnabled(bool enabled) {
		soundEnabled = enabled;
		// Changing one setting writes the whole save, records included.
		Save();
	}

	public static void SetMusicEnabled(bool enabled) {
		musicEnabled = enabled;
		Save();
	}
}
