using UnityEngine;

namespace DRATEREX.Town.Core
{
    public static class TownApplicationLinkerHelper
    {
        static string _appURLStreetAndroid = "com.zenletix.town.street";
        static string _appURLStreetIOS = "street:";

        static string _appURLMallAndroid = "com.zenletix.town.mall";
        static string _appURLMallIOS = "mall:";

        static string _appURLHolidayAndroid = "com.zenletix.town.holiday";
        static string _appURLHolidayIOS = "holiday:";

        public static string GetAppURL( string game )
        {
            try
            {
                Games targetGame = ( Games )System.Enum.Parse( typeof( Games ), game );

                return GetAppURL( targetGame );
            }
            catch( System.ArgumentException e )
            {
                Debug.LogError( "  GetAppURL game == " + e.Message );
                return string.Empty;
            }
        }

        public static string GetAppURL( int sceneId )
        {
            try
            {
                Games targetGame = ItemTypeHelper.GetGame( sceneId );

                return GetAppURL( targetGame );
            }
            catch( System.ArgumentException e )
            {
                Debug.LogError( "  GetAppURL sceneId == " + e.Message );
                return string.Empty;
            }
        }

        public static string GetAppURL( Games game )
        {
            bool isAndroid = false;
#if UNITY_ANDROID
            isAndroid = true;
#endif
            switch( game )
            {
                case Games.Street:
                    return isAndroid ? _appURLStreetAndroid : _appURLStreetIOS;
                case Games.Mall:
                    return isAndroid ? _appURLMallAndroid : _appURLMallIOS;
                case Games.Holiday:
                    return isAndroid ? _appURLHolidayAndroid : _appURLHolidayIOS;

                default:
                    return string.Empty;
            }
        }
    }
}
