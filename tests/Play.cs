using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game afresh for a test: a new run (the game's static state as at launch, empty saved
/// preferences) on the stand-in host, with the start's scenes registered.
/// </summary>
public static class Play
{
	public static void NewRun(bool keepPrefs = false)
	{
		Engine.Reset();
		if (!keepPrefs) {
			PlayerPrefs.path = Path.GetTempFileName();
		}
		PlayerPrefs.Reload();
		foreach (Type a in new[] { typeof(MainMenu), typeof(AdMob) })
			foreach (Type t in a.Assembly.GetTypes())
				if (t.TypeInitializer != null && !t.ContainsGenericParameters) t.TypeInitializer.Invoke(null, null);
		Scenes.Register();
	}

	public static void Start(int scene)
	{
		NewRun();
		Engine.LoadLevel(scene);
		Engine.Step(5);
	}
}
