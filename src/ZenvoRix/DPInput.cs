/*
 * Turns Unity touch and mouse input into a list of live DPTouch objects and raises down, touching
 * and up events as each contact begins, moves or ends. A singleton owns the list; it is created on
 * first access and survives scene loads. Update polls real touches, and on platforms without touch
 * support it also polls the left mouse button as finger -1. HandleFakeTouch lets other components
 * inject touches. Real touches come from a pool of reusable objects and go back to it on removal.
 * Disabling input or pausing releases every live touch with an up event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;

namespace ZenvoRix
{
	public class DPInput : MonoBehaviour
	{
		/// <summary>
		/// Handlers receive the live shared object. Its fields change on later frames and are
		/// cleared when it returns to the pool, so copy any value that is needed later.
		/// </summary>
		public delegate void DPInputHandler (DPTouch touch);

		public event DPInputHandler OnTouchDown;
		public event DPInputHandler OnTouching;
		public event DPInputHandler OnTouchUp;

		const int mouseFingerId = -1;
		/// <summary>
		/// Caps both live touches and pool size. A touch that begins while 16 are live is ignored,
		/// and its later phases are skipped because no matching finger id is found.
		/// </summary>
		const int maximumTouchesCount = 16;

		static bool initialized = false;
		static DPInput instance;

		List<DPTouch> touchList = new List<DPTouch>(maximumTouchesCount);
		Stack<DPTouch> touchPool;

		bool enableInput = true;

		public static DPInput Instance {
			get {
				if (!initialized) {
					Initialize ();
				}
				return DPInput.instance;
			}
		}

		public static List<DPTouch> Touches {
			get {
				return Instance.touchList;
			}
		}

		public static int TouchCount {
			get {
				return Instance.touchList.Count;
			}
		}

		public static DPTouch GetTouch (int  fingerId) {
			for (int i = 0; i < Instance.touchList.Count; i++) {
				if (Instance.touchList [i].fingerId == fingerId) {
					return Instance.touchList [i];
				}
			}
			return null;
		}

		/// <summary>
		/// Began adds the caller's own object unless 16 are live. Moved and Stationary only raise
		/// OnTouching. Ended and Canceled raise OnTouchUp before removal, so handlers still find
		/// the touch in Touches. Injected touches never enter the pool.
		/// </summary>
		public void HandleFakeTouch (DPTouch fakeTouch) {
			switch (fakeTouch.touchPhase) {
			case TouchPhase.Began:
				if (Instance.touchList.Count < maximumTouchesCount) {
					Instance.touchList.Add (fakeTouch);
					TriggerEvent(OnTouchDown, fakeTouch);
				}
				break;
			case TouchPhase.Moved:
				TriggerEvent(OnTouching, fakeTouch);
				break;
			case TouchPhase.Stationary:
					TriggerEvent(OnTouching, fakeTouch);
				break;
			case TouchPhase.Ended:
					TriggerEvent(OnTouchUp, fakeTouch);
					Instance.touchList.Remove (fakeTouch);
				break;
			case TouchPhase.Canceled:
					TriggerEvent(OnTouchUp, fakeTouch);
					Instance.touchList.Remove (fakeTouch);
				break;
			}
		}

		/// <summary>
		/// The pool is filled before initialized is set. Instance checks that flag, so later reads
		/// reuse this object.
		/// </summary>
		static void Initialize () {
			//create dpinput gameobejct
			GameObject dpInputGO = new GameObject("DPInput");
			DontDestroyOnLoad (dpInputGO);
			DPInput.instance = dpInputGO.AddComponent<DPInput> ();

			//create the stack of touches
			DPInput.instance.touchPool = new Stack<DPTouch> (maximumTouchesCount);
			for (int i = 0; i < maximumTouchesCount; i++) {
				DPInput.instance.touchPool.Push (new DPTouch ());

			}
			initialized = true;
		}

		public void EnableInput () {
			enableInput = true;	
		}

		/// <summary>
		/// Each live touch gets an up event and leaves the list before polling stops. This way
		/// listeners are not left holding touches that never end.
		/// </summary>
		public void DisableInput() {
			enableInput = false;
			//force all touches to stop
			while (touchList.Count > 0) {
				DPTouch fakeTouchToUp = touchList [0];
				TriggerEvent(OnTouchUp, fakeTouchToUp);
				RemoveTouch (fakeTouchToUp);
			}
			touchList.Clear ();
		}

		void Update () {
			if (enableInput) {
				UpdateInputInfo ();
			}
		}

		void UpdateInputInfo () {
			UpdateTouchInfoWithTouch ();
			if (!Input.touchSupported) UpdateTouchInfoWithMouse ();
		}

		DPTouch FindTouchByFingerID (int fingerID) {
			for (int i = 0; i < touchList.Count; i++) {
				if (touchList [i].fingerId == fingerID) {
					return touchList [i];
				}
			}
			return null;
		}

		/// <summary>
		/// Injected touches belong to the caller, so they are only dropped from the list. Pooled
		/// ones are reset and pushed back while the pool has room.
		/// </summary>
		void RemoveTouch (DPTouch dpTouch) {
			touchList.Remove (dpTouch);
			if (dpTouch.isFake) return;
			dpTouch.Reset ();
			if (touchPool.Count < maximumTouchesCount) {
				touchPool.Push (dpTouch);
			}
		}

		/// <summary>
		/// The mouse touch is Moved if the pointer moved more than one pixel since the last frame,
		/// and Stationary otherwise. For example, a move from (100,100) to (100.5,100) has
		/// magnitude 0.5, so it is Stationary. The touch ends on any frame the button is not held.
		/// </summary>
		void UpdateTouchInfoWithMouse () {
			bool isOverUI = false;
			if (EventSystem.current != null) {
				isOverUI = EventSystem.current.IsPointerOverGameObject();
			}


			if (Input.GetMouseButtonDown (0)) {
				if (touchList.Count < maximumTouchesCount) {
					DPTouch dptouch = touchPool.Pop().Init( mouseFingerId, TouchPhase.Began, (Vector2)Input.mousePosition, Vector2.zero, Time.deltaTime, isOverUI, false);
					touchList.Add (dptouch);
					TriggerEvent(OnTouchDown, dptouch);
				}			
			}else{
				DPTouch mouseTouch = FindTouchByFingerID(mouseFingerId);
				if (mouseTouch == null) {
					return;
				}

			
				if (Input.GetMouseButtonUp (0) || !Input.GetMouseButton (0)) {

					mouseTouch.touchPosition = (Vector2)Input.mousePosition;
					mouseTouch.touchPhase = TouchPhase.Ended;
					mouseTouch.deltaPosition = Vector2.zero;
					mouseTouch.deltaTime = Time.deltaTime;
					mouseTouch.isOverUI = isOverUI;

					TriggerEvent(OnTouchUp, mouseTouch);

					RemoveTouch (mouseTouch);
				} else {
					Vector2 deltaPosition = (Vector2)Input.mousePosition - mouseTouch.touchPosition;

					if (deltaPosition.magnitude>1) {
						mouseTouch.touchPhase = TouchPhase.Moved;	
					}else{
						mouseTouch.touchPhase = TouchPhase.Stationary;
					}

					mouseTouch.touchPosition = (Vector2)Input.mousePosition;
					mouseTouch.deltaPosition = deltaPosition;
					mouseTouch.deltaTime = Time.deltaTime;
					mouseTouch.isOverUI = isOverUI;

					TriggerEvent(OnTouching, mouseTouch);	
				}
			}
		}

		/// <summary>
		/// Began takes a pooled object, or a new one if the pool is empty. Other phases update the
		/// live touch with the same finger id and skip ids that were never admitted.
		/// </summary>
		void UpdateTouchInfoWithTouch () {

			foreach (Touch touch in Input.touches) {
				bool isOverUI = false;
				if (EventSystem.current != null) {
					isOverUI = EventSystem.current.IsPointerOverGameObject(touch.fingerId);
				}

				if (touch.phase == TouchPhase.Began) {
					if (touchList.Count < maximumTouchesCount) {
						DPTouch dptouch = null;
						if (touchPool.Count > 0) {
							dptouch = touchPool.Pop ();

						} else {
							dptouch = new DPTouch ();					
						}
						dptouch.Init(touch.fingerId, touch.phase, touch.position, Vector2.zero, Time.deltaTime, isOverUI, false);
						touchList.Add (dptouch);
						TriggerEvent (OnTouchDown, dptouch);
					}
				} else {
					DPTouch currentTouch = FindTouchByFingerID (touch.fingerId);
					if (currentTouch == null) {
						continue;
					}

					currentTouch.touchPhase = touch.phase;
					// The delta must be taken before touchPosition is overwritten on the next
					// line.
					currentTouch.deltaPosition = (touch.position - currentTouch.touchPosition);
					currentTouch.touchPosition = touch.position;
					currentTouch.deltaTime = Time.deltaTime;
					currentTouch.isOverUI = isOverUI;

					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						TriggerEvent(OnTouchUp, currentTouch);
						RemoveTouch (currentTouch);
					} else {
						TriggerEvent(OnTouching, currentTouch);
					}

				}

			}
		}

		/// <summary>
		/// Runs on both pause and resume. Releasing every touch keeps contacts from staying down
		/// across the pause.
		/// </summary>
		void OnApplicationPause (bool pauseStatus) {
			while (touchList.Count > 0) {
				DPTouch fakeTouchToUp = touchList [0];
				TriggerEvent(OnTouchUp, fakeTouchToUp);
				RemoveTouch (fakeTouchToUp);
			}
			touchList.Clear ();
		}

		void TriggerEvent (DPInputHandler eventToTrigger, DPTouch parameter) {
			if (eventToTrigger != null) {
				eventToTrigger (parameter);
			}
		}

	}
}
