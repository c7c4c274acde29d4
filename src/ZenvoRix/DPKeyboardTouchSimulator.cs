/*
 * Lets the editor fake up to four simultaneous touches from the keyboard. Each touch has its own
 * cursor, moved by a key group and held by one key: arrows with Right Alt, WASD with Q, F/H/G/T
 * with R, and J/L/K/I with U. Each frame, Update moves the cursors at speed pixels per second. It
 * then sends Began, Moved or Stationary, or Ended through DPInput.HandleFakeTouch, using a DPTouch
 * created once in Start with isFake set. Gizmos draw each cursor as a colored sphere just past the
 * camera's near plane. Only the first instance in the editor stays active.
 */
using UnityEngine;

namespace ZenvoRix
{
	public class DPKeyboardTouchSimulator : MonoBehaviour {

		/// <summary>
		/// Set by the first editor instance in Start and cleared in OnDestroy. Any later copy
		/// removes itself while this is set.
		/// </summary>
		public static DPKeyboardTouchSimulator instance { get; private set; }

		/// <summary>
		/// Cursor speed in screen pixels per second; at 200 and 60 frames per second, one frame
		/// moves about 3.3 pixels. Holding opposite keys cancels out.
		/// </summary>
		public float speed = 200;
		/// <summary>
		/// Gizmo sphere radius in world units. It is also added to the near clip distance so the
		/// sphere sits just in front of the camera.
		/// </summary>
		[Range(0,1)]
		public float  radius= 0.004f;

		/// <summary>
		/// Screen-space cursors, starting at the origin, which is the bottom-left corner of the
		/// screen.
		/// </summary>
		Vector2 currentPosition = Vector2.zero;
		Vector2 currentPosition2 = Vector2.zero;
		Vector2 currentPosition3 = Vector2.zero;
		Vector2 currentPosition4 = Vector2.zero;

		/// <summary>
		/// Created once in Start and reused for every press. Finger ids -2 to -5 differ from the
		/// mouse's -1 and from each other, so DPInput.GetTouch can find each one.
		/// </summary>
		DPTouch touch;
		DPTouch touch2;
		DPTouch touch3;
		DPTouch touch4;
	
		void Start () {
			if (Application.isEditor && instance == null) {
				instance = this;
				DontDestroyOnLoad (gameObject);
				touch = new DPTouch(-2,TouchPhase.Ended, currentPosition, Vector2.zero, Time.deltaTime, false, true);
				touch2 = new DPTouch(-3,TouchPhase.Ended, currentPosition2, Vector2.zero, Time.deltaTime, false, true);
				touch3 = new DPTouch(-4,TouchPhase.Ended, currentPosition3, Vector2.zero, Time.deltaTime, false, true);
				touch4 = new DPTouch(-5,TouchPhase.Ended, currentPosition4, Vector2.zero, Time.deltaTime, false, true);
            }
			else {
				// Destroys only this component, not its GameObject, when running outside the
				// editor or when an instance already exists.
				Destroy (this);
			}


			// Both the gizmos and screen-to-world placement depend on Camera.main.
			if (Camera.main == null) {
				Debug.LogWarning("to work with DPKeyboardTouchSimulator you need to have the main camera with the main camera tag");
			}


	    }

		void OnDestroy () {
			if (this == DPKeyboardTouchSimulator.instance) {
				DPKeyboardTouchSimulator.instance = null;
			}
		}

