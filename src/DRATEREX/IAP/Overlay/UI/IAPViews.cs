/*
 * Groups the starter and store views so both can be passed around as one object.
 */
namespace DRATEREX.IAP.Overlay.UI
{
    public class IAPViews
    {
        public readonly IStarterUI StarterUI;
        public readonly IStoreUI StoreUI;

        public IAPViews(IStarterUI starterUI, IStoreUI storeUI)
        {
            StarterUI = starterUI;
            StoreUI = storeUI;
        }
    }
}
