/*
 * Tells apart the ids found in save data: static ids of objects placed in a scene (made once and
 * kept with the scene), location ids of scenes (plain numbers) and the normal ids of dynamic items.
 */
namespace DRATEREX.Town.Core
{
    public static class SaveDataHelper
    {
        const string StaticIDPrefix = "static_";

        public static string CreateStaticID( string id )
        {
            return StaticIDPrefix + id;
        }

        public static bool IsStaticID( string id )
        {
            return id != null && id.StartsWith( StaticIDPrefix );
        }

        public static bool IsNormalID( string id )
        {
            int locationId;
            return !string.IsNullOrEmpty( id ) && !IsStaticID( id ) && !int.TryParse( id, out locationId );
        }
    }
}
