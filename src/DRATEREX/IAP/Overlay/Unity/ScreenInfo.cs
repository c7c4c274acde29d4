/*
 * Screen state for the overlay: covered while the parental gate or a framework module's screen
 * shows, and its orientation.
 */
using DPParentsLock;
using DRATEREX.Base;
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class ScreenInfo : IScreenInfo
    {
        public bool IsScreenCovered()
        {
            return DPParentsLockManager.IsActiveAndVisible || DPBase.IsOnScreen;
        }

        public bool IsLandscape()
        {
            return UnityIAPUIHelper.IsLandscape();
        }
    }
}
