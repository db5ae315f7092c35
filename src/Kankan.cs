/*
 * Keeps a hit particle effect stopped at start and, on HitEffectKankan, plays it together with a
 * sound through NGUI's sound helper.
 */
using Boo.Lang;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Kankan : MonoBehaviour
{
	public ParticleSystem kankanEffect;

	public AudioClip kankanSound;

	public virtual void Start()
	{
		this.kankanEffect.Stop();
		return;
	}

	public virtual void HitEffectKankan()
	{
		this.kankanEffect.Play();
		NGUITools.PlaySound(this.kankanSound);
		return;
	}

	public virtual void Main()
	{
	}
}
