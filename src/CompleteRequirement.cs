using UnityEngine;

/// <summary>
/// The robots a mission asks for; what the numbers mean depends on the mission type.
/// </summary>
[System.Serializable]
public class CompleteRequirement
{
	public RobotRequirement[] robotRequirements;
}
