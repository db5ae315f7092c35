/*
 * Pulls every tracked robot toward this object during the magnet sequence, then clears them.
 * Activate shows the object and plays MagnetAnim. The On* handlers switch the robot handler off,
 * drop gravity on each robot and enable Update, which pushes the robots toward this transform
 * every frame. Later handlers parent the robots to the magnet and start the shadow animation. The
 * last one re-enables the handler, removes all robots, refreshes the count label and deactivates
 * the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Magnet : MonoBehaviour
{
	public Transform magnetForcePosition;

	public RobotHandler robotHandler;

	public MainSceneController mainSceneController;

	private float magnetForce;

	public virtual void Start()
	{
		// Update stays off until OnMagnetAppeared, so no pull is applied while robots still have
		// gravity.
		enabled = false;
	}

	public virtual void Update()
	{
		AttractionRobots();
	}

	public virtual void OnMagnetAppeared()
	{
		((Behaviour)robotHandler).enabled = false;
		GameObject robot = default(GameObject);
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator((object)RobotHandler.GetRobots());
		while (enumerator.MoveNext())
		{
			object obj = enumerator.Current;
			if (!(obj is GameObject))
			{
				obj = RuntimeServices.Coerce(obj, typeof(GameObject));
			}
			robot = (GameObject)obj;
			// Destroyed robots compare equal to null under Unity's overloaded ==, so they are
			// skipped rather than throwing.
			if (!((UnityEngine.Object)robot == (UnityEngine.Object)null))
			{
				robot.rigidbody.useGravity = false;
				UnityRuntimeServices.Update(enumerator, (object)robot);
			}
		}
		enabled = true;
	}

	public virtual void OnStartDisappeared()
	{
		GameObject robot = default(GameObject);
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator((object)RobotHandler.GetRobots());
		while (enumerator.MoveNext())
		{
			object obj = enumerator.Current;
			if (!(obj is GameObject))
			{
				obj = RuntimeServices.Coerce(obj, typeof(GameObject));
			}
			robot = (GameObject)obj;
			if (!((UnityEngine.Object)robot == (UnityEngine.Object)null))
			{
				// Once parented, the robots follow the magnet's own movement.
				robot.transform.parent = transform;
				UnityRuntimeServices.Update(enumerator, (object)robot);
			}
		}
	}

	public virtual void OnRobotDisappeared()
	{
		robotHandler.StartShadowAnimation();
	}

	public virtual void OnMagnetDisappeared()
	{
		((Behaviour)robotHandler).enabled = true;
		// Removal runs before the label refresh so the label shows the emptied count.
		RobotHandler.RemoveAllRobots();
		mainSceneController.UpdateRobotCountLabel();
		gameObject.SetActiveRecursively(false);
		// Activate only reactivates the GameObject, so attraction resumes only when
		// OnMagnetAppeared sets enabled again.
		enabled = false;
	}

	public virtual void Activate()
	{
		gameObject.SetActiveRecursively(true);
		((Component)this).animation.Play("MagnetAnim");
	}

	public virtual void AttractionRobots()
	{
		GameObject robot = default(GameObject);
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator((object)RobotHandler.GetRobots());
		while (enumerator.MoveNext())
		{
			object obj = enumerator.Current;
			if (!(obj is GameObject))
			{
				obj = RuntimeServices.Coerce(obj, typeof(GameObject));
			}
			robot = (GameObject)obj;
			if (!((UnityEngine.Object)robot == (UnityEngine.Object)null))
			{
				// The push has unit direction, so its size does not depend on distance. Example:
				// at 60 frames per second each robot gets 2000 / 60, about 33 units of force per
				// frame.
				robot.rigidbody.AddForce((transform.position - robot.transform.position).normalized * magnetForce * Time.deltaTime);
				UnityRuntimeServices.Update(enumerator, (object)robot);
			}
		}
	}

	public Magnet()
	{
		// Pull strength before it is scaled by Time.deltaTime.
		magnetForce = 2000f;
	}
}
