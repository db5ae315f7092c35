/*
 * Plays a grade-change effect scene and then returns to the Main scene. Nonzero ChangeFactory and
 * ChangeMachine entries in args pick which factory and machine grade prefabs to load. A missing or
 * zero entry hides the matching upgrade objects, and the factory then falls back to the saved
 * grade. After base.Start, a coroutine waits effectTime seconds (8 by default) and then calls
 * ChangeScene with the same args.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ChangeGradeSceneController : SceneController {
	public ChangeGradeSceneController () {
		effectTime = 8;
	}
	private float effectTime;
	public GameObject factoryUpgradeBasic1;
	public GameObject factoryUpgradeBasic2;
	public GameObject machineUpgradeBasic1;
	public GameObject machineUpgradeBasic2;
	public GameObject normalBasic1;
	public GameObject normalBasic2;

	public override void Start () {
		var m = SelreriaManager.GetInstance();
		
		
		var factoryData = FactoryDataManager.GetInstance().GetData() as FactoryData;
		int factoryGrade = 0;
		if (ChangeGradeSceneController.args["ChangeFactory"] != null && !ChangeGradeSceneController.args["ChangeFactory"].Equals(0)) {
			// Args carry 1-based grades, so a value of 3 selects factoryInfos[2].
			factoryGrade = int.Parse(ChangeGradeSceneController.args["ChangeFactory"].ToString()) - 1;
		}
		else {
			// The saved grade is used as the index directly, without the -1 offset.
			factoryGrade = factoryData.grade;
			factoryUpgradeBasic1.SetActiveRecursively(false);
			factoryUpgradeBasic2.SetActiveRecursively(false);
		}
		Instantiate(Resources.Load(m.factoryInfos[factoryGrade].resourcePath), Vector3.zero, Quaternion.identity);

		if (ChangeGradeSceneController.args["ChangeMachine"] != null && !ChangeGradeSceneController.args["ChangeMachine"].Equals(0)) {
			var machineData = MachineDataManager.GetInstance().GetData() as MachineData;
			var machineGrade = 0;
			machineGrade = int.Parse(ChangeGradeSceneController.args["ChangeMachine"].ToString()) - 1;
			var machine = (GameObject)Instantiate(Resources.Load(m.machineInfos[machineGrade].resourcePath), Vector3.zero, Quaternion.identity);
			// The loaded machine is display-only: its controller is removed and the action script
			// on both normal objects is disabled.
			Destroy(machine.GetComponent(typeof(MachineController)));
			normalBasic1.GetComponentInChildren<SelreriaAction>().enabled = false;
			normalBasic2.GetComponentInChildren<SelreriaAction>().enabled = false;
		}
		else {
			machineUpgradeBasic1.SetActiveRecursively(false);
			machineUpgradeBasic2.SetActiveRecursively(false);
		}
		base.Start();
		StartCoroutine(WaitAndSceneChange());
	}

	public virtual IEnumerator WaitAndSceneChange () {
		yield return new WaitForSeconds(effectTime);
		StartCoroutine(ChangeScene("Main", args));
	}
}
