using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using Xunit;

// Street items on the floor of a room: violin, school lab slot, watering can, weigher, car,
// umbrella and toothbrush holder.
public class StreetItemTests
{
    readonly ActionAreaAttach floor;

    public StreetItemTests()
    {
        ItemScene.Reset();
        floor = ItemScene.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
    }

    [Fact]
    public void ViolinShowsParticlesWhilePlayedInAHand()
    {
        AnimalTests.Make("Cat", AnimalType.Cat, floor, 0f, -3f);
        StreetRestaurantViolin violin = ItemScene.Item<StreetRestaurantViolin>("Violin", 10601, floor, -6f, -3f);
        violin.Set("particles", StreetScene.Effect(violin, out GameObject notes))
            .Set("customSounds", new List<ZenvoRix.SoundInfo> { ItemScene.Sound("Violin") });
        ItemScene.Start(floor);

        ItemScene.Drag(new Vector2(-6f, -3f), new Vector2(1.5f, -1f));

        Assert.True(notes.activeSelf);
        Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Violin"));
        ItemScene.Drag(new Vector2(1.8f, -0.8f), new Vector2(-6f, -3f));
        Assert.False(notes.activeSelf);
    }

    [Fact]
    public void CarTiresTurnByTheDistanceItIsDragged()
    {
        ItemDraggable car = ItemScene.Item<ItemDraggable>("Car", 10602, floor, 0f, -3f);
        Transform front = SceneKit.Child("FrontTire", car.transform).transform, back = SceneKit.Child("BackTire", car.transform).transform;
        SceneKit.Add<StreetStreet1CarTire>("Tires", car.transform)
            .Set("tires", new[] { front, back }).Set("itemDraggable", car).Set("tireRadius", 10f);
        ItemScene.Start(floor);

        ItemScene.Press(new Vector2(0f, -3f));
        ItemScene.MoveTo(new Vector2(0f, -3f), new Vector2(3f, -3f));

        Assert.Equal(30f, front.localEulerAngles.z, 1);
        Assert.Equal(30f, back.localEulerAngles.z, 1);
        ItemScene.Release(new Vector2(3f, -3f));
        car.transform.position = new Vector3(5f, -3f, 0f);
        EngineHost.Step();
        Assert.Equal(30f, front.localEulerAngles.z, 1);
    }

    [Fact]
    public void UmbrellaOpensWhileHeldAndClosesWhenLetGo()
    {
        AnimalTests.Make("Cat", AnimalType.Cat, floor, 0f, -3f);
        Umbrella umbrella = ItemScene.Item<Umbrella>("Umbrella", 10604, floor, -6f, -3f);
        StreetSVGAnimator canopy = HouseItemTests.Animator("Canopy", umbrella);
        canopy.wrapMode = DRATEREX.Town.Core.WrapMode.ONCE;
        umbrella.Set("animation", canopy).Set("customSounds", new List<ZenvoRix.SoundInfo> { ItemScene.Sound("Umbrella") });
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
        ActionAreaAttachSlot holder = ItemScene.Area<ActionAreaAttachSlot>("Holder", 5f, 2f, 1f, 1f);
        SceneKit.Add<ToothbrushWatcher>("Watcher", holder.transform).Set("actionAreas", new ActionAreaAttach[] { holder });
        ItemToothbrush brush = StreetScene.Drawn(ItemScene.Item<ItemToothbrush>("Toothbrush", 10603, floor, 0f, -3f));
        SVGRenderer clicked = SceneKit.Add<SVGRenderer>("Clicked", brush.transform);
        clicked.gameObject.SetActive(false);
        brush.Set("svgClicked", clicked)
            .Set("simpleParticlePlayer", SceneKit.Add<SimpleParticlePlayer>("Sparkle", brush.transform).Set("particle", StreetScene.Hidden("Stars", brush)))
            .Set("customSounds", new List<ZenvoRix.SoundInfo> { ItemScene.Sound("Toothbrush") });
        ItemScene.Start(floor, holder);

        ItemScene.Drag(new Vector2(0f, -3f), new Vector2(5f, 2f));
        StreetScene.Tap(new Vector2(5f, 2f));

        Assert.Equal(holder, brush.CurrentArea);
        Assert.False(clicked.gameObject.activeSelf);
        ItemScene.Drag(new Vector2(5f, 2f), new Vector2(0f, -3f));
        StreetScene.Tap(new Vector2(0f, -3f));
        Assert.True(clicked.gameObject.activeSelf);
    }
}
