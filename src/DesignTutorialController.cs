/*
 * Runs the design-scene tutorial steps. After the shared event runner starts, Init turns off every
 * collider under the first robot item at the end of the first frame. The step methods, reached by
 * name from CallFunction events, then set the context that Done must match, re-enable or disable
 * that robot's collider, show indicators and lock or unlock the menu button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class DesignTutorialController : TutorialController
{
	public DesignSceneController designSceneController;

	/// <summary>
	/// The tutorial name is set before base.Start runs the first event, so IsTutorial(name) holds
	/// during that event.
	/// </summary>
	public override void Start()
	{
		DesignTutorialController designTutorialController = this;
		tutorial = "DesignTutorial";
		base.Start();
		StartCoroutine_Auto(designTutorialController.Init());
	}

	private IEnumerator Init()
	{
		// Waiting for the frame end puts this after the other Start calls of that frame.
		// GetRobotItems()[0] needs at least one item.
		yield return new WaitForEndOfFrame();
		UnityScript.Lang.Array colliders = designSceneController.GetRobotItems()[0].GetComponentsInChildren(typeof(Collider));
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator((object)colliders);
		while (enumerator.MoveNext())
		{
			object obj = enumerator.Current;
			if (!(obj is Collider))
			{
				obj = RuntimeServices.Coerce(obj, typeof(Collider));
			}
			Collider collider = (Collider)obj;
			collider.enabled = false;
			UnityRuntimeServices.Update(enumerator, (object)collider);
		}
	}

	public virtual void TapRoboTutorial()
	{
		context = "RoboTap";
		ShowIndicator("Robo");
		// Only the first item's own collider comes back on. Colliders on its children, turned off
		// in Init, stay off.
		designSceneController.GetRobotItems()[0].collider.enabled = true;
	}

	public virtual IEnumerator TapMissionTutorial()
	{
		context = "MissionTap";
		designSceneController.BroadcastMessage("Hide");
		// Half a second passes between the Hide broadcast and the collider and indicator changes.
		yield return new WaitForSeconds(0.5f);
		designSceneController.GetRobotItems()[0].collider.enabled = false;
		ShowIndicator("Menu");
		designSceneController.LockMenuButton(false);
	}

	public virtual void DisableMenuButton()
	{
		designSceneController.LockMenuButton(true);
	}
}
