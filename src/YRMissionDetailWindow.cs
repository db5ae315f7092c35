/*
 * Mission detail window that slides in with a mission's number, title, description and reward. The
 * OK button starts the mission. If another mission is already running, an alert is pushed first,
 * and its OK handler retires the running mission before starting the new one. During the mission
 * tutorial both buttons start disabled until UnlockStartButton. When the slide tween ends,
 * OnAnimationEnd runs OnAppear or OnDisappear.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class YRMissionDetailWindow : SelreriaGUI {
	public TweenPosition tweenPosition;
	public UILabel noLabel;
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UILabel compensationLabel;
	public GameObject okButton;
	public GameObject closeButton;
	public AudioClip challengeSound;

	/// <summary>
	/// True after Show and false after Hide; OnAnimationEnd uses it to choose OnAppear or
	/// OnDisappear.
	/// </summary>
	private bool animationDir;
	
	private YRAlertDialog alertDialog;
	
	protected Mission mission;
	
	public virtual void Start () {
		// The tutorial step is marked done and both buttons are greyed out, so only
		// UnlockStartButton can re-enable the start button.
		if (TutorialController.IsTutorial("MissionTutorial")) {
			TutorialController.Done("MissionTutorial" , "MissionItemTap");
			(okButton.GetComponent(typeof(UIButton)) as UIButton).isEnabled = false;
			SetButtonLabelColor(okButton, Color.gray);
			(closeButton.GetComponent(typeof(UIButton)) as UIButton).isEnabled = false;
			SetButtonLabelColor(closeButton, Color.gray);
		}
	}
	
	public virtual void OnOkButtonClicked () {
		if (MissionManager.GetInstance().GetCurrentMission() != null) {
			var window = YRAlertDialog.Show(Localization.instance.Get("mission_alert_title"), Localization.instance.Get("mission_alert_message"), gameObject);
			// This push is matched by the PopWindow in OnAlertDisappeared.
			SceneController.PushWindow(window);
		} else {
			ChallengeMmission();
		}
		// The tutorial step is marked done on both branches, whether or not the alert was shown.
		TutorialController.Done("MissionTutorial" , "StartMission");
	}

	public virtual void OnAlertOKButtonClicked () {
		MissionManager.GetInstance().RetireMission();
		ChallengeMmission();
	}
	
	public virtual void OnAlertDisappeared () {
		SceneController.PopWindow();
	}

	/// <summary>
	/// Tells the target to start the mission, checks Pool missions, then hides with a sound and a
	/// mission_start notice.
	/// </summary>
	public virtual void ChallengeMmission () {
		if (target != null) target.SendMessage("ChallengeMission", SendMessageOptions.DontRequireReceiver);
		MissionManager.GetInstance().Check(MissionType.Pool);
		Hide();
		NGUITools.PlaySound(challengeSound, 0.5f);
		SceneController.PushNotificationMessage(Localization.instance.Get("mission_start"));
	}
	
	public virtual void OnCancelButtonClicked () {
		Hide();
	}

	public virtual void OnAnimationEnd () {
		if (animationDir) OnAppear(); else OnDisappear();
	}

	public virtual void OnAppear () {}

	public virtual void OnDisappear () {
		if (target != null) target.SendMessage("CloseMissionDetailWindow", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}

	public override void Show () {
		// Each Show restarts from the tween's from position.
		transform.localPosition = tweenPosition.from;
		tweenPosition.Play(true);
		animationDir = true;
	}

	public override void Hide () {
		tweenPosition.Play(false);
		animationDir = false;
	}
	
	public virtual void SetMissionInfo (Mission mission) {
		this.mission = mission;
		noLabel.text = string.Format("{0:D2}: ", mission.missionId + 1);
		titleLabel.text = mission.GetTitle();
		descriptionLabel.text = mission.GetDescription();
		compensationLabel.text = mission.compensation + "G";
		// Subclasses override SetMissionInfo and set their own OK label instead.
		SetButtonLabel(okButton, "Challenge");
	}
	
	public virtual void UnlockStartButton () {
		(okButton.GetComponent(typeof(UIButton)) as UIButton).isEnabled = true;
		SetButtonLabelColor(okButton, Color.white);
	}
}
