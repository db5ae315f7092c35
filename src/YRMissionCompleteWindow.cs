/*
 * Mission window for a finished mission that adds the completion date and share buttons carrying a
 * prepared message. The first time it is opened after completion, it claims the reward and plays a
 * stamp tween. The close button and escape key stay locked until OnStamp. Start reads isFirst,
 * which SetMissionInfo sets, so SetMissionInfo must run before Unity calls Start.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class YRMissionCompleteWindow : YRMissionDetailWindow {
	public UILabel completeDateLabel;
	public YRFacebookButton facebookButton;
	public YRTwitterButton twitterButton;
	public TweenScale stampTweenScale;
	public TweenColor stampTweenColor;
	public AudioClip registerSound;
	
	private bool isFirst;
	
	/// <summary>
	/// Left empty, so this window has no challenge action.
	/// </summary>
	public override void OnOkButtonClicked () {
	}
	
	public override void Start () {
		if (isFirst) {
			stampTweenScale.Sample(0);
			stampTweenColor.Sample(0);
			(closeButton.GetComponent(typeof(UIButton)) as UIButton).isEnabled = false;
			SetButtonLabelColor(closeButton, Color.gray);
			SceneController.LockEscapeButton(true);
		}
	}

	public override void SetMissionInfo (Mission mission) {
		this.mission = mission;
		// Shows a one-based, two-digit number; missionId 4 gives "05: ".
		noLabel.text = string.Format("{0:D2}: ", mission.missionId + 1);
		titleLabel.text = mission.GetTitle();
		descriptionLabel.text = mission.GetDescription();
		compensationLabel.text = mission.compensation + "G";
		var data = MissionDataManager.GetInstance().GetData() as MissionData;
		completeDateLabel.text = data.doneDates[mission.missionId] + "";
		// $MISSION in the localized template is replaced with the mission title, and both share
		// buttons get the same text.
		var message = SelreriaManager.PreComposePostMessage(Localization.instance.Get("post_sns_mission"));
		message = Format.Replace(message, new Hashtable { { "$MISSION", mission.title } });
		facebookButton.message = message;
		twitterButton.message = message;
		// True while the reward is still unclaimed. OnAppear then claims it, so a later opening
		// shows no stamp and no lock.
		isFirst = MissionManager.GetInstance().IsNotGetCompensation(mission.missionId);
	}
	
	public override void OnAppear () {
		if (isFirst) {
			stampTweenScale.Play(true);
			stampTweenColor.Play(true);
			MissionManager.GetInstance().GetCompensation(mission.missionId);
			NGUITools.PlaySound(registerSound);
		}
	}
	
	/// <summary>
	/// Undoes the locks set in Start and asks the target to refresh its item states.
	/// </summary>
	public virtual void OnStamp () {
		(closeButton.GetComponent(typeof(UIButton)) as UIButton).isEnabled = true;
		SetButtonLabelColor(closeButton, Color.white);
		SceneController.LockEscapeButton(false);
		if (target != null) target.SendMessage("UpdateItemState", SendMessageOptions.DontRequireReceiver);
	}
}
