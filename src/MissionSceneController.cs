/*
 * Builds the mission list screen: Start creates one list item per mission under the item
 * container, sizes the scrollable range, and can open a mission window straight away from a scene
 * argument. Update keeps the scroll bar in step with the list camera. Mission item clicks,
 * challenge and retire actions and mission-complete notifications all end in UpdateItemState,
 * which copies the stored state numbers onto the items. At most one mission window is tracked at a
 * time: ShowDetail opens and pushes it, and CloseMissionDetailWindow must clear it before another
 * can open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BooLang=Boo.Lang;
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class MissionSceneController : SceneController
{

	public GameObject missionItemsObject;
	public UIPanel scrollView;
	public UIScrollBar scrollBar;
	public GameObject viewport;
	public UIDraggableCamera listCamera;
	public GameObject missionItemPrefab;
	public GameObject missionDetailWindowPrefab;
	public GameObject missionCompleteWindowPrefab;
	public GameObject missionProgressWindowPrefab;

	public GameObject completeButton;

	private YRMissionDetailWindow detailWindow;
	private YRMissionItem[] missionItems;

	private MissionManager missionManager;
	private int showMissionIndex;
	private MissionData missionData;
	private int listLength;

	private static int LISTITEM_HEGHT = 180;

	public override void Start()
	{
		base.Start();
		// The completion button stays visible only when the user data has its mission-complete
		// flag set.
		if (!(((DataManager)UserDataManager.GetInstance()).GetData() as UserData).missionComplete) completeButton.SetActiveRecursively(false);

		missionData = MissionDataManager.GetInstance().GetData() as MissionData;
		missionManager = MissionManager.GetInstance();
		UnityScript.Lang.Array missionItemArray = new UnityScript.Lang.Array();
		for (int i= 0;i < missionManager.missions.Length;i++)
		{
			Mission mission = missionManager.missions[i];
			GameObject missionItem = SelreriaGUI.InstantiateToParent(this.missionItemsObject,this.missionItemPrefab);
			YRMissionItem yrMissionItem = (YRMissionItem) missionItem.GetComponent(typeof(YRMissionItem));
			yrMissionItem.SetMission(mission);
			yrMissionItem.target = this.gameObject;
			yrMissionItem.SetListCamera(this.listCamera);
			missionItemArray.Add(yrMissionItem);
		}
		// Item order matches the mission array, so an index into missionItems,
		// missionManager.missions and missionData.states names the same mission.
		this.missionItems = (YRMissionItem[])missionItemArray.ToBuiltin(typeof(YRMissionItem));

		UIGrid missionItemsGrid = (UIGrid)this.missionItemsObject.GetComponent(typeof(UIGrid));
		missionItemsGrid.repositionNow = true;

		// Scrollable range is the total item height minus twice the viewport's vertical scale; for
		// example 10 items with a viewport scale of 400 give 1800 - 800 = 1000.
		listLength = (int)(missionItems.Length * LISTITEM_HEGHT - viewport.transform.localScale.y * 2);

		// A "ShowItem" scene argument holds a mission index whose window opens as soon as the
		// scene starts.
		if (!(SceneController.args["ShowItem"] == null))
		{
			var index = RuntimeServices.UnboxInt32((SceneController.args["ShowItem"]));
			this.ShowDetail(index);
		}
		StartCoroutine_Auto (UpdateItemState());
	}

	public virtual void Update()
	{
		// pos runs from 0 at the top to 1 at the bottom of the list, since the camera's y goes
		// negative as the list scrolls down.
		float pos = -listCamera.transform.localPosition.y / (listLength);
		// Past either end the bar shrinks with the overshoot; a camera y of 200 with viewport
		// scale 400 gives 0.1 * (800 - 200) / 800 = 0.075.
		if (!(pos >= 0))
		{
			scrollBar.barSize = 0.1f * ((viewport.transform.localScale.y * 2 - Mathf.Abs(listCamera.transform.localPosition.y)) / (viewport.transform.localScale.y * 2));
		}  else if (!(pos <= 1))
		{
			scrollBar.barSize = 0.1f * ((viewport.transform.localScale.y * 2 - Mathf.Abs(listCamera.transform.localPosition.y + listLength)) / (viewport.transform.localScale.y * 2));

		}
		scrollBar.scrollValue = pos;
	}

				
	public virtual IEnumerator UpdateItemState ()
	{
		for (int i = 0; i < missionManager.missions.Length; i ++)
		{
			missionItems[i].UpdateState((MissionStates)missionData.states[i]);
		}
		// widgetsAreStatic is cleared for one frame so the panel can take in the changed item
		// widgets, then set again.
		scrollView.widgetsAreStatic = false;
		yield return null;
		scrollView.widgetsAreStatic = true;
	}
		
	public virtual void ShowDetail(int index)
	{
		if (detailWindow == null)
		{
			// Missions in state 0 open no window.
			if (missionData.states[index] == 0) return;
			this.showMissionIndex = index;
			GameObject windowPrefab = null;
			var state = missionData.states[index];
			// States 4 and 5 use the complete window, state 3 the progress window, and any other
			// nonzero state the detail window.
			if ((state == 4) || (state == 5))
			{
				windowPrefab = missionCompleteWindowPrefab;
			}
			else if (state == 3)
			{
				windowPrefab = missionProgressWindowPrefab;
			} else
			{
				windowPrefab = missionDetailWindowPrefab;
			}
			GameObject missionDetailWindow = SelreriaGUI.InstantiateToParent(this.gameObject,windowPrefab);
			detailWindow = (YRMissionDetailWindow)missionDetailWindow.GetComponent(typeof(YRMissionDetailWindow));
			detailWindow.Show();
			detailWindow.SetMissionInfo(missionManager.missions[index]);
			detailWindow.target = this.gameObject;
			// showMissionIndex, set above, is the mission that ChallengeMission later starts.
			PushWindow(detailWindow);
		}
	}

	public virtual void LockListView(bool @lock)
	{
		// Locking sets the camera's vertical drag scale to zero; unlocking restores it to 1.
		listCamera.scale.y = !@lock ? 1 : 0;
	}
		
	public virtual YRMissionItem[] GetMissionItems()
	{
		return missionItems;
	}

	public virtual void CloseMissionDetailWindow()
	{
		// Clearing this is what lets ShowDetail open a new window.
		detailWindow = null;
		PopWindow();
	}

	public virtual void ChallengeMission()
	{
		missionManager.StartMission(showMissionIndex);
		StartCoroutine_Auto(UpdateItemState());
	}
	public virtual void RetireMission()
	{
		missionManager.RetireMission();
		StartCoroutine_Auto(UpdateItemState());
	}

	public virtual void OnMissionItemClicked(int index)
	{
		// CheckMission runs before the refresh so that the item and the window chosen in
		// ShowDetail both read the state it may have changed.
		this.missionManager.CheckMission(index);
		this.missionItems[index].UpdateState((MissionStates)missionData.states[index]);
		this.ShowDetail(index);
	}

	public override void OnMissionCompleted(NotificationCenter.Notification notification)
	{
		base.OnMissionCompleted(notification);
		StartCoroutine_Auto(UpdateItemState());
	}

	public virtual void OnCompleteButtonClicked()
	{
		// The scene change runs on currentSceneController and passes "CompleteMission" = "1" to
		// the "Complete" scene.
		currentSceneController.StartCoroutine_Auto(currentSceneController.ChangeScene("Complete",new BooLang.Hash {{"CompleteMission","1"}}));
	}
	
	}
