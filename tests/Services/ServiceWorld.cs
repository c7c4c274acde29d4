/*
 * Extends SaveWorld so that Street1 and House1 each also get a SceneSoundPlayer, and Street1 runs
 * an optional callback from the test after the scene is built. It also holds the setup helpers the
 * scene service tests use: sound players with looping clips, SVG animators with blank frames,
 * box-shaped raycast receivers, and a tap at an object's screen point.
 */
using System;
using System.Linq;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using ZenvoRix;

// SaveWorld's street scenes with the scene services a scene holds: the scene's sound player
// (day/night, door, clock and touch sounds) and, in the main street, what a test adds there.
static class ServiceWorld
{
    public static void Reset(Action<LocalSceneManager> street = null)
    {
        // SaveWorld.Reset registers the same scene names. These are registered after it, with
        // builders that call SaveWorld.Build first.
        SaveWorld.Reset();
        EngineHost.RegisterScene("Street1", () => Build(false, street));
        EngineHost.RegisterScene("House1", () => Build(true, null));
    }

    static void Build(bool house, Action<LocalSceneManager> extras)
    {
        SaveWorld.Build(house);
        LocalSceneManager manager = UnityEngine.Object.FindObjectOfType<LocalSceneManager>();
        manager.Set("soundPlayer", Sounds<SceneSoundPlayer>("SoundPlayer", manager.transform, "Day", "Night", "DoorOpen", "DoorClose", "Clock", "Tap"));
        // The callback runs after the sound player is set, so props added there can find it. House
        // passes null and adds nothing.
        extras?.Invoke(manager);
    }

    public static T Sounds<T>(string name, Transform parent, params string[] sounds) where T : SoundPlayer
    {
        T player = SceneKit.Add<T>(name, parent);
        SceneKit.Add<SoundList>("Sounds", player.transform).sounds = sounds.Select(sound =>
        {
            SoundInfo info = Scenes.Sound(sound);
            // Every clip loops, so a sound that was started still counts as playing when a test
            // checks it after advancing time.
            info.loop = true;
            return info;
        }).ToArray();
        return player;
    }

    public static SoundPlayer Music => StreetMusicPlayer.Instance.GetComponent<SoundPlayer>();

    public static SoundPlayer SceneSounds => LocalSceneManager.Instance.SoundPlayer;

    // An SVG animation of some blank frames, set up before it wakes as a scene's would be.
    public static StreetSVGAnimator Animator(string name, Transform parent, float x, float y, int frames = 6)
    {
        GameObject go = SceneKit.Child(name, parent, x, y);
        // The object is inactive while playOnAwake and the frames are set, so the animator wakes
        // with them already in place.
        go.SetActive(false);
        StreetSVGAnimator animator = go.AddComponent<StreetSVGAnimator>().Set("playOnAwake", false)
            .Set("frames", Enumerable.Range(0, frames).Select(i => ScriptableObject.CreateInstance<SVGAsset>()).ToArray());
        go.SetActive(true);
        return animator;
    }

    public static DPRaycastReceiver Receiver(string name, Transform parent, float x, float y, float width, float height)
    {
        GameObject go = SceneKit.Child(name, parent, x, y);
        go.Box(width, height);
        return go.AddComponent<DPRaycastReceiver>();
    }

    public static Vector2 Screen(Component target) => Camera.main.WorldToScreenPoint(target.transform.position);

    public static void Tap(Component target)
    {
        EngineHost.Tap(Screen(target));
        // After the tap, two engine steps run before the tests check its effects.
        EngineHost.Step(2);
    }
}
