// Stand-in for the Flurry analytics plugin: FlurryManager logs each event.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class FlurryManager
{
	public static void logEvent(string name)
	{
		Debug.Log("Flurry " + name);
	}

	// Keys are sorted so the line reads the same on every run.
	public static void logEvent(string name, Hashtable parameters)
	{
		var pairs = new List<string>();
		foreach (DictionaryEntry e in parameters) pairs.Add(e.Key + "=" + e.Value);
		pairs.Sort(string.CompareOrdinal);
		Debug.Log("Flurry " + name + " {" + string.Join(", ", pairs) + "}");
	}
}
