using UnityEngine;

/// <summary>
/// A robot kind, named by its recipe's robotResourceId, and a quantity.
/// </summary>
[System.Serializable]
public class RobotRequirement
{
	public string robotResourceId;
	public int quantity;

	/// <summary>
	/// A blank spreadsheet slot: no robot id or a quantity of 0.
	/// </summary>
	public virtual bool IsEmpty()
	{
		return string.IsNullOrEmpty(robotResourceId) || quantity == 0;
	}

	/// <summary>
	/// The robotId of the master recipe with this resource id.
	/// </summary>
	public virtual int GetRobotId()
	{
		return SelreriaManager.GetInstance().masterRecipeBook.GetRecipe(robotResourceId).robotId;
	}
}
