/*
 * The store's restore-purchases button; the store view finds it by this type.
 */
namespace DRATEREX.IAP.Overlay.Unity
{
    public class RestoreButton : UIButton
    {
    }
}
