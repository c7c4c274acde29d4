/*
 * Base for a touchable door that leads to another scene. Each of three raycast receivers gets a
 * helper component that switches every Collider2D on its object. Touching the open-door or
 * closed-door receiver flips isOpen, and touching the entrance while the door is open calls
 * SwitchScene. isOpen decides which receivers and extra colliders are active, and canInteract
 * gates all touches. Subclasses supply the visuals through ToggleDoorVisual and may clear
 * canInteract while they animate. An animal placed on an owned ActionAreaDoorPortal also switches
 * scene, carrying that animal.
 */
using ZenvoRix;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core {
    public abstract class SceneDoorBase : ScenePortal {
        /// <summary>
        /// Caches the Collider2D components on its object when Initialize runs. Enable and Disable
        /// act on all of them at once, so Initialize must run before either.
        /// </summary>
        private class SceneDoorReceiverHelper : MonoBehaviour, IInitializeable{
            List<Collider2D> receiverColliders;

            public void Initialize() {
                receiverColliders = new List<Collider2D>(GetComponents<Collider2D>());
            }

            public void EnableReceiver(){
                ToggleReceiver(true);
            }

            public void DisableReceiver(){
                ToggleReceiver(false);
            }

            void ToggleReceiver(bool isEnabled){
                for(int i = 0; i < receiverColliders.Count; i++){
                    receiverColliders[i].enabled = isEnabled;
                }
            }
        }

        // MARK: Member variables
        [SerializeField]
        protected bool isOpen;

        [EasyEditor.Inspector(group = "Door sounds")]
        [SerializeField]
        string soundOpening;
        [SerializeField]
        string soundClosing;
        int soundID = -1;

        [EasyEditor.Inspector(group = "Door receivers")]
        [SerializeField]
        DPRaycastReceiver receiverDoorOpen;
        [SerializeField]
        DPRaycastReceiver receiverDoorClosed;
        [SerializeField]
        DPRaycastReceiver receiverEntrance;

        [EasyEditor.Inspector(group = "Extra colliders to disable when closed")]
        [SerializeField]
        Collider2D[] extraColliders;

        /// <summary>
        /// While false, both touch handlers ignore input. SceneDoorByAnimator clears it during door
        /// animations.
        /// </summary>
        protected bool canInteract = true;

        SceneDoorReceiverHelper helperDoorOpen;
        SceneDoorReceiverHelper helperDoorClosed;
        SceneDoorReceiverHelper helperEntrance;

        // MARK: ScenePortal
        public override void Initialize() {
            base.Initialize();

            // Receivers and helpers are set up only in play mode.
            if (Application.isPlaying) {
                // If any receiver is unassigned, the method returns before the helpers exist or
                // the serialized state is applied. No touches are then handled and the helper
                // fields stay null.
                if (receiverEntrance == null || receiverDoorOpen == null || receiverDoorClosed == null){
                    Debug.LogError(name + " is missing door receiver!");
                    return;
                }

                InitializeHelper(receiverDoorOpen, HandleDoorOnTouch, out helperDoorOpen);
                InitializeHelper(receiverDoorClosed, HandleDoorOnTouch, out helperDoorClosed);
                InitializeHelper(receiverEntrance, HandleEntranceOnTouch, out helperEntrance);

                // Applies the serialized isOpen state without sound.
                ToggleDoor(isOpen, false);

                InitializeDoorArea();
            }
        }

        /// <summary>
        /// Switches the whole door off or back on without changing isOpen. Turning it on restores
        /// the receiver set that matches the current state.
        /// </summary>
        public void ToggleFunction(bool on) {
            if (on) {
                ToggleHelpers(isOpen);
                ToggleExtraColliders(isOpen);
            }
            else {
                helperDoorOpen.DisableReceiver();
                helperDoorClosed.DisableReceiver();
                helperEntrance.DisableReceiver();
                ToggleExtraColliders(false);
            }
        }

        protected void ToggleEntranceFunction(bool on) {
            if (on) {
                helperEntrance.EnableReceiver();
            }
            else {
                helperEntrance.DisableReceiver();
            }
        }

        // MARK: - Internal methods
        protected virtual void InitializeDoorArea(){
            // Only areas of type ActionAreaDoorPortal are hooked, through their ActionAreaAttach
            // event.
            for (int i = 0; i < ownedAreas.Count; i++) {
                if (ownedAreas[i] is ActionAreaDoorPortal) {
                    (ownedAreas[i] as ActionAreaAttach).OnItemInPosition += OnAnimalPositioned;
                }
            }
        }

        void OnAnimalPositioned(ActionAreaAttach area, ItemDraggable item) {
            // `item as Animal` gives null for non-animal items. SwitchScene then runs without an
            // animal and sends no portal notification.
            SwitchScene(item as Animal, area);
        }

        void InitializeHelper(DPRaycastReceiver receiver, DPRaycastReceiver.TouchHandler OnTouchHandler, out SceneDoorReceiverHelper helper) {
            helper = null;

            if (receiver != null) {
                // Removing before adding keeps the handler subscribed only once, even if
                // Initialize runs again.
                receiver.OnTouchAndRelease -= OnTouchHandler;
                receiver.OnTouchAndRelease += OnTouchHandler;

                helper = receiver.gameObject.AddComponent<SceneDoorReceiverHelper>();
                helper.Initialize();
            }
        }

        /// <summary>
        /// The open and closed receivers share this handler; ToggleHelpers keeps only one of them
        /// enabled at a time.
        /// </summary>
        void HandleDoorOnTouch(DPRaycastHit touch) {
            if (canInteract) {
                ToggleDoor();
            }
        }

        void HandleEntranceOnTouch(DPRaycastHit touch) {
            if (canInteract && isOpen) {
                SwitchScene();
            }
        }

        protected virtual void ToggleDoor() {
            isOpen = !isOpen;
            ToggleDoor(isOpen, true);
        }

        protected void ToggleDoor(bool on, bool playSound = true) {
            ToggleDoorVisual(on);

            ToggleHelpers(on);

            ToggleExtraColliders(on);

            if (playSound) {
                PlayDoorSound(on);
            }
        }

        /// <summary>
        /// When open, the open-door and entrance receivers are active and the closed-door receiver
        /// is off. When closed, only the closed-door receiver is active. The parameter shadows the
        /// isOpen field.
        /// </summary>
        protected void ToggleHelpers(bool isOpen) {
            if (isOpen) {
                helperDoorOpen.EnableReceiver();
                helperDoorClosed.DisableReceiver();
                helperEntrance.EnableReceiver();
            }
            else {
                helperDoorOpen.DisableReceiver();
                helperDoorClosed.EnableReceiver();
                helperEntrance.DisableReceiver();
            }
        }

        protected abstract void ToggleDoorVisual(bool on);

        private void PlayDoorSound(bool isOpen) {
            if (LocalSceneManager.Instance.SoundPlayer != null) {
                // Stops the previous door sound before starting the new one, so quick toggles do
                // not overlap. soundID stays at -1 until a sound has played.
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
                soundID = LocalSceneManager.Instance.SoundPlayer.Play(!isOpen ? soundClosing : soundOpening, transform);
            }
        }

        private void ToggleExtraColliders(bool on) {
            // Null entries are skipped. The extra colliders are enabled while the door is open and
            // disabled while it is closed.
            for (int i = 0; i < extraColliders.Length; i++) {
                if (extraColliders[i] != null) {
                    extraColliders[i].enabled = on;
                }
            }
        }
    }
}
