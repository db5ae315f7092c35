/*
 * Detail window for the running mission that adds a progress text and turns the OK button into a
 * retire button. ComposeRequirementText builds the text by mission type. It combines the mission's
 * robot requirements, the factory's robot counts and the progress array from MissionManager.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class YRMissionProgressWindow : YRMissionDetailWindow {
	public UILabel progressLabel;
	
	private MissionData missionData;

	private MissionManager missionManager;

	/// <summary>
	/// Does not retire anything itself; it asks the target to do so and then hides.
	/// </summary>
	public override void OnOkButtonClicked () {
		if (target != null) target.SendMessage("RetireMission", SendMessageOptions.DontRequireReceiver);
		Hide();
	}

	/// <summary>
	/// Replaces the base Start, so the tutorial button lock is not applied here.
	/// </summary>
	public override void Start () {
		missionData = MissionDataManager.GetInstance().GetData() as MissionData;
		missionManager = MissionManager.GetInstance();
	}

	public override void SetMissionInfo (Mission mission) {
		this.mission = mission;
		noLabel.text = string.Format("{0:D2}: ", mission.missionId + 1);
		titleLabel.text = mission.GetTitle();
		descriptionLabel.text = mission.GetDescription();
		compensationLabel.text = mission.compensation + "G";
		progressLabel.text = ComposeRequirementText(mission);
		var data = MissionDataManager.GetInstance().GetData() as MissionData;
		SetButtonLabel(okButton, "Retire");
	}

	/// <summary>
	/// Returns one "$ROBOT $NUM $ACTION" line per non-empty requirement, or a single summary text
	/// for the extended and unknown types.
	/// </summary>
	private string ComposeRequirementText (Mission mission) {
		string text = string.Empty;
		var recipeBook = SelreriaManager.GetInstance().masterRecipeBook;
		int[] progresses = MissionManager.GetInstance().GetProgress();
		
		var factoryData = FactoryDataManager.GetInstance().GetData() as FactoryData;
		CompleteRequirement req = mission.completeRequirement;
		RobotRequirement rreq = null;
		Recipe robo = null;
		string rname = null;
		string action = null;
		int quantity;
		switch (mission.missionType) {
			case MissionType.Pool :
				foreach (RobotRequirement robot in req.robotRequirements) {
					rreq = robot;
					if (rreq.IsEmpty()) continue;
					robo = recipeBook.GetRecipe(rreq.robotResourceId);
					rname = robo.GetRobotName();
					// Pool counts what the factory holds. If 5 are needed and 2 are held, the
					// result is 3 and the pool action is shown. If 3 are needed and 5 are held,
					// the result is -2, shown as ship 2.
					quantity = rreq.quantity - factoryData.robots[robo.robotId];
					action = quantity >= 0 ? Localization.instance.Get("mission_action_pool") : Localization.instance.Get("mission_action_ship");
					text += Format.Replace(
						Localization.instance.Get("mission_progress_detail"),
						new Hashtable { { "$ROBOT", rname }, { "$NUM", Mathf.Abs(quantity) + "" }, { "$ACTION", action } })
					 + "\n";
				}
				break;
			case MissionType.Ship :
				for (int i = 0; i < req.robotRequirements.Length; i++) {
					rreq = req.robotRequirements[i];
					if (rreq.IsEmpty()) continue;
					robo = recipeBook.GetRecipe(rreq.robotResourceId);
					rname = robo.GetRobotName();
					// progresses is read at the same index as the requirement. Needing 4 with 1
					// shipped shows 3.
					quantity = rreq.quantity - progresses[i];
					action = Localization.instance.Get("mission_action_ship");
					text += Format.Replace(
						Localization.instance.Get("mission_progress_detail"),
						new Hashtable { { "$ROBOT", rname }, { "$NUM", Mathf.Abs(quantity) + "" }, { "$ACTION", action } })
					 + "\n";
				}
				break;
			case MissionType.PoolExt :
			case MissionType.PoolExt2 :
				quantity = 0;
				// Counts only the factory entries equal to exactly 1.
				for (int i = 0; i < factoryData.robots.Length; i++) if (factoryData.robots[i] == 1) quantity++;
				text = Format.Replace(
					Localization.instance.Get("mission_progress_pool_ext"),
					new Hashtable { { "$NUM", "" + quantity } });
				break;
			case MissionType.ShipExt :
				// progresses[0] is used as a recipe id and progresses[1] as a count. While the
				// count is 0, any robot is named.
				if (progresses[1] != 0) {
					robo = recipeBook.GetRecipe(progresses[0]);
					rname = robo.GetRobotName();
				} else {
					rname = Localization.instance.Get("mission_any_robo");
				}
				// The target is fixed at five; a count of 2 shows 3.
				quantity = 5 - progresses[1];
				action = Localization.instance.Get("mission_action_ship");
				text += Format.Replace(
					Localization.instance.Get("mission_progress_detail"),
					new Hashtable { { "$ROBOT", rname }, { "$NUM", Mathf.Abs(quantity) + "" }, { "$ACTION", action } })
				 + "\n";
				break;
			default :
				// Mission types not listed get the mission_progress_none text.
				text = Localization.instance.Get("mission_progress_none");
				break;
		}
		return text;
	}
}
