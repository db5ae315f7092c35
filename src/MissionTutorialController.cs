/*
 * Guides the mission scene. Init locks the menu, back button and list view, and disables every
 * collider under the mission items. The steps then make only the first mission item tappable,
 * unlock the detail window's start button while turning that item off again, and finally report
 * completion through SelreriaManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MissionTutorialController : TutorialController
{
	public MissionSceneController missionSceneController;

	public override void Start()
	{
		MissionTutorialController missionTutorialController = this;
		tutorial = "MissionTutorial";
		base.Start();
		StartCoroutine_Auto(missionTutorialController.Init());
	}

	private IEnumerator Init()
	{
		// The end-of-frame wait runs this after the other Start calls of that frame.
		yield return new WaitForEndOfFrame();
		missionSceneController.LockMenuButton(true);
		missionSceneController.LockBackButton(true);
		missionSceneController.LockListView(true);
		UnityScript.Lang.Array colliders = missionSceneController.missionItemsObject.GetComponentsInChildren(typeof(Collider));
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

	public virtual void TapMissionItemTutorial()
	{
		context = "MissionItemTap";
		ShowIndicator("MissionItem");
		// Only index 0 becomes tappable, so GetMissionItems must return at least one item.
		missionSceneController.GetMissionItems()[0].collider.enabled = true;
	}

	public virtual void StartMissionTutorial()
	{
		context = "StartMission";
		ShowIndicator("StartMission");
		((YRMissionDetailWindow)((Component)missionSceneController).GetComponentInChildren(typeof(YRMissionDetailWindow))).UnlockStartButton();
		// The item is locked again once the detail window is in use, so a second tap can't reopen
		// it.
		missionSceneController.GetMissionItems()[0].collider.enabled = false;
	}

	public virtual void CompleteTutorial()
	{
		SelreriaManager.GetInstance().CompleteTutorial();
	}
}
