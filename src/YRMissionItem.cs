/*
 * One row of the mission list. SetMission stores the mission and renames the game object with a
 * three-digit key built from the saved state and the mission id. UpdateState fills the labels, the
 * lock panel and the new icon. Clicks send the mission id to the target.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class YRMissionItem : SelreriaGUI {
	private int index;
	
	private Mission mission;
	public UILabel titleLabel;
	public UILabel noLabel;
	public GameObject lockPanel;
	public UILabel stateLabel;
	public UILabel compensationLabel;
	public UISprite newIcon;
	
	public virtual void SetMission (Mission mission) {
		index = mission.missionId;
		var data = MissionDataManager.GetInstance().GetData() as MissionData;
		int order = 0;
		// Sort weights for raw state values. State 3 gives 0, 4 gives 100, 1 and 2 give 200, 5
		// gives 400 and 0 gives 500. An unlisted value also gives 0.
		switch (data.states[mission.missionId]) {
			case 0:
				order = 500;
				break;
			case 1:
				order = 200;
				break;
			case 2:
				order = 200;
				break;
			case 3:
				order = 000;
				break;
			case 4:
				order = 100;
				break;
			case 5:
				order = 400;
				break;
		}
		// State 0 with missionId 7 gives "507"; state 3 gives "007". Keys stay in separate
		// hundreds only while missionId is below 100.
		name = string.Format("{0:D3}", order + mission.missionId);
		this.mission = mission;
	}

	public virtual void OnItemClicked () {
		// index holds the missionId saved by SetMission.
		if (target != null) target.SendMessage("OnMissionItemClicked", index, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void SetListCamera (UIDraggableCamera camera) {
		var drag = GetComponentInChildren(typeof(UIDragCamera)) as UIDragCamera;
		if (drag != null) drag.draggableCamera = camera;
	}

	public virtual void ChangeAlpha (float alpha) {
		// Every UIWidget under this object gets the same alpha.
		Component[] widgets = GetComponentsInChildren(typeof(UIWidget));
		foreach (UIWidget widget in widgets) {
			widget.alpha = alpha;
		}
	}

	/// <summary>
	/// Fills the labels for the mission's state. The lock panel covers a Disabled mission and the
	/// new icon marks an Enabled one that has not been opened yet.
	/// </summary>
	public virtual void UpdateState (MissionStates state) {
		noLabel.text = string.Format("{0:D2}: ", mission.missionId + 1);
		titleLabel.text = mission.GetTitle();
		compensationLabel.text = mission.compensation + "G";
		// Completed and Done share one label; every other state clears it.
		if (state == MissionStates.Doing) stateLabel.text = Localization.instance.Get("mission_state_doing");
		else if (state == MissionStates.Completed || state == MissionStates.Done) stateLabel.text = Localization.instance.Get("mission_state_complete");
		else stateLabel.text = string.Empty;
		lockPanel.SetActiveRecursively(state == MissionStates.Disabled);
		newIcon.gameObject.SetActiveRecursively(state == MissionStates.Enabled);
	}
}
