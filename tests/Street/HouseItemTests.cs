/*
 * Builds each House 1 item in a fresh scene, wires its serialized fields by name through Set, then
 * drives it with simulated press, move, release and drag input and advances engine time. The tests
 * then check animations, particle objects, model rotations, sounds and saved pictures. Every test
 * does its wiring first and calls ItemScene.Start on the floor before any input, so the item
 * starts with its fields already in place. Sound checks go through the item sound manager
 * singleton, using the names given in each item's customSounds list.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using Xunit;

// House 1 items, each on the floor of a room as the scene holds them.
public class HouseItemTests
{
    /// <summary>
    /// Floor attach area rebuilt for every test; each item below is placed on it at y = -3, where
    /// the presses and drags start.
    /// </summary>
    readonly ActionAreaAttach floor;

    /// <summary>
    /// xUnit creates a new instance of this class for each test, so the scene reset and the new
    /// floor happen before every single test.
    /// </summary>
    public HouseItemTests()
    {
        ItemScene.Reset();
        floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
    }

    /// <summary>
    /// Sound names passed here must match the SoundInfo entries handed to the item's customSounds.
    /// </summary>
    static bool Playing(string sound) => ItemSoundManager.Instance.IsSoundPlaying(sound);

    /// <summary>
    /// The two empty SVG frames give the animator something to loop over. Setting playOnAwake to
    /// false means isPlaying turns true only when the item under test starts it. ParkTests reuses
    /// this helper for the fountain's loop animation.
    /// </summary>
    internal static StreetSVGAnimator Animator(string name, Component parent)
    {
        GameObject go = SceneKit.Child(name, parent.transform);
        go.AddComponent<SVGRenderer>();
        StreetSVGAnimator animator = go.AddComponent<StreetSVGAnimator>();
        animator.playOnAwake = false;
        animator.wrapMode = DRATEREX.Town.Core.WrapMode.LOOP;
        animator.Frames = new[] { ScriptableObject.CreateInstance<SVGAsset>(), ScriptableObject.CreateInstance<SVGAsset>() };
        return animator;
    }

    [Fact]
    public void AlarmClockRingsShortlyAfterADragForItsSoundsLength()
    {
        // The Animation sits on a child named Model, with a looping clip named Ring that the clock
        // is expected to play.
        var clock = Scenes.Item<StreetHouse1AlramClock>("AlarmClock", 10101, floor, 0f, -3f);
        Animation ring = SceneKit.Add<Animation>("Model", clock.transform);
        ring.clip = new AnimationClip { name = "Ring", wrapMode = UnityEngine.WrapMode.Loop };
        clock.Set("animation", ring).Set("particle", StreetScene.Effect(clock, out GameObject sparks))
            .Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("AlarmClock") });
        ItemScene.Start(floor);

        // The clip must stay stopped while the clock is still being moved; only the release after
        // the drag starts it.
        ItemScene.Press(new Vector2(0f, -3f));
        ItemScene.MoveTo(new Vector2(0f, -3f), new Vector2(2f, -3f));
        Assert.False(ring.isPlaying);
        ItemScene.Release(new Vector2(2f, -3f));

        Assert.True(ring.isPlaying);
        Assert.True(sparks.activeSelf);
        Assert.True(Playing("AlarmClock"));
        // One second of engine time later, both the ring clip and the sparks object are off again.
        EngineHost.Advance(1f);
        Assert.False(ring.isPlaying);
        Assert.False(sparks.activeSelf);
    }

    [Fact]
    public void DumpItemTiltsAndPoursWhileDragged()
    {
        // The direction value of -1 sets which way the bin tilts, as the 315 degree check below
        // shows.
        var bin = Scenes.Item<StreetHouse1DumpItem>("Dump", 10104, floor, 0f, -3f);
        Transform model = SceneKit.Child("Model", bin.transform).transform;
        bin.Set("model", model).Set("direction", -1).Set("particle", StreetScene.Effect(bin, out GameObject dirt));
        ItemScene.Start(floor);

        ItemScene.Press(new Vector2(0f, -3f));
        ItemScene.MoveTo(new Vector2(0f, -3f), new Vector2(3f, 0f));
        EngineHost.Advance(0.3f);

        // localEulerAngles reports angles in the 0 to 360 range, so 315 here is a 45 degree tilt
        // in the negative direction, reached within 0.3 s. The last argument is xUnit's decimal
        // precision.
        Assert.Equal(315f, model.localEulerAngles.z, 1);
        Assert.True(dirt.activeSelf);
        ItemScene.Release(new Vector2(3f, 0f));
        // Release resets the tilt to exactly zero without any time advancing, unlike the eased
        // return in the fish food and salt tests.
        Assert.Equal(Vector3.zero, model.localEulerAngles);
        Assert.False(dirt.activeSelf);
    }

    [Fact]
    public void FishFoodPoursOnlyOverTheTank()
    {
        // The tank is a 2 by 2 box at (5, 2) carrying the feed area component; pouring is expected
        // only over it.
        GameObject tank = SceneKit.Child("Tank", null, 5f, 2f);
        tank.Box(2f, 2f);
        tank.AddComponent<StreetHouse1FishFeedArea>();
        var food = Scenes.Item<StreetHouse1FishFood>("FishFood", 10107, floor, -3f, -3f);
        Transform model = SceneKit.Child("Model", food.transform).transform;
        food.Set("itemmodel", model).Set("pouringRotation", 120f).Set("particle", StreetScene.Effect(food, out GameObject flakes))
            .Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("FishFood") });
        ItemScene.Start(floor);

        ItemScene.Press(new Vector2(-3f, -3f));
        // (0, 2) lies away from the tank at x = 5, so carrying the food there must not start the
        // flakes.
        ItemScene.MoveTo(new Vector2(-3f, -3f), new Vector2(0f, 2f));
        Assert.False(flakes.activeSelf);
        ItemScene.MoveTo(new Vector2(0f, 2f), new Vector2(5f, 2f));
        EngineHost.Advance(0.3f);

        // Over the tank, the model reaches the configured pouringRotation of 120 within 0.3 s, and
        // the flakes and sound start.
        Assert.Equal(120f, model.localEulerAngles.z, 1);
        Assert.True(flakes.activeSelf);
        Assert.True(Playing("FishFood"));
        // Moving off the tank while still held stops the flakes and sound and brings the rotation
        // back to 0.
        ItemScene.MoveTo(new Vector2(5f, 2f), new Vector2(0f, 2f));
        EngineHost.Advance(0.3f);
        Assert.False(flakes.activeSelf);
        Assert.False(Playing("FishFood"));
        Assert.Equal(0f, model.localEulerAngles.z, 1);
    }

    [Fact]
    public void ForkAndPlateShowTheirSavedPicture()
    {
        var fork = Scenes.Item<StreetHouse1Fork>("Fork", 10108, floor, -2f, -3f);
        var plate = Scenes.Item<StreetHouse1Plate>("Plate", 10109, floor, 2f, -3f);
        var forks = new List<SVGAsset> { ScriptableObject.CreateInstance<SVGAsset>(), ScriptableObject.CreateInstance<SVGAsset>() };
        var plates = new List<SVGAsset>();
        for (int i = 0; i < 5; i++)
            plates.Add(ScriptableObject.CreateInstance<SVGAsset>());
        fork.Set("visual", SceneKit.Add<SVGRenderer>("Visual", fork.transform)).Set("svgAssetList", forks).Set("currentForkType", StreetHouse1Fork.ForkType.Fork02);
        plate.Set("visual", SceneKit.Add<SVGRenderer>("Visual", plate.transform)).Set("svgAssetList", plates).Set("currentPlateType", StreetHouse1Plate.PlateType.Plate04);
        ItemScene.Start(floor);
        // Save data is captured while Fork02 and Plate04 are set. The types are then switched and
        // OnValidate is called, so the later restore must bring back the saved pictures on its
        // own.
        SaveData forkData = fork.GetSaveData(), plateData = plate.GetSaveData();
        fork.Set("currentForkType", StreetHouse1Fork.ForkType.Fork01).OnValidate();
        plate.Set("currentPlateType", StreetHouse1Plate.PlateType.Plate01).OnValidate();

        fork.ApplySaveData(forkData);
        plate.ApplySaveData(plateData);

        // The asserts tie Fork02 to forks[1] and Plate04 to plates[3], so each type maps to the
        // zero-based list entry one below its number.
        Assert.Same(forks[1], fork.GetComponentInChildren<SVGRenderer>().vectorGraphics);
        Assert.Same(plates[3], plate.GetComponentInChildren<SVGRenderer>().vectorGraphics);
    }

    [Fact]
    public void LightingItemSwitchesWhenADragStarts()
    {
        // The lamp's ToggleActiveHelper holds the hidden Glow object as its only target.
        var lamp = Scenes.Item<StreetHouse1LightingItem>("Lamp", 10110, floor, 0f, -3f);
        GameObject glow = StreetScene.Hidden("Glow", lamp);
        lamp.Set("toggleActiveHelper", SceneKit.Add<ToggleActiveHelper>("Switch", lamp.transform).Set("targets", new[] { glow }));
        ItemScene.Start(floor);

        // Each complete drag flips the glow: the first one shows it and the second one hides it
        // again.
        ItemScene.Drag(new Vector2(0f, -3f), new Vector2(3f, -3f));
        Assert.True(glow.activeSelf);
        ItemScene.Drag(new Vector2(3f, -3f), new Vector2(0f, -3f));
        Assert.False(glow.activeSelf);
    }

    [Fact]
    public void RingingPhoneStopsWhenWrapped()
    {
        var phone = Scenes.Item<StreetHouse1Phone>("Phone", 10118, floor, 0f, -3f);
        GameObject screen = StreetScene.Hidden("Screen", phone);
        phone.Set("onScreenEffect", screen).Set("particleEffect", StreetScene.Effect(phone, out GameObject rings))
            .Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Phone") });
        ItemScene.Start(floor);
        // Pressing and releasing at the same point, with no move between, starts the ringing
        // sound.
        ItemScene.Press(new Vector2(0f, -3f));
        ItemScene.Release(new Vector2(0f, -3f));
        Assert.True(Playing("Phone"));

        // Wrapping alone must hide the screen effect, stop the ring particles and silence the
        // sound.
        phone.EffectManager.ToggleWrap(true);

        Assert.False(screen.activeSelf);
        Assert.False(rings.activeSelf);
        Assert.False(Playing("Phone"));
    }

    [Fact]
    public void SaltShakerTurnsAndShakesWhileDragged()
    {
        // The salt shaker has no pouring-area check, so any drag tilts it.
        var salt = Scenes.Item<StreetHouse1SaltPepperBottle>("Salt", 10121, floor, 0f, -3f);
        Transform model = SceneKit.Child("Model", salt.transform).transform;
        salt.Set("model", model).Set("particle", StreetScene.Effect(salt, out GameObject grains))
            .Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Pepper") });
        ItemScene.Start(floor);

        ItemScene.Press(new Vector2(0f, -3f));
        ItemScene.MoveTo(new Vector2(0f, -3f), new Vector2(2f, 1f));
        EngineHost.Advance(0.3f);
        // While held at (2, 1), the model tilts to 145 degrees within 0.3 s, and the grains and
        // Pepper sound run.
        Assert.Equal(145f, model.localEulerAngles.z, 1);
        Assert.True(grains.activeSelf);
        Assert.True(Playing("Pepper"));

        // Within 0.3 s after release, the tilt, particles and sound are all back to rest.
        ItemScene.Release(new Vector2(2f, 1f));
        EngineHost.Advance(0.3f);
        Assert.Equal(0f, model.localEulerAngles.z, 1);
        Assert.False(grains.activeSelf);
        Assert.False(Playing("Pepper"));
    }

    [Fact]
    public void RobotWavesBlinksAndSoundsWhenDragged()
    {
        var robot = Scenes.Item<StreetHouse1Robot>("Robot", 10120, floor, 0f, -3f);
        StreetSVGAnimator left = Animator("LeftHand", robot), right = Animator("RightHand", robot);
        SVGFrameAnimator eyes = SceneKit.Add<SVGFrameAnimator>("Eyes", robot.transform);
        // The blink sequence shows frame 2 and then frame 1, each for one second.
        var blink = new SVGFrameAnimatorHelper.FrameSequence { frames = new[] { 2, 1 }, frameTime = 1f };
        robot.Set("leftHand", left).Set("rightHand", right)
            .Set("eyes", eyes.gameObject.AddComponent<SVGFrameAnimatorHelper>().Set("frameAnimator", eyes).Set("sequences", new[] { blink }))
            .Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Robot") });
        ItemScene.Start(floor);

        ItemScene.Press(new Vector2(0f, -3f));
        ItemScene.MoveTo(new Vector2(0f, -3f), new Vector2(0f, 1f));

        Assert.True(left.isPlaying);
        Assert.True(right.isPlaying);
        // No time is advanced after the move, so the eyes must already show the first frame of the
        // sequence, 2.
        Assert.Equal(2, eyes.frameIndex);
        Assert.True(Playing("Robot"));
    }

    [Fact]
    public void ChristmasTreeSoundsWhenAStarIsHungButNotForPresentsBelow()
    {
        // Reuses the Garden tests' scene manager setup before the tree is built.
        GardenTests.SceneManager();
        var tree = Scenes.Item<StreetHouse1XmasTree>("XmasTree", 10160, floor, 0f, -3f);
        // Index 0 is the Top slot and indices 1 to 4 are ball slots at local x = i * 2 - 3, that
        // is -3, -1, 1 and 3. Index 5 is the Bottom attach area. Positions are relative to the
        // tree at (0, -3), so Top sits at world (0, 2) and Bottom at (0, -1).
        var areas = new List<ActionArea> { Scenes.Area<ActionAreaAttachSlot>("Top", 0f, 5f, 1f, 1f, tree.transform) };
        for (int i = 0; i < 4; i++)
            areas.Add(Scenes.Area<ActionAreaAttachSlot>("Ball" + i, i * 2 - 3f, 3.5f, 1f, 1f, tree.transform));
        areas.Add(Scenes.Area<ActionAreaAttach>("Bottom", 0f, 2f, 3f, 1f, tree.transform));
        var star = Scenes.Item<ItemDraggable>("Star", 10161, floor, -5f, -3f);
        var ball = Scenes.Item<ItemDraggable>("Ball", 10162, floor, 5f, -3f);
        tree.Set("ownedAreas", areas).Set("stars", new[] { star }).Set("balls", new[] { ball })
            .Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("ChristmasStar"), Scenes.Sound("ChristmasBall") });
        ItemScene.Start(floor);
        LocalSceneManager.Instance.OnSceneInitialized();

        // The ball is dropped at (0, -1), which is the Bottom area and not a ball slot, so no ball
        // sound plays.
        ItemScene.Drag(new Vector2(5f, -3f), new Vector2(0f, -1f));
        Assert.Equal(areas[5], ball.CurrentArea);
        Assert.False(Playing("ChristmasBall"));
        // (0, 2) is the Top slot in world space, and hanging the star there must play the
        // ChristmasStar sound.
        ItemScene.Drag(new Vector2(-5f, -3f), new Vector2(0f, 2f));

        Assert.Equal(areas[0], star.CurrentArea);
        Assert.True(Playing("ChristmasStar"));
    }
}
