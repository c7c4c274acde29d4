/*
 * Picks the quality level that the device's memory can carry.
 */
using UnityEngine;

public static class QualityHelper
{
	public static DeviceQualities CurrentQuality { get; private set; }

	public static void SelectQuality()
	{
		int memory = SystemInfo.systemMemorySize;
		CurrentQuality = memory < 1024 ? DeviceQualities.Lowest : memory < 2048 ? DeviceQualities.Low : DeviceQualities.High;
		QualitySettings.SetQualityLevel((int)CurrentQuality);
	}
}
