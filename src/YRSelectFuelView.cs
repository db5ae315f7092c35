/*
 * A slide-in fuel picker whose buttons lock by machine grade. A pick is passed to the target as an
 * int parsed from the clicked button's name. The view then hides, and destroys itself when the
 * hide animation ends.
 */
using UnityEngine;

[System.Serializable]
public class YRSelectFuelView :  SelreriaGUI {
	
	// #pragma mark - InEditor
	public GameObject[] fuelButtons;
	public UIButton closeButton;
	
	//type
	public TweenColor backgoundTween;
	public TweenPosition contentsTween;
	private bool animationDir = default(bool);
	
	public override  void Show() {
		backgoundTween.Play(true);
		contentsTween.Play(true);
		animationDir = true;
		MachineData data = MachineDataManager.GetInstance().GetData() as MachineData;
		// Grades 0–1 lock fuels 1 and 2, grades 2–3 lock only fuel 2, and grade 4 and up locks
		// neither.
		if (data.grade < 2) {
			LockButton(fuelButtons[1]);
		}
		if (data.grade < 4) {
			LockButton(fuelButtons[2]);
		}
		// In the main tutorial the close button and fuel 0 are disabled as well;
		// FireWoodButtonUnlock later re-enables fuel 0.
		if (TutorialController.IsTutorial("MainTutorial")) {
			closeButton.isEnabled = false;
			SetButtonLabelColor(closeButton.gameObject, Color.gray);
			((UIButton)fuelButtons[0].GetComponentInChildren(typeof(UIButton))).isEnabled = false;
			SetButtonLabelColor(fuelButtons[0], Color.gray);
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
	
	public virtual  void Cancel() {
		Hide();
	}
	
	public virtual  void OnAnimationEnd() {
		// The end of the show animation also calls this; only the end of a hide continues.
		if (animationDir) {
			return;
		}
		if (target != null) {
			target.SendMessage("OnSelectFuelViewDisappeared", this, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
	
	public virtual  void OnFuelSelected(GameObject sender) {
		if (target != null) {
			// Button object names must be integer text, since the name is the fuel number sent to
			// the target.
			int selectedFuel = UnityScript.Lang.UnityBuiltins.parseInt(sender.name);
			target.SendMessage("OnFuelSelected", selectedFuel, SendMessageOptions.DontRequireReceiver);
		}
		Hide();
	}
	
	public virtual  void FireWoodButtonUnlock() {
		UIButton btn = (UIButton)fuelButtons[0].GetComponentInChildren(typeof(UIButton));
		btn.isEnabled = true;
		SetButtonLabelColor(fuelButtons[0], Color.white);
	}
}
