// Stand-in for the native app-linker plug-in (the Android AppLinker/StorageHelper classes and the
// iOS bridge): another game's portal, the installed apps and the storage permission are set by the
// host; opening an app or a store page is logged.
using System.Collections.Generic;
using UnityEngine;

public static class NativeAppLinker
{
	public static int SourceGameID;
	public static int TargetSceneID;
	public static bool StoragePermissionGranted = true;
	public static readonly HashSet<string> InstalledApps = new HashSet<string>();
	public static string LastOpened;

	public static bool GetPortal(out int sourceGameID, out int targetSceneID)
	{
		sourceGameID = SourceGameID;
		targetSceneID = TargetSceneID;
		SourceGameID = 0;
		TargetSceneID = 0;
		return sourceGameID > 0;
	}

	public static bool TryOpenApp(string packageName, int targetSceneID)
	{
		if (!InstalledApps.Contains(packageName))
			return false;
		LastOpened = packageName;
		Debug.Log("[app linker] open " + packageName + " at scene " + targetSceneID);
		return true;
	}

	public static void OpenStore(string appID)
	{
		LastOpened = "store:" + appID;
		Debug.Log("[app linker] open store page " + appID);
	}
}
