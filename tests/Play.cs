using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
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
		// The game's and plug-ins' statics are cleared and their initializers run again (a static
		// constructor cannot be invoked twice through reflection here).
		foreach (Type a in new[] { typeof(MainMenu), typeof(AdMob) })
			foreach (Type t in a.Assembly.GetTypes()) {
				if (t.ContainsGenericParameters) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
				if (t.TypeInitializer == null) continue;
				DynamicMethod m = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
				m.GetILGenerator().Emit(OpCodes.Call, t.TypeInitializer);
				m.GetILGenerator().Emit(OpCodes.Ret);
				m.Invoke(null, null);
			}
		Scenes.Register();
	}

	public static void Start(int scene)
	{
		NewRun();
		Engine.LoadLevel(scene);
		Engine.Step(5);
	}
}
