/*
 * Holds an animal saved as hidden inside an attach area, makes it knock for attention, and lets it
 * jump out when the release button is touched. After the scene initializes, it picks the first
 * hidden animal in the area, starts the hint loop and wires the button. Releasing stops the hints,
 * turns off input and jumps the animal to a point; after a pause it reattaches the animal to the
 * scene and restores input. secretAnimal stays set from pickup until reattachment, and OnDestroy
 * relies on that to finish an interrupted release.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SecretAnimalHolder : MonoBehaviour, IInitializeable
    {
        [SerializeField] private ActionAreaAttach holdAnimalArea;
        [SerializeField] private Transform jumpOutPoint;
        [SerializeField] private EffectController knockEffect;
        [SerializeField] private DPRaycastReceiver releaseButton;

        public Animal secretAnimal { get; private set; }
        private Sequence jumpTween;

        private bool showHint;
        private Camera cacheCamera;

        public void Initialize()
        {
            if (Application.isPlaying)
            {
                // The handler unsubscribes itself, so this setup runs once per Initialize.
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
                cacheCamera = null;
            }
        }

        private void OnSceneInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;

            CheckAnimal();

            if (secretAnimal != null)
            {
                StartCoroutine(ShowHint());
            }

            if (releaseButton != null)
            {
                if (secretAnimal != null)
                {
                    releaseButton.OnTouchAndRelease += HandleOnTouch;
                }
                else
                {
                    // With no hidden animal, the release button is hidden and never wired.
                    releaseButton.gameObject.SetActive(false);
                }
            }
        }

        private void HandleOnTouch(DPRaycastHit touch)
        {
            releaseButton.gameObject.SetActive(false);
            ReleaseAnimal(0f);
        }

        private void OnDestroy()
        {
            // Still set and no longer hidden means the jump started but the animal was not
            // reattached yet. Its tweens are killed and it is attached at once rather than left
            // mid-release.
            if (secretAnimal && !secretAnimal.IsHidden)
            {
                secretAnimal.transform.DOKill();
                AttachSecretAnimalToScene();
            }
        }

        private void CheckAnimal()
        {
            foreach (SaveableObject sao in holdAnimalArea.PossessedObjects)
            {
                Animal animal = sao as Animal;

                if (animal != null && animal.IsHidden)
                {
                    // The animal stays deactivated while held. Only the first hidden animal found
                    // is used.
                    animal.ToggleObject(ObjectState.InActive, true);

                    secretAnimal = animal;
                    break;
                }
            }
        }

        public void ReleaseAnimal(float delay)
        {
            if (secretAnimal != null)
            {
                // Dragging is off during the jump; AttachSecretAnimalToScene turns it back on.
                secretAnimal.Drag.enabled = false;
                StopHint();

                // Input is switched off only after the current frame has ended.
                StartCoroutine(DelaySetToggleInput());

                InvokeHelper.Invoke(() =>
                {
                    Jump();
                }, delay);
            }
        }

        private IEnumerator DelaySetToggleInput()
        {
            yield return new WaitForEndOfFrame();
            TownGameSettings.ToggleInput(false);
        }

        private void Jump()
        {
            secretAnimal.IsHidden = false;

            FocusOnObjectHelper.Focus(secretAnimal);
            secretAnimal.AnimalLimpManager.SetPose(AnimalLimpManager.AnimalPose.Normal, -1);
            secretAnimal.AnimalVisual.SetFace(AnimalFaceType.Happy, 1f);

            secretAnimal.PlaySecretAnimalEffect();

            // Unparented so the world-space jump is not tied to the holder. The jump takes 0.6 s
            // with power 3, and the animal grows to 1.3 during the first 0.3 s.
            secretAnimal.transform.parent = null;
            jumpTween = secretAnimal.transform.DOJump(jumpOutPoint.position, 3f, 0, 0.6f).OnComplete(OnJumpOver);
            secretAnimal.transform.DOScale(Vector3.one * 1.3f, .3f);
        }

        private void OnJumpOver()
        {
            LocalSceneManager.Instance.SoundPlayer.Play("General_Monster_Unlock", transform);
            // The animal stays in focus for two seconds after landing before it is handed back to
            // the scene.
            InvokeHelper.Invoke(() =>
            {
                AttachSecretAnimalToScene();
            }, 2);
        }

        private void AttachSecretAnimalToScene()
        {
            FocusOnObjectHelper.CancelFocus();

            TownGameSettings.ToggleInput(true);
            secretAnimal.Drag.enabled = true;
            secretAnimal.Drag.ForceStopDragging();
            secretAnimal.transform.DOScale(Vector3.one, .3f);

            // The area's action is interrupted before the animal tries to attach. Clearing
            // secretAnimal afterwards stops OnDestroy from attaching it again.
            holdAnimalArea.InterruptAction(secretAnimal);
            secretAnimal.TryToAttach();

            secretAnimal = null;
        }

        private IEnumerator ShowHint()
        {
            yield return new WaitForSeconds(2f);

            showHint = true;
            knockEffect.Stop();
            knockEffect.Play();

            bool cameraCloseBy = false;

            // Both counters start at zero and only fire once they drop below it, so the first
            // knock sounds on the second loop frame.
            float countdown = 0f;
            float checkDistanceCountdown = 0f;
            if (cacheCamera == null)
            {
                cacheCamera = Camera.main;
            }
            while (showHint)
            {
                if (countdown < 0)
                {
                    PlayHintSound();
                    countdown = UnityEngine.Random.Range(7f, 12f);
                }

                if (checkDistanceCountdown < 0)
                {
                    checkDistanceCountdown = 0.5f;

                    // For example, a camera at 12 units plays a knock at once and pauses distance
                    // checks for 5 s. Another immediate knock needs the camera to go beyond 30 and
                    // come back inside 15. Between 15 and 30, nothing changes.
                    if (!cameraCloseBy && CameraDistance() < 15f)
                    {
                        countdown = 0f;
                        checkDistanceCountdown = 5f;
                        cameraCloseBy = true;
                    }
                    else if (cameraCloseBy && CameraDistance() > 30f)
                    {
                        cameraCloseBy = false;
                    }
                }

                checkDistanceCountdown -= Time.deltaTime;
                countdown -= Time.deltaTime;
                yield return null;
            }
        }

        private void StopHint()
        {
            knockEffect.Stop();
            showHint = false;
        }

        private float CameraDistance()
        {
            // Uses Vector2, so the camera's Z depth does not count toward the distance.
            return Vector2.Distance(transform.position, cacheCamera.transform.position);
        }

        private void PlayHintSound()
        {
            // Both sounds are stopped before playing, so each hint restarts them instead of
            // layering copies.
            LocalSceneManager.Instance.SoundPlayer.Stop("General_Monster_Knock");
            LocalSceneManager.Instance.SoundPlayer.Stop("General_Monster_Hiding");
            LocalSceneManager.Instance.SoundPlayer.Play("General_Monster_Knock", transform);
            LocalSceneManager.Instance.SoundPlayer.Play("General_Monster_Hiding", transform);
        }
    }
}
