// Stand-in for the Flurry analytics plug-in: keeps and prints the session start, the log flag and
// each event.
using System;
using System.Collections.Generic;

public static class FlurryAndroid {
	public static string apiKey;
	public static bool[] sessionFlags;
	public static int sessionStarts;
	public static bool logEnabled;
	public static List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void onStartSession(string apiKey, bool flag1, bool flag2, bool flag3) {
		FlurryAndroid.apiKey = apiKey;
		sessionFlags = new bool[] { flag1, flag2, flag3 };
		sessionStarts++;
		Console.WriteLine("Flurry: session " + apiKey);
	}

	public static void setLogEnabled(bool enabled) {
		logEnabled = enabled;
		Console.WriteLine("Flurry: log " + enabled);
	}

	/// <summary>
	/// Kept here and printed only; the real plug-in hands each event to the Flurry SDK.
	/// </summary>
	public static void logEvent(string name, Dictionary<string, string> parameters) {
		events.Add(new KeyValuePair<string, Dictionary<string, string>>(name, parameters));
		Console.WriteLine("Flurry: " + name + " " + (parameters == null ? "" : string.Join(", ", parameters)));
	}
}
