/*
 * Device quality tiers, from lowest to high; Lowest is the zero default.
 */
using UnityEngine;
using DRATEREX.Base;

public enum  DeviceQualities
{
	Lowest,
	Low,
	High
}
