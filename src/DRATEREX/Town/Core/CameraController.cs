/*
 * The scene camera. A drag begun on the background (on nothing, or on something that is neither
 * draggable nor a camera blocker) pans it in the allowed directions, and dynamic targets are
 * followed when they come near the edge of the view; either way the view is kept inside bounds.
 * The floorport is the whole floor in bounds seen as a 0-1 viewport.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class CameraController : MonoBehaviour
    {
        [SerializeField] private Camera mainCamera;
        [SerializeField] private CameraControllerDirection direction = CameraControllerDirection.Horizontal;
        /// <summary>
        /// These are world units. The default covers x from -20 to 20 and y from -5 to 5.
        /// </summary>
        [SerializeField] private Rect bounds = new Rect(-20f, -5f, 40f, 10f);
        /// <summary>
        /// This is a fraction of the viewport. With 0.15, a dynamic target is kept between viewport
        /// 0.15 and 0.85 on each axis.
        /// </summary>
        [SerializeField] private float followMargin = 0.15f;

        /// <summary>
        /// This holds the one touch that owns the pan. Other touches are ignored until it is
        /// released.
        /// </summary>
        private DPTouch panTouch;
        private List<ItemDraggable> dynamicTargets = new List<ItemDraggable>();

        public Camera MainCamera { get { return mainCamera; } }

        public void Initialize()
        {
            if (mainCamera == null)
            {
                mainCamera = Camera.main;
            }

            // Each handler is removed before it is added, so calling Initialize more than once
            // doesn't subscribe twice.
            DPInput.Instance.OnTouching -= HandleOnTouching;
            DPInput.Instance.OnTouching += HandleOnTouching;
            DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
            DPInput.Instance.OnTouchUp += HandleOnTouchUp;

            // The camera is clamped once here so it starts inside bounds even before any pan or
            // follow.
            ClampPosition();
        }

        private void OnDestroy()
        {
            DPInput.Instance.OnTouching -= HandleOnTouching;
            DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
        }

        public void AddDynamicTarget(ItemDraggable target)
        {
            if (!dynamicTargets.Contains(target))
            {
                dynamicTargets.Add(target);
            }
        }

        public void RemoveDynamicTarget(ItemDraggable target)
        {
            dynamicTargets.Remove(target);
        }

        public float GetCameraCurrentPercent()
        {
            float halfWidth = mainCamera.orthographicSize * mainCamera.aspect;
            // For example, with bounds x -20..20, orthographicSize 5 and aspect 2, halfWidth is 10
            // and the range is -10..10, so a camera at x 0 gives 0.5.
            return Mathf.InverseLerp(bounds.xMin + halfWidth, bounds.xMax - halfWidth, mainCamera.transform.position.x);
        }

        public Vector2 WorldToClosestFloorportPoint(Vector2 worldPoint)
        {
            // Mathf.InverseLerp clamps to 0..1, which makes points outside bounds map to the
            // nearest edge. For example, x -30 gives 0.
            return new Vector2(Mathf.InverseLerp(bounds.xMin, bounds.xMax, worldPoint.x), Mathf.InverseLerp(bounds.yMin, bounds.yMax, worldPoint.y));
        }

        private void HandleOnTouching(DPTouch touch)
        {
            // A touch is claimed only once it moves, is not over UI and is over the background. A
            // touch that began on an item and then moved is therefore never claimed while the
            // item's receiver is hit.
            if (panTouch == null && touch.touchPhase == TouchPhase.Moved && !touch.isOverUI && CanPanFrom(touch.raycastReceiver))
            {
                panTouch = touch;
            }
            if (touch != panTouch)
            {
                return;
            }

            // The previous world point minus the current one moves the camera opposite to the
            // finger, so the scene follows the finger. A finger moving right gives a negative x
            // delta.
            Vector3 delta = mainCamera.ScreenToWorldPoint(touch.touchPosition - touch.deltaPosition) - mainCamera.ScreenToWorldPoint(touch.touchPosition);
            Move(delta);
        }

        private void HandleOnTouchUp(DPTouch touch)
        {
            if (touch == panTouch)
            {
                panTouch = null;
            }
        }

        private bool CanPanFrom(DPRaycastReceiver receiver)
        {
            // A null receiver means the touch hit nothing, which counts as background.
            return receiver == null || (receiver.GetComponent<DPDrag>() == null && receiver.GetComponentInParent<ICameraBlocker>() == null);
        }

        private void LateUpdate()
        {
            // Each target applies its own move and clamp in turn, so with several targets the
            // later ones can undo part of an earlier move.
            foreach (ItemDraggable target in dynamicTargets)
            {
                Vector3 viewportPoint = mainCamera.WorldToViewportPoint(target.transform.position);
                Vector2 viewSize = new Vector2(mainCamera.orthographicSize * mainCamera.aspect * 2f, mainCamera.orthographicSize * 2f);
                Vector3 delta = Vector3.zero;
                // For example, with followMargin 0.15, a target at viewport x 0.95 gives max(0.1,
                // 0) + min(0.8, 0) = 0.1 of the view width, which is 2 units for a width of 20. A
                // target between 0.15 and 0.85 gives 0.
                delta.x = (Mathf.Max(viewportPoint.x - (1f - followMargin), 0f) + Mathf.Min(viewportPoint.x - followMargin, 0f)) * viewSize.x;
                delta.y = (Mathf.Max(viewportPoint.y - (1f - followMargin), 0f) + Mathf.Min(viewportPoint.y - followMargin, 0f)) * viewSize.y;
                Move(delta);
            }
        }

        private void Move(Vector3 delta)
        {
            // direction is tested as flags, and an axis whose flag is missing gets no movement.
            if ((direction & CameraControllerDirection.Horizontal) == 0)
            {
                delta.x = 0f;
            }
            if ((direction & CameraControllerDirection.Vertical) == 0)
            {
                delta.y = 0f;
            }
            // z is zeroed so panning never changes the camera's depth.
            delta.z = 0f;
            mainCamera.transform.position += delta;
            ClampPosition();
        }

        private void ClampPosition()
        {
            float halfHeight = mainCamera.orthographicSize;
            float halfWidth = halfHeight * mainCamera.aspect;
            Vector3 position = mainCamera.transform.position;
            position.x = ClampAxis(position.x, bounds.xMin + halfWidth, bounds.xMax - halfWidth);
            position.y = ClampAxis(position.y, bounds.yMin + halfHeight, bounds.yMax - halfHeight);
            mainCamera.transform.position = position;
        }

        private static float ClampAxis(float value, float min, float max)
        {
            // When the view is larger than the bounds on an axis, min exceeds max and the camera
            // is centred on that axis. For example, bounds y -5..5 with orthographicSize 6 give
            // min 1 and max -1, so y becomes 0.
            return min > max ? (min + max) * 0.5f : Mathf.Clamp(value, min, max);
        }
    }
}
