/*
 * Sells a robot that enters this trigger while shipping is enabled. ShipRobot finds the recipe by
 * the GameObject's name and pays the recipe value at the robot's design level. It then records the
 * shipment, updates missions and unlocks, removes and destroys the robot, and notifies the report,
 * scene and badge managers. Start caches the shared data objects, so shipping depends on Start
 * having run.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Shipper : MonoBehaviour
{
	private RecipeBook masterRecipeBook;
	private FactoryData factory;
	private UserData user;
	private DesignData design;

	public AudioClip shippingSE;

	public MainSceneController mainSceneController;

	public YRInfomationPanel infomationPanel;

	private BadgeManager badgeManager;

	private ReportManager reportManager;

	/// <summary>
	/// The managers are created in Awake, before Start and before any trigger can fire.
	/// </summary>
	public virtual void Awake()
	{
		badgeManager = new BadgeManager();
		reportManager = new ReportManager();
	}

	public virtual void Start()
	{
		masterRecipeBook = SelreriaManager.GetInstance().masterRecipeBook;
		// The 'as' casts give null for data of another type, and ShipRobot would then throw.
		factory = FactoryDataManager.GetInstance().GetData() as FactoryData;
		user = UserDataManager.GetInstance().GetData() as UserData;
		design = DesignDataManager.GetInstance().GetData() as DesignData;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		Shipper shipper = this;
		if (!mainSceneController.IsShipEnabled())
		{
			return;
		}
		if (other.gameObject.tag == "Robot")
		{
			shipper.ShipRobot(other.gameObject);
		}
	}

	private void ShipRobot(GameObject robot)
	{
		// The robot's GameObject name is the recipe key, so a renamed clone with a suffix would
		// not match.
		object obj = masterRecipeBook.recipeTable[(object)robot.name];
		if (!(obj is Recipe))
		{
			obj = RuntimeServices.Coerce(obj, typeof(Recipe));
		}
		Recipe recipe = (Recipe)obj;
		// Outside fever mode the robot also leaves the factory data. In fever mode it is paid for
		// without being removed.
		if (mainSceneController.GetFeverModeState() == MainSceneController.FeverModeStates.InActive)
		{
			factory.RemoveRobot(recipe.robotId);
		}
		// Example: if GetValue returns 120 at the current level, the user gains 120 and the
		// receipt shows the robot name followed by "120G".
		int quantity = recipe.GetValue(design.GetLevel(recipe.robotId));
		user.IncreaseMoney(quantity);
		design.IncreaseShippedQuantity(recipe.robotId);
		infomationPanel.IssueReceipt(recipe.GetRobotName() + " " + quantity + "G", quantity, 1);
		// Missions are touched only while one is active. Ship and ShipExt progress is recorded
		// before all five types are checked.
		if (!RuntimeServices.EqualityOperator((object)MissionManager.GetInstance().GetCurrentMission(), (object)null))
		{
			MissionManager.GetInstance().MakeProgress(MissionType.Ship, (UnityScript.Lang.Array)new Recipe[1] { recipe });
			MissionManager.GetInstance().MakeProgress(MissionType.ShipExt, (UnityScript.Lang.Array)new Recipe[1] { recipe });
			MissionManager.GetInstance().Check(MissionType.Pool);
			MissionManager.GetInstance().Check(MissionType.PoolExt);
			MissionManager.GetInstance().Check(MissionType.PoolExt2);
			MissionManager.GetInstance().Check(MissionType.Ship);
			MissionManager.GetInstance().Check(MissionType.ShipExt);
		}
		MissionManager.GetInstance().CheckUnlock();
		// The robot leaves the handler's list before Destroy, so later scans of GetRobots don't
		// return it.
		RobotHandler.Remove(robot);
		UnityEngine.Object.Destroy(robot);
		// The value is computed again from the design level as it stands at this point.
		reportManager.RobotShipped(recipe.GetValue(design.GetLevel(recipe.robotId)));
		mainSceneController.OnRobotShipped(recipe);
		// Badges come last, so the report and the fever money get the value this robot was sold at.
		badgeManager.CheckShippingBadge(recipe);
		badgeManager.CheckUnifyBadge(masterRecipeBook);
		NGUITools.PlaySound(shippingSE);
	}

	public Shipper()
	{
	}
}
