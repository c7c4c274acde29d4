/*
 * An animal's mouth: items are only hovered over it, never dropped in it. A toothbrush or
 * toothpaste hovering turns its brushing effect on, and it goes off again shortly after the last
 * hover.
 */
using System.Collections;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ActionAreaAnimalMouth : ActionArea
    {
        private const float brushEffectTime = 0.2f;

        [SerializeField] private EffectController toothBrushEffect;

        private bool brushing;
        private IEnumerator stopBrushInvoke;

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return false;
        }

        public override bool CanItemTriggerHooverArea(ItemDraggable item)
        {
            return currentState == ObjectState.Active;
        }

        public void ToggleToothBrushEffect(bool on)
        {
            this.StopIEnumerator(stopBrushInvoke);
            if (on)
            {
                if (!brushing)
                {
                    toothBrushEffect.Play();
                }
                stopBrushInvoke = this.Invoke(() => ToggleToothBrushEffect(false), brushEffectTime);
            }
            else
            {
                toothBrushEffect.Stop();
            }
            brushing = on;
        }
    }
}
