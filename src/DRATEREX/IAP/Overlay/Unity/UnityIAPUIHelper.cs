/*
 * Layout values shared by the store's views: orientation, the grid cell of a small item and the gap
 * between items, and the scale of items in portrait.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public static class UnityIAPUIHelper
    {
        public const float SmallItemScalePortrait = 0.8f;
        public static readonly Vector2 SmallItemSize = new Vector2(400f, 300f);
        public static readonly Vector2 GapBetweenItems = new Vector2(30f, 30f);

        public static bool IsLandscape()
        {
            return Screen.width >= Screen.height;
        }
    }
}
