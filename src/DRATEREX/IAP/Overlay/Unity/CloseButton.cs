/*
 * The store's close button; the store view finds it by this type.
 */
namespace DRATEREX.IAP.Overlay.Unity
{
    public class CloseButton : UIButton
    {
    }
}
