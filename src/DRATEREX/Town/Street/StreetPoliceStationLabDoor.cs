/*
 * A lab door that opens and closes by touch with an SVG animation, switching its opened screen and
 * colliders at once. A touch is ignored while the animation runs or while the rod or stair area
 * holds an item. Both areas stay inactive during the animation. When it completes, the stair area
 * comes back and the rod area is enabled only if the door is open.
 */
using UnityEngine;
using UnityEngine.Events;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetPoliceStationLabDoor : SaveableObjectStatic
    {
        [SerializeField]
        private ActionAreaAttach rodArea;
        [SerializeField]
        private ActionAreaAttach stairArea;
        [SerializeField]
        private GameObject openedScreen;
        [SerializeField]
        private GameObject frontRod;
        [SerializeField]
        private GameObject openedCollider;
        [SerializeField]
        private GameObject closedCollider;
        [SerializeField]
        private StreetSVGAnimator doorAnimator;
        private bool isOpen;

        public override void Initialize()
        {
            base.Initialize();
            // The rod area starts inactive, to match the door, which starts closed.
            rodArea.ToggleArea(ObjectState.InActive);
        }

        public void OnTouch()
        {
            if(doorAnimator.isPlaying)
            {
                return;
            }

            if (stairArea.PossessedObjects.Count > 0 || rodArea.PossessedObjects.Count > 0)
            {
                return;
            }


            ToggleDoor();
        }

        private void ToggleDoor()
        {
            isOpen = !isOpen;
            openedScreen.SetActive(isOpen);
            openedCollider.SetActive(isOpen);
            closedCollider.SetActive(!isOpen);
            doorAnimator.direction = isOpen;
            doorAnimator.Restart();

            if (isOpen)
            {
                // The front rod hides as soon as opening starts, but reappears only when closing
                // finishes.
                frontRod.gameObject.SetActive(false);
            }

            rodArea.ToggleArea(ObjectState.InActive);
            stairArea.ToggleArea(ObjectState.InActive);
            // The completion listener removes itself, so each toggle handles exactly one
            // completion.
            doorAnimator.OnComplete.AddListener(OnDoorAnimationComplete);
            LocalSceneManager.Instance.SoundPlayer.Play(!isOpen ? "SFX_Auto_Gate_Close" : "SFX_Auto_Gate_Open");
        }

        void OnDoorAnimationComplete(StreetSVGAnimator animator)
        {
            doorAnimator.OnComplete.RemoveListener(OnDoorAnimationComplete);
            if (isOpen)
            {
                rodArea.ToggleArea(ObjectState.Active);
            }
            stairArea.ToggleArea(ObjectState.Active);
            if (!isOpen)
            {
                frontRod.gameObject.SetActive(true);
            }
        }
    }
}
