/*
 * Row describing a material's cost and icon; its display name is localized when a label is set,
 * otherwise the raw name is used.
 */
using UnityEngine;

/*
 *	Each RobotMaterial row on sheets[5]
 */
[System.Serializable]
public class RobotMaterial {
	public string displayName;
	public string localizedDisplayNameLabel;
	public int cost;
	public string iconName;
	public virtual string GetDisplayName() {
		return string.IsNullOrEmpty(localizedDisplayNameLabel) ? displayName : Localization.instance.Get(localizedDisplayNameLabel);
	}
}
