/*
 * Duck food bag that snaps to TargetRotation when a drag starts and back to OriginalRotation when
 * it ends, with no tween. Both are public local Euler angles.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetParkDuckFood : DRATEREX.Town.Core.ItemDraggableStatic
    {
        public Vector3 OriginalRotation;
        public Vector3 TargetRotation;

        #region INITITALIZATION

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            this.transform.localEulerAngles = TargetRotation;
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            this.transform.localEulerAngles = OriginalRotation;
        }
        #endregion
    }
}
