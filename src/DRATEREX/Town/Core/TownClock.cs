using UnityEngine;
using DG.Tweening;
using ZenvoRix;

namespace DRATEREX.Town.Core {
    public class TownClock : MonoBehaviour, IInitializeable {
		[SerializeField]
		private bool autoSetup;
		
		[SerializeField]
		private Transform hourHand;

		[SerializeField]
		private Transform minuteHand;

		[SerializeField]
		private DPRaycastReceiver touchReceiver;

		[SerializeField]
		private bool useTimeZoneOffset;

		[SerializeField]
		private int timeZoneOffset;

        private bool initialized;

		private bool isMoving;

		private bool isTouching;

		private int soundID;

		private const float AUTO_MOVE_DURATION = 1.5f;

		private Tweener minuteTween;
		private Tweener hourTween;

		private void Start() {
			if (autoSetup) {
				Initialize();
			}
		}
			
		private void OnDestroy() {
			if (minuteTween != null) {
				minuteTween.Kill();
			}
			if (hourTween != null) {
				hourTween.Kill();
			}

			if (isTouching) {
				DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
			}
		}

        public void Initialize() {
            if (initialized) {
                return;
            }
            initialized = true;

            var hour = System.DateTime.Now.Hour;
			var minute = System.DateTime.Now.Minute;

			if (useTimeZoneOffset) {
				var timeZone = System.TimeZone.CurrentTimeZone;
				int timeOffset = timeZone.GetUtcOffset(System.DateTime.Now).Hours;
				hour = hour - timeOffset + timeZoneOffset;
			}

			hourHand.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 360f - 360f * (hour % 12) / 12.0f));
			minuteHand.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 360f - 360f * minute / 60.0f));

			if (touchReceiver != null) {
				touchReceiver.OnTouch += HandleOnTouch;
			}
        }

		private void HandleOnTouch(ZenvoRix.DPRaycastHit touch) {
			if (isMoving) {
				return;
			}

			isTouching = true;
			soundID = LocalSceneManager.Instance.SoundPlayer.Play("Clock", transform);
			MoveArrow();
			DPInput.Instance.OnTouchUp += HandleOnTouchUp;
		}

		private void HandleOnTouchUp(DPTouch touch) {
			DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
			isTouching = false;
		}

		public void MoveArrow() {
            if (isMoving) {
                return;
            }

			isMoving = true;

			var minuteRotate = (minuteHand.localRotation.eulerAngles.z == 0) ? 360 : minuteHand.localRotation.eulerAngles.z;

			float autoMoveTime = AUTO_MOVE_DURATION * minuteRotate / 360.0f;

			minuteTween = minuteHand.DOLocalRotate(new Vector3(0f, 0f, minuteHand.localRotation.eulerAngles.z - minuteRotate), 
				autoMoveTime,
				RotateMode.FastBeyond360
			).SetEase(Ease.Linear);

			hourTween = hourHand.DOLocalRotate(new Vector3(0f, 0f, hourHand.localRotation.eulerAngles.z - 360f/12f),
				autoMoveTime, RotateMode.Fast
			).SetEase(Ease.Linear).
			OnComplete(OnMoveArrowFinish);
		}
		
		private void OnMoveArrowFinish() {
			minuteHand.localRotation = Quaternion.Euler(Vector3.zero);
			isMoving = false;

			if (isTouching) {
				MoveArrow();
			} else {
				LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
			}
		}

#if UNITY_EDITOR
		[UnityEditor.MenuItem("DP_Tools/Create clock %#&c", false, 100)]
		public static void CreateClock() {

			var sourceObj = UnityEditor.Selection.activeTransform;
			if (sourceObj == null) {
				DebugUtility.LogError("You need to select a prefab!!", null);
				return;
			}

			var parent = sourceObj.parent;

			var clockObj = Object.Instantiate(sourceObj.gameObject) as GameObject;
			clockObj.transform.parent = parent;
			clockObj.transform.localScale = Vector3.one;

			var localPos = sourceObj.localPosition;
			localPos.x += (float)TileCommon.TileSize.x;
			clockObj.transform.localPosition = localPos;

			var children = clockObj.GetComponentsInChildren<Transform>();
			foreach (var child in children) {
				child.gameObject.layer = 8;
			}
		}
#endif
    }

}
