/*
 * Picks the quality level that the device's memory can carry.
 */
using UnityEngine;

public static class QualityHelper
{
	public static void SelectQuality()
	{
		int memory = SystemInfo.systemMemorySize;
		QualitySettings.SetQualityLevel((int)(memory < 1024 ? DeviceQualities.Lowest : memory < 2048 ? DeviceQualities.Low : DeviceQualities.High));
	}
}
