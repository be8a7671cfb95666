using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named objects and flags shared between scripts, e.g. "player" and "playerAcceptInput".
/// </summary>
public static class Static {
	static Dictionary<string, GameObject> instances = new Dictionary<string, GameObject>();
	static Dictionary<string, bool> booleans = new Dictionary<string, bool>();

	public static void setInstance(string name, GameObject instance) {
		instances[name] = instance;
	}

	/// <summary>
	/// Null when nothing was registered under the name.
	/// </summary>
	public static GameObject getInstance(string name) {
		GameObject instance;
		instances.TryGetValue(name, out instance);
		return instance;
	}

	public static void setBoolean(string name, bool value) {
		booleans[name] = value;
	}

	/// <summary>
	/// False when never set.
	/// </summary>
	public static bool getBoolean(string name) {
		bool value;
		booleans.TryGetValue(name, out value);
		return value;
	}
}
