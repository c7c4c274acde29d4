/*
 * Forwards cross-promotion actions to CPController alone, holding them until Setup is called.
 * ChangeAction stores the newest action and, once Setup has run, applies it at once. Setup marks
 * the helper ready and replays the stored action. Unlike CPDeluxeHelper, Setup does not hide the
 * promotion first.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class StartSceneCrosspromotionHelper : ITownCPHelper
    {
        /// <summary>
        /// False until Setup; while false, actions are only recorded.
        /// </summary>
        private bool dpbaseReady = false;

        private CrosspromotionAction currentAction = CrosspromotionAction.None;

        void ITownCPHelper.Setup()
        {
            dpbaseReady = true;
            DoAction(currentAction);
        }

        void ITownCPHelper.ChangeAction(CrosspromotionAction action)
        {
            // Repeating the current action does nothing, so animations are not restarted.
            if(action == currentAction)
            {
                return;
            }

            currentAction = action;

            if (dpbaseReady)
            {
                DoAction(currentAction);
            }
        }

        private void DoAction(CrosspromotionAction action)
        {
            if (action == CrosspromotionAction.Show)
            {
                DRATEREX.CrossPromotion.CPController.ShowCrossPromotionInstant();
            }
            else if(action == CrosspromotionAction.Hide)
            {
                DRATEREX.CrossPromotion.CPController.HideCrossPromotionInstant();
            }
            else if (action == CrosspromotionAction.AnimateIn)
            {
                DRATEREX.CrossPromotion.CPController.AnimateCrossPromotionIn();
            }
            else if(action == CrosspromotionAction.AnimatedOut)
            {
                DRATEREX.CrossPromotion.CPController.AnimateCrossPromotionOut();
            }
        }
    }
}
