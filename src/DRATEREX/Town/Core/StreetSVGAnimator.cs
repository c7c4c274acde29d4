using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Object=UnityEngine.Object;
using EasyEditor;
using SVGImporter;

namespace DRATEREX.Town.Core {
    [RequireComponent(typeof(SVGRenderer))]
    public class StreetSVGAnimator : MonoBehaviour {

        /// The sources of each svg animation frame.
        [Inspector(group = "Frames Control", order = 1)]
        [SerializeField]
        private SVGAsset[] frames;
        public const float standardFPS = 18;

        // the wrap mode of the animation
        public WrapMode wrapMode;

        // the current animation loop
        public int currentLoop;

        // is the animation played in reverse?
        public bool rewind;

        // the current animation progress in seconds
        public float progress;

        [Inspector(group="Animation Settings")]
        [SerializeField]
        private bool useStandardFPS = true;
        
        // the frame rate
        [Visibility("useStandardFPS", false)]
        [SerializeField]
        private float fps = 1;
        
        // should the animation be played on awake?
        public bool playOnAwake = true;

        // the current playback speed
        // 1 means normal speed
        public float timeScale = 1.0f;

        // the playback direction
        // true for normal playback direction, false for reversed
        public bool direction = true;

        // the number of loops
        public int loops = -1;

        // total animation duration
        private float duration = -1;

        // backing field for whether the animation is playing
        [SerializeField]
        protected bool _isPlaying = false;

        // update mesh on enable real quick
        [SerializeField]
        private bool isUpdateMeshOnEnable = true;

        // vector graphic renderer
        protected SVGRenderer svgRenderer;

        [Inspector(group = "Events")]
        [FormerlySerializedAs("onComplete")]
        [SerializeField]
        protected OnCompleteEvent m_onComplete = new OnCompleteEvent();

        [FormerlySerializedAs("onFrameChange")]
        [SerializeField]
        protected OnFrameChangeEvent m_onFrameChange = new OnFrameChangeEvent();

        [SerializeField]
        protected UnityEvent onPlay;

        [SerializeField]
        protected UnityEvent onStop;

        public SVGAsset[] Frames {
            get { return frames; }
            set { 
                frames = value; 
                duration = frames.Length / (useStandardFPS ? standardFPS : fps);
            }
        }

        public OnCompleteEvent OnComplete {
            get { return m_onComplete; }
        }

        public OnFrameChangeEvent OnFrameChange {
            get { return m_onFrameChange; }
            set { m_onFrameChange = value; }
        }

        public float FramePerSecond {
            get { return fps; }
            set {
                // convert animation progress to reflect the fps change
                progress = progress / value * fps;
                fps = value;
                duration = frames.Length / (useStandardFPS ? standardFPS : fps);
            }
        }

        /// <summary>Plays the animation.</summary>
        public void Play() {
            if (!_isPlaying && onPlay!= null) {
                onPlay.Invoke();
            }
            
            _isPlaying = true;
        }

        /// <summary>Stops the animation.</summary>
        public void Stop() {
            currentLoop = 0;
            progress = direction ? 0 : Duration;
            if (_isPlaying) {
                FireStopEvent();
            }
            _isPlaying = false;
        }

        private void FireStopEvent() {
            if (onStop!= null) {
                onStop.Invoke();
            }
        }

        public void Pause() {
            _isPlaying = false;
        }

        public void Restart() {
            Stop();
            Play();
        }

        public void Restart(float canRestartProgress) {
            bool canRestart;
            if (direction) {
                canRestart = NormalizedProgress > canRestartProgress || NormalizedProgress < 0.05f;
            } else {
                canRestart = NormalizedProgress < canRestartProgress || NormalizedProgress > 0.95f;
            }

            if (canRestart) {
                Stop();
                Play();
            }
        }

        public bool isPlaying {
            get { return _isPlaying; }
        }

