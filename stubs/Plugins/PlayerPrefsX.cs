// Stand-in for the PlayerPrefsX script: bools and arrays kept in PlayerPrefs as strings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

// Numbers are joined with ','; bools are '1'/'0' characters; each string is "<length>:<text>".
// A missing key reads as false or as an empty array.
public static class PlayerPrefsX
{
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetString(key, value ? "1" : "0");
	}

	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetString(key) == "1";
	}

	public static void SetIntArray(string key, int[] value)
	{
		PlayerPrefs.SetString(key, string.Join(",", Array.ConvertAll(value, v => v.ToString(inv))));
	}

	public static int[] GetIntArray(string key)
	{
		return Array.ConvertAll(Parts(key), s => int.Parse(s, inv));
	}

	public static void SetFloatArray(string key, float[] value)
	{
		PlayerPrefs.SetString(key, string.Join(",", Array.ConvertAll(value, v => v.ToString("R", inv))));
	}

	public static float[] GetFloatArray(string key)
	{
		return Array.ConvertAll(Parts(key), s => float.Parse(s, inv));
	}

	public static void SetBoolArray(string key, bool[] value)
	{
		PlayerPrefs.SetString(key, string.Concat(Array.ConvertAll(value, v => v ? "1" : "0")));
	}

	public static bool[] GetBoolArray(string key)
	{
		return Array.ConvertAll(PlayerPrefs.GetString(key).ToCharArray(), c => c == '1');
	}

	public static void SetStringArray(string key, string[] value)
	{
		var sb = new StringBuilder();
		foreach (string s in value) sb.Append(s.Length).Append(':').Append(s);
		PlayerPrefs.SetString(key, sb.ToString());
	}

	public static string[] GetStringArray(string key)
	{
		string stored = PlayerPrefs.GetString(key);
		var list = new List<string>();
		for (int i = 0; i < stored.Length;) {
			int colon = stored.IndexOf(':', i);
			int length = int.Parse(stored.Substring(i, colon - i), inv);
			list.Add(stored.Substring(colon + 1, length));
			i = colon + 1 + length;
		}
		return list.ToArray();
	}

	static string[] Parts(string key)
	{
		string stored = PlayerPrefs.GetString(key);
		return stored.Length == 0 ? new string[0] : stored.Split(',');
	}
}
