/*
 * Checks scene services on SaveWorld's street scenes, built through ServiceWorld.Reset. Reset
 * takes a callback that adds the props for a test to Street1's scene manager while Street1 is
 * built. Each test builds its props in that callback and loads the street. It then drives the
 * scene with taps, held touches or drags while advancing engine time. The asserts read the music
 * player and scene sound player, SVG frames, transforms and the active scene. Locals are assigned
 * inside the callback, so they are only set once the street has loaded.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;
using ZenvoRix;

public class SceneServiceTests
{
    public SceneServiceTests() => ServiceWorld.Reset();

    [Fact]
    public void EachSceneHasItsMusicLoadingStopsItAndAnInstrumentPausesIt()
    {
        // The guitar at (7, -2) is an instrument with its own sound and uid. Dragging it to (1.5,
        // 0) pauses the street music, and dragging it back resumes it.
        ServiceWorld.Reset(manager => Scenes.Item<ItemInstrument>("Guitar", 10750, manager.GetSaveableAreas()[0], 7f, -2f)
            .Set("customSounds", new List<SoundInfo> { Scenes.Sound("Guitar") }).Set("uniqueDataID", "10000GUITAR00001"));
        SaveWorld.Load(SaveWorld.Street);
        Assert.Same(StreetMusicPlayer.Instance, TownMusicPlayer.IMusicPlayerInsance);
        Assert.True(ServiceWorld.Music.IsSoundPlaying("BGM_Outside"));

        ItemScene.Drag(new Vector2(7f, -2f), new Vector2(1.5f, 0f));
        Assert.False(ServiceWorld.Music.IsSoundPlaying("BGM_Outside"));
        ItemScene.Drag(new Vector2(1.5f, 0f), new Vector2(7f, -2f));
        Assert.True(ServiceWorld.Music.IsSoundPlaying("BGM_Outside"));

        // One step after the load starts is enough to stop the street music. The house music only
        // plays once loading has finished.
        TownLoader.LoadSceneWithId(SaveWorld.House);
        EngineHost.Step();
        Assert.False(ServiceWorld.Music.IsSoundPlaying("BGM_Outside"));
        SaveWorld.WhileLoading();
        Assert.True(ServiceWorld.Music.IsSoundPlaying("BGM_InHouse"));
        SaveWorld.Load(SaveWorld.Start);
        Assert.True(ServiceWorld.Music.IsSoundPlaying("BGM_SplashScreen"));
    }

    [Fact]
    public void TappingTheSunMakesNightAndTheMoonDay()
    {
        // The renderers and bodies are captured by the build callback and assigned only when
        // Street1 is built.
        SVGRenderer daySky = null, nightSky = null, house = null;
        Component sun = null, moon = null;
        ServiceWorld.Reset(manager =>
        {
            DayNightController dayNight = SceneKit.Add<DayNightController>("DayNight", null, 0f, 2f);
            Transform world = SceneKit.Child("WorldCenter", dayNight.transform).transform;
            // The sun sits 2 units above WorldCenter and the moon 2 below. After night the moon
            // must end up higher, so the world center turns.
            sun = Body("Sun", world, 2f, dayNight);
            moon = Body("Moon", world, -2f, dayNight);
            daySky = SceneKit.Add<SVGRenderer>("DaySky", dayNight.transform);
            nightSky = SceneKit.Add<SVGRenderer>("NightSky", dayNight.transform);
            house = SceneKit.Add<SVGRenderer>("House", manager.transform);
            TownLightingController lighting = SceneKit.Add<TownLightingController>("Lighting", manager.transform)
                .Set("svgRenderers", new List<SVGRenderer> { house });
            dayNight.Set("dayList", new List<SVGRenderer> { daySky }).Set("nightList", new List<SVGRenderer> { nightSky })
                .Set("daySprites", new List<SpriteRenderer>()).Set("nightSprites", new List<SpriteRenderer>())
                .Set("lightingControllers", new[] { lighting }).Set("worldCenter", world)
                .Set("cameraController", manager.CameraController).Set("daySound", "Day").Set("nightSound", "Night");
            // The day/night controller is given to both the scene manager and the scene builder.
            manager.Set("dayNightController", dayNight);
            Object.FindObjectOfType<SceneBuilder>().Set("dayNightController", dayNight);
        });
        SaveWorld.Load(SaveWorld.Street);
        Assert.True(ServiceWorld.SceneSounds.IsSoundPlaying("Day"));

        ServiceWorld.Tap(sun);
        // 2.5 seconds gives the day/night change time to finish before its sounds, skies and tint
        // are read.
        EngineHost.Advance(2.5f);
        Assert.True(ServiceWorld.SceneSounds.IsSoundPlaying("Night"));
        Assert.False(ServiceWorld.SceneSounds.IsSoundPlaying("Day"));
        Assert.True(nightSky.enabled && !daySky.enabled);
        // The lighting controller tints the house renderer. Its red channel drops below 0.5 at
        // night and goes back to 1 by day.
        Assert.True(house.color.r < 0.5f);
        Assert.True(moon.transform.position.y > sun.transform.position.y);

        ServiceWorld.Tap(moon);
        EngineHost.Advance(2.5f);
        Assert.True(ServiceWorld.SceneSounds.IsSoundPlaying("Day"));
        Assert.True(daySky.enabled && !nightSky.enabled);
        Assert.Equal(1f, house.color.r, 3);
    }

    /// <summary>
    /// Builds a tappable body as a child of WorldCenter whose tap calls dayNight.OnTouch. It
    /// returns the receiver so that the tests can tap it.
    /// </summary>
    static Component Body(string name, Transform world, float y, DayNightController dayNight)
    {
        DPRaycastReceiver receiver = ServiceWorld.Receiver(name, world, 0f, y, 1f, 1f);
        UnityEvent onTap = new UnityEvent();
        onTap.AddListener(dayNight.OnTouch);
        receiver.gameObject.AddComponent<ObjectTappable>().Set("onTap", onTap);
        return receiver;
    }

    [Fact]
    public void HeldClockTurnsItsHandsUntilReleased()
    {
        Transform hour = null, minute = null;
        DPRaycastReceiver face = null;
        ServiceWorld.Reset(manager =>
        {
            // The clock face is a 2 by 2 receiver with the hour and minute hands as its children.
            face = ServiceWorld.Receiver("Clock", manager.transform, -6f, 3f, 2f, 2f);
            hour = SceneKit.Child("Hour", face.transform).transform;
            minute = SceneKit.Child("Minute", face.transform).transform;
            face.gameObject.AddComponent<TownClock>().Set("hourHand", hour).Set("minuteHand", minute).Set("touchReceiver", face);
        });
        SaveWorld.Load(SaveWorld.Street);
        float start = hour.localEulerAngles.z;

        // The touch is held for 3.2 seconds, and the 2 seconds after release let the hands settle.
        EngineHost.Touch(0, TouchPhase.Began, ServiceWorld.Screen(face));
        EngineHost.Advance(3.2f);
        Assert.True(ServiceWorld.SceneSounds.IsSoundPlaying("Clock"));
        EngineHost.Touch(0, TouchPhase.Ended, ServiceWorld.Screen(face));
        EngineHost.Advance(2f);

        // Mathf.Repeat maps the change into the range 0 to 360, so a wrap counts forward. For
        // example, a start of 10 and an end of 300 give Repeat(-290) = 70 degrees.
        float turned = Mathf.Repeat(start - hour.localEulerAngles.z, 360f);
        // The hour hand must have turned at least two 30 degree steps and stopped on a whole step.
        // The minute hand must be back at 0.
        Assert.True(turned > 59f && Mathf.Abs(turned / 30f - Mathf.Round(turned / 30f)) < 0.01f, "hour hand turned " + turned);
        Assert.Equal(0f, minute.localEulerAngles.z, 2);
        Assert.False(ServiceWorld.SceneSounds.IsSoundPlaying("Clock"));
    }

    // A door of the main street into House1, as the scene holds it: its panel animation, the
    // receivers on the closed and open panel and on the entrance, the area in front of it, and the
    // scene's uid store that knows House1's door back to the street.
    static void StreetDoor(LocalSceneManager manager, out StreetSVGAnimator panel, out DPRaycastReceiver closed, out DPRaycastReceiver open, out DPRaycastReceiver entrance)
    {
        // The door belongs to the street's first saveable area, which is the floor.
        ActionAreaAttach floor = manager.GetSaveableAreas()[0];
        // The container ties House's door area uid to the "Door" id leading back to Street. The
        // helper gives the door access to it.
        SceneUidContainer house = SceneKit.Add<SceneUidContainer>("House1Uids").Set("sceneId", SaveWorld.House)
            .Set("uids", new List<string> { "static_HOUSE1DOOR" })
            .Set("doorAreaIDs", new List<DoorAreaID> { new DoorAreaID("Door", "static_HOUSE1DOOR", SaveWorld.Street) });
        SceneUidHelper uids = SceneKit.Add<SceneUidHelper>("Uids").Set("uidContainers", new List<SceneUidContainer> { house });

        // The door stands at x = 8. Its door area is offset by 0.5 in y, so the area sits around
        // (8, 0.5).
        SceneDoorByAnimator door = SceneKit.Add<SceneDoorByAnimator>("House1Door", floor.transform);
        door.transform.position = new Vector3(8f, 0f, 0f);
        panel = ServiceWorld.Animator("Panel", door.transform, 0f, 3f);
        closed = ServiceWorld.Receiver("Closed", door.transform, 0f, 3f, 2f, 3f);
        // The open-panel receiver is shifted 1.5 to the side, where the opened panel is. The
        // closed and entrance receivers cover the same box.
        open = ServiceWorld.Receiver("Open", door.transform, 1.5f, 3f, 1f, 3f);
        entrance = ServiceWorld.Receiver("Entrance", door.transform, 0f, 3f, 2f, 3f);
        ActionAreaDoorPortal area = Scenes.Area<ActionAreaDoorPortal>("DoorArea", 0f, 0.5f, 2f, 1.5f, door.transform);
        door.Set("uniqueDataID", "static_STREETHOUSE1DOOR").Set("targetSceneID", SaveWorld.House).Set("uidHelper", uids)
            .Set("ownedAreas", new List<ActionArea> { area }).Set("animators", new List<StreetSVGAnimator> { panel })
            .Set("soundOpening", "DoorOpen").Set("soundClosing", "DoorClose").Set("extraColliders", new Collider2D[0])
            .Set("receiverDoorClosed", closed).Set("receiverDoorOpen", open).Set("receiverEntrance", entrance);
        // The door is added to the floor's possessed objects, like the other saveable objects of
        // the scene.
        floor.PossessedObjects.Add(door);
    }

    [Fact]
    public void DoorOpensAndClosesWithItsSoundAndItsEntranceLeadsIntoTheHouse()
    {
        StreetSVGAnimator panel = null;
        DPRaycastReceiver closed = null, open = null, entrance = null;
        ServiceWorld.Reset(manager => StreetDoor(manager, out panel, out closed, out open, out entrance));
        SaveWorld.Load(SaveWorld.Street);
        SVGRenderer shown = panel.GetComponent<SVGRenderer>();

        // The first tap opens the door. After 0.5 seconds the panel shows frame 5, the last of its
        // six frames.
        ServiceWorld.Tap(closed);
        Assert.True(ServiceWorld.SceneSounds.IsSoundPlaying("DoorOpen"));
        EngineHost.Advance(0.5f);
        Assert.Same(panel.Frames[5], shown.vectorGraphics);
        // Tapping the open panel plays the closing sound and returns the panel to frame 0.
        ServiceWorld.Tap(open);
        Assert.True(ServiceWorld.SceneSounds.IsSoundPlaying("DoorClose"));
        EngineHost.Advance(0.5f);
        Assert.Same(panel.Frames[0], shown.vectorGraphics);
        // The entrance does nothing while the door is closed, so the active scene stays Street1.
        ServiceWorld.Tap(entrance);
        Assert.Equal("Street1", SceneManager.GetActiveScene().name);

        // With the door opened again, the entrance tap loads House1.
        ServiceWorld.Tap(closed);
        EngineHost.Advance(0.5f);
        ServiceWorld.Tap(entrance);
        SaveWorld.WhileLoading();
        Assert.Equal("House1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnimalDroppedInFrontOfTheDoorArrivesAtTheHouseDoor()
    {
        StreetSVGAnimator panel;
        DPRaycastReceiver closed, open, entrance;
        ServiceWorld.Reset(manager => StreetDoor(manager, out panel, out closed, out open, out entrance));
        SaveWorld.Load(SaveWorld.Street);

        // The cow starts at (0, -2) and is dropped at (8, 0.5), inside the door's area. This
        // starts the switch to House1.
        ItemScene.Drag(new Vector2(0f, -2f), new Vector2(8f, 0.5f));
        SaveWorld.WhileLoading();

        Assert.Equal("House1", SceneManager.GetActiveScene().name);
        Assert.IsType<ActionAreaDoorPortal>(SaveWorld.Find<Animal>(1002).CurrentArea);
    }

    [Fact]
    public void MainUIButtonSlidesInWobblesOnTheFirstTapAndGoesHomeOnTheSecond()
    {
        // The root stays inactive while its components are set. Their Awake and OnEnable calls
        // wait until activation, so they see the set fields.
        GameObject root = SceneKit.Child("MainUI");
        root.SetActive(false);
        SoundPlayer sounds = ServiceWorld.Sounds<SoundPlayer>("Sounds", root.transform, "Press", "Confirm");
        DPRaycastReceiver receiver = ServiceWorld.Receiver("Home", root.transform, 0f, 0f, 1f, 1f);
        UITransformAnimator icon = SceneKit.Add<UITransformAnimator>("Icon", receiver.transform);
        MainUIButton home = receiver.gameObject.AddComponent<MainUIButton>().Set("button", icon).Set("soundPlayer", sounds)
            .Set("soundNamePress", "Press").Set("soundNameConfirm", "Confirm").Set("camera", ItemScene.Camera)
            .Set("moveInPoint", new Vector3(0.1f, 0.85f, 10f)).Set("moveOutPoint", new Vector3(-0.1f, 0.85f, 10f));
        root.AddComponent<MainUI>().Set("buttons", new List<MainUIButton> { home }).Set("homeButton", home).Set("soundPlayer", sounds);
        root.SetActive(true);
        Vector3 outside = home.transform.position;

        SaveWorld.Load(SaveWorld.Street);
        EngineHost.Advance(2f);
        // After loading, the home button must have slid in more than 3 units from where it
        // started.
        Assert.True(home.transform.position.x > outside.x + 3f);

        // The first tap plays "Press" and tilts the icon, but it starts no load.
        ServiceWorld.Tap(home);
        EngineHost.Advance(0.3f);
        Assert.True(sounds.IsSoundPlaying("Press"));
        Assert.NotEqual(0f, icon.transform.localEulerAngles.z);
        Assert.False(TownLoader.IsLoading());

        // The second tap plays "Confirm" and loads the start scene.
        ServiceWorld.Tap(home);
        Assert.True(sounds.IsSoundPlaying("Confirm"));
        SaveWorld.WhileLoading();
        Assert.Equal("start", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TappedAnimationPlaysForwardAndAToggleOnePlaysBack()
    {
        StreetSVGAnimator fountain = null, awning = null;
        DPRaycastReceiver fountainReceiver = null, awningReceiver = null;
        ServiceWorld.Reset(manager =>
        {
            // The fountain uses the default six blank frames. The awning gets 27 frames, so its
            // last frame is index 26.
            fountainReceiver = ServiceWorld.Receiver("Fountain", null, -3f, 3f, 2f, 2f);
            fountain = ServiceWorld.Animator("Water", fountainReceiver.transform, 0f, 0f);
            fountainReceiver.gameObject.AddComponent<TownTapPlayAnimation>().Set("touchReceiver", fountainReceiver)
                .Set("animator", fountain).Set("touchSoundName", "Tap");
            awningReceiver = ServiceWorld.Receiver("Awning", null, 3f, 3f, 2f, 2f);
            awning = ServiceWorld.Animator("Cloth", awningReceiver.transform, 0f, 0f, 27);
            awningReceiver.gameObject.AddComponent<TownTapToggleAnimation>().Set("touchReceiver", awningReceiver).Set("animator", awning);
        });
        SaveWorld.Load(SaveWorld.Street);

        // The fountain plays once forward with its tap sound and has stopped within 0.5 seconds.
        ServiceWorld.Tap(fountainReceiver);
        Assert.True(fountain.isPlaying);
        Assert.True(ServiceWorld.SceneSounds.IsSoundPlaying("Tap"));
        EngineHost.Advance(0.5f);
        Assert.False(fountain.isPlaying);

        SVGRenderer cloth = awning.GetComponent<SVGRenderer>();
        // After 1.6 seconds the awning rests on its last frame.
        ServiceWorld.Tap(awningReceiver);
        EngineHost.Advance(1.6f);
        Assert.Same(awning.Frames[26], cloth.vectorGraphics);
        // Right after the second tap the frame index is still 24 or higher. The awning therefore
        // plays backward from the end rather than starting over at 0, and it is back at frame 0
        // after another 1.6 seconds.
        ServiceWorld.Tap(awningReceiver);
        Assert.True(System.Array.IndexOf(awning.Frames, cloth.vectorGraphics) >= 24);
        EngineHost.Advance(1.6f);
        Assert.Same(awning.Frames[0], cloth.vectorGraphics);
    }
}
