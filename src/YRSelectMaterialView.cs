/*
 * A slide-in material picker. Show locks buttons by machine grade, and a pick or a removal is sent
 * to the target. The view then hides, and notifies the target and destroys itself only after the
 * hide animation ends.
 */
using UnityEngine;

[System.Serializable]
public class YRSelectMaterialView :  SelreriaGUI {
	
	// #pragma mark - InEditor
	public GameObject[] materialButtons;
	public GameObject cancelButton;
	public GameObject removeButton;
	
	//type
	public TweenColor backgoundTween;
	public TweenPosition contentsTween;
	private bool animationDir = default(bool);
	
	public override  void Show() {
		backgoundTween.Play(true);
		contentsTween.Play(true);
		animationDir = true;
		MachineData data = MachineDataManager.GetInstance().GetData() as MachineData;
		// Buttons 0 and 1 are never locked here; buttons 2, 3, 4 and 5 need grades 1, 2, 4 and 5.
		// At grade 2, for example, only buttons 4 and 5 get a lock.
		if (data.grade < 1) {
			LockButton(materialButtons[2]);
		}
		if (data.grade < 2) {
			LockButton(materialButtons[3]);
		}
		if (data.grade < 4) {
			LockButton(materialButtons[4]);
		}
		if (data.grade < 5) {
			LockButton(materialButtons[5]);
		}
		// The main tutorial disables cancel, remove and the first two materials, leaving the other
		// grade-allowed buttons clickable. UnlockClayButton later re-enables material 0.
		if (TutorialController.IsTutorial("MainTutorial")) {
			((UIButton)cancelButton.GetComponent(typeof(UIButton))).isEnabled = false;
			((UIButton)removeButton.GetComponent(typeof(UIButton))).isEnabled = false;
			((UIButton)materialButtons[0].GetComponent(typeof(UIButton))).isEnabled = false;
			SetButtonLabelColor(materialButtons[0], Color.gray);
			((UIButton)materialButtons[1].GetComponent(typeof(UIButton))).isEnabled = false;
			SetButtonLabelColor(materialButtons[1], Color.gray);
			SetButtonLabelColor(cancelButton.gameObject, Color.gray);
		}
	}
	
	private  void LockButton(GameObject button) {
		InstantiateToParent(button, (GameObject)Load("LockIcon"));
		UIButton btn = (UIButton)button.GetComponentInChildren(typeof(UIButton));
		btn.isEnabled = false;
		SetButtonLabelColor(button, Color.gray);
	}
	
	public override  void Hide() {
		backgoundTween.Play(false);
		contentsTween.Play(false);
		animationDir = false;
	}
	
	public virtual  void OnAnimationEnd() {
		// The end of the show animation also calls this; only the end of a hide continues.
		if (animationDir) {
			return;
		}
		if (target != null) {
			target.SendMessage("OnSelectMaterialViewDisappeared", this, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
	
	public virtual  void OnMaterialSelected(GameObject sender) {
		if (target != null) {
			// The clicked button's name is parsed as the material number, so button names must be
			// integer text.
			int selectedMaterial = UnityScript.Lang.UnityBuiltins.parseInt(sender.name);
			target.SendMessage("OnMaterialSelected", selectedMaterial, SendMessageOptions.DontRequireReceiver);
		}
		Hide();
	}
	
	public virtual  void RemoveMaterial() {
		if (target != null) {
			target.SendMessage("OnMaterialRemoved", SendMessageOptions.DontRequireReceiver);
		}
		Hide();
	}
	
	public virtual  void UnlockClayButton() {
		UIButton btn = (UIButton)materialButtons[0].GetComponent(typeof(UIButton));
		btn.isEnabled = true;
		SetButtonLabelColor(materialButtons[0], Color.white);
	}
}
