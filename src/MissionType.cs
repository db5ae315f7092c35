/*
 * Names mission kinds; None sits at 9999, apart from values zero to ten.
 */
using System;

[Serializable]
public enum MissionType
{
	Pool,
	Ship,
	Slot3,
	Material,
	PoolExt,
	View,
	SNS,
	Fuel,
	ShipExt,
	Fever,
    PoolExt2,
	None = 9999
}
