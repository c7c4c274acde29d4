/*
 * Places this object at a fixed viewport point of the chosen camera, which is the override camera
 * or else Camera.main, keeping its depth. This happens once in Awake and again whenever
 * UpdatePosition is called, and subclasses can remap the point through GetViewPosition.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class AutoFitScreen : MonoBehaviour
    {
        [SerializeField]
        private Vector2 viewPosition;
        [SerializeField]
        private Camera overrideCamera;

        private void Awake()
        {
            UpdatePosition();
        }

        public void UpdatePosition()
        {
            var cam = overrideCamera != null ? overrideCamera : Camera.main;
            if (cam != null)
            {
                // Depth along the camera's forward axis, reused as viewport z so the object stays
                // at the same distance.
                var distance = cam.transform.InverseTransformPoint(transform.position).z;
                var view = GetViewPosition(distance);
                transform.position = cam.ViewportToWorldPoint(view);
            }
        }

        protected virtual Vector3 GetViewPosition(float distanceToCamera)
        {
            return new Vector3(viewPosition.x, viewPosition.y, distanceToCamera);
        }  
    }
}
