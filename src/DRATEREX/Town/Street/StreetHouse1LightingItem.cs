/*
 * Light that switches through its ToggleActiveHelper when OnAreaTap is called or a drag starts,
 * but only while the light is unwrapped and Active. Reset, a wrap toggle and hiding the object all
 * call the helper's Reset.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1LightingItem : DRATEREX.Town.Core.ItemDraggable
    {
        [SerializeField]
        private ToggleActiveHelper toggleActiveHelper;

        [SerializeField]
        private DRATEREX.Town.Core.ObjectTappable tapArea;

        public override void Reset()
        {
            base.Reset();

            if (toggleActiveHelper != null)
            {
                toggleActiveHelper.Reset();
            }
        }

        /// <summary>
        /// Takes the same path as a drag start, through DoToggle's checks.
        /// </summary>
        public void OnAreaTap()
        {
            DoToggle();
        }

        void DoToggle()
        {
            if(toggleActiveHelper != null && !IsWrapped() && CurrentState == DRATEREX.Town.Core.ObjectState.Active)
            {
                toggleActiveHelper.Toggle();
            }
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            DoToggle();
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);

            if (toggleActiveHelper != null)
            {
                toggleActiveHelper.Reset();
            }
        }

        public override void ToggleObject(DRATEREX.Town.Core.ObjectState state, bool withChildren)
        {
            // The helper is reset before the base hides the object. Other states leave it alone.
            if(state == DRATEREX.Town.Core.ObjectState.InActiveAndHiding && toggleActiveHelper != null)
            {
                toggleActiveHelper.Reset();
            }

            base.ToggleObject(state, withChildren);
        }
    }
}
