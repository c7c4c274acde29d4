/*
 * Switches a town scene between day and night, either instantly or as a timed transition. Toggle
 * drives everything: it rotates the world pivot half a turn, cross-fades the alpha of the day and
 * night renderers, shows or hides the matching GameObjects, passes the state to the lighting
 * controllers and the music player, and plays the matching ambient sound once the scene reports it
 * is initialized. SetTimeState applies a saved state instantly, and OnTouch flips it
 * interactively. After initialization, LateUpdate keeps this object at a viewport-relative x that
 * follows the camera.
 */
using UnityEngine;
using SVGImporter;
using DG.Tweening;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    public class DayNightController : SaveableObjectStatic
    {
        /// <summary>
        /// Duration in seconds of both the world rotation and the fade; the fade also waits 0.2 s
        /// first, so it ends at 2.2 s.
        /// </summary>
        private const float DAY_NIGHT_TRANSITION_TIME = 2f;

        [SerializeField] private List<SVGRenderer> dayList;
        [SerializeField] private List<SVGRenderer> nightList;
        [SerializeField] private List<SpriteRenderer> daySprites;
        [SerializeField] private List<SpriteRenderer> nightSprites;
        [SerializeField] private TownLightingController[] lightingControllers;
        [SerializeField] private GameObject[] nightShowGameobject;
        [SerializeField] private GameObject[] dayShowGameobject;
        [SerializeField] private SVGRenderer dayRender;
        [SerializeField] private SVGRenderer nightRender;
        [SerializeField] private CameraController cameraController;
        [SerializeField] private Transform worldCenter;
        [SerializeField] private string daySound;
        [SerializeField] private string nightSound;

        [SerializeField] private float minPercent = 0.2f;
        [SerializeField] private float maxPercent = 0.25f;

        private Tweener tween;
        private Tweener rotateTween;
        private Color tempColor;
        private float lastCameraPositionX;
        private bool isSceneInit;
        private bool isDay = true;

        public TimeState GetTimeState()
        {
            return isDay ? TimeState.Day : TimeState.Night;
        }

        /// <summary>
        /// Passing withTween false makes Toggle skip its same-state early return, so the visuals
        /// are always re-applied. The handler is removed before it is added, so repeated calls
        /// leave a single subscription.
        /// </summary>
        public void SetTimeState(TimeState timeState)
        {
            isDay = timeState == TimeState.Day;
            Toggle(isDay, false);

            Initialize();
            if (Application.isPlaying)
            {
                LocalSceneManager.Instance.OnSceneInitialized -= this.OnSceneInitialized; 
                LocalSceneManager.Instance.OnSceneInitialized += this.OnSceneInitialized;
            }
        }

        /// <summary>
        /// Taps are ignored while the fade tween is active, so a transition can't be reversed
        /// halfway.
        /// </summary>
        public void OnTouch()
        {
            if (tween == null || !tween.IsActive())
            {
                Toggle(!isDay);
            }
        }

        void OnDestroy()
        {
            if (tween != null && tween.IsPlaying())
            {
                tween.Kill();
            }

            if (rotateTween != null && rotateTween.IsPlaying())
            {
                rotateTween.Kill();
            }
        }

        /// <summary>
        /// Only animated calls return early when the state is unchanged; instant calls always force
        /// renderers, rotation and lights into the given state.
        /// </summary>
        public void Toggle(bool _isDay, bool withTween = true)
        {
            if (withTween && isDay == _isDay)
            {
                return;
            }

            isDay = _isDay;

            // Animate world.
            if (withTween)
            {
                // LocalAxisAdd adds -180 degrees to the current rotation, so each animated toggle
                // turns the world another half turn in the same direction.
                rotateTween = worldCenter.DOLocalRotate(new Vector3(0, 0, -180), DAY_NIGHT_TRANSITION_TIME, RotateMode.LocalAxisAdd)
                                .SetEase(Ease.Linear);
            }
            else
            {
                worldCenter.localEulerAngles = isDay ? Vector3.zero : new Vector3(0, 0, 180);
            }

            // A blend of 0 means day fully opaque and night transparent; switching to night fades
            // from 0 to 1, and switching to day fades from 1 to 0.
            float from = isDay ? 1f : 0f;
            float to = 1f - from;



            if (withTween)
            {
                 // The incoming set is enabled before the fade so it shows as its alpha rises; the
                 // outgoing set is disabled later in OnDayNightTweenSwitchComplete.
                 if (isDay)
                {
                    ToggleDayRenders(true);
                }
                else
                {
                    ToggleNightRenders(true);
                }


                tween = DOTween.To(x => UpdateAlpha(x), from, to, DAY_NIGHT_TRANSITION_TIME)
                    .SetDelay(0.2f)
                    .SetEase(Ease.Linear)
                    .OnComplete(OnDayNightTweenSwitchComplete);
            }
            else
            {
                // Instant path: jump straight to the final blend and leave only the new state's
                // renderers enabled.
                UpdateAlpha(to);

                // Set visibility differently without tween
                ToggleDayRenders(isDay);
                ToggleNightRenders(!isDay);

                PlayBGM();
            }




            // Toggle all lighting controllers
            if (lightingControllers != null)
            {
                for (int i = 0; i < lightingControllers.Length; i++)
                {
                    lightingControllers[i].ToggleDayNight(isDay, withTween ? DAY_NIGHT_TRANSITION_TIME : 0f);
                }
            }

            // Guarded because Toggle can also run outside play mode through SetTimeState, where
            // the music player is not used.
            if (Application.isPlaying)
            {
                TownMusicPlayer.IMusicPlayerInsance.ToggleDayNight(isDay);
            }
        }

        /// <summary>
        /// Unlike the GameObject arrays, these renderer lists are not null-checked, so they must be
        /// assigned.
        /// </summary>
        public void ToggleDayRenders(bool on)
        {
            for (int i = 0; i < dayList.Count; i++)
            {
                dayList[i].enabled = on;
            }
            for (int i = 0; i < daySprites.Count; i++)
            {
                daySprites[i].enabled = on;
            }

            ShowDayGameobject(on);
        }

        public void ToggleNightRenders(bool on)
        {
            for (int i = 0; i < nightList.Count; i++)
            {
                nightList[i].enabled = on;
            }
            for (int i = 0; i < nightSprites.Count; i++)
            {
                nightSprites[i].enabled = on;
            }

            ShowNightGameobject(on);
        }

        private void UpdateAlpha(float blend)
        {
            // Update day elements.
            for (int i = 0; i < dayList.Count; i++)
            {
                UpdateSvgAlpha(dayList[i], 1f - blend);
            }

            // Update night elements.
            for (int i = 0; i < nightList.Count; i++)
            {
                UpdateSvgAlpha(nightList[i], blend);
            }

            // Sprites

            // Update day elements.
            for (int i = 0; i < daySprites.Count; i++)
            {
                UpdateSpriteAlpha(daySprites[i], 1f - blend);
            }

            // Update night elements.
            for (int i = 0; i < nightSprites.Count; i++)
            {
                UpdateSpriteAlpha(nightSprites[i], blend);
            }
        }

        /// <summary>
        /// Color is a struct, so it is copied, its alpha is changed and it is assigned back;
        /// tempColor is only a shared scratch field.
        /// </summary>
        private void UpdateSvgAlpha(SVGRenderer svg, float blend)
        {
            tempColor = svg.color;
            tempColor.a = blend;
            svg.color = tempColor;
        }

        private void UpdateSpriteAlpha(SpriteRenderer sprite, float blend)
        {
            tempColor = sprite.color;
            tempColor.a = blend;
            sprite.color = tempColor;
        }

        private void ShowNightGameobject(bool activeState)
        {

            if (nightShowGameobject != null)
            {
                for (int i = 0; i < nightShowGameobject.Length; i++)
                {
                    nightShowGameobject[i].SetActive(activeState);
                }
            }
        }

        private void ShowDayGameobject(bool activeState)
        {
            if (dayShowGameobject != null)
            {
                for (int i = 0; i < dayShowGameobject.Length; i++)
                {
                    dayShowGameobject[i].SetActive(activeState);
                }
            }
        }

        /// <summary>
        /// Runs after the fade ends: it hides whichever set is now fully transparent, then switches
        /// the sound.
        /// </summary>
        private void OnDayNightTweenSwitchComplete()
        {
            if (isDay)
            {
                ToggleNightRenders(false);
            }
            else
            {
                ToggleDayRenders(false);
            }

            PlayBGM();
        }

        /// <summary>
        /// Does nothing until OnSceneInitialized has run; it stops the previous state's sound
        /// before playing the current one.
        /// </summary>
        private void PlayBGM()
        {
            if (isSceneInit)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(isDay ? nightSound : daySound, -1);
                LocalSceneManager.Instance.SoundPlayer.Play(isDay ? daySound : nightSound);
            }
        }

        private void OnSceneInitialized()
        {
            isSceneInit = true;
            PlayBGM();
            UpdateSunPosition();
        }

        private void LateUpdate()
        {
            if (isSceneInit)
            {
                Vector3 pos = this.cameraController.transform.position;
                if (pos.x != lastCameraPositionX)
                {
                    lastCameraPositionX = this.cameraController.transform.position.x;
                    UpdateSunPosition();
                }
            }
        }

        private void UpdateSunPosition()
        {
            // Mathf.Lerp clamps its factor to 0..1; with the defaults 0.2 and 0.25, a camera
            // percent of 0.5 gives viewport x 0.225.
            float percent = Mathf.Lerp(minPercent, maxPercent, cameraController.GetCameraCurrentPercent());
            Vector3 pos = cameraController.MainCamera.ViewportToWorldPoint(new Vector3(percent, 0, 0));
            // Only x follows the camera; y keeps this object's current height and z is set to 0.
            pos.y = transform.position.y;
            pos.z = 0f;
            transform.position = pos;
        }
    }
}
