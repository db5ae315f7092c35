using UnityEngine;

/// <summary>
/// One factory grade: its price, how many robots it holds, its shop sprite and its prefab.
/// </summary>
[System.Serializable]
public class FactoryInfo
{
	public string displayName;
	public string localizedDisplayNameLabel;
	public int factoryValue;
	public string description;
	public string localizedDescriptionLabel;
	public int maxRobot;
	public string spriteName;
	public string resourcePath;

	/// <summary>
	/// A non-empty localization label takes precedence; otherwise the plain field is used as is.
	/// </summary>
	public virtual string GetDisplayName()
	{
		return string.IsNullOrEmpty(localizedDisplayNameLabel) ? displayName : Localization.instance.Get(localizedDisplayNameLabel);
	}

	public virtual string GetDescription()
	{
		return string.IsNullOrEmpty(localizedDescriptionLabel) ? description : Localization.instance.Get(localizedDescriptionLabel);
	}
}
