/*
 * Receives the touches that DPInput reports over this object's 2D collider. The first receiver to
 * wake hooks DPInput. On touch down the touch's world point, through each screen camera from the
 * front one back, is cast against the 2D colliders on the layers that camera draws; the
 * front-most receiver hit (by the sorting proxy above its collider) gets OnTouch and its onTouched
 * event (wired in the scene) and is stored in the touch; on touch up that receiver gets OnRelease,
 * and OnTouchAndRelease as well when the touch ends still over it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace ZenvoRix
{
	public class DPRaycastReceiver : MonoBehaviour
	{
		public delegate void TouchHandler(DPRaycastHit hit);

		public event TouchHandler OnTouch;
		public event TouchHandler OnRelease;
		public event TouchHandler OnTouchAndRelease;

		[SerializeField] private UnityEvent<DPRaycastHit> onTouched = new UnityEvent<DPRaycastHit>();

		static DPInput hookedInput;

		void Awake()
		{
			if (hookedInput != DPInput.Instance)
			{
				hookedInput = DPInput.Instance;
				hookedInput.OnTouchDown += HandleOnTouchDown;
				hookedInput.OnTouchUp += HandleOnTouchUp;
			}
		}

		static void HandleOnTouchDown(DPTouch touch)
		{
			if (touch.isOverUI)
			{
				return;
			}

			foreach (Camera camera in Camera.allCameras.Reverse())
			{
				Vector3 worldPosition = GetWorldPosition(camera, touch);
				touch.raycastReceiver = FindReceiver(worldPosition, camera);
				if (touch.raycastReceiver != null)
				{
					touch.raycastReceiver.Trigger(touch.raycastReceiver.OnTouch + touch.raycastReceiver.onTouched.Invoke, touch, camera, worldPosition);
					return;
				}
			}
		}

		static void HandleOnTouchUp(DPTouch touch)
		{
			DPRaycastReceiver receiver = touch.raycastReceiver;
			Camera camera = receiver == null ? null : Camera.allCameras.LastOrDefault(c => Draws(c, receiver));
			if (camera == null)
			{
				return;
			}

			Vector3 worldPosition = GetWorldPosition(camera, touch);
			receiver.Trigger(receiver.OnRelease, touch, camera, worldPosition);
			if (FindReceiver(worldPosition, camera) == receiver)
			{
				receiver.Trigger(receiver.OnTouchAndRelease, touch, camera, worldPosition);
			}
		}

		static Vector3 GetWorldPosition(Camera camera, DPTouch touch)
		{
			Vector3 worldPosition = camera.ScreenToWorldPoint(touch.touchPosition);
			worldPosition.z = 0f;
			return worldPosition;
		}

		// A camera that draws to the screen hits the receivers on the layers it draws.
		static bool Draws(Camera camera, DPRaycastReceiver receiver)
		{
			return camera.targetTexture == null && (camera.cullingMask & (1 << receiver.gameObject.layer)) != 0;
		}

		static DPRaycastReceiver FindReceiver(Vector2 worldPosition, Camera camera)
		{
			DPRaycastReceiver front = null;
			IDPRaycastReceiverSortingProxy frontProxy = null;
			foreach (Collider2D collider in Physics2D.OverlapPointAll(worldPosition))
			{
				DPRaycastReceiver receiver = collider.GetComponent<DPRaycastReceiver>();
				if (receiver == null || !receiver.isActiveAndEnabled || !Draws(camera, receiver))
				{
					continue;
				}

				IDPRaycastReceiverSortingProxy proxy = collider.GetComponentInParent<IDPRaycastReceiverSortingProxy>();
				if (front == null || IsInFront(proxy, frontProxy))
				{
					front = receiver;
					frontProxy = proxy;
				}
			}
			return front;
		}

		static bool IsInFront(IDPRaycastReceiverSortingProxy a, IDPRaycastReceiverSortingProxy b)
		{
			if (a == null || b == null)
			{
				return false;
			}
			if (a.GetSortingLayerValue() != b.GetSortingLayerValue())
			{
				return a.GetSortingLayerValue() > b.GetSortingLayerValue();
			}
			return a.GetOrderInLayer() > b.GetOrderInLayer();
		}

		void Trigger(TouchHandler handler, DPTouch touch, Camera camera, Vector3 worldPosition)
		{
			if (handler != null)
			{
				DPRaycastHit hit = new DPRaycastHit();
				hit.touch = touch;
				hit.worldPosition = worldPosition;
				hit.camera = camera;
				hit.raycastReceiver = this;
				handler(hit);
			}
		}
	}
}
