using UnityEngine;

using System.Runtime.InteropServices;
using DRATEREX.Town.Core;

public class DPApplicationLinkerManager {

#if UNITY_ANDROID
    private static AndroidJavaObject appLinker = null;
    private static AndroidJavaObject storageHelper = null;
#endif
    #region Extern native functions

    #if UNITY_ANDROID

    private static bool _HasPortal( out int sourceGameID, out int targetSceneID )
    {
        sourceGameID = GetAppLinker().CallStatic<int>( "getSourceGameID");
        targetSceneID = GetAppLinker().CallStatic<int>( "getTargetSceneID");

        GetAppLinker().CallStatic( "resetOpennedFromPortal" );

        return sourceGameID > 0;
    }

    private static AndroidJavaObject GetAppLinker()
    {
        if ( appLinker == null )
        {
            appLinker = new AndroidJavaObject( "com.zenletix.applinker.AppLinker" );
        }
        return appLinker;
    }

    private static AndroidJavaObject GetStorageHelper()
    {
        if ( storageHelper == null )
        {
            storageHelper = new AndroidJavaObject( "com.zenletix.applinker.StorageHelper" );
        }
        return storageHelper;
    }

    private static bool _CheckApplicationInstalled( string packageName )
    {
        return GetAppLinker().CallStatic<bool>( "isAppInstalled", packageName );
    }

    #elif UNITY_IOS
    private static bool _HasPortal( out int sourceGameID, out int targetSceneID )
    {
        sourceGameID = targetSceneID = 0;
        return false;
    }

	[DllImport ("__Internal")]
	private static extern bool _CheckApplicationInstalled( string packageName );
	#else
    private static bool _HasPortal( out int sourceGameID, out int targetSceneID )
    {
        return NativeAppLinker.GetPortal( out sourceGameID, out targetSceneID );
    }

    private static bool _CheckApplicationInstalled( string packageName )
    {
        return NativeAppLinker.InstalledApps.Contains( packageName );
    }
	#endif


    #if UNITY_ANDROID

    private static bool _TryOpenApplication( string packageName, int sourceGameIndex, int targetSceneID )
    {
        return GetAppLinker().CallStatic<bool>("tryOpenApp", packageName, sourceGameIndex, targetSceneID);
    }

    #elif UNITY_IOS

	[DllImport ("__Internal")]
	private static extern bool _TryOpenApplication( string packageName );
	#else
    private static bool _TryOpenApplication( string packageName )
    {
        return NativeAppLinker.TryOpenApp( packageName, 0 );
    }

	#endif


    #if UNITY_ANDROID

    private static void _TryOpenAppstore( string packageName )
    {
        if ( LinkerGameGlobalManager.TargetPlatform == PlatformType.GOOGLE )
        {
            GetAppLinker().CallStatic( "openGooglePlayStore", packageName );
        }
        else
        {
            GetAppLinker().CallStatic("openAmazonStore", packageName);
        }
    }

    #elif UNITY_IOS

	[DllImport ("__Internal")]
	private static extern void _TryOpenAppstore( string appID );
	#else
    private static void _TryOpenAppstore( string appID )
    {
        NativeAppLinker.OpenStore( appID );
    }

	#endif

    #if UNITY_ANDROID

    private static string _GetSharedFolderPath(string groupIdentifier)
    {
        return GetStorageHelper().CallStatic<string>( "getExternalStoragePath" );
    }

    #elif UNITY_IOS

    [DllImport ("__Internal")]
    private static extern string _GetSharedFolderPath( string groupIdentifier );
    #else
    private static string _GetSharedFolderPath( string groupIdentifier )
    {
        return Application.persistentDataPath;
    }

    #endif


    #if UNITY_ANDROID

    private static bool _GetExternalStoragePermission()
    {
        return GetStorageHelper().CallStatic<bool>( "isExternalStoragePermissionGranted" );
    }

    #elif UNITY_IOS

    [DllImport ("__Internal")]
    private static extern bool _GetExternalStoragePermission();
    #else
    private static bool _GetExternalStoragePermission()
    {
        return NativeAppLinker.StoragePermissionGranted;
    }

    #endif


    #if UNITY_ANDROID

    private static void _RequestExternalStoragePermission()
    {
        GetStorageHelper().CallStatic( "requestExternalStoragePermission" );
    }

    #elif UNITY_IOS

    [DllImport ("__Internal")]
    private static extern void _RequestExternalStoragePermission();
    #else
    private static void _RequestExternalStoragePermission()
    {
        NativeAppLinker.StoragePermissionGranted = true;
    }

    #endif


    #if UNITY_ANDROID

    private static bool _ShouldShowExternalStoragePermissionRationale()
    {
        Debug.Log( "<debug> _ShouldShowExternalStoragePermissionRationale " );
        return GetStorageHelper().CallStatic<bool>( "shouldShowExternalStoragePermissionRationale" );
    }

    #elif UNITY_IOS

    [DllImport ("__Internal")]
    private static extern bool _ShouldShowExternalStoragePermissionRationale();
    #else
    private static bool _ShouldShowExternalStoragePermissionRationale()
    {
        return !NativeAppLinker.StoragePermissionGranted;
    }

    #endif

    #endregion

    #region wrapper functions

    public static bool HasPortal( out int sourceGameID, out int targetSceneID )
    {
        return _HasPortal( out sourceGameID, out targetSceneID );
    }

    public static bool HasApplicationInstalled( string appurl )
    {
        appurl = appurl.ToLower();
        return _CheckApplicationInstalled( appurl );
    }

    public static bool TryOpenApplication( string appurl, int targetSceneId = 0)
    {
        appurl = appurl.ToLower();
        #if UNITY_ANDROID
        return _TryOpenApplication( appurl, LinkerGameGlobalManager.GameIndex, targetSceneId);
        #else
		return _TryOpenApplication( appurl);
        #endif
    }


    public static void TryOpenAppstore( string appid )
    {
        _TryOpenAppstore( appid );
    }

    public static string GetSharedFolderPath ( string groupIdentifier )
    {
        return _GetSharedFolderPath( groupIdentifier );
    }

    public static bool GetExternalStoragePermission ()
    {
        bool returnValue = true;

        #if UNITY_ANDROID || !UNITY_IOS
        returnValue = _GetExternalStoragePermission();
        #endif

        return returnValue;
    }

    public static bool ShouldShowExternalStoragePermissionRationale ()
    {
        bool returnValue = false;

        #if UNITY_ANDROID || !UNITY_IOS
        returnValue = _ShouldShowExternalStoragePermissionRationale();
        #endif

        return returnValue;
    }

    public static void RequestExternalStoragePermission ()
    {
        _RequestExternalStoragePermission();
    }

    #endregion
}
