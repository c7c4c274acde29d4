/*
 * Models an egg that opens on tap and closes when a matching top is attached, switching its two
 * child areas, petArea and eggTopArea, between active, inactive and hidden states. Tapping a
 * closed, unwrapped egg plays soundName, activates both areas and pushes any top held in
 * eggTopArea off through TryToAttach. The egg counts as open for area display only while
 * eggTopArea holds no object. bForceDisplayAreaState gates whether ToggleObject drives the areas
 * at all; Initialize and Reset set it back to true.
 */
using System;
using System.Collections.Generic;

using DRATEREX.Town.Core;

using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallPlayGroundEggItem : ItemDraggable, IAreaColliderBlocker
    {
        [SerializeField] private PetEggTypeEnum petEggType;

        public PetEggTypeEnum PetEggType { get { return petEggType; } }

        [SerializeField] private ActionAreaAttach petArea;

        [SerializeField] private ActionAreaAttach eggTopArea;

        private PetEggStateEnum petEggState;

        /// <summary>
        /// When false, ToggleObject only toggles the object and leaves both areas as they are; it
        /// is set through ForceToSetAreaColliderState.
        /// </summary>
        private bool bForceDisplayAreaState;

        /// <summary>
        /// Passed to TryToAttach when OpenTheEgg pushes the held top off.
        /// </summary>
        private List<Type> ignoreArea = new List<Type>() { typeof(MallPlayGroundCombineEggArea) };

        [SerializeField] private string soundName = "Item_Egg";

        /// <summary>
        /// -1 means no sound has been started; OpenTheEgg stops the previous sound before starting
        /// a new one, so repeated opens do not leave earlier sounds running.
        /// </summary>
        private int soundId = -1;

        public override void Initialize()
        {
            base.Initialize();

            bForceDisplayAreaState = true;
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);
            if (bForceDisplayAreaState)
            {
                // A wrapped egg, or a request to hide, hides both areas; otherwise the areas open
                // only when the egg becomes Active and no top is attached.
                if (!IsWrapped() && state != ObjectState.InActiveAndHiding)
                {
                    ToggleInventory(state == ObjectState.Active && CheckOpenEggState());
                }
                else
                {
                    petArea.ToggleArea(ObjectState.InActiveAndHiding, true);
                    eggTopArea.ToggleArea(ObjectState.InActiveAndHiding, true);
                }
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);
            petArea.gameObject.SetActive(!wrapped);
            eggTopArea.gameObject.SetActive(!wrapped);
        }

        protected override void OnItemTap()
        {
            if (petEggState == PetEggStateEnum.Close && !IsWrapped())
            {
                OpenTheEgg();
            }
            base.OnItemTap();
        }

        public void CloseTheEgg()
        {
            ToggleInventory(false);
        }

        public void OpenTheEgg()
        {
            if (soundId >= 0)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundId);
            }
            soundId = ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform, true);
            ToggleInventory(true);

            // Only the first possessed object is treated as the top; its action in the area is
            // interrupted before TryToAttach moves it.
            if (eggTopArea.PossessedObjects.Count > 0)
            {
                var top = eggTopArea.PossessedObjects[0] as ItemDraggable;
                eggTopArea.InterruptAction(top);
                top.TryToAttach(ignoreArea);
            }
        }

        public override void Reset()
        {
            base.Reset();

            bForceDisplayAreaState = true;
        }

        public void ForceToSetAreaColliderState(bool bDisplayState)
        {
            bForceDisplayAreaState = bDisplayState;
        }

        private void ToggleInventory(bool enabled)
        {
            if (enabled)
            {
                petArea.ToggleArea(ObjectState.Active, true);
                eggTopArea.ToggleArea(ObjectState.Active, true);
                petEggState = PetEggStateEnum.Open;
            }
            else
            {
                // With no top held the pet area stays visible but inactive; once a top is attached
                // it is hidden as well.
                petArea.ToggleArea(CheckOpenEggState() ? ObjectState.InActive : ObjectState.InActiveAndHiding, true);
                eggTopArea.ToggleArea(ObjectState.InActive, true);
                petEggState = PetEggStateEnum.Close;
            }
        }

        private bool CheckOpenEggState()
        {
            return eggTopArea.PossessedObjects.Count <= 0;
        }
    }
}
