// Stand-in for the NGUI toolkit: Localization (key = value text files) and NGUITools.PlaySound with its soundVolume.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour {
	static Localization mInstance;

	[NonSerialized] string mLanguage;
	[NonSerialized] Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static Localization instance {
		get {
			if (mInstance == null)
				foreach (Localization l in FindObjectsOfType(typeof(Localization))) { mInstance = l; break; }
			return mInstance;
		}
	}

	// Setting it reads Assets/Resources/<language>.txt, one "key = value" a line.
	public string currentLanguage {
		get { return mLanguage; }
		set {
			mLanguage = value;
			mDictionary.Clear();
			TextAsset asset = Resources.Load(value, typeof(TextAsset)) as TextAsset;
			if (asset == null) return;
			foreach (string line in asset.text.Split('\n')) {
				int eq = line.IndexOf('=');
				if (eq > 0) mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
	}

	public void Awake() {
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}

	public string Get(string key) {
		string value;
		return mDictionary.TryGetValue(key, out value) ? value : key;
	}
}

public static class NGUITools {
	// The sound effect volume for every PlaySound; 0 silences them.
	public static float soundVolume = 1f;

	// No audio headless: logs the clip, unless its volume is 0.
	public static void PlaySound(AudioClip clip, float volume = 1f) {
		if (clip != null && volume * soundVolume != 0f) Debug.Log("PlaySound " + clip.name);
	}
}
