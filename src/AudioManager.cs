using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the BGM and the sound effects by name; clips are loaded from Resources/Sound. One instance
/// lives across scenes. The mute settings are kept in PlayerPrefs; muted sound does not play, and a muted SE
/// also silences NGUITools.PlaySound.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private const string MUTE_KEY    = "AudioManager_Mute";
	private const string MUTE_SE_KEY = "AudioManager_MuteSE";

	public enum Fade
	{
		In,
		Out
	}

	private static AudioManager instance;
	private AudioSource bgm;
	private AudioSource se;

	/// <summary>
	/// Null until the first AudioManager wakes.
	/// </summary>
	public static AudioManager GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// The first instance survives scene loads; a later copy destroys itself.
	/// </summary>
	public void Awake()
	{
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			bgm = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			bgm.loop = true;
			bgm.mute = IsMute();
			se = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			NGUITools.soundVolume = IsMuteSE() ? 0 : 1;
		} else {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Starts the BGM at full volume. A muted BGM runs silently (it still counts as playing).
	/// </summary>
	public virtual void Play(string name)
	{
		bgm.clip = LoadClip(name);
		bgm.volume = 1;
		bgm.Play();
		if (!bgm.mute) Debug.Log("BGM " + name);
	}

	public virtual void PlaySE(string name)
	{
		if (IsMuteSE()) return;
		se.clip = LoadClip(name);
		se.Play();
		Debug.Log("SE " + name);
	}

	public virtual bool IsPlayingBGM()
	{
		return bgm.isPlaying;
	}

	public virtual void Loop(bool loop)
	{
		bgm.loop = loop;
	}

	/// <summary>
	/// Moves the BGM volume from 0 to 1 (In) or from 1 to 0 (Out) over duration seconds.
	/// </summary>
	public virtual IEnumerator FadeEffect(float duration, Fade fade)
	{
		float start = fade == Fade.In ? 0 : 1;
		for (float t = 0; t < 1; t += Time.deltaTime / duration) {
			bgm.volume = Mathf.Lerp(start, 1 - start, t);
			yield return null;
		}
		bgm.volume = 1 - start;
	}

	public virtual void Mute(bool mute)
	{
		PlayerPrefsX.SetBool(MUTE_KEY, mute);
		PlayerPrefs.Save();
		bgm.mute = mute;
	}

	public virtual bool IsMute()
	{
		return PlayerPrefsX.GetBool(MUTE_KEY);
	}

	public virtual void MuteSE(bool mute)
	{
		PlayerPrefsX.SetBool(MUTE_SE_KEY, mute);
		PlayerPrefs.Save();
		NGUITools.soundVolume = mute ? 0 : 1;
	}

	public virtual bool IsMuteSE()
	{
		return PlayerPrefsX.GetBool(MUTE_SE_KEY);
	}

	private static AudioClip LoadClip(string name)
	{
		return Resources.Load("Sound/" + name, typeof(AudioClip)) as AudioClip;
	}
}
