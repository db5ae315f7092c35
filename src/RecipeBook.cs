/*
 * Keeps the recipe table and draws robots from it at random by weight. Init must run first to
 * build the name lookup and the random generator. InitRecipeSet or InitFeverRecipeSet then fills
 * the working set and weight total that NextRobotRecipe or NextFeverRobotRecipe draw from.
 * UpdateSpreadsheet rebuilds the recipes from sheet rows, and fever draws flatten weights by
 * taking their cube root.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class RecipeBook : MonoBehaviour {
	[NonSerialized]
	private static double FEVER_GAIN = 3;
	public Recipe[] recipes;
	public Hashtable recipeTable;
	private UnityScript.Lang.Array recipeSet;
	private double sumProbability;
	private System.Random random;

	public virtual void Init() {
		recipeTable = new Hashtable();
		// Hashtable.Add throws on a duplicate key, so each robotResourceId must be unique.
		foreach(var recipe in recipes) {
			recipeTable.Add(recipe.robotResourceId, recipe);
		}
		
		DateTime baseDate = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
		random = new System.Random((int)(DateTime.UtcNow - baseDate).TotalSeconds);
	}

	public virtual Recipe GetRecipe(String key) {
		return recipeTable[key] as Recipe;
	}
	
	public virtual Recipe GetRecipe(int index) {
		return recipes[index] as Recipe;
	}
	public virtual void UpdateSpreadsheet(SpreadsheetWorkbook book){
		UnityScript.Lang.Array recipes = new UnityScript.Lang.Array();
		
		int length = 0;
		// Counts rows from row 2 until column 0 reads empty; rows 0 and 1 are skipped.
		for(; 0<(book.GetString(0, length+2, 0).Length); length++) {}
		for(int i=0; i < length; i++) {
			int row = i+2;
			int column = 0;
			int offset = 0;
			Recipe recipe = new Recipe();
			// robotId equals the recipe's position in recipes, so id and index agree for lookups
			// such as GetRecipe(int).
			recipe.robotId = i;
			recipe.robotResourceId = book.GetString(column, row, offset++);
			recipe.probability = book.GetFloat(column, row, offset++);
			recipe.robotValue[0] = book.GetInteger(column, row, offset++);
			recipe.robotValue[1] = book.GetInteger(column, row, offset++);
			recipe.robotValue[2] = book.GetInteger(column, row, offset++);
			recipe.machineGrade = book.GetInteger(column, row, offset++);
			recipe.sBadgeRequirement = book.GetInteger(column, row, offset++);
			recipe.uBadgeRequirement = book.GetInteger(column, row, offset++);
			recipe.materials[0] = book.GetInteger(column, row, offset++);
			recipe.materials[1] = book.GetInteger(column, row, offset++);
			recipe.materials[2] = book.GetInteger(column, row, offset++);
			recipe.materials[3] = book.GetInteger(column, row, offset++);
			recipe.materials[4] = book.GetInteger(column, row, offset++);
			recipe.materials[5] = book.GetInteger(column, row, offset++);
			
			recipes.Add(recipe);
		}
		
		this.recipes = (recipes.ToBuiltin(typeof(Recipe))) as Recipe[];
		Debug.Log (length + " recipes create");
	}

	/*
		材料のマッチングする全てのレシピのリストを作る
			*/
	public virtual bool InitRecipeSet(int[] materials) {
		// A wrong length leaves the previous recipe set and total unchanged.
		if(materials.Length != 6) 
			return false;

		sumProbability = 0;
		recipeSet = new UnityScript.Lang.Array();
		
		MachineData machine = MachineDataManager.GetInstance().GetData() as MachineData;
		Recipe[] recipeLog = FindRecipe(materials) as Recipe[];
		foreach(Recipe r in recipeLog) {
			// Recipes needing a higher machine grade are left out.
			if(machine.grade < r.machineGrade) { continue; }
			recipeSet.push(r);
			sumProbability += r.probability;
		}

		return true;
	}

	/// <summary>
	/// A recipe matches when no requirement exceeds the supplied count. For [0,0,2,0,0,0], a need
	/// of [0,0,1,0,0,0] matches, [1,0,0,0,0,0] does not, and an all-zero need always matches.
	/// Returns false for a wrong length.
	/// </summary>
	public virtual object FindRecipe(int[] materials) {
		if(materials.Length != 6) return false;
		UnityScript.Lang.Array recipeLog = new UnityScript.Lang.Array();
		bool flag;
		int i;

		foreach(Recipe recipe in recipes) {
			flag = false;
			for(i=0; i<materials.Length; i++) if(recipe.materials[i] > materials[i]) {
				flag = true;
				break;
			}
			if(!flag) recipeLog.Push(recipe);
		}
		
		return recipeLog.ToBuiltin (typeof(Recipe));
	}

	/*
		generate next robot on recipeset created by InitRecipeSet(int[] materials)
		recipeSetがNullまたは空の場合はリストの0番を返す
*/

	public virtual Recipe NextRobotRecipe() {
		if (recipes == null || recipes.Length == 0)
			return null;
		else if (recipeSet == null || recipeSet.length == 0) {
			Debug.Log ("Not Init RecipeSet");
			return recipes [0];
		} else if (TutorialController.IsTutorial ("MainTutorial")) {
			return recipes [0];
		} else {
			// Roulette draw: weights 1 and 3 total 4. A roll of 2.5 passes the first (cumulative
			// 1) and lands in the second (cumulative 4).
			double stateProbability = 0;
			double random_ = random.NextDouble () * sumProbability;
			
			foreach (Recipe recipe in recipeSet) {
				
				if (random_ <= (stateProbability + recipe.probability)) {
					return recipe;
				}
				
				stateProbability += recipe.probability;
			}
			
			Debug.Log ("Not Match Any Recipe");
			
			
			return recipes [0];
		}
	}

	public virtual bool InitFeverRecipeSet() {
		sumProbability = 0;
		recipeSet = new UnityScript.Lang.Array();
		
		DesignData design = DesignDataManager.GetInstance().GetData() as DesignData;
		
		foreach(Recipe recipe in recipes) {
			// Only robots whose design is already owned can appear in fever.
			if(!design.possessions[recipe.robotId]) {
				continue;
			}
			recipeSet.push(recipe);
			//フィーバー中はレシピ確率を制限時間乗根で分散
			sumProbability += System.Math.Pow(recipe.probability ,1/FEVER_GAIN);
			
		}
		
		// False when no design is owned; the empty set then makes fever draws fall back to
		// recipes[0].
		return sumProbability != 0;
	}

	public virtual Recipe NextFeverRobotRecipe() {
		if (recipes == null || recipes.Length == 0)
			return null;
		else if (recipeSet == null || recipeSet.length == 0) {
			Debug.Log ("Not Init RecipeSet");
			return recipes [0];
		} else {
			double stateProbability = 0;
			double random_ = random.NextDouble () * sumProbability;
			
			foreach (Recipe recipe in recipeSet) {
				// These weights must match InitFeverRecipeSet. Probabilities 8 and 1 become 2 and
				// 1, raising the rarer robot's share from one in nine to one in three.
				double prob = System.Math.Pow (recipe.probability, 1 / FEVER_GAIN);
				
				if (random_ <= (stateProbability + prob)) {
					return recipe;
				}
				
				stateProbability += prob;
			}
			
			Debug.Log ("Not Match Any Recipe");
			
			
			return recipes [0];
		}

	}
}
