using UnityEngine;

/// <summary>
/// What opens a mission: robots shipped per kind, total shipped, machine and factory grade (all
/// inclusive minimums).
/// </summary>
[System.Serializable]
public class UnlockRequirement
{
	public RobotRequirement[] robotRequirements;
	public int totalShippedQuantity;
	public int machineGrade;
	public int factoryGrade;
}
