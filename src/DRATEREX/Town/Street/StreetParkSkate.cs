/*
 * A slot that runs a skating animation and sound while an animal is in it. Initialize freezes the
 * clip half a second in. Positioning an animal sets the clip speed to 1. Once the action is
 * interrupted, the clip keeps running until PlayToMiddle is called, which then freezes it and
 * stops the sound.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetParkSkate : ActionAreaAttachSlot
    {
        [SerializeField]
        private Animation animation;

        private string clipName;
        public bool isPlaying = true;
        private bool onDestroy;
        private int soundID = -1;


        public override void Initialize()
        {
            base.Initialize();

            clipName = animation.clip.name;
            // Speed 0 holds the clip still at 0.5 s, while Play keeps its state active.
            animation[clipName].time = .5f;
            animation[clipName].speed = 0;
            animation.Play();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            onDestroy = true;
        }


        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            isPlaying = true;
            PlayAnimation();
            (itemDraggable as Animal).AnimalVisual.SetFace(AnimalFaceType.Happy, 0);
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);

            isPlaying = false;

            if (!onDestroy)
                (itemDraggable as Animal).AnimalVisual.SetFace(AnimalFaceType.Normal, 0);
        }


        private void PlayAnimation()
        {
            // Stops any earlier sound before starting a new one, so only one plays at a time.
            LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
            soundID = LocalSceneManager.Instance.SoundPlayer.Play("Rollerskate", transform);
            animation[clipName].speed = 1f;
        }

        private void StopAnimation()
        {
            LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
            animation[clipName].speed = 0;
        }


        public void PlayToMiddle()
        {
            if (!isPlaying)
                StopAnimation();
        }
    }
}
