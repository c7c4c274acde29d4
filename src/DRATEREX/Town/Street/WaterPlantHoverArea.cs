/*
 * Turns watering-can hovers over a plant into a continuous watering flag on its PlantSlot. Each
 * hover by an active, unwrapped WateringCan turns watering on and restarts a 0.2 s timer. Update
 * turns watering off once no hover has refreshed it for longer than that. Full triggering is
 * always refused, so only hovering counts.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street {
    public class WaterPlantHoverArea : ActionArea
    {
        public PlantSlot mPlantSlot;

        private float addTime;
        private const float NErrorTime = 0.2f;
        private bool canCheck;
        
        public override bool CanItemTriggerHooverArea(ItemDraggable item)
        {
            return item is WateringCan;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus)
        {
            return false;
        }
        
        private void Update()
        {
            if (canCheck)
            {
                addTime += Time.deltaTime;

                // Hovers must keep arriving within 0.2 s: a 0.25 s gap turns watering off.
                if (addTime > NErrorTime)
                {
                    canCheck = false;
                    mPlantSlot.OnWaterPlant(false);
                }
            }
        }

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);

            WateringCan mWatering = item as WateringCan;
            if (mWatering != null && !mWatering.IsWrapped() && mWatering.CurrentState == ObjectState.Active)
            {
                addTime = 0;
                canCheck = true;
                mPlantSlot.OnWaterPlant(true);
            }
        }
    }
}
