/*
 * One recipe: robot prefab id, draw weight, three value levels, required machine grade and
 * per-material counts, with helpers that load the prefab and localized text.
 */
using UnityEngine;
using System;

/*
	Each Recipe row data on sheets[0]
		*/
[System.Serializable]
public class Recipe {
	public string robotResourceId;
	public int robotId;
	public double probability;
	public int[] robotValue;
	public int machineGrade;
	public int[] materials; //材料　CSV形式("1","2,3","4,5,6")
	public int sBadgeRequirement;
	public int uBadgeRequirement;

	public Recipe() {
		probability = 1;
		robotValue = new int[3];
		// Six counts, one per material kind, all zero by default.
		materials = new int[6];
	}

	public virtual Transform GetRobot() {
		return Resources.Load("Robots/" + robotResourceId, typeof(Transform)) as Transform;
	}

	public virtual String GetRobotName() {
		return Localization.instance.Get(robotResourceId);
	}

	public virtual String GetDescription() {
		return Localization.instance.Get(robotResourceId + "_Desc");
	}

	public virtual int GetValue(int level) {
		return robotValue[level];
	}

	//Recipe.materials配列([1, 0, 2, 0, 1, 1])を材料乗数3
	//({0,2,2})に変換
	public static int[] TransposeMaterialMatrix(int[] ms) {
		// Lists material indexes in order, one per unit, up to three, padding with -1. For
		// example, [0,1,0,0,0,0] gives {1,-1,-1}, and a wrong length gives {0,0,0}.
		int[] wanted = new int[3];
		if(ms.Length != 6) return wanted;
		int j = 0;
		for(int i=0; i<6; i++) {
			for(int k=0; k<ms[i]; k++) if(j<3) {
				wanted[j] = i; j++;
			}
		}
		for(; j<3; j++) wanted[j] = -1;
		return wanted;
	}
}
