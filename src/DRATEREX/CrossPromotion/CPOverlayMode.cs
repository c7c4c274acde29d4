/*
 * Whether the overlay shows full cross promotion or only the settings page; full is the default.
 */
namespace DRATEREX.CrossPromotion
{
    public enum CPOverlayMode
    {
        FullCrossPromotion,
        SettingPageOnly
    }
}