        public void LastFrame() {
            if (frames.Length < 1) {
                return;
            }
            svgRenderer.vectorGraphics = frames[frames.Length - 1];
        }

        public void ResetFrame() {
            progress = 0; 
            UpdateMesh();
        }

        // updates the vector graphic based on the current animation time
        public void UpdateMesh() {
            TryInitialize();

            int frameIndex = Mathf.Clamp(Mathf.RoundToInt(NormalizedProgress * frames.Length - 0.5f), 0, frames.Length - 1);
            if (svgRenderer.vectorGraphics != frames[frameIndex]) {
                svgRenderer.vectorGraphics = frames[frameIndex];
                m_onFrameChange.Invoke (this, frameIndex);
            }
        }

        // normalized progress of the animation between [0;1]
        public float NormalizedProgress {
            get {
                if (Duration == 0) {
                    return 0;
                }
                return Mathf.Clamp01(progress / Duration);
            }
        }

        // total animation duration in seconds
        public float Duration {
            get {
                if (duration < 0) {
                    duration = frames.Length / (useStandardFPS ? standardFPS : fps);
                }
                return duration;
            }
        }

        private void Awake() {
            // cache components before other scripts start
            TryInitialize();
        }

        // start playing the animation if desired
        private void Start() {
            if (playOnAwake) {
                Play();
            }
        }

        private void OnEnable() {
            if (isUpdateMeshOnEnable) {
                UpdateMesh();
            }
        }

        // update is called once per frame
        private void LateUpdate() {
            // nothing to update while paused
            if (!_isPlaying) {
                return;
            }

            // normal playback direction
            if (progress >= 0 && direction) {
                // increment the animation progress time
                progress += Time.deltaTime * timeScale;
                
                // check if the animation is over
                if (progress >= Duration) {
                    AnimationEnded();
                }
            }
            // reversed playback direction
            else if (progress <= Duration && !direction) {
                // decrement the animation progress time
                progress -= Time.deltaTime * timeScale;

                // check if the animation is over
                if (progress <= 0) {
                    AnimationEnded();
                }
            }

            // wrap the animation progress if necessary
            switch (wrapMode) {
            case WrapMode.ONCE:
                progress = Mathf.Clamp(progress, 0.0f, Duration);
                break;
            case WrapMode.LOOP:
                progress = Mathf.Repeat(progress, Duration);
                break;
            case WrapMode.PING_PONG:
                progress = Mathf.Clamp(progress, 0.0f, Duration);
                break;
            }

            // update the currently displayed mesh
            UpdateMesh();
        }

        // make sure required components are cached
        private void TryInitialize() {
            if (svgRenderer == null) {
                svgRenderer = GetComponent<SVGRenderer>();
            }
        }
        // process an animation end
        private void AnimationEnded() {
            switch (wrapMode) {
                // once animation mode
                case WrapMode.ONCE:
                    // completely rewind
                    if (rewind)
                        Stop ();
                    else {
                        _isPlaying = false;
                        FireStopEvent ();
                    }
                    m_onComplete.Invoke (this);
                    break;
                case WrapMode.LOOP:
                    if (loops >= 0 && currentLoop >= loops) {
                        //loop animation finished
                        if(rewind)
                            Stop();
                        else {
                            currentLoop = loops;
                            _isPlaying = false;
                            FireStopEvent ();
                        }
                        m_onComplete.Invoke (this);
                    } else {
                        currentLoop++;
                    }
                    break;
                    // forward backward playback
                case WrapMode.PING_PONG:
                    if (loops >= 0 &&  currentLoop >= loops) {
                        if (rewind)
                            Stop ();
                        else {
                            currentLoop = loops;
                            _isPlaying = false;
                            FireStopEvent ();
                        }
                        m_onComplete.Invoke (this);
                    } else {
                        direction = !direction;
                        currentLoop++;
                    }
                    break;
            }
        }
    }
}
