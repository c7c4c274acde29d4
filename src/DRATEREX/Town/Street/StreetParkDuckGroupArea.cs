/*
 * Moves a group of ducks as one body between random points inside a box collider, with no end to
 * the loop, and drives each duck's animations from the group. Initialize starts the swim loop
 * once, and every finished swim tween schedules the next one, so the chain keeps itself going
 * until OnDestroy kills it. A click pauses the current swim tween, makes every duck jump, and
 * resumes swimming after the last duck reports back. Hovering a dragged item over the area makes
 * every duck eat.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using System.Collections.Generic;
using UnityEngine;


namespace DRATEREX.Town.Street
{
    public class StreetParkDuckGroupArea : ActionAreaAttach
    {
        [SerializeField]
        private float swimSpeed = 1f;

        [SerializeField]
        private List<StreetParkDuck> duckList;

        [SerializeField]
        private BoxCollider2D boundaries;
        private Vector2 targetPos;
        private Tweener swimTween;

        private bool initialized;
        private int JumpCount;


        public override void Initialize()
        {
            base.Initialize();

            // The flag stops repeated Initialize calls from starting a second swim chain, and
            // nothing here runs outside play mode.
            if (Application.isPlaying && !initialized)
            {
                initialized = true;

                foreach (StreetParkDuck duck in duckList)
                    duck.Initialize();

                SwimToRandomPosition();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (swimTween != null && swimTween.IsActive())
                swimTween.Kill();
        }

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);

            foreach (StreetParkDuck duck in duckList)
                duck.PlayEating();
        }


        public void OnClick()
        {
            // Every duck must be free to change state, otherwise the click is ignored.
            foreach (StreetParkDuck duck in duckList)
                if (!duck.IsCanChangeState)
                    return;

            swimTween.Pause();
            JumpCount = 0;
            foreach (StreetParkDuck duck in duckList)
                duck.PlayJumping(JumpingFinished);
        }
        private void JumpingFinished()
        {
            JumpCount++;

            // Swimming resumes only once every duck has called back, so three ducks need three
            // calls.
            if (JumpCount >= duckList.Count)
                swimTween.Play();
        }


        private void SwimToRandomPosition()
        {
            StopSwimAnimation();
            GetNewTargetPos();

            float distance = Vector2.Distance((Vector2)transform.position, targetPos);
            // Speed varies by up to 10 percent either way: a 3-unit trip at swimSpeed 1 takes
            // about 2.7 to 3.3 seconds, after a 2 to 3 second pause.
            float duration = distance / (swimSpeed * UnityEngine.Random.Range(0.9f, 1.1f));
            float delay = UnityEngine.Random.Range(2f, 3f);

            // OnPlay fires once the delay has passed and again when the tween resumes after a
            // click, which restarts the swim animation and the facing each time.
            swimTween = transform.DOMove(targetPos, duration).SetDelay(delay).SetEase(Ease.InOutSine).OnPlay(OnSwimmingTweenStart).OnComplete(SwimToRandomPosition);
        }

        private void OnSwimmingTweenStart()
        {
            PlaySwimAnimation();
            UpdateDucksOrientation();
        }

        private void UpdateDucksOrientation()
        {
            // Scale x is 1 when heading left and -1 when heading right, mirroring the whole group.
            if (transform.position.x > targetPos.x)
                transform.localScale = new Vector3(1, 1, 1);
            else
                transform.localScale = new Vector3(-1, 1, 1);
        }

        private void GetNewTargetPos()
        {
            Vector2 leftBottom = boundaries.bounds.min;
            Vector2 rightTop = boundaries.bounds.max;

            targetPos = new Vector2(UnityEngine.Random.Range(leftBottom.x, rightTop.x), UnityEngine.Random.Range(leftBottom.y, rightTop.y));
        }

        private void PlaySwimAnimation()
        {
            foreach (StreetParkDuck duck in duckList)
                duck.PlaySwimAnimation();
        }
        private void StopSwimAnimation()
        {
            foreach (StreetParkDuck duck in duckList)
                duck.StopSwimAnimation();
        }
    }
}
