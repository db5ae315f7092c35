/*
 * Builds the robot index from the master recipe book as five carousel panels of six items, one
 * item per robot, indexed i * 6 + j. Each item gets a stripped-down copy of the robot prefab.
 * Robots that are not possessed become black silhouettes with their collider disabled and the name
 * "Unknown", while possessed ones may get new or caution icons. Tapping an item marks it as seen,
 * saves when an icon was removed and opens a single detail window; swipes stay blocked until that
 * window disappears. The complete button is shown only once all designs are done, and it moves to
 * the Complete scene.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class DesignSceneController : SceneController
{
	public YRCarruselView carruselView;
	public GameObject carruselPanelPrefab;
	public GameObject detailWindowPrefab;
	public Material blackMaterial;
	public GameObject completeButton;

	/// <summary>
	/// Holds all 30 items by robot index, so later handlers can update icons without searching the
	/// panels.
	/// </summary>
	private YRDesignIndexItem[] robotItems;
	/// <summary>
	/// Non-null while a detail window is open; OnItemClicked ignores taps until
	/// OnDetailWindowDisappeared clears it.
	/// </summary>
	private YRRobotDetailWindow detailWindow;
	private DesignData design;


	public override void Start(){
		base.Start();

		UserData userData = UserDataManager.GetInstance().GetData() as UserData;
		if(!userData.designComplete)
			completeButton.SetActiveRecursively(false);
		
		design = DesignDataManager.GetInstance().GetData() as DesignData;
		
		RecipeBook recipeBook = SelreriaManager.GetInstance().masterRecipeBook;

		GameObject[] carruselPanels = new GameObject[5];
		robotItems = new YRDesignIndexItem[30];

		for(int i = 0; i < 5; i += 1){
			carruselPanels[i] = (GameObject)Object.Instantiate(carruselPanelPrefab);
			YRDesignIndexPanel panel = (YRDesignIndexPanel)carruselPanels[i].GetComponent(typeof(YRDesignIndexPanel));
			panel.target = this.gameObject;

			for(int j = 0; j < 6; j += 1){
				// Flat robot index; for example, panel 2, slot 3 gives 15. It selects the recipe,
				// the possession and new-design flags, and the robotItems slot.
				int robotIndex = i * 6 + j;
				Recipe recipe = recipeBook.recipes[robotIndex];
				 
				// ロボットプレハブから子オブジェクトを生成
				GameObject iRobot = ((Transform)Instantiate(recipe.GetRobot())).gameObject;
				string robotName = null;
				// Physics and movement components are removed before display, so the copy stays
				// still inside the panel.
				InactivateRobot(iRobot);

				if(!design.possessions[robotIndex]){
					ToSilhouette(iRobot, blackMaterial);
					// Locked robots cannot be tapped, so OnItemClicked is not reached for them.
					panel.items[j].collider.enabled = false;
					robotName = "Unknown";
				}else{
					robotName = recipe.GetRobotName();
	
					if(!design.checkDesign[robotIndex])
						panel.items[j].AddNewIcon();
					if(!design.IsCheckBadge(robotIndex))
						panel.items[j].AddCautionIcon();
				}
				
				panel.items[j].SetRobot(iRobot);
				panel.items[j].SetTypeNumber(recipe.robotId);
				panel.items[j].SetRobotName(robotName);
				// The badge arrays are indexed by recipe.robotId, not by the slot index used for
				// possessions and new-design flags.
				panel.items[j].SetUBadgeState(design.unifyBadge[recipe.robotId]);
				panel.items[j].SetSBadgeState(design.shippingBadge[recipe.robotId]);

				robotItems[robotIndex] = panel.items[j];
			}
		}

		carruselView.SetCarruselPanels(carruselPanels);
	}

	public virtual void OnItemClicked(YRDesignIndexItem item){
		if(detailWindow == null){
			design.CheckNewDesign(System.Convert.ToInt32(item.index));
			// The design data is saved only when RemoveNewIcon reports that an icon was actually
			// removed.
			if(robotItems[System.Convert.ToInt32(item.index)].RemoveNewIcon()){
				DesignDataManager.GetInstance().Save();
			}

			// The window is created as a child of this scene object and pushed on the window
			// stack; OnDetailWindowDisappeared pops it.
			GameObject win = SelreriaGUI.InstantiateToParent(this.gameObject, detailWindowPrefab);
			detailWindow = (YRRobotDetailWindow)win.GetComponent(typeof(YRRobotDetailWindow));
			detailWindow.SetRobotData(System.Convert.ToInt32(item.index));
			detailWindow.target = this.gameObject;
			SceneController.PushWindow(detailWindow);
			
			// スワイプによるロボット切り替えを停止
			carruselView.recieveSwipe = false;
			
			TutorialController.Done("DesignTutorial", "RoboTap");
		}
	}

	public virtual void OnDetailWindowDisappeared(){
		detailWindow = null;
		SceneController.PopWindow();
	
		// スワイプ切り替えを再開	
		carruselView.recieveSwipe = true;
	}

	/// <summary>
	/// The caution icon is removed only once IsCheckBadge reports the robot as checked.
	/// </summary>
	public virtual void OnBadgeChecked(int index){
		if(design.IsCheckBadge(index)){
			robotItems[index].RemoveCautionIcon();	
		}
	}
	
	/// <summary>
	/// Destroys every collider in the hierarchy, along with the motor, rigidbody, "Shadow" child,
	/// Repositioner and steering. It also clears the action's motor and steer references, so the
	/// action keeps no link to the destroyed parts.
	/// </summary>
	public static void InactivateRobot(GameObject robot){
		Component[] colliders = robot.GetComponentsInChildren(typeof(Collider));
		foreach(Collider collider in colliders){
			Destroy(collider);
		}

		SelreriaMotor motor = (SelreriaMotor)robot.GetComponent(typeof(SelreriaMotor));
		if(motor) Destroy(motor);

		if(robot.rigidbody){
			Destroy(robot.rigidbody);
		}

		Transform shadow = robot.transform.Find("Shadow");
		if(shadow){
			Destroy(shadow.gameObject);
		}

		Repositioner reposi = (Repositioner)robot.GetComponent("Repositioner");
		if(reposi) Destroy(reposi);

		SelreriaSteering steer = (SelreriaSteering)robot.GetComponentInChildren(typeof(SelreriaSteering));
		if(steer) Destroy(steer);

		SelreriaAction action = (SelreriaAction)robot.GetComponentInChildren(typeof(SelreriaAction));
		if(action){
			action.motor = null;
			action.steer = null;
		}
	}
	
	/// <summary>
	/// Replaces the material of the first skinned mesh renderer found and destroys the action
	/// component, so the figure shows as a still silhouette.
	/// </summary>
	public static void ToSilhouette(GameObject robot, Material material){
		SkinnedMeshRenderer renderer = (SkinnedMeshRenderer)robot.GetComponentInChildren(typeof(SkinnedMeshRenderer));
		renderer.material = material;
		SelreriaAction action = (SelreriaAction)robot.GetComponentInChildren(typeof(SelreriaAction));
		if(action) Destroy(action);
	}
	
	public virtual YRDesignIndexItem[] GetRobotItems(){
		return robotItems;
	}
	
	/// <summary>
	/// Swipes are blocked while the menu is open and allowed again when it disappears.
	/// </summary>
	public override void OnMenuButtonClicked(GameObject sender = null){
		base.OnMenuButtonClicked(sender);
		carruselView.recieveSwipe = false;
	}
	public override void OnMenuViewDisappeared(System.Object sender){
		base.OnMenuViewDisappeared(sender);
		carruselView.recieveSwipe = true;
	}
	
	/// <summary>
	/// Starts the change on the current scene controller and passes "CompleteDesign". The Complete
	/// scene reads that key to pick design mode and to come back here.
	/// </summary>
	public virtual void OnCompleteButtonClicked(){
		SceneController.currentSceneController
				.StartCoroutine_Auto(SceneController.currentSceneController.ChangeScene("Complete", new Hash{{"CompleteDesign", "1"}}));
	}
}
