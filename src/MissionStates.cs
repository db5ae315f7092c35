/*
 * Lists six mission states; declaration order fixes their values zero to five.
 */
using System;

[Serializable]
public enum MissionStates
{
	Disabled,
	Enabled,
	Checked,
	Doing,
	Completed,
	Done
}
