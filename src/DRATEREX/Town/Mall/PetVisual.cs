/*
 * Drives a pet's look: body parts, faces, attach offsets and head heights come from the current
 * pet type's PetSVGs, while colours and patterns come from PetVisualSettings. Faces rely on a
 * single pending timed callback: a timed face reverts to Normal, and an untimed one schedules a
 * blink 2 to 4 seconds later that shows Sleeping for 0.2 seconds. Sleep lowers the head and plays
 * the sleep particle. When a sleeping pet shows any other face, the awake pose returns and the
 * Sleeping face is restored after 1.5 seconds.
 */
using System.Collections;

using DG.Tweening;

using ZenvoRix;

using SVGImporter;

using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class PetVisual : MonoBehaviour
    {
        [Header("Visual setting")]
        [SerializeField] private ItemPetType petType;
        [SerializeField] private ItemPetFaceType faceType;

        [Header("Model reference")]
        [SerializeField] private SVGRenderer head;
        [Tooltip("Special svg for chicken, unicorn and dragon")]
        [SerializeField] private SVGRenderer extraHead;
        [SerializeField] private SVGRenderer body;
        [Tooltip("Special svg for unicorn and dragon")]
        [SerializeField] private SVGRenderer extraBody;
        [SerializeField] private SVGRenderer face;

        [SerializeField] private Transform hatAttachPointTransform;
        [SerializeField] private Transform glassAttachPointTransform;
        [SerializeField] private Transform neckAttachPointTransform;
        [SerializeField] private Transform mouthAttachPointTransform;
        [SerializeField] private Transform poopAttachPointTransform;
        [SerializeField] private Transform headTransform;

        [SerializeField] private Core.EffectController sleepParticle;
        [SerializeField] private ActionAreaPetNecklace necklace;

        /// <summary>
        /// Holds the single pending face callback; each SetFace in play mode cancels it before
        /// scheduling a new one.
        /// </summary>
        private IEnumerator faceInvoke;

        /// <summary>
        /// Default local Y of the head when awake and when asleep, used unless the pet's PetSVGs
        /// gives an override.
        /// </summary>
        private static float awakeHeadPos = 1.03f;
        private static float sleepHeadPos = 0.2f;

        /// <summary>
        /// Pending callback that restores the Sleeping face after a sleeping pet shows another
        /// face.
        /// </summary>
        private IEnumerator sleepInvoke;
        private bool isSleeping;
        public bool IsSleeping
        {
            get
            {
                return isSleeping;
            }
        }

        private Coroutine eatSequence;

        /// <summary>
        /// Set by ToggleParticle; while false, entering sleep does not start the particle.
        /// </summary>
        private bool canShowParticle = true;

        private float? overrideHeadHeight = null;
        private float? overrideHeadSleepHeight = null;

        private int? additionalNecklaceSortingOffset = null;

        private void OnValidate()
        {
            if (PetVisualManager.Instance != null)
            {
                SetBodyParts();
            }
        }

        public void Initialize()
        {
            SetBodyParts();
            SetFace(ItemPetFaceType.Normal);
        }

        public void SetAnimalType(ItemPetType newType)
        {
            petType = newType;
            SetBodyParts();
        }

        public ItemPetType GetPetType()
        {
            return petType;
        }
        public ItemPetFaceType GetPetFaceType()
        {
            return faceType;
        }

        /// <summary>
        /// Outside play mode only the graphic is swapped; timers and the sleep pose are handled
        /// only while playing.
        /// </summary>
        public void SetFace(ItemPetFaceType newFaceType, float time = 0f)
        {
            var petSVG = PetVisualManager.GetSVG(petType);
            faceType = newFaceType;
            face.vectorGraphics = petSVG.GetFace(faceType);

            if (Application.isPlaying)
            {
                this.StopIEnumerator(faceInvoke);
                // A positive time schedules a return to Normal, and zero or a negative time
                // schedules a blink. For example, SetFace(Happy, 0.1f) shows Happy and reverts to
                // Normal after 0.1 seconds.
                if (time > 0)
                {
                    faceInvoke = this.Invoke(() => SetFace(ItemPetFaceType.Normal), time);
                }
                else
                {
                    faceInvoke = this.Invoke(() => Blink(), UnityEngine.Random.Range(2f, 4f));
                }

                // Only the Sleeping face on a sleeping pet enters the sleep pose, and
                // PlaySleepAnimation then cancels the blink just scheduled so the face stays
                // asleep; every other case restores the awake pose.
                if (newFaceType == ItemPetFaceType.Sleeping && isSleeping)
                {
                    PlaySleepAnimation();
                }
                else
                {
                    StopSleepAnimation();
                }
            }
        }

        /// <summary>
        /// Clears any pending sleep-face callback before SetFace, so waking the pet does not let an
        /// old timer put it back to sleep.
        /// </summary>
        public void ToggleSleep(bool sleep)
        {
            isSleeping = sleep;

            if (sleepInvoke != null)
            {
                this.StopIEnumerator(sleepInvoke);
                sleepInvoke = null;
            }

            SetFace(sleep ? ItemPetFaceType.Sleeping : ItemPetFaceType.Normal);
        }

        public void ToggleParticle(bool on)
        {
            canShowParticle = on;

            if (on && isSleeping)
            {
                sleepParticle.Play();
            }
            else
            {
                sleepParticle.Stop();
            }
        }

        public void PlayEatAnimation()
        {
            StopEatAnimation();
            eatSequence = StartCoroutine(EatFacialSequence());
        }

        public void ToggleHatVisual(bool on)
        {
            hatAttachPointTransform.gameObject.SetActive(on);
        }

        /// <summary>
        /// Color1 tints head and body, and Color2 tints the pattern overlays; a pattern missing for
        /// this pet type clears the extra head and body graphics.
        /// </summary>
        public void SetPetVisualSettings(PetVisualSettings settings)
        {
            if (settings == null)
            {
                Debug.LogError(" SetPetVisualSettings  setting is null  ");
                return;
            }

            var color1 = PetVisualManager.GetPetColor(settings.Color1);
            var color2 = PetVisualManager.GetPetColor(settings.Color2);
            var patternAssets = PetVisualManager.GetPetPatternAssets(petType, settings.Pattern);

            head.color = color1;
            body.color = color1;

            extraHead.vectorGraphics = patternAssets == null ? null : patternAssets.Head;
            extraBody.vectorGraphics = patternAssets == null ? null : patternAssets.Body;

            extraHead.color = color2;
            extraBody.color = color2;
        }

        private void StopEatAnimation()
        {
            if (eatSequence != null)
            {
                StopCoroutine(eatSequence);
            }
        }

        /// <summary>
        /// Uses the PetSVGs override when set, otherwise 0.2, and stops eating and the face timer
        /// so no later callback changes the sleeping face.
        /// </summary>
        private void PlaySleepAnimation()
        {
            var pos = headTransform.localPosition;
            pos.y = overrideHeadSleepHeight == null ? sleepHeadPos : (float)overrideHeadSleepHeight;
            headTransform.localPosition = pos;

            if(canShowParticle)
            {
                sleepParticle.Play(0.5f);
            }

            StopEatAnimation();
            this.StopIEnumerator(faceInvoke);
        }

        private void StopSleepAnimation()
        {
            var pos = headTransform.localPosition;
            pos.y = overrideHeadHeight == null ? awakeHeadPos : (float)overrideHeadHeight;
            headTransform.localPosition = pos;

            sleepParticle.Stop();
            if (sleepInvoke != null)
            {
                this.StopIEnumerator(sleepInvoke);
                sleepInvoke = null;
            }

            // Runs for every face other than Sleeping: on a sleeping pet it starts a 1.5 second
            // timer that calls SetFace(Sleeping, -1), which returns the pet to its sleep pose.
            if (isSleeping && sleepInvoke == null)
            {
                sleepInvoke = this.Invoke(() =>
                {
                    SetFace(ItemPetFaceType.Sleeping, -1);
                }, 1.5f);
            }
        }

        /// <summary>
        /// Blinks only from the Normal face by showing Sleeping for 0.2 seconds; the timed revert
        /// calls SetFace(Normal), which schedules the next blink.
        /// </summary>
        private void Blink()
        {
            if (faceType == ItemPetFaceType.Normal)
            {
                SetFace(ItemPetFaceType.Sleeping, 0.2f);
            }
        }

        /// <summary>
        /// Reparents the neck attach point before its Y offset is applied, so the offset is
        /// measured in the head's local space or the pet's.
        /// </summary>
        private void SetBodyParts()
        {
            var petSVG = PetVisualManager.GetSVG(petType);

            overrideHeadHeight = petSVG.OverrideHeadHeight;
            overrideHeadSleepHeight = petSVG.OverrideHeadSleepHeight;

            if (petSVG.NecklaceAttachToHead)
            {
                neckAttachPointTransform.parent = headTransform;
            }
            else
            {
                neckAttachPointTransform.parent = transform;
            }

            head.vectorGraphics = petSVG.GetBodyPart(ItemPetBodyPart.Head);
            extraHead.vectorGraphics = petSVG.GetBodyPart(ItemPetBodyPart.ExtraHead);
            body.vectorGraphics = petSVG.GetBodyPart(ItemPetBodyPart.Body);
            extraBody.vectorGraphics = petSVG.GetBodyPart(ItemPetBodyPart.ExtraBody);

            if (Application.isPlaying)
            {
                hatAttachPointTransform.localPosition = hatAttachPointTransform.localPosition.CopyChangeY(petSVG.HatOffset);
                glassAttachPointTransform.localPosition = glassAttachPointTransform.localPosition.CopyChangeY(petSVG.GlassesOffset);
                neckAttachPointTransform.localPosition = neckAttachPointTransform.localPosition.CopyChangeY(petSVG.NeckOffset);
                mouthAttachPointTransform.localPosition = mouthAttachPointTransform.localPosition.CopyChangeY(petSVG.MouthOffset);

                poopAttachPointTransform.localPosition = petSVG.PoopHoleOffset;
            }

            // Reapplies the current face from the pet type's PetSVGs, which may have just changed.
            SetFace(faceType);
        }

        /// <summary>
        /// Alternates Happy and Normal five times in 0.1 second steps, about one second in all;
        /// each SetFace also schedules its own 0.1 second revert to Normal.
        /// </summary>
        private IEnumerator EatFacialSequence()
        {
            for (var i = 0; i < 5; i++)
            {
                SetFace(ItemPetFaceType.Happy, 0.1f);
                yield return new WaitForSeconds(0.1f);
                SetFace(ItemPetFaceType.Normal, 0.1f);
                yield return new WaitForSeconds(0.1f);
            }

            yield return null;
        }
    }
}
