/*
 * A musical instrument: an animal holding it plays it (its first custom sound) until it lets go;
 * the background music pauses meanwhile.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemInstrument : ItemDraggable, IInstrument
    {
        [SerializeField] private InstrumentType instrumentType;

        /// <summary>
        /// Holds the id returned by the item sound manager while this instrument's sound plays, and
        /// -1 when none plays. Keeping the id lets the detach handler stop that same sound, and the
        /// -1 check stops a second attach from starting a second one.
        /// </summary>
        private int soundId = -1;

        public InstrumentType GetInstrumentType()
        {
            return instrumentType;
        }

        protected override void HandleOnAttachedToAnimalHand(Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);

            // A wrapped instrument stays silent. Playing uses the first entry of customSounds, so
            // a playable instrument needs at least one custom sound set.
            if (!IsWrapped() && soundId == -1)
            {
                soundId = ItemSoundManager.Instance.PlayCustomItemSound(customSounds[0].name, transform);
                InstrumentMusicPlayer.Instance.StartInstrument(this);
                DoStartPlayingAction();
            }
        }

        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();

            // Undoes only what an attach started. Setting the id back to -1 lets the next attach
            // play again.
            if (soundId != -1)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundId);
                soundId = -1;
                InstrumentMusicPlayer.Instance.StopInstrument(this);
                DoStopPlayingAction();
            }
        }

        /// <summary>
        /// Hooks for subclasses, called after the sound and the instrument music player have
        /// started or stopped.
        /// </summary>
        protected virtual void DoStartPlayingAction()
        {
        }

        protected virtual void DoStopPlayingAction()
        {
        }
    }
}
