/*
 * Removes its game object once the particle system found among its children has stopped being
 * alive, or at the first Update if none was found.
 */
using Boo.Lang;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ConfettiEffect : MonoBehaviour
{
	public ParticleSystem ps;

	public virtual void Start()
	{
		this.ps = (ParticleSystem) this.GetComponentInChildren(typeof(ParticleSystem));
		return;
	}

	public virtual void Update()
	{
		if (this.ps)
		{
			if (!this.ps.IsAlive())
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
		else
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
		return;
	}
}
