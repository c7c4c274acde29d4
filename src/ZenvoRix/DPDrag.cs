/*
 * Drags its object with the touch that grabbed it. While Settings.autoStartStop is on, a touch on
 * the object's DPRaycastReceiver grabs it; the drag starts only once that touch has moved a few
 * pixels, so a tap never starts one, and it ends when the touch is released or on
 * ForceStopDragging. A disabled drag ignores new touches and stops following. Subclasses decide
 * where the touch's world point puts the object.
 */
using System;
using UnityEngine;

namespace ZenvoRix
{
	[RequireComponent(typeof(DPRaycastReceiver))]
	public abstract class DPDrag : MonoBehaviour
	{
		public enum DragState
		{
			Idle,
			Dragging
		}

		[Serializable]
		public class DragSettings
		{
			public bool autoStartStop = true;
		}

		public event Action<DPDrag> OnDragStart;
		public event Action<DPDrag> OnDragging;
		public event Action<DPDrag> OnDragEnd;

		const float startDistance = 10f;

		[SerializeField] private DragSettings settings = new DragSettings();

		protected Camera dragCamera;
		protected DPPlane dragPlane;

		DPRaycastReceiver receiver;
		DPTouch grabTouch;
		Vector3 grabOffset;
		DragState state;

		public DragSettings Settings { get { return settings; } }
		public DragState State { get { return state; } }

		void Awake()
		{
			receiver = GetComponent<DPRaycastReceiver>();
			receiver.OnTouch += HandleOnTouch;
		}

		void OnDestroy()
		{
			receiver.OnTouch -= HandleOnTouch;
			Release();
		}

		public void SetDragCamera(Camera camera)
		{
			dragCamera = camera;
		}

		public void SetDragPlane(DPPlane plane)
		{
			dragPlane = plane;
		}

		/// <summary>
		/// Hands a touch that is already down to this drag, which starts at once.
		/// </summary>
		public void StartDragging(DPTouch touch)
		{
			Release();
			touch.raycastReceiver = receiver;
			Grab(touch);
			StartDrag();
		}

		public void ForceStopDragging()
		{
			Release();
		}

		protected abstract void MoveTo(Vector3 position);

		void HandleOnTouch(DPRaycastHit hit)
		{
			if (enabled && settings.autoStartStop && grabTouch == null)
			{
				Grab(hit.touch);
			}
		}

		void Grab(DPTouch touch)
		{
			grabTouch = touch;
			grabOffset = transform.position - GetTouchPoint(touch);
			DPInput.Instance.OnTouching += HandleOnTouching;
			DPInput.Instance.OnTouchUp += HandleOnTouchUp;
		}

		void HandleOnTouching(DPTouch touch)
		{
			if (touch != grabTouch || !enabled)
			{
				return;
			}

			if (state == DragState.Idle)
			{
				if ((touch.touchPosition - touch.startPosition).magnitude < startDistance)
				{
					return;
				}
				StartDrag();
			}

			MoveTo(GetTouchPoint(touch) + grabOffset);
			if (OnDragging != null)
			{
				OnDragging(this);
			}
		}

		void HandleOnTouchUp(DPTouch touch)
		{
			if (touch == grabTouch)
			{
				Release();
			}
		}

		void StartDrag()
		{
			state = DragState.Dragging;
			if (OnDragStart != null)
			{
				OnDragStart(this);
			}
		}

		void Release()
		{
			if (grabTouch == null)
			{
				return;
			}

			DPInput.Instance.OnTouching -= HandleOnTouching;
			DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
			grabTouch = null;
			if (state == DragState.Dragging)
			{
				state = DragState.Idle;
				if (OnDragEnd != null)
				{
					OnDragEnd(this);
				}
			}
		}

		Vector3 GetTouchPoint(DPTouch touch)
		{
			Camera camera = dragCamera != null ? dragCamera : Camera.main;
			Vector3 point = camera.ScreenToWorldPoint(touch.touchPosition);
			point.z = transform.position.z;
			return point;
		}
	}
}
