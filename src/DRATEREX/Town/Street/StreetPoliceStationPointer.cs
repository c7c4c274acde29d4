/*
 * Swings a gauge needle from its current rotation to -angle about Z and back, looping
 * indefinitely. The tween is built on the first Play and is then only paused and resumed. It is
 * killed when the object is destroyed.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Street
{
    public class StreetPoliceStationPointer : MonoBehaviour
    {
        [SerializeField]
        private float angle;
        [SerializeField]
        private float duration;
        private Tweener tween;

        private void OnDestroy()
        {
            if(tween != null)
            {
                tween.Kill();
            }
        }

        public void Play()
        {
            if (tween == null)
            {
                tween = transform
                    .DOLocalRotate(new Vector3(0, 0, -angle), duration)
                    .SetEase(Ease.Linear)
                    .SetLoops(-1, LoopType.Yoyo);
            }else
            {
                tween.Play();
            }
        }

        public void Pause()
        {
            if(tween != null)
            {
                tween.Pause();
            }
        }
    }
}
