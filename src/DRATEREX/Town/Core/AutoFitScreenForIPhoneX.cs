/*
 * Variant of AutoFitScreen that squeezes or stretches the configured viewport point when one
 * screen side measures exactly 1125 pixels, with each axis switchable on or off.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class AutoFitScreenForIPhoneX : AutoFitScreen
    {
        private const float IPHONEX_SCREEN_WIDTH = 2436f;
        private const float IPHONEX_SCREEN_HEIGHT = 1125f;


        [SerializeField]
        private bool applyHorizontalChange = true;
        [SerializeField]
        private bool applyVerticalChange = true;

        protected override Vector3 GetViewPosition(float distanceToCamera)
        {
            var normalViewPoint = base.GetViewPosition(distanceToCamera);
            var viewPoint = normalViewPoint;

            float remainHorizontalSpace = 0;
            float remainVerticalSpace = 0;

            float screenWidth = Screen.width;
            float screenHeight = Screen.height;
            
            // Only one side is compared: width 1125 counts as portrait and height 1125 as
            // landscape. Any other size leaves both spaces at 0 and the point unchanged.
            if (screenWidth == IPHONEX_SCREEN_HEIGHT)
            {
                remainHorizontalSpace = 0;
                remainVerticalSpace = -88;
            }
            else if (screenHeight == IPHONEX_SCREEN_HEIGHT)
            {
                remainVerticalSpace = 0;
                remainHorizontalSpace = 88;
            }

            if (applyHorizontalChange)
            {
                // Lerp maps 0..1 into the margin band, so in landscape an x of 0 becomes 88/2436 ≈
                // 0.036 while an x of 0.5 stays 0.5.
                viewPoint.x = Mathf.Lerp(
                    remainHorizontalSpace / IPHONEX_SCREEN_WIDTH,
                    1 - remainHorizontalSpace / IPHONEX_SCREEN_WIDTH,
                    normalViewPoint.x);
            }
            if (applyVerticalChange)
            {
                // Portrait uses -88, which widens the band to about -0.078..1.078, so a y of 0
                // becomes about -0.078.
                viewPoint.y = Mathf.Lerp(
                    remainVerticalSpace / IPHONEX_SCREEN_HEIGHT,
                    1 - remainVerticalSpace / IPHONEX_SCREEN_HEIGHT,
                    normalViewPoint.y);
            }

            return viewPoint;
        }
    }
}
