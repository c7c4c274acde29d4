/*
 * A draggable item that belongs to one spot (a bag or bottle used where it is dragged): when let
 * go it always goes back to the first area and spot it was placed in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemDraggableStatic : ItemDraggable
    {
        private ActionArea homeArea;
        private Vector3 homePosition;

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);

            if (homeArea == null)
            {
                homeArea = area;
                homePosition = transform.position;
            }
        }

        public override void TryToAttach(List<Type> ignoredAreaTypes = null, Vector2? desiredPosition = null, bool useTween = true)
        {
            if (homeArea != null)
            {
                homeArea.TriggerAction(this, useTween, homePosition);
            }
        }
    }
}
