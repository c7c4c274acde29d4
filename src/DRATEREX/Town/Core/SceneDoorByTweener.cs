/*
 * Door whose visual moves one or more transforms with DOTween between an open and a close
 * reference position. It never clears canInteract, so a touch mid-motion kills the running tween
 * and starts the reverse move from the door's current position.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SceneDoorByTweener : SceneDoorBase
    {
        [System.Serializable]
        class DoorTweenerHelper{
            [SerializeField]
            Transform door;
            [SerializeField]
            Transform openReference;
            [SerializeField]
            Transform closeReference;
            [SerializeField]
            float duration = 0.75f;
            [SerializeField]
            Ease ease = Ease.InOutQuad;

            Tweener doorTweener;

            public void Open(){
                TryKillTweener();
                // DOLocalMove sets the door's localPosition to the reference's localPosition. The
                // positions only match when each reference shares the door's parent.
                doorTweener = door.DOLocalMove(openReference.localPosition, duration).SetEase(ease);
            }

            public void Close(){
                TryKillTweener();
                doorTweener = door.DOLocalMove(closeReference.localPosition, duration).SetEase(ease);
            }

            public void TryKillTweener() {
                if(doorTweener != null && doorTweener.IsPlaying()) {
                    doorTweener.Kill();
                }
            }
        }

        [EasyEditor.Inspector(group = "Door transforms")]
        [SerializeField]
        DoorTweenerHelper[] doors;

        // MARK: SceneDoorBase
        
        protected override void ToggleDoorVisual(bool on){
            if (on) {
                for (int i = 0; i < doors.Length; i++) {
                    doors[i].Open();
                }
            }
            else {
                for (int i = 0; i < doors.Length; i++) {
                    doors[i].Close();
                }
            }
        }

        /// <summary>
        /// Kills running tweens so they stop driving transforms once this object is destroyed.
        /// </summary>
        void OnDestroy() {
            for(int i = 0; i < doors.Length; i++){
                doors[i].TryKillTweener();
            }
        }
    }
}
