/*
 * Lets a pen write on the exam paper by hovering over this area. The area only reacts to hovering,
 * never to a drop.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class SchoolExamPaperArea : DRATEREX.Town.Core.ActionArea
    {
        public SchoolExamPaper mSchoolExamPaper;

        public override bool CanItemTriggerHooverArea(DRATEREX.Town.Core.ItemDraggable item)
        {
            return item is SchoolPenItem;
        }

        /// <summary>
        /// Returning false means no item, pen included, triggers this area on release.
        /// </summary>
        public override bool CanItemTriggerArea(DRATEREX.Town.Core.ItemDraggable item, bool ignoreActiveStatus)
        {
            return false;
        }

        public override void OnItemHovering(DRATEREX.Town.Core.ItemDraggable item)
        {
            base.OnItemHovering(item);

            // Both the paper and the pen must be unwrapped and Active. WritePaperByPen itself
            // ignores every hover after the first.
            if (!mSchoolExamPaper.IsWrapped() && mSchoolExamPaper.CurrentState == DRATEREX.Town.Core.ObjectState.Active)
            {
                SchoolPenItem mPen = item as SchoolPenItem;

                if (mPen != null && !mPen.IsWrapped() && mPen.CurrentState == DRATEREX.Town.Core.ObjectState.Active)
                {
                    //Write paper by pen.
                    mSchoolExamPaper.WritePaperByPen();
                }
            }
        }
    }
}
