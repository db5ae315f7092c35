using UnityEngine;

/// <summary>
/// One mission row, filled by MissionManager.UpdateSpreadsheet. missionId is its index in
/// MissionManager.missions.
/// </summary>
[System.Serializable]
public class Mission
{
	public int missionId;
	public string localizeId;
	public MissionType missionType;
	public string title;
	public string description;
	public int compensation;
	public UnlockRequirement unlockRequirement;
	public CompleteRequirement completeRequirement;

	/// <summary>
	/// The text of the key localizeId; the plain title when no key is set.
	/// </summary>
	public virtual string GetTitle()
	{
		return string.IsNullOrEmpty(localizeId) ? title : Localization.instance.Get(localizeId);
	}

	/// <summary>
	/// The text of the key localizeId + "_Desc"; the plain description when no key is set.
	/// </summary>
	public virtual string GetDescription()
	{
		return string.IsNullOrEmpty(localizeId) ? description : Localization.instance.Get(localizeId + "_Desc");
	}
}
