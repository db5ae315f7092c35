/*
 * Resets this body to (0, 10, 0) with zero velocity once it is over 22 units from the origin.
 */
using System;
using UnityEngine;

[Serializable]
public class Repositioner : MonoBehaviour
{
	public virtual void Update()
	{
		if (Vector3.Distance(Vector3.zero, transform.position) > 22)
		{
			transform.position = new Vector3(0, 10, 0);
			rigidbody.velocity = Vector3.zero;
		}
	}
}
