/*
 * Builds each police station object in a fresh scene, wires its parts, then drives it with taps,
 * drags and time steps before checking visibility, animator state, area states and looping sounds.
 * The constructor resets the item scene, lays a shared room area and registers one sound player,
 * so every test starts from the same room and sounds. Alarm builds a tappable alarm that the alarm
 * test uses directly and that Console uses twice, next to a screen, keyboard, hand shank and two
 * pointers. Each test finishes wiring its objects and passes them to ItemScene.Start, directly or
 * through the room's possessed objects, before it simulates any input.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using ZenvoRix;

// The police station: alarms, console, bed, camera and printer, file cabinet and lab door.
public class PoliceStationTests
{
    /// <summary>
    /// The room the tests start. Objects that no test passes to Start directly join its possessed
    /// objects, and the lab door test drags the box onto it at (6, -3).
    /// </summary>
    readonly ActionAreaAttach room;
    /// <summary>
    /// The player the assertions ask which sound is playing. StreetScene.SceneSounds marks every
    /// listed sound as looping, so a started sound still reports as playing when the assertion
    /// runs.
    /// </summary>
    readonly SoundPlayer sounds;

    public PoliceStationTests()
    {
        // xUnit builds a new instance of the class for each test, so clearing here keeps one
        // test's scene from leaking into the next.
        ItemScene.Reset();
        room = Scenes.Area<ActionAreaAttach>("Room", 0f, -3f, 30f, 2f);
        // Eleven names cover the alarm, console, bed, camera, printer, cabinet and gate sounds the
        // tests below check.
        sounds = StreetScene.SceneSounds("SFX_Alarm", "SFX_Console_On", "SFX_Console_Trigger_On", "SFX_Console_Trigger_Off", "SFX_Bed",
            "SFX_Camera_Flash", "SFX_Print", "SFX_Cabinet_Open", "SFX_Cabinet_Close", "SFX_Auto_Gate_Open", "SFX_Auto_Gate_Close");
    }

    /// <summary>
    /// Builds an alarm at (x, 3) with a flashing animator, a glow effect, an off picture and a
    /// toggle event. It hands back the glow object and the off asset so callers can check what a
    /// switched-off alarm shows. Callers that don't need them discard both.
    /// </summary>
    static StreetPoliceStationAlarm Alarm(string name, float x, out GameObject glow, out SVGAsset off)
    {
        off = ScriptableObject.CreateInstance<SVGAsset>();
        StreetPoliceStationAlarm alarm = SceneKit.Add<StreetPoliceStationAlarm>(name, null, x, 3f);
        StreetSVGAnimator flashing = HouseItemTests.Animator("Light", alarm);
        EffectController effect = SceneKit.Add<EffectController>("Glow", alarm.transform);
        glow = effect.gameObject;
        // The glow starts hidden so the alarm test can see a tap switch it on.
        glow.SetActive(false);
        // Every tap on the alarm's collider goes to OnTouch, so the same handler has to switch the
        // alarm both on and off.
        StreetScene.Tappable(alarm, 1f, 1f, hit => alarm.OnTouch());
        // The renderer set as svgRender comes from the flashing animator, which is why the alarm
        // test reads the off picture from that animator's renderer.
        return alarm.Set("svgRender", flashing.GetComponent<SVGRenderer>()).Set("svgAnimator", flashing)
            .Set("offSvg", off).Set("effect", effect).Set("onAlarmToggle", new UnityEvent());
    }

    [Fact]
    public void AlarmFlashesAndSoundsUntilTappedAgain()
    {
        StreetPoliceStationAlarm alarm = Alarm("Alarm", 0f, out GameObject glow, out SVGAsset off);
        StreetSVGAnimator flashing = alarm.GetComponentInChildren<StreetSVGAnimator>();

        // The tap lands on the alarm at (0, 3), where Alarm placed it for x = 0.
        StreetScene.Tap(new Vector2(0f, 3f));

        Assert.True(alarm.IsOn && flashing.isPlaying && glow.activeSelf);
        Assert.True(sounds.IsSoundPlaying("SFX_Alarm"));
        StreetScene.Tap(new Vector2(0f, 3f));
        Assert.False(alarm.IsOn || flashing.isPlaying || glow.activeSelf);
        // Switching off puts the off asset onto the animator's renderer. The alarm sound is
        // expected to stop as well.
        Assert.Same(off, flashing.GetComponent<SVGRenderer>().vectorGraphics);
        Assert.False(sounds.IsSoundPlaying("SFX_Alarm"));
    }

    /// <summary>
    /// Filled by Console so that the console tests can reach the alarms, animators and screen it
    /// builds.
    /// </summary>
    StreetPoliceStationAlarm leftAlarm, rightAlarm;
    StreetSVGAnimator keyboard, handShank;
    GameObject screen;

    /// <summary>
    /// Builds the console with a hidden screen at its origin, the keyboard 1.5 below and the hand
    /// shank 3 to the right. Each part is tappable and routed to its own handler. It adds alarms at
    /// x = -4 and x = 4 and two pointers with angle 40 and duration 0.5, then starts the room that
    /// now possesses the console.
    /// </summary>
    void Console()
    {
        StreetPoliceStationConsole console = SceneKit.Add<StreetPoliceStationConsole>("Console");
        // The screen starts hidden, and the keyboard test expects a keyboard tap to show it.
        screen = StreetScene.Hidden("Screen", console);
        StreetScene.Tappable(screen.transform, 2f, 1f, hit => console.OnScreenTouch());
        keyboard = HouseItemTests.Animator("Keyboard", console);
        keyboard.transform.localPosition = new Vector3(0f, -1.5f, 0f);
        StreetScene.Tappable(keyboard, 2f, 0.5f, hit => console.OnKeyboardTouch());
        handShank = StreetScene.Animator("HandShank", console);
        handShank.transform.localPosition = new Vector3(3f, 0f, 0f);
        // Direction starts false. The hand shank test expects a tap to set it true and the second
        // alarm switched off to set it false again.
        handShank.direction = false;
        StreetScene.Tappable(handShank, 0.5f, 1f, hit => console.OnHandShankTouch());
        leftAlarm = Alarm("LeftAlarm", -4f, out _, out _);
        rightAlarm = Alarm("RightAlarm", 4f, out _, out _);
        console.Set("screen", screen).Set("keyboard", keyboard).Set("handShank", handShank).Set("leftAlarm", leftAlarm).Set("rightAlarm", rightAlarm)
            .Set("leftPointer", SceneKit.Add<StreetPoliceStationPointer>("LeftPointer", console.transform).Set("angle", 40f).Set("duration", 0.5f))
            .Set("rightPointer", SceneKit.Add<StreetPoliceStationPointer>("RightPointer", console.transform).Set("angle", 40f).Set("duration", 0.5f));
        room.PossessedObjects.Add(console);
        ItemScene.Start(room);
    }

    [Fact]
    public void ConsoleKeyboardTurnsTheScreenAndPointersOnAndTheScreenTurnsThemOff()
    {
        Console();
        Transform pointer = GameObject.Find("LeftPointer").transform;

        // (0, -1.5) is the keyboard's local offset under the console, so this tap reaches
        // OnKeyboardTouch.
        StreetScene.Tap(new Vector2(0f, -1.5f));
        // The 0.2 seconds give the pointer time to move off angle zero.
        EngineHost.Advance(0.2f);

        Assert.True(keyboard.isPlaying && screen.activeSelf);
        Assert.True(sounds.IsSoundPlaying("SFX_Console_On"));
        float angle = pointer.localEulerAngles.z;
        Assert.NotEqual(0f, angle);
        // Tapping the screen at the console's origin switches everything off. The angle is read
        // right after this tap and compared again after another 0.2 seconds, so the pointer must
        // hold still instead of going on turning.
        StreetScene.Tap(new Vector2(0f, 0f));
        angle = pointer.localEulerAngles.z;
        EngineHost.Advance(0.2f);
        Assert.False(keyboard.isPlaying || screen.activeSelf);
        Assert.Equal(angle, pointer.localEulerAngles.z);
        Assert.False(sounds.IsSoundPlaying("SFX_Console_On"));
    }

    [Fact]
    public void HandShankSetsOffBothAlarmsAndGoesBackWhenBothAreOff()
    {
        Console();

        // (3, 0) is the hand shank's local offset, so this tap reaches OnHandShankTouch and sets
        // off both alarms at once.
        StreetScene.Tap(new Vector2(3f, 0f));

        Assert.True(leftAlarm.IsOn && rightAlarm.IsOn && handShank.direction);
        Assert.True(sounds.IsSoundPlaying("SFX_Console_Trigger_On") && sounds.IsSoundPlaying("SFX_Alarm"));
        EngineHost.Advance(0.3f);
        // With only the left alarm off, the hand shank stays forward. It goes back only after the
        // right alarm is also off.
        StreetScene.Tap(new Vector2(-4f, 3f));
        Assert.True(handShank.direction);
        StreetScene.Tap(new Vector2(4f, 3f));
        Assert.False(handShank.direction);
        Assert.True(sounds.IsSoundPlaying("SFX_Console_Trigger_Off"));
    }

    [Fact]
    public void BedFoldsWhenTappedAndUnfoldsBackIntoASeat()
    {
        StreetPoliceStationBed bed = SceneKit.Add<StreetPoliceStationBed>("Bed");
        // The slot is a child area of the bed and is listed in its owned areas. The test expects
        // folding to make it InActive and unfolding to make it Active again.
        ActionAreaAttachSlot slot = Scenes.Area<ActionAreaAttachSlot>("BedSlot", 0f, 0.5f, 2f, 1f, bed.transform);
        StreetSVGAnimator folding = StreetScene.Animator("Folding", bed);
        // The folding animator starts hidden, and the fold is expected to show it while the base
        // frame hides.
        folding.gameObject.SetActive(false);
        // OnBedRotateCompleted is reached only through the animator's completion event, so the
        // unfold finishes only when the animation ends.
        folding.OnComplete.AddListener(a => bed.OnBedRotateCompleted());
        GameObject frame = SceneKit.Child("BaseFrame", bed.transform);
        bed.Set("bedAnimator", folding).Set("bedSlot", slot).Set("baseFrame", frame).Set("quilt", SceneKit.Child("Quilt", bed.transform))
            .Set("tapCollider", StreetScene.Tappable(bed, 3f, 0.5f, hit => bed.OnTouch()).GetComponent<BoxCollider2D>())
            .Set("soundName", "SFX_Bed").Set("ownedAreas", new List<ActionArea> { slot });
        room.PossessedObjects.Add(bed);
        ItemScene.Start(room);

        // (1.2, 0) lies on the bed's tap collider, so this tap calls OnTouch.
        StreetScene.Tap(new Vector2(1.2f, 0f));

        Assert.False(frame.activeSelf);
        Assert.True(folding.gameObject.activeSelf && folding.isPlaying);
        Assert.Equal(ObjectState.InActive, slot.CurrentState);
        Assert.True(sounds.IsSoundPlaying("SFX_Bed"));
        EngineHost.Advance(0.3f);
        // The second tap starts unfolding, yet the frame stays hidden until the animation
        // completes during the next 0.3 seconds.
        StreetScene.Tap(new Vector2(1.2f, 0f));
        Assert.False(frame.activeSelf);
        EngineHost.Advance(0.3f);
        Assert.True(frame.activeSelf);
        Assert.False(folding.gameObject.activeSelf);
        Assert.Equal(ObjectState.Active, slot.CurrentState);
    }

    [Fact]
    public void CameraPictureIsPrintedOnTheWantedPaperThatGoesToTheTable()
    {
        ActionAreaAttach table = Scenes.Area<ActionAreaAttach>("Table", 5f, -2f, 4f, 1f);
        StreetPoliceStationPrinterArea printer = Scenes.Area<StreetPoliceStationPrinterArea>("Printer", -3f, 0f, 1.5f, 1f);
        // moveOutPoint sits 1.5 below the printer. tableArea is the area the printed paper is
        // expected to end up in.
        printer.Set("tableArea", table).Set("moveOutPoint", SceneKit.Child("Out", printer.transform, 0f, -1.5f).transform);
        // The paper starts in the printer area, and the check after Start expects it to stay
        // InActive there until something is printed.
        ItemWanted paper = Scenes.Item<ItemWanted>("WantedPaper", 10701, printer, -3f, 0f);
        SpriteRenderer picture = SceneKit.Add<SpriteRenderer>("Picture", paper.transform);
        paper.Set("picture", picture);
        // The expected sprite size, 64 by 48, ties the printed picture to this capture texture.
        RenderTexture capture = new RenderTexture(64, 48, 0);
        GameObject lens = SceneKit.Child("PictureCamera", null, 10f, 0f);
        // Unity runs Awake and OnEnable only once the object is active, so the camera object stays
        // inactive until its fields are set.
        lens.SetActive(false);
        Camera pictureCamera = lens.AddComponent<Camera>();
        // A disabled camera is not rendered by Unity on its own each frame.
        pictureCamera.enabled = false;
        pictureCamera.targetTexture = capture;
        StreetPoliceStationCamera camera = lens.AddComponent<StreetPoliceStationCamera>().Set("screenCapture", capture).Set("printer", printer)
            .Set("effect", StreetScene.Effect(lens.transform, out GameObject flash)).Set("pictureCamera", pictureCamera);
        lens.SetActive(true);
        StreetScene.Tappable(SceneKit.Child("CameraBody", null, 8f, 2f).transform, 1f, 1f, hit => camera.TakePicture());
        ItemScene.Start(room, table, printer);
        Assert.Equal(ObjectState.InActive, paper.CurrentState);

        StreetScene.Tap(new Vector2(8f, 2f));

        Assert.True(flash.activeSelf);
        Assert.True(sounds.IsSoundPlaying("SFX_Camera_Flash") && sounds.IsSoundPlaying("SFX_Print"));
        Assert.Equal(64, picture.sprite.texture.width);
        Assert.Equal(48, picture.sprite.texture.height);
        // After 3 seconds the picture's alpha is expected to reach 1, and the paper is expected to
        // sit on the table as an active item.
        EngineHost.Advance(3f);
        Assert.Equal(1f, picture.color.a, 3);
        Assert.Equal(table, paper.CurrentArea);
        Assert.Equal(ObjectState.Active, paper.CurrentState);
    }

    /// <summary>
    /// Builds a drawer area at (0, y) with a tappable cover child and a 2 by 1 linker box, and sets
    /// both on the drawer.
    /// </summary>
    StreetPoliceStationFileCabinetArea Drawer(string name, float y)
    {
        StreetPoliceStationFileCabinetArea drawer = Scenes.Area<StreetPoliceStationFileCabinetArea>(name, 0f, y, 2f, 1f);
        GameObject cover = SceneKit.Child("Cover", drawer.transform);
        StreetScene.Tappable(cover.transform, 2f, 1f, hit => drawer.OnTouch());
        return drawer.Set("cover", cover.transform).Set("linker", SceneKit.Child("Linker", drawer.transform).Box(2f, 1f));
    }

    [Fact]
    public void FileCabinetDrawersOpenAndTheLowerTakesNothingWhileTheUpperIsOpen()
    {
        // Only the lower drawer is given the upper one, so the rule about what it takes runs from
        // lower to upper.
        StreetPoliceStationFileCabinetArea upper = Drawer("UpperDrawer", 2f), lower = Drawer("LowerDrawer", 0f).Set("upperDrawer", upper);
        ItemDraggable file = Scenes.Item<ItemDraggable>("File", 10702, room, 6f, -3f);
        ItemScene.Start(room, upper, lower);
        // Before any tap, the lower drawer is expected to be InActiveAndHiding.
        Assert.Equal(ObjectState.InActiveAndHiding, lower.CurrentState);

        // The tap at (0, 0) opens the lower drawer. The 0.6 seconds let its cover reach about y =
        // -1.33.
        StreetScene.Tap(new Vector2(0f, 0f));
        EngineHost.Advance(0.6f);

        Assert.True(lower.IsOpen);
        Assert.Equal(-1.33f, lower.transform.Find("Cover").position.y, 2);
        Assert.True(lower.CanItemTriggerArea(file));
        Assert.True(sounds.IsSoundPlaying("SFX_Cabinet_Open"));
        // Opening the upper drawer at (0, 2) makes the lower drawer refuse the file.
        StreetScene.Tap(new Vector2(0f, 2f));
        EngineHost.Advance(0.6f);
        Assert.False(lower.CanItemTriggerArea(file));
        // The upper cover has moved down by the same 1.33, from 2 to about 0.67, so the tap there
        // closes it. After that the lower drawer takes the file again.
        StreetScene.Tap(new Vector2(0f, 0.67f));
        EngineHost.Advance(0.6f);
        Assert.Equal(ObjectState.InActiveAndHiding, upper.CurrentState);
        Assert.True(lower.CanItemTriggerArea(file));
    }

    [Fact]
    public void LabDoorOpensOnlyWhenItsAreasAreEmpty()
    {
        StreetPoliceStationLabDoor door = SceneKit.Add<StreetPoliceStationLabDoor>("LabDoor");
        ActionAreaAttach rod = Scenes.Area<ActionAreaAttach>("RodArea", -2f, 0f, 1f, 2f, door.transform);
        ActionAreaAttach stair = Scenes.Area<ActionAreaAttach>("StairArea", 1f, -1f, 2f, 1f, door.transform);
        StreetSVGAnimator gate = StreetScene.Animator("Gate", door);
        gate.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        StreetScene.Tappable(gate, 1f, 1f, hit => door.OnTouch());
        GameObject screen = StreetScene.Hidden("OpenedScreen", door), frontRod = SceneKit.Child("FrontRod", door.transform);
        door.Set("rodArea", rod).Set("stairArea", stair).Set("openedScreen", screen).Set("frontRod", frontRod)
            .Set("openedCollider", StreetScene.Hidden("OpenedCollider", door)).Set("closedCollider", SceneKit.Child("ClosedCollider", door.transform))
            .Set("doorAnimator", gate).Set("ownedAreas", new List<ActionArea> { rod, stair });
        // A box on the stair area keeps the door from opening.
        Scenes.Item<ItemDraggable>("Box", 10703, stair, 1f, -1f);
        room.PossessedObjects.Add(door);
        ItemScene.Start(room);

        // The first tap on the gate at (0, 1.5) is expected to leave the opened screen hidden.
        StreetScene.Tap(new Vector2(0f, 1.5f));
        Assert.False(screen.activeSelf);
        // Dragging the box off to the room empties the stair area, so the next gate tap opens the
        // door.
        ItemScene.Drag(new Vector2(1f, -1f), new Vector2(6f, -3f));
        StreetScene.Tap(new Vector2(0f, 1.5f));

        Assert.True(screen.activeSelf);
        Assert.False(frontRod.activeSelf);
        // While the gate opens, the stair area is InActive. After 0.3 seconds both the rod and
        // stair areas are expected to be Active.
        Assert.Equal(ObjectState.InActive, stair.CurrentState);
        Assert.True(sounds.IsSoundPlaying("SFX_Auto_Gate_Open"));
        EngineHost.Advance(0.3f);
        Assert.Equal(ObjectState.Active, rod.CurrentState);
        Assert.Equal(ObjectState.Active, stair.CurrentState);
    }
}
