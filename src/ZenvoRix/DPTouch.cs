/*
 * Holds the state of one contact, real or fake, as DPInput shares it with its listeners. Objects
 * are reused through DPInput's pool: Init refills an instance and Reset clears it before it goes
 * back.
 */
using UnityEngine;

namespace ZenvoRix
{
	public class DPTouch
	{

	    /// <summary>
	    /// int.MinValue marks a pooled touch that is not in use.
	    /// </summary>
	    public int fingerId;

		public TouchPhase touchPhase;

		public Vector2 touchPosition;

		public Vector2 deltaPosition;

		public float deltaTime;

		/// <summary>
		/// Set on injected touches; DPInput drops these without returning them to its pool.
		/// </summary>
		public bool isFake = false;

		public bool isOverUI;

		public DPRaycastReceiver raycastReceiver;

		public Vector2 startPosition;

		public DPTouch()
		{
			this.fingerId = int.MinValue;
		}

		public DPTouch( int fingerId, TouchPhase touchPhase, Vector2 touchPosition, Vector2 deltaPosition, float deltaTime, bool isOverUI, bool isFake = false)
		{
			this.fingerId = fingerId;
			this.touchPhase = touchPhase;
			this.touchPosition = touchPosition;
			this.deltaPosition = deltaPosition;
			this.deltaTime = deltaTime;
            this.isOverUI = isOverUI;
			this.isFake = isFake;
			this.startPosition = touchPosition;
		}

		/// <summary>
		/// Same as the constructor but returns this, so a pooled object can be popped and filled in
		/// one expression.
		/// </summary>
		public DPTouch Init(int fingerId, TouchPhase touchPhase, Vector2 touchPosition, Vector2 deltaPosition, float deltaTime, bool isOverUI, bool isFake = false) {
			this.fingerId = fingerId;
			this.touchPhase = touchPhase;
			this.touchPosition = touchPosition;
			this.deltaPosition = deltaPosition;
			this.deltaTime = deltaTime;
			this.isOverUI = isOverUI;
			this.isFake = isFake;
			this.startPosition = touchPosition;
			return this;
		}

		/// <summary>
		/// Also clears raycastReceiver and sets the phase to Canceled, so a reused object carries
		/// nothing over.
		/// </summary>
		public void Reset () {
			this.fingerId = int.MinValue;
			this.touchPhase = TouchPhase.Canceled;
			this.touchPosition = Vector2.zero;
			this.deltaPosition = Vector2.zero;
			this.deltaTime = 0;
			this.startPosition = Vector2.zero;
			this.isFake = false;
			this.isOverUI = false;
			raycastReceiver = null;
		}

		public override string ToString()
		{
			return string.Format("finger id : {0}\ntouchPhase : {1}\ntouchPosition : {2}\ndeltaPosition : {3}\ndeltaTime : {4}\nisOverUI : {5}\nisFake : {6}", fingerId , touchPhase , touchPosition , deltaPosition , deltaTime , isOverUI , isFake);
		}

	}
}
