/*
 * Builds an animal's look from parts data. Each setter stores a type, and a private Set…Parts
 * method then fetches the matching SVG assets from AnimalPartsManager and assigns them to the
 * serialized renderers. Initialize and OnValidate apply the parts in the same order (body, hair,
 * hair colour, costume), so the hat height written by hair setup replaces the one written by body
 * setup. Faces run on a timer chain: SetFace schedules either a return to Normal or a Blink, and
 * Blink shows a brief Sleeping face that reverts to Normal, repeating while the face stays Normal.
 * The hidden and secret flags block effects and non-default hair changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ZenvoRix;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class AnimalVisual : MonoBehaviour
    {
        /// <summary>
        /// Raised at the end of every SetFace call, including the automatic blink and revert calls,
        /// with the face just applied.
        /// </summary>
        public Action<AnimalFaceType> OnFaceTypeChanged;

        public Vector3 HatPosition
        {
            get { return hatAttachPointTransform.position; }
        }

        #region Animal parts
        [SerializeField] private AnimalHairType hairType;
        [SerializeField] private AnimalHairColorType hairColorType;
        [SerializeField] private AnimalCostumeType costumeType;
        [SerializeField] private AnimalFaceType faceType;

        [SerializeField] private SVGRenderer head;
        [SerializeField] private SVGRenderer frontHair;
        [SerializeField] private SVGRenderer backHair;
        [SerializeField] private SVGRenderer leftHand;
        [SerializeField] private SVGRenderer rightHand;
        [SerializeField] private SVGRenderer leftLeg;
        [SerializeField] private SVGRenderer rightLeg;
        [SerializeField] private SVGRenderer body;
        [SerializeField] private SVGRenderer face;

        [SerializeField] private SVGRenderer leftHandCloth;
        [SerializeField] private SVGRenderer rightHandCloth;
        [SerializeField] private SVGRenderer leftLegCloth;
        [SerializeField] private SVGRenderer rightLegCloth;
        [SerializeField] private SVGRenderer bodyCloth;

        [SerializeField] private SVGRenderer faceMask;
        [SerializeField] private AnimalLimpManager limpManager;

        [SerializeField] private AnimalType animalType = AnimalType.ZenleTix;
        [SerializeField] private UnityEngine.Transform glassAttachPointTransform;

        [SerializeField] private UnityEngine.Transform hatAttachPointTransform;
        [SerializeField] private UnityEngine.Transform mouthAttachPointTransform;
        [SerializeField] private EffectController mud;
        #endregion

        /// <summary>
        /// Handle of the single pending face timer. SetFace cancels it before scheduling another,
        /// so at most one blink or revert is waiting at any time.
        /// </summary>
        private IEnumerator faceInvoke;
        /// <summary>
        /// While true, costumeBackup holds the costume that GetAnimalCostumeType reports in place
        /// of the displayed one.
        /// </summary>
        private bool usingFakeCostume;
        private AnimalCostumeType costumeBackup;
        private bool isHidden;
        private bool isSecretAnimal;
        private Tweener hairColorTween;

        #region Animal parts setter
        private void OnValidate()
        {
            // Parts can only be looked up once the manager exists, so inspector edits made before
            // that change only the stored fields.
            if (AnimalPartsManager.Instance != null)
            {
                // Safety check
                AnimalType[] definedTypes = (AnimalType[]) Enum.GetValues(typeof(AnimalType));
                // A serialized value that matches no defined AnimalType member falls back to
                // ZenleTix, so the parts lookups below get a valid key.
                if (!new List<AnimalType>(definedTypes).Contains(animalType))
                {
                    animalType = AnimalType.ZenleTix;
                }

                SetBodyParts();
                SetHairParts();
                SetHairPartsColor(true);
                SetCostumeParts();
            }
        }

        public void Initialize()
        {
            SetBodyParts();
            SetHairParts();
            SetHairPartsColor(true);
            SetCostumeParts();
            // Resets the face to Normal with no timer, which in play mode also starts the blink
            // cycle.
            SetFace(AnimalFaceType.Normal, 0f);
        }

        public void SetIsHidden(bool isHidden)
        {
            this.isHidden = isHidden;
        }

        public void SetIsSecretAnimal(bool isSecretAnimal)
        {
            this.isSecretAnimal = isSecretAnimal;
        }

        public void SetAnimalType(AnimalType newType)
        {
            animalType = newType;
            // Refreshes body parts, attach points, face and hair for the new type, in the order
            // Initialize uses; the costume renderers keep their current graphics.
            SetBodyParts();
            SetHairParts();
            SetHairPartsColor(true);
        }

        public AnimalType GetAnimalType()
        {
            return animalType;
        }

        public void SetCostumeType(AnimalCostumeType newCostumeType, bool fake = false)
        {
            // A fake costume keeps the costume that was set before it. For example, setting
            // costume A for real and then B as fake displays B, while GetAnimalCostumeType still
            // returns A.
            if (!fake)
            {
                costumeBackup = newCostumeType;
            }
            else if (!usingFakeCostume)
            {
                costumeBackup = costumeType;
            }
            usingFakeCostume = fake;
            costumeType = newCostumeType;
            SetCostumeParts();
        }

        public void SetHairColor(AnimalHairColorType color, bool instant = false)
        {
            // A secret animal only accepts the Default colour; any other request is ignored
            // without changing state.
            if (isSecretAnimal && color != AnimalHairColorType.Default)
            {
                return;
            }
            hairColorType = color;
            SetHairPartsColor(instant);
        }

        public AnimalHairColorType GetHairColor()
        {
            return hairColorType;
        }

        public void SetHairType(AnimalHairType hairType)
        {
            // As with colour, a secret animal only accepts the Default hair type.
            if (isSecretAnimal && hairType != AnimalHairType.Default)
            {
                return;
            }
            this.hairType = hairType;
            SetHairParts();
        }

        public AnimalHairType GetHairType()
        {
            return hairType;
        }

        public AnimalCostumeType GetAnimalCostumeType()
        {
            return usingFakeCostume ? costumeBackup : costumeType;
        }

        public AnimalFaceType GetAnimalFaceType()
        {
            return faceType;
        }

        public bool IsChild
        {
            // The child flag comes from the parts data of the current animal type.
            get { return AnimalPartsManager.GetSVG(animalType).IsChild; }
        }

        public bool IsAnimal
        {
            // Any type whose name contains "human", in any letter case, counts as not an animal.
            get { return !animalType.ToString().ToLower().Contains("human"); }
        }


        public void SetFace(AnimalFaceType newFaceType, float time = 0f)
        {
            var svg = AnimalPartsManager.GetSVG(animalType);

            faceType = newFaceType;
            // The face graphic is swapped immediately, also in the editor. Only the timers below
            // are limited to play mode.
            face.vectorGraphics = svg.GetFace(faceType);

            if (Application.isPlaying)
            {
                InvokeHelper.CancelInvoke(faceInvoke);
                if (time > 0)
                {
                    // A timed face reverts to Normal after the given number of seconds; for
                    // example, SetFace(Happy, 1f) shows Happy for one second.
                    faceInvoke = InvokeHelper.Invoke(() => SetFace(AnimalFaceType.Normal, 0f), time);
                }
                else
                {
                    // An untimed face schedules Blink 2 to 4 seconds later. Blink does nothing
                    // unless the face is still Normal, so holding any other face ends the blink
                    // cycle.
                    faceInvoke = this.Invoke(() => Blink(),
                        UnityEngine.Random.Range(2f, 4f));
                }
            }

            if (OnFaceTypeChanged != null)
            {
                OnFaceTypeChanged(faceType);
            }
        }

        public bool IsVisible()
        {
            // Without a body renderer, the result is only whether the face renderer reference is
            // set, not whether anything is on screen.
            bool visible = face;
            if (body != null)
            {
                Renderer renderer = body.GetComponent<Renderer>();
                visible = renderer.isVisible;
            }
            return visible;
        }

        /// <summary>
        /// Returns true only when the mask colour actually changed. Hidden animals and a missing
        /// mask always return false.
        /// </summary>
        public bool TrySetFaceMaskColor(Color color)
        {
            bool colorChanged = false;
            if (!isHidden && faceMask != null)
            {
                if (faceMask.color != color)
                {
                    faceMask.color = color;
                    colorChanged = true;
                }
            }
            return colorChanged;
        }

        public void ToggleMudEffect(bool on)
        {
            if (mud != null)
            {
                // Hidden animals always stop the mud effect, even when it is switched on.
                if (on && !isHidden)
                {
                    mud.Play();
                }
                else
                {
                    mud.Stop();
                }
            }
        }

        private void Blink()
        {
            if (faceType == AnimalFaceType.Normal)
            {
                // The 0.2 second Sleeping face serves as the closed-eye frame. Its revert to
                // Normal goes through SetFace, which schedules the next blink.
                SetFace(AnimalFaceType.Sleeping, 0.2f);
            }
        }

        private void SetBodyParts()
        {
            var svg = AnimalPartsManager.GetSVG(animalType);

            head.vectorGraphics = svg.GetBodyPart(AnimalPartType.Head);
            body.vectorGraphics = svg.GetBodyPart(AnimalPartType.Body);
            leftHand.vectorGraphics = svg.GetBodyPart(AnimalPartType.Arm);
            rightHand.vectorGraphics = svg.GetBodyPart(AnimalPartType.Arm);
            leftLeg.vectorGraphics = svg.GetBodyPart(AnimalPartType.Leg);
            rightLeg.vectorGraphics = svg.GetBodyPart(AnimalPartType.Leg);

            // Attach points are moved only in play mode, so editor validation leaves their
            // positions alone.
            if (Application.isPlaying)
            {
                // Only Y is replaced; X and Z of each attach point are kept.
                glassAttachPointTransform.localPosition =
                    glassAttachPointTransform.localPosition.CopyChangeY(svg.GlassesOffset);

                hatAttachPointTransform.localPosition =
                    hatAttachPointTransform.localPosition.CopyChangeY(svg.HatOffset);

                mouthAttachPointTransform.localPosition =
                    mouthAttachPointTransform.localPosition.CopyChangeY(svg.MouthOffset);
            }

            limpManager.SetSize(svg.IsChild);

            // Reapplies the current face so the face graphic comes from the new type's set. In
            // play mode this also restarts the face timer.
            SetFace(faceType, 0);
        }

        private void SetHairParts()
        {
            // Default hair resolves to the hair type that the animal's parts data names as its
            // default.
            var hairTypeToUse = hairType == AnimalHairType.Default ? AnimalPartsManager.GetSVG(animalType).DefaultHairType : hairType;
            var hairData = AnimalPartsManager.Instance.GetHairData(hairTypeToUse);
            // When the hair data is not found, the current hair graphics and hat height stay
            // unchanged.
            if (hairData == null)
            {
                return;
            }

            if (backHair == null)
            {
                Debug.LogError(animalType + " backHair is null");
                return;
            }

            backHair.vectorGraphics = hairData.BackHairSVG;
            frontHair.vectorGraphics = hairData.FrontHairSVG;
            frontHair.transform.localPosition = frontHair.transform.localPosition.CopyChangeY(
                hairData.GetFrontHairHeight(animalType));

            if (Application.isPlaying)
            {
                // Hat height becomes the body's hat offset plus the hair's own height, replacing
                // the value SetBodyParts wrote. This is why hair must be set after body.
                hatAttachPointTransform.localPosition =
                    hatAttachPointTransform.localPosition.CopyChangeY(
                        AnimalPartsManager.GetSVG(animalType).HatOffset +
                        hairData.GetHatHeight(animalType));
            }
        }

        private void SetHairPartsColor(bool instant)
        {
            Color hairColor;
            // A Default colour resolves to the default colour stored in the hair data of the hair
            // type in use.
            if (hairColorType == AnimalHairColorType.Default)
            {
                var hairTypeToUse = hairType == AnimalHairType.Default
                                    ? AnimalPartsManager.GetSVG(animalType).DefaultHairType
                                    : hairType;
                var hairData = AnimalPartsManager.Instance.GetHairData(hairTypeToUse);
                if (hairData == null)
                {
                    return;
                }
                hairColor = AnimalPartsManager.GetHairColor(hairData.DefaultColor);
            }
            else
            {
                hairColor = AnimalPartsManager.GetHairColor(hairColorType);
            }
            // With instant, the lerp factor is 1 and the colour is set outright. Otherwise a tween
            // raises the factor from 0 to 1 over half a second, so the colour fades there; a later
            // call replaces a fade still running.
            hairColorTween.Kill();
            DG.Tweening.Core.DOSetter<float> lerp = tweenTime =>
            {
                if (frontHair != null)
                {
                    frontHair.color = Color.Lerp(frontHair.color, hairColor, tweenTime);
                }
                if (backHair != null)
                {
                    backHair.color = Color.Lerp(backHair.color, hairColor, tweenTime);
                }
            };
            if (instant)
            {
                lerp(1f);
            }
            else
            {
                hairColorTween = DOTween.To(lerp, 0f, 1f, 0.5f);
            }
        }

        private void SetCostumeParts()
        {
            // The same arm graphic and the same leg graphic are assigned to both the left and
            // right sides.
            var costume = AnimalPartsManager.GetCostume(costumeType);

            bodyCloth.vectorGraphics = costume.GetBodyPart(AnimalPartType.Body);
            leftHandCloth.vectorGraphics = costume.GetBodyPart(AnimalPartType.Arm);
            rightHandCloth.vectorGraphics = costume.GetBodyPart(AnimalPartType.Arm);
            leftLegCloth.vectorGraphics = costume.GetBodyPart(AnimalPartType.Leg);
            rightLegCloth.vectorGraphics = costume.GetBodyPart(AnimalPartType.Leg);
        }
        #endregion
    }
}