		/// <summary>
		/// Converts each cursor to world space at the near plane plus radius so the spheres stay
		/// visible; the colors are red, blue, yellow and green in cursor order.
		/// </summary>
		void OnDrawGizmos () {
			if (Application.isPlaying && Camera.main != null) {
				Vector3 position1 = Camera.main.ScreenToWorldPoint (new Vector3 (currentPosition.x, currentPosition.y, Camera.main.nearClipPlane + radius));
				Gizmos.color = Color.red;
				Gizmos.DrawSphere (position1, radius);

				Vector3 position2 = Camera.main.ScreenToWorldPoint (new Vector3 (currentPosition2.x, currentPosition2.y, Camera.main.nearClipPlane + radius));
				Gizmos.color = Color.blue;
				Gizmos.DrawSphere (position2, radius);

				Vector3 position3 = Camera.main.ScreenToWorldPoint (new Vector3 (currentPosition3.x, currentPosition3.y, Camera.main.nearClipPlane + radius));
				Gizmos.color = Color.yellow;
				Gizmos.DrawSphere (position3, radius);

				Vector3 position4 = Camera.main.ScreenToWorldPoint (new Vector3 (currentPosition4.x, currentPosition4.y, Camera.main.nearClipPlane + radius));
				Gizmos.color = Color.green;
				Gizmos.DrawSphere (position4, radius);
			}
		}

		/// <summary>
		/// The delta is taken against the last reported position before it is overwritten. For
		/// example, a cursor that moved from (10,0) to (13,0) reports a delta of (3,0).
		/// </summary>
		void UpdateTouch () {
			Vector2 deltaPosition = (currentPosition - touch.touchPosition);
			touch.touchPosition = currentPosition;
			touch.deltaPosition = deltaPosition;
			touch.deltaTime = Time.deltaTime;
		}

		void UpdateTouch2 () {
			Vector2 deltaPosition = (currentPosition2 - touch2.touchPosition);
			touch2.touchPosition = currentPosition2;
			touch2.deltaPosition = deltaPosition;
			touch2.deltaTime = Time.deltaTime;
		}

		void UpdateTouch3 () {
			Vector2 deltaPosition =(currentPosition3- touch3.touchPosition);
			touch3.touchPosition = currentPosition3;
			touch3.deltaPosition = deltaPosition;
			touch3.deltaTime = Time.deltaTime;
		}

		void UpdateTouch4 () {
			Vector2 deltaPosition = (currentPosition4 - touch4.touchPosition);
			touch4.touchPosition = currentPosition4;
			touch4.deltaPosition = deltaPosition;
			touch4.deltaTime = Time.deltaTime;
		}



