/*
 * Maps the overlay's 0–255 RGB color onto Unity's 0–1 Color, so 255 becomes 1.0 and 128 becomes
 * about 0.502; alpha stays at Unity's default of 1.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.Unity
{
    public static class ColorConvertor
    {
        public static UnityEngine.Color Convert(Color color) =>
            new UnityEngine.Color(color.r / 255f, color.g / 255f, color.b / 255f);
    }
}
