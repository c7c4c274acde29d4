/*
 * A slot area where activation changes and item positioning both do nothing, so the base slot's
 * handling of them never runs.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetPoliceStationJailDoorLockArea : ActionAreaAttachSlot
    {
        public override void ToggleArea(ObjectState state, bool withChildren = true)
        {
            
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            
        }
    }
}
