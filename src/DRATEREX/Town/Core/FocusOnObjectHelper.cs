/*
 * Keeps one item in the camera's view (the camera follows it like a dynamic target) until the
 * focus is cancelled.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public static class FocusOnObjectHelper
    {
        private static ItemDraggable focusedItem;
        private static CameraController cameraController;

        public static void Focus(ItemDraggable item)
        {
            CancelFocus();
            cameraController = Object.FindObjectOfType<CameraController>();
            if (cameraController != null)
            {
                focusedItem = item;
                cameraController.AddDynamicTarget(item);
            }
        }

        public static void CancelFocus()
        {
            if (cameraController != null)
            {
                cameraController.RemoveDynamicTarget(focusedItem);
            }
            focusedItem = null;
            cameraController = null;
        }
    }
}
