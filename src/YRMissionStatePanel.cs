/*
 * Button showing the running mission's status. Start disables the whole object when there is no
 * current mission. An OnMissionCompleted notification switches the label and tints the button
 * blue. ShowDetail changes the scene, to Complete or Mission, with the mission id to show.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class YRMissionStatePanel : SelreriaGUI {
	public GameObject showDetailButton;
	
	public int missionId;
	public MissionStates state;
	
	public virtual void OnEnable () {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMissionCompleted");
	}
	
	public virtual void OnDisable () {
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnMissionCompleted");
	}

	public virtual void Start () {
		if (MissionManager.GetInstance().GetCurrentMission() == null) {
			// Disabled also makes ShowIfActive do nothing.
			gameObject.SetActiveRecursively(false);
			state = MissionStates.Disabled;
		} else {
			missionId = MissionManager.GetInstance().GetCurrentMission().missionId;
			SetButtonLabel(showDetailButton, Localization.instance.Get("mission_state_doing"));
			state = MissionStates.Doing;
		}
	}
	
	public virtual void OnMissionCompleted (NotificationCenter.Notification notification) {
		SetButtonLabel(showDetailButton, Localization.instance.Get("mission_state_complete"));
		state = MissionStates.Completed;
		// TweenColor.Begin fades the button to blue over half a second.
		TweenColor.Begin(showDetailButton, 0.5f, Color.blue);
	}

	public virtual void ShowIfActive () {
		if (state != MissionStates.Disabled) Show();
	}
	
	public override void Show () {
		showDetailButton.SetActiveRecursively(true);
		// The tint is started again because Show re-enables the button.
		if (state == MissionStates.Completed) TweenColor.Begin(showDetailButton, 0.5f, Color.blue);
	}
	
	public override void Hide () {
		showDetailButton.SetActiveRecursively(false);
	}
	
	public virtual void ShowDetail () {
		var missionData = MissionDataManager.GetInstance().GetData() as MissionData;
		var userData = UserDataManager.GetInstance().GetData() as UserData;
		// The Complete scene is chosen only when the mission data reports complete and
		// userData.missionComplete is still false.
		if (!userData.missionComplete && missionData.IsComplete()) {
			SceneController.currentSceneController.StartCoroutine(SceneController.currentSceneController.ChangeScene("Complete", new Hashtable { { "CompleteMission", "1" }, { "ShowItem", missionId } }));
		} else {
			SceneController.currentSceneController.StartCoroutine(SceneController.currentSceneController.ChangeScene("Mission", new Hashtable { { "ShowItem", missionId } }));
		}
	}
	
	public virtual void Lock (bool @lock) {
		// Only the collider is switched, so the button stays visible but ignores taps.
		showDetailButton.collider.enabled = !@lock;
	}
}
