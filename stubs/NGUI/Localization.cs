// Stand-in for the NGUI toolkit: Localization (key = value text files) and NGUITools.PlaySound.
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
	// No audio headless: logs the clip.
	public static void PlaySound(AudioClip clip, float volume = 1f) {
		if (clip != null) Debug.Log("PlaySound " + clip.name);
	}
}
