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
	
	public override void SetMission (Mission mission) {
		// Clicks report the missionId, not the item's place in the list.
		index = mission.missionId;
		var data = MissionDataManager.GetInstance().GetData() as MissionData;
		int order = 0;
		// The object name sets the sort order in the list. State 3 sorts first, then 4, then 1 and
		// 2, then 5, then 0, each by missionId.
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
		// Example: state 1 and missionId 7 give order 200 + 7, so the name is "207".
		name = string.Format("{0:D3}", order + mission.missionId);
		this.mission = mission;
	}

	public override void OnItemClicked () {
		if (target != null) target.SendMessage("OnMissionItemClicked", index, SendMessageOptions.DontRequireReceiver);
	}

	public override void SetListCamera (UIDraggableCamera camera) {
		var drag = GetComponentInChildren(typeof(UIDragCamera)) as UIDragCamera;
		if (drag != null) drag.draggableCamera = camera;
	}

	public override void ChangeAlpha (float alpha) {
		Component[] widgets = GetComponentsInChildren(typeof(UIWidget));
		foreach (UIWidget widget in widgets) {
			widget.alpha = alpha;
		}
	}
}
