/*
 * Tests street items that react to being held, placed, filled or dragged, each built on a floor
 * area that is reset before every test. Each test wires an item with its parts and sounds and
 * starts the floor and any extra areas. ItemScene drags, presses and taps then drive the item,
 * while EngineHost advances time for the animations.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using Xunit;
using ZenvoRix;

// Street items on the floor of a room: violin, school lab slot, watering can, weigher, car,
// umbrella and toothbrush holder.
public class StreetItemTests
{
    readonly ActionAreaAttach floor;

    public StreetItemTests()
    {
        ItemScene.Reset();
        floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
    }

    [Fact]
    public void ViolinShowsParticlesWhilePlayedInAHand()
    {
        // A cat stands at (0, -3). Dragging the violin to (1.5, -1) counts as playing it in a
        // hand.
        Scenes.Animal("Cat", AnimalType.Cat, floor, 0f, -3f);
        StreetRestaurantViolin violin = Scenes.Item<StreetRestaurantViolin>("Violin", 10601, floor, -6f, -3f);
        violin.Set("particles", StreetScene.Effect(violin, out GameObject notes))
            .Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Violin") });
        ItemScene.Start(floor);

        ItemScene.Drag(new Vector2(-6f, -3f), new Vector2(1.5f, -1f));

        Assert.True(notes.activeSelf);
        Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Violin"));
        // Dragging it from (1.8, -0.8) back to the floor is expected to hide the notes again.
        ItemScene.Drag(new Vector2(1.8f, -0.8f), new Vector2(-6f, -3f));
        Assert.False(notes.activeSelf);
    }

    [Fact]
    public void LabSlotFillsAnEmptyCupWithColourAndSpillsABlot()
    {
        SoundPlayer sounds = StreetScene.SceneSounds("School_LiquidMachine");
        StreetSchoolLabSlot slot = Scenes.Area<StreetSchoolLabSlot>("LabSlot", 5f, 1f, 1f, 1f);
        // The button sets red and the heart effect before TryFillCup, and the test expects the cup
        // to take both.
        StreetScene.Tappable(SceneKit.Child("MachineButton", null, 7f, 1f).transform, 1f, 1f, hit =>
        {
            slot.SetColor(Color.red);
            slot.SetDrinkEffect(DrinkSpecialEffectType.Heart);
            slot.TryFillCup();
        });
        ItemDrinkable cup = Scenes.Item<ItemDrinkable>("Cup", 10106, floor, 0f, -3f);
        SVGRenderer liquid = SceneKit.Add<SVGRenderer>("Liquid", cup.transform);
        cup.Set("liquid", liquid);
        // The blot prefab is hidden and handed to the pool manager. The blot checked later is
        // found as the active one, so this hidden prefab is never picked.
        ItemBlot blotPrefab = Scenes.Item<ItemBlot>("Blot", (int)SharedType.ItemBlot, null, 0f, 0f);
        blotPrefab.Set("visual", SceneKit.Add<SVGRenderer>("Visual", blotPrefab.transform)).gameObject.SetActive(false);
        SceneKit.Add<ItemDraggablePoolManager>("Pool").Set("itemPrefabs", new List<ItemDraggable> { blotPrefab });
        ItemScene.Start(floor, slot);

        // The cup is put in the slot first, so it is already there when the button is tapped.
        ItemScene.Drag(new Vector2(0f, -3f), new Vector2(5f, 1f));
        StreetScene.Tap(new Vector2(7f, 1f));

        Assert.False(cup.IsEmpty);
        Assert.Equal(Color.red, liquid.color);
        Assert.Equal(DrinkSpecialEffectType.Heart, cup.EffectType);
        Assert.True(sounds.IsSoundPlaying("School_LiquidMachine"));
        EngineHost.Advance(1.5f);
        // After 1.5 seconds an active blot is expected on the floor, tinted the same red as the
        // cup.
        ItemBlot blot = System.Array.Find(Object.FindObjectsOfType<ItemBlot>(), b => b.gameObject.activeInHierarchy);
        Assert.Equal(floor, blot.CurrentArea);
        Assert.Equal(Color.red, blot.GetComponentInChildren<SVGRenderer>().color);
    }

    [Fact]
    public void WeigherArrowShowsHowManyItemsLieOnIt()
    {
        SoundPlayer sounds = StreetScene.SceneSounds("WeighingScale");
        WeigherMachine weigher = Scenes.Area<WeigherMachine>("Weigher", 0f, 0f, 2f, 1f);
        Transform arrow = SceneKit.Child("Arrow", null, 0f, 2f).transform;
        // Rotations of -30, -60 and -90 go with one, two and three items on the scale.
        weigher.Set("soundPlayerHelper", SceneKit.Add<SoundPlayerHelper>("ScaleSound", weigher.transform)).Set("arrow", arrow)
            .Set("oneItemRotation", -30f).Set("twoItemRotation", -60f).Set("threeItemRotation", -90f).Set("duration", 0.4f);
        Scenes.Item<ItemDraggable>("Apple", 10301, floor, -6f, -3f);
        Scenes.Item<ItemDraggable>("Pear", 10302, floor, 6f, -3f);
        ItemScene.Start(floor, weigher);

        // Drags an item, waits 0.5 seconds for the 0.4-second turn, and reads the angle through
        // DeltaAngle so that an arrow at 330 comes back as -30.
        float Arrow(Vector2 from, Vector2 to)
        {
            ItemScene.Drag(from, to);
            EngineHost.Advance(0.5f);
            return Mathf.DeltaAngle(0f, arrow.localEulerAngles.z);
        }

        Assert.Equal(-30f, Arrow(new Vector2(-6f, -3f), new Vector2(-0.5f, 0f)), 1);
        Assert.True(sounds.IsSoundPlaying("WeighingScale"));
        Assert.Equal(-60f, Arrow(new Vector2(6f, -3f), new Vector2(0.5f, 0f)), 1);
        // Taking the apple off leaves one item, so the arrow returns to -30.
        Assert.Equal(-30f, Arrow(new Vector2(-0.5f, 0f), new Vector2(-6f, -3f)), 1);
        // The weigher itself is expected to stay in place while items land on it.
        Assert.Equal(Vector3.zero, weigher.transform.localPosition);
    }

    [Fact]
    public void CarTiresTurnByTheDistanceItIsDragged()
    {
        ItemDraggable car = Scenes.Item<ItemDraggable>("Car", 10602, floor, 0f, -3f);
        Transform front = SceneKit.Child("FrontTire", car.transform).transform, back = SceneKit.Child("BackTire", car.transform).transform;
        SceneKit.Add<StreetStreet1CarTire>("Tires", car.transform)
            .Set("tires", new[] { front, back }).Set("itemDraggable", car).Set("tireRadius", 10f);
        ItemScene.Start(floor);

        ItemScene.Press(new Vector2(0f, -3f));
        ItemScene.MoveTo(new Vector2(0f, -3f), new Vector2(3f, -3f));

        Assert.Equal(30f, front.localEulerAngles.z, 1);
        Assert.Equal(30f, back.localEulerAngles.z, 1);
        ItemScene.Release(new Vector2(3f, -3f));
        // Moving the car directly after release is expected to leave the tires at 30 degrees.
        car.transform.position = new Vector3(5f, -3f, 0f);
        EngineHost.Step();
        Assert.Equal(30f, front.localEulerAngles.z, 1);
    }

    [Fact]
    public void UmbrellaOpensWhileHeldAndClosesWhenLetGo()
    {
        Scenes.Animal("Cat", AnimalType.Cat, floor, 0f, -3f);
        Umbrella umbrella = Scenes.Item<Umbrella>("Umbrella", 10604, floor, -6f, -3f);
        StreetSVGAnimator canopy = HouseItemTests.Animator("Canopy", umbrella);
        // The canopy plays once, so it holds at progress 1 while held and is back at 0 after being
        // let go.
        canopy.wrapMode = DRATEREX.Town.Core.WrapMode.ONCE;
        umbrella.Set("animation", canopy).Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Umbrella") });
        ItemScene.Start(floor);

        ItemScene.Drag(new Vector2(-6f, -3f), new Vector2(1.5f, -1f));

        Assert.Equal(1f, canopy.NormalizedProgress);
        Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Umbrella"));
        ItemScene.Drag(new Vector2(1.8f, -0.8f), new Vector2(-6f, -3f));
        Assert.Equal(0f, canopy.NormalizedProgress);
    }

    [Fact]
    public void ToothbrushInTheHolderCannotBeClicked()
    {
        ActionAreaAttachSlot holder = Scenes.Area<ActionAreaAttachSlot>("Holder", 5f, 2f, 1f, 1f);
        // The watcher is given only the holder slot.
        SceneKit.Add<ToothbrushWatcher>("Watcher", holder.transform).Set("actionAreas", new ActionAreaAttach[] { holder });
        // Drawn gives the brush a single body renderer under a sorted renderer controller.
        ItemToothbrush brush = StreetScene.Drawn(Scenes.Item<ItemToothbrush>("Toothbrush", 10603, floor, 0f, -3f));
        SVGRenderer clicked = SceneKit.Add<SVGRenderer>("Clicked", brush.transform);
        clicked.gameObject.SetActive(false);
        brush.Set("svgClicked", clicked)
            .Set("simpleParticlePlayer", SceneKit.Add<SimpleParticlePlayer>("Sparkle", brush.transform).Set("particle", StreetScene.Hidden("Stars", brush)))
            .Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Toothbrush") });
        ItemScene.Start(floor, holder);

        ItemScene.Drag(new Vector2(0f, -3f), new Vector2(5f, 2f));
        // A tap while the brush sits in the holder leaves it unclicked, while the same tap after
        // moving it to the floor clicks it.
        StreetScene.Tap(new Vector2(5f, 2f));

        Assert.Equal(holder, brush.CurrentArea);
        Assert.False(clicked.gameObject.activeSelf);
        ItemScene.Drag(new Vector2(5f, 2f), new Vector2(0f, -3f));
        StreetScene.Tap(new Vector2(0f, -3f));
        Assert.True(clicked.gameObject.activeSelf);
    }
}
