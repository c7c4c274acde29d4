/*
 * Screen state for the overlay: covered while the parental gate shows, and its orientation.
 */
using DPParentsLock;
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class ScreenInfo : IScreenInfo
    {
        public bool IsScreenCovered()
        {
            return DPParentsLockManager.IsActiveAndVisible;
        }

        public bool IsLandscape()
        {
            return UnityIAPUIHelper.IsLandscape();
        }
    }
}
