/*
 * Shows one carousel cell: a robot model, its type number and name, and two badge icons. It can
 * also show "new" and "caution" markers, each created from a loaded prefab only when none exists
 * yet.
 */
using System;
using UnityEngine;

[Serializable]
public class YRDesignIndexItem : YRCarruselPanel {
	public UnityEngine.GameObject robotView;
	public UILabel typeNumber;
	public UILabel robotName;
	public UnityEngine.GameObject uBadgeIcon;
	public UnityEngine.GameObject sBadgeIcon;

	[HideInInspector]
	public object index;

	GameObject newIcon;
	GameObject cautionIcon;

	virtual public void SetRobot(GameObject robot) {
		// The new model is renamed "Robot", which lets the next call find it here and destroy it
		// before adding its replacement.
		var oldRobot = robotView.transform.Find("Robot");
		if (oldRobot) Destroy(oldRobot.gameObject);
		AddToParent(robotView, robot);
		robot.transform.localPosition = Vector3.zero;
		robot.name = "Robot";
	}
	
	virtual public void SetTypeNumber(int number) {
		// index keeps the zero-based number, while the label shows it one-based: 0 displays
		// "Type.1".
		index = number;
		typeNumber.text = "Type." + (number + 1);
	}
	
	virtual public void SetRobotName(string name) {
		robotName.text = name;
	}
	
	virtual public void SetUBadgeState(bool state) {
		uBadgeIcon.SetActiveRecursively(state);
	}
	
	virtual public void SetSBadgeState(bool state) {
		sBadgeIcon.SetActiveRecursively(state);
	}

	/// <summary>
	/// The null check keeps a single marker; repeated calls do not stack copies.
	/// </summary>
	virtual public void AddNewIcon() {
		if (newIcon == null) {
			newIcon = InstantiateToParent(gameObject, (GameObject)Load("NewIcon"));
			newIcon.transform.localPosition = new Vector3(70, -35, 0);
		}
	}

	virtual public void AddCautionIcon() {
		if (cautionIcon == null) {
			cautionIcon = InstantiateToParent(gameObject, (GameObject)Load("CautionIcon"));
			cautionIcon.transform.localPosition = new Vector3(-91, 68, 0);
		}
	}

	/// <summary>
	/// Returns true only when there was a marker to destroy.
	/// </summary>
	virtual public bool RemoveNewIcon() {
		if (newIcon != null) {
			Destroy(newIcon);
			return true;
		}
		return false;
	}
	
	virtual public bool RemoveCautionIcon() {
		if (cautionIcon != null) {
			Destroy(cautionIcon);
			return true;
		}
		return false;
	}
}