		void Update () {
			if(Application.isEditor){

				if (Input.GetKey (KeyCode.LeftArrow)) {
					currentPosition -= Vector2.right * Time.deltaTime * speed;
				}
				if (Input.GetKey (KeyCode.RightArrow)) {
					currentPosition += Vector2.right * Time.deltaTime * speed;
				}
				if (Input.GetKey (KeyCode.DownArrow)) {
					currentPosition -= Vector2.up * Time.deltaTime * speed;
				}
				if (Input.GetKey (KeyCode.UpArrow)) {
					currentPosition += Vector2.up * Time.deltaTime * speed;
				}

				//simulate Touch
				if (Input.GetKeyDown (KeyCode.RightAlt)) {
					// Setting touchPosition first makes the Began delta zero and records
					// startPosition, which is needed because Init is not used here. On the press
					// frame both GetKeyDown and GetKey are true, so the else-if order lets Began
					// win.
					touch.startPosition = touch.touchPosition = currentPosition;
					UpdateTouch();
					touch.touchPhase = TouchPhase.Began;
					DPInput.Instance.HandleFakeTouch (touch);
				} else if (Input.GetKeyUp (KeyCode.RightAlt)) {
					// The release frame still reports the final movement with Ended.
					UpdateTouch();
					touch.touchPhase = TouchPhase.Ended;
					DPInput.Instance.HandleFakeTouch (touch);
				} else if (Input.GetKey (KeyCode.RightAlt)) {
					UpdateTouch();
					// Any cursor motion this frame counts as Moved, unlike the one-pixel threshold
					// DPInput uses for the mouse.
					touch.touchPhase = touch.deltaPosition.sqrMagnitude> Mathf.Epsilon?TouchPhase.Moved:TouchPhase.Stationary;
					DPInput.Instance.HandleFakeTouch (touch);
				}

				if (Input.GetKey (KeyCode.A)) {
					currentPosition2 -= Vector2.right * Time.deltaTime * speed;
				}
				if (Input.GetKey (KeyCode.D)) {
					currentPosition2 += Vector2.right * Time.deltaTime * speed;
				}
				if (Input.GetKey (KeyCode.S)) {
					currentPosition2 -= Vector2.up * Time.deltaTime * speed;
				}
				if (Input.GetKey (KeyCode.W)) {
					currentPosition2 += Vector2.up * Time.deltaTime * speed;
				}
				//simulate Touch
				if (Input.GetKeyDown (KeyCode.Q)) {
					touch2.startPosition = touch2.touchPosition = currentPosition2;
					UpdateTouch2();
					touch2.touchPhase = TouchPhase.Began;
					DPInput.Instance.HandleFakeTouch (touch2);
				} else if (Input.GetKeyUp (KeyCode.Q)) {
					UpdateTouch2();
					touch2.touchPhase = TouchPhase.Ended;
					DPInput.Instance.HandleFakeTouch (touch2);
				} else if (Input.GetKey (KeyCode.Q)) {
					UpdateTouch2();
					touch2.touchPhase = touch2.deltaPosition.sqrMagnitude> Mathf.Epsilon?TouchPhase.Moved:TouchPhase.Stationary;
					DPInput.Instance.HandleFakeTouch (touch2);
				}

				if (Input.GetKey (KeyCode.F)) {
					currentPosition3 -= Vector2.right * Time.deltaTime * speed;
				}
				if (Input.GetKey (KeyCode.H)) {
					currentPosition3 += Vector2.right * Time.deltaTime * speed;
				}
				if (Input.GetKey (KeyCode.G)) {
					currentPosition3 -= Vector2.up * Time.deltaTime * speed;
				}
				if (Input.GetKey (KeyCode.T)) {
					currentPosition3 += Vector2.up * Time.deltaTime * speed;
				}
				//simulate Touch
				if (Input.GetKeyDown (KeyCode.R)) {
					touch3.startPosition = touch3.touchPosition = currentPosition3;
					UpdateTouch3();
					touch3.touchPhase = TouchPhase.Began;
					DPInput.Instance.HandleFakeTouch (touch3);
				} else if (Input.GetKeyUp (KeyCode.R)) {
					UpdateTouch3();
					touch3.touchPhase = TouchPhase.Ended;
					DPInput.Instance.HandleFakeTouch (touch3);
				} else if (Input.GetKey (KeyCode.R)) {
					UpdateTouch3();
					touch3.touchPhase = touch3.deltaPosition.sqrMagnitude> Mathf.Epsilon?TouchPhase.Moved:TouchPhase.Stationary;
					DPInput.Instance.HandleFakeTouch (touch3);
				}

				if (Input.GetKey (KeyCode.J)) {
					currentPosition4 -= Vector2.right * Time.deltaTime * speed;
				}
				if (Input.GetKey (KeyCode.L)) {
					currentPosition4 += Vector2.right * Time.deltaTime * speed;
				}
				if (Input.GetKey (KeyCode.K)) {
					currentPosition4 -= Vector2.up * Time.deltaTime * speed;
				}
				if (Input.GetKey (KeyCode.I)) {
					currentPosition4 += Vector2.up * Time.deltaTime * speed;
				}
				//simulate Touch
				if (Input.GetKeyDown (KeyCode.U)) {
					touch4.startPosition = touch4.touchPosition = currentPosition4;
					UpdateTouch4();
					touch4.touchPhase = TouchPhase.Began;
					DPInput.Instance.HandleFakeTouch (touch4);
				} else if (Input.GetKeyUp (KeyCode.U)) {
					UpdateTouch4();
					touch4.touchPhase = TouchPhase.Ended;
					DPInput.Instance.HandleFakeTouch (touch4);
				} else if (Input.GetKey (KeyCode.U)) {
					UpdateTouch4();
					touch4.touchPhase = touch4.deltaPosition.sqrMagnitude> Mathf.Epsilon?TouchPhase.Moved:TouchPhase.Stationary;
					DPInput.Instance.HandleFakeTouch (touch4);
				}


			}
		}

	}
}
