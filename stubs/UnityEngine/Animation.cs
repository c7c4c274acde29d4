// Stand-in for the Unity engine (Animation, Animator, ParticleSystem, AudioSource; they only keep time,
// and an Animation sends its clips' events to its object as their times pass).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public sealed class AnimationClip : Object
    {
        [SerializeField] float m_Length = 1f;
        [SerializeField] WrapMode m_WrapMode;
        [SerializeField] List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public float length => m_Length;
        public WrapMode wrapMode { get => m_WrapMode; set => m_WrapMode = value; }
        internal List<AnimationEvent> events => m_Events;
        public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip) { this.clip = clip; }
        public AnimationClip clip { get; }
        public string name => clip.name;
        public float length => clip.length;
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float normalizedTime { get => length == 0 ? 1 : time / length; set => time = value * length; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public sealed class Animation : Behaviour, ITicking, System.Collections.IEnumerable
    {
        [SerializeField] AnimationClip m_Animation;
        [SerializeField] List<AnimationClip> m_Animations = new List<AnimationClip>();
        [SerializeField] bool m_PlayAutomatically = true;
        [SerializeField] WrapMode m_WrapMode;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get => m_Animation; set => m_Animation = value; }
        public bool playAutomatically { get => m_PlayAutomatically; set => m_PlayAutomatically = value; }
        public WrapMode wrapMode { get => m_WrapMode; set => m_WrapMode = value; }
        public bool isPlaying => states.Values.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled == true;
        public int GetClipCount() => Clips().Count();

        IEnumerable<AnimationClip> Clips() => m_Animations.Append(m_Animation).Where(c => c != null).Distinct();
        public AnimationState this[string name]
        {
            get
            {
                if (states.TryGetValue(name, out AnimationState s)) return s;
                AnimationClip c = Clips().FirstOrDefault(x => x.name == name);
                return c == null ? null : states[name] = new AnimationState(c) { wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : m_WrapMode };
            }
        }
        public System.Collections.IEnumerator GetEnumerator() => Clips().Select(c => this[c.name]).GetEnumerator();
        /// <summary>
        /// This renames the clip object itself, so every other user of that clip sees the new name;
        /// Unity's AddClip leaves the clip's name alone and only names the new state.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName) { clip.name = newName; m_Animations.Add(clip); }

        public bool Play() => m_Animation != null && Play(m_Animation.name);
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogError($"The AnimationClip '{animation}' used by the Animation component '{name}' must be marked as Legacy.");
                return false;
            }
            foreach (AnimationState other in states.Values) other.enabled = false;
            if (!s.enabled && s.time >= s.length) s.time = 0;
            s.enabled = true;
            return true;
        }
        public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
        public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0; }

        void OnEnable() { if (m_PlayAutomatically) Play(); }

        void ITicking.Tick(float dt)
        {
            foreach (AnimationState s in states.Values.Where(s => s.enabled).ToList())
            {
                float from = s.time;
                s.time += dt * s.speed;
                // Events go out through SendMessage with DontRequireReceiver, so an event no
                // method handles passes silently; Unity logs an error for an AnimationEvent with
                // no receiver.
                foreach (AnimationEvent e in s.clip.events)
                    if (Math.Floor((from - e.time) / s.length) != Math.Floor((s.time - e.time) / s.length))
                        gameObject.SendMessage(e.functionName, e, SendMessageOptions.DontRequireReceiver);
                // A PingPong state here just keeps moving forward in time and never plays
                // backwards, as it would in Unity.
                if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever) continue;
                if (s.time >= s.length || s.time < 0) { s.enabled = false; s.time = 0; }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => stateName == name || stateName != null && stateName.EndsWith("." + name);
    }

    public sealed class Animator : Behaviour, ITicking
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        AnimatorStateInfo state;
        public float speed { get; set; } = 1f;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) =>
            state = new AnimatorStateInfo { stateName = stateName, normalizedTime = normalizedTime };
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => state;
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
        /// <summary>
        /// Normalized time grows by scaled seconds, not by seconds over the state's length, so
        /// every state here behaves as if it lasted one second; the layer arguments above are
        /// ignored too.
        /// </summary>
        void ITicking.Tick(float dt) => state.normalizedTime += dt * speed;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public sealed class ParticleSystem : Behaviour, ITicking
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Looping = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] bool m_EmissionEnabled = true;
        float playTime = -1f;
        bool paused;

        public struct EmissionModule
        {
            internal ParticleSystem ps;
            public bool enabled { get => ps.m_EmissionEnabled; set => ps.m_EmissionEnabled = value; }
        }
        public struct MainModule
        {
            internal ParticleSystem ps;
            public float duration { get => ps.m_Duration; set => ps.m_Duration = value; }
            public bool loop { get => ps.m_Looping; set => ps.m_Looping = value; }
            public bool playOnAwake { get => ps.m_PlayOnAwake; set => ps.m_PlayOnAwake = value; }
        }
        public EmissionModule emission => new EmissionModule { ps = this };
        public MainModule main => new MainModule { ps = this };

        public bool isPlaying => playTime >= 0 && !paused;
        public bool isPaused => paused;
        public bool isStopped => playTime < 0;
        public bool isEmitting => isPlaying && m_EmissionEnabled;
        public float time => Math.Max(0, playTime);

        IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        public void Play(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) { if (p.playTime < 0) p.playTime = 0; p.paused = false; } }
        /// <summary>
        /// stopBehavior is ignored and the system counts as stopped at once; in Unity StopEmitting
        /// lets live particles finish, so isStopped turns true only after they die.
        /// </summary>
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) { foreach (ParticleSystem p in Systems(withChildren)) { p.playTime = -1; p.paused = false; } }
        public void Pause(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) if (p.playTime >= 0) p.paused = true; }
        /// <summary>
        /// Clear and Emit do nothing in this stub, which keeps no particles; in Unity they remove
        /// or spawn particles.
        /// </summary>
        public void Clear(bool withChildren = true) { }
        public void Emit(int count) { }

        void ITicking.Tick(float dt)
        {
            if (!isPlaying) return;
            playTime += dt;
            if (!m_Looping && playTime >= m_Duration) playTime = -1;
        }
        void OnEnable() { if (m_PlayOnAwake) Play(false); }
        void OnDisable() => Stop(false);
    }

    public sealed class AudioClip : Object
    {
        [SerializeField] float m_Length = 1f;
        [SerializeField] int m_Frequency = 44100;
        [SerializeField] int m_Channels = 1;
        public float length => m_Length;
        public int frequency => m_Frequency;
        public int channels => m_Channels;
        public int samples => (int)(m_Length * m_Frequency);
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Length = (float)lengthSamples / frequency, m_Frequency = frequency, m_Channels = channels };
    }

    // Playing a clip logs its name; isPlaying lasts for the clip's length.
    public sealed class AudioSource : Behaviour, ITicking
    {
        [SerializeField] AudioClip m_audioClip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        [SerializeField] bool m_PlayOnAwake = true;
        bool playing, paused;
        float playTime, delay;
        readonly List<float> oneShots = new List<float>();

        public AudioClip clip { get => m_audioClip; set => m_audioClip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool isPlaying => playing && !paused || oneShots.Count > 0;
        public float time { get => playTime; set => playTime = value; }

        public void Play()
        {
            if (m_audioClip == null) return;
            playing = true; paused = false; playTime = 0; delay = 0;
            Console.WriteLine("[sound] " + m_audioClip.name);
        }
        public void PlayDelayed(float seconds) { Play(); delay = seconds; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            Console.WriteLine("[sound] " + clip.name);
            oneShots.Add(clip.length / Math.Abs(m_Pitch == 0 ? 1 : m_Pitch));
        }
        public void Stop() { playing = paused = false; playTime = 0; oneShots.Clear(); }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() => paused = false;
        /// <summary>
        /// Only logs the clip's name; Unity creates a temporary object with an AudioSource at the
        /// position, plays the clip there and then destroys the object.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { if (clip != null) Console.WriteLine("[sound] " + clip.name); }

        void OnEnable() { if (m_PlayOnAwake && m_audioClip != null) Play(); }
        void OnDisable() => Stop();

        void ITicking.Tick(float dt)
        {
            for (int i = oneShots.Count - 1; i >= 0; i--) if ((oneShots[i] -= dt) <= 0) oneShots.RemoveAt(i);
            if (!playing || paused) return;
            if (delay > 0) { delay -= dt; return; }
            playTime += dt * m_Pitch;
            if (playTime < m_audioClip.length) return;
            if (m_Loop) playTime %= Math.Max(m_audioClip.length, 1e-3f);
            else Stop();
        }
    }
}
