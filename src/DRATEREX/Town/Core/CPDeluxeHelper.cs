/*
 * Drives the CPController and CPDeluxe cross-promotion systems together. ChangeAction records the
 * latest requested action, and it only takes effect once Setup has run. Setup first hides the
 * CPController promotion instantly, then initializes CPDeluxe, then replays the stored action.
 */
using UnityEngine;
using DRATEREX.CPDeluxe;
using DRATEREX.CrossPromotion;

namespace DRATEREX.Town.Core
{
    public class CPDeluxeHelper : ITownCPHelper
    {
        private bool setup = false;

        /// <summary>
        /// Starts as None, which matches no branch in DoAction, so running Setup with no prior
        /// request only hides and initializes.
        /// </summary>
        private CrosspromotionAction currentAction = CrosspromotionAction.None;

        void ITownCPHelper.Setup()
        {
            setup = true;

            CPController.HideCrossPromotionInstant();

            DRATEREX.CPDeluxe.CPDeluxe.Initialize();
            DoAction(currentAction);
        }

        void ITownCPHelper.ChangeAction(CrosspromotionAction action)
        {
            // A repeat of the current action is dropped, so the same show or animate call is never
            // re-run, even before Setup.
            if (action == currentAction)
            {
                return;
            }

            currentAction = action;

            // Before Setup the action is only stored; Setup applies it later.
            if (setup)
            {
                DoAction(currentAction);
            }
        }

        private void DoAction(CrosspromotionAction action)
        {
            // Each case drives both systems. Show and AnimateIn pair with CPDeluxe.AnimateIn, and
            // Hide and AnimatedOut pair with CPDeluxe.AnimateOut.
            if (action == CrosspromotionAction.Show)
            {
                CPController.ShowCrossPromotionInstant();
                DRATEREX.CPDeluxe.CPDeluxe.AnimateIn();
            }
            else if (action == CrosspromotionAction.Hide)
            {
                CPController.HideCrossPromotionInstant();
                DRATEREX.CPDeluxe.CPDeluxe.AnimateOut();
            }
            else if (action == CrosspromotionAction.AnimateIn)
            {
                CPController.AnimateCrossPromotionIn();
                DRATEREX.CPDeluxe.CPDeluxe.AnimateIn();
            }
            else if (action == CrosspromotionAction.AnimatedOut)
            {
                CPController.AnimateCrossPromotionOut();
                DRATEREX.CPDeluxe.CPDeluxe.AnimateOut();
            }
        }
    }
}
