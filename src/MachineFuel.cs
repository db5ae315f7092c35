/*
 * Row describing a fuel's cost, speed and endurance for the machine; its display name is localized
 * when a label is set, otherwise the raw name is used.
 */
using UnityEngine;
using System;

/*
 Master Table(sheets[3]) row data
	 */
[System.Serializable]
public class MachineFuel 
{
	public string displayName;
	public string localizedDisplayNameLabel;
	public int cost;
	public int speed;
	public int endurance;
	public String iconName;
	public virtual String GetDisplayName() {
		return String.IsNullOrEmpty(localizedDisplayNameLabel) ? displayName : Localization.instance.Get(localizedDisplayNameLabel);
	}
}
