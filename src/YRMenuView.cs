/*
 * Runs a sliding menu of scene buttons. On start it marks unread designs or unchecked missions
 * with caution icons and limits which buttons work during tutorials. After the hide animation ends
 * it notifies target and destroys itself. Clicking a button changes scene, with tutorial redirects
 * and a "Complete" scene when the designs or missions are completed for the first time.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class YRMenuView : SelreriaGUI {
	public GameObject[] menuButtons;
	public TweenPosition menuPanelTween;
	
	bool animationFlag = false;
	
	virtual public void Start() {
		menuPanelTween.Sample(0);
		
		if ((DesignDataManager.GetInstance().GetData() as DesignData).HaveUnread()) AddNotification("Design");
		if ((MissionDataManager.GetInstance().GetData() as MissionData).IsNotChecked()) AddNotification("Mission");
		
		if (TutorialController.IsTutorial("MainTutorial")) {
			TutorialController.Done("MainTutorial", "ShowMenu");
			// In the main tutorial every button but the first is disabled and grayed; empty slots
			// are skipped.
			for(var i = 1; i < menuButtons.Length; ++i) {
				if(!menuButtons[i])
					continue;

				(menuButtons[i].GetComponentInChildren(typeof(UIButton)) as UIButton).isEnabled = false;
				SetButtonLabelColor(menuButtons[i], Color.gray);
			}
		}
		
		if (TutorialController.IsTutorial("DesignTutorial")) {
			TutorialController.Done("DesignTutorial", "MissionTap");
			for(var i = 0; i < menuButtons.Length; ++i) {
				if(!menuButtons[i])
					continue;
				// In the design tutorial only button 2, the Mission button, stays usable.
				if (i == 2) continue;
				(menuButtons[i].GetComponentInChildren(typeof(UIButton)) as UIButton).isEnabled = false;
				SetButtonLabelColor(menuButtons[i], Color.gray);
			}			
		}
	}
	
	override public void Show() {
		animationFlag = true;
		menuPanelTween.Play(true);
	}
	
	override public void Hide() {
		animationFlag = false;
		menuPanelTween.Play(false);
	}
	
	virtual public void OnCancel() {
		Hide();
		if (target != null) target.SendMessage("OnMenuViewCancel", this, SendMessageOptions.DontRequireReceiver);
	}
	
	virtual public void OnEndAnimation() {
		// animationFlag is false only after Hide, so the end of the show animation does not
		// destroy the menu.
		if (!animationFlag && target != null) {
			target.SendMessage("OnMenuViewDisappeared", this, SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}
	}
	
	virtual public void OnSceneChangeButtonClicked(GameObject sender) {
		// During tutorials the next scene is fixed, whichever button was pressed.
		if (TutorialController.IsTutorial("MainTutorial")) SceneController.currentSceneController.ChangeScene("Tutorial_Design");
		else if (TutorialController.IsTutorial("DesignTutorial")) SceneController.currentSceneController.ChangeScene("Tutorial_Mission");
		else {
			var userData = UserDataManager.GetInstance().GetData() as UserData;
			if (sender.name == "Design") {
				var designData = DesignDataManager.GetInstance().GetData() as DesignData;
				// The first time all designs are complete while userData is not yet flagged, the
				// Complete scene opens with a CompleteDesign parameter instead of Design.
				if (!userData.designComplete && designData.IsComplete()) {
					SceneController.currentSceneController.StartCoroutine(SceneController.currentSceneController.ChangeScene("Complete", new Hashtable { { "CompleteDesign", "1" } }));
					return;
				}
			}
			if (sender.name == "Mission") {
				var missionData = MissionDataManager.GetInstance().GetData() as MissionData;
				if (!userData.missionComplete && missionData.IsComplete()) {
					SceneController.currentSceneController.StartCoroutine(SceneController.currentSceneController.ChangeScene("Complete", new Hashtable { { "CompleteMission", "1" } }));
					return;
				}
			}
			// The button's GameObject name is used as the scene name.
			SceneController.currentSceneController.ChangeScene(sender.name);
		}
	}
	
	virtual public void AddNotification(string name) {
		// "Design" marks button 0 and "Mission" marks button 2; other names are ignored. Each call
		// adds another icon.
		switch (name) {
			case "Design":
				AddCautionIcon(menuButtons[0],new Vector3(21.0f, 35.0f, 0));
				break;
			case "Mission":
				AddCautionIcon(menuButtons[2],new Vector3(21.0f, 35.0f, 0));
				break;
		}
	}
	
	private void AddCautionIcon(GameObject obj, Vector3 position) {
		var cautionIcon = InstantiateToParent(obj, (GameObject)Load("CautionIcon"));
		cautionIcon.transform.localPosition = position;
	} 
}
