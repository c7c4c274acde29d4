/*
 * Exercises the shared item framework: tapping items, dragging them over or into areas, falling
 * back when no area takes a drop, wrapping, pooling and camera panning. Most tests build a floor
 * and items with Scenes and SceneKit, start ItemScene, drive presses, moves and releases, and then
 * assert on area ownership, positions, effects and sounds. The pool and camera tests work on their
 * components directly, and the camera test steps EngineHost frames itself.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using Xunit;

public class ItemFrameworkTests
{
    public ItemFrameworkTests() => ItemScene.Reset();

    [Fact]
    public void TappingThePhoneMakesItRing()
    {
        ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        StreetHouse1Phone phone = Scenes.Item<StreetHouse1Phone>("Phone", 10118, floor, 2f, -3f);
        GameObject screen = SceneKit.Child("Screen", phone.transform);
        // The screen starts hidden, so the assertion below shows that the tap switched it on.
        screen.SetActive(false);
        phone.Set("onScreenEffect", screen)
            .Set("particleEffect", SceneKit.Add<EffectController>("Particles", phone.transform))
            .Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Phone") });
        ItemScene.Start(floor);

        // Press and release at the same point with no move between them count as a tap, so the
        // phone must stay on the floor.
        ItemScene.Press(phone.transform.position);
        ItemScene.Release(phone.transform.position);

        Assert.True(screen.activeSelf);
        Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Phone"));
        Assert.Equal(floor, phone.CurrentArea);
    }

    [Fact]
    public void DraggedItemIsLiftedFollowsAndHoversTheMouth()
    {
        ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        ActionAreaAnimalMouth mouth = Scenes.Area<ActionAreaAnimalMouth>("Mouth", 4f, 1f, 1f, 1f);
        GameObject foam = SceneKit.Child("Foam", mouth.transform);
        foam.SetActive(false);
        mouth.Set("toothBrushEffect", SceneKit.Add<EffectController>("Effect", mouth.transform).Set("effects", new[] { foam }));
        StreetHouse1ToothPaste paste = Scenes.Item<StreetHouse1ToothPaste>("ToothPaste", 10155, floor, -2f, -3f);
        paste.Set("model", SceneKit.Child("Model", paste.transform).transform);
        ItemScene.Start(floor, mouth);

        ItemScene.Press(new Vector2(-2f, -3f));
        // Because the paste is moved but not released, it stays held: scaled above 1.05, at the
        // mouth, in no area. The hover alone switches on the mouth's foam.
        ItemScene.MoveTo(new Vector2(-2f, -3f), new Vector2(4f, 1f));

        Assert.True(paste.transform.localScale.x > 1.05f);
        ItemScene.AssertAt(new Vector2(4f, 1f), paste);
        Assert.Null(paste.CurrentArea);
        Assert.True(ItemSoundManager.Instance.IsSoundPlaying("PickUpItem"));
        Assert.True(foam.activeSelf);
    }

    [Fact]
    public void ItemDroppedOnAFreeSlotIsTweenedIntoIt()
    {
        ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        ActionAreaAttachSlot slot = Scenes.Area<ActionAreaAttachSlot>("Shelf", 5f, 2f, 2f, 1f);
        ItemDraggable cup = Scenes.Item<ItemDraggable>("Cup", 10106, floor, 0f, -3f);
        ItemScene.Start(floor, slot);
        var events = new List<string>();
        slot.OnItemAttached += (area, item) => events.Add("attached " + item.name);
        slot.OnItemInPosition += (area, item) => events.Add("in position " + item.name);

        ItemScene.Press(new Vector2(0f, -3f));
        ItemScene.MoveTo(new Vector2(0f, -3f), new Vector2(5.4f, 2.3f));
        ItemScene.Release(new Vector2(5.4f, 2.3f));

        // Right after release only the attach event has fired, and the cup is still more than 0.01
        // from the slot centre because it moves there over time.
        Assert.Equal(new[] { "attached Cup" }, events);
        Assert.True(Vector2.Distance(new Vector2(5f, 2f), cup.transform.position) > 0.01f);
        // Half a second completes the move and raises the in-position event.
        EngineHost.Advance(0.5f);
        Assert.Equal(new[] { "attached Cup", "in position Cup" }, events);
        ItemScene.AssertAt(new Vector2(5f, 2f), cup);
        Assert.Equal(slot, cup.CurrentArea);
        Assert.Equal(new SaveableObject[] { cup }, slot.PossessedObjects);
        Assert.Empty(floor.PossessedObjects);
    }

    [Fact]
    public void ItemDroppedWhereNothingTakesItFallsToTheFloorOrGoesBack()
    {
        ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 10f, 2f);
        ItemDraggable ball = Scenes.Item<ItemDraggable>("Ball", 10140, floor, 0f, -3f);
        ItemScene.Start(floor);

        // Dropped at (2,3) with nothing to take it, the ball falls and lands on the floor at
        // (2,-2).
        ItemScene.Drag(new Vector2(0f, -3f), new Vector2(2f, 3f));

        Assert.Equal(floor, ball.CurrentArea);
        ItemScene.AssertAt(new Vector2(2f, -2f), ball);

        // The drop at x 7 must find no taker on this floor, so the ball returns to (2,-2) and its
        // lifted scale is reset to one.
        ItemScene.Drag(new Vector2(2f, -2f), new Vector2(7f, 3f));

        Assert.Equal(floor, ball.CurrentArea);
        ItemScene.AssertAt(new Vector2(2f, -2f), ball);
        Assert.Equal(Vector3.one, ball.transform.localScale);
    }

    [Fact]
    public void DraggingAnItemOutOfItsSlotDetachesIt()
    {
        ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        ActionAreaAttachSlot slot = Scenes.Area<ActionAreaAttachSlot>("Shelf", 5f, 2f, 2f, 1f);
        ItemDraggable cup = Scenes.Item<ItemDraggable>("Cup", 10106, slot, 5f, 2f);
        ItemScene.Start(floor, slot);
        var detached = new List<ItemDraggable>();
        slot.OnItemDetached += (area, item) => detached.Add(item);

        // Dragging the cup out must fire OnItemDetached exactly once, leave the slot free and put
        // the cup on the floor.
        ItemScene.Drag(new Vector2(5f, 2f), new Vector2(-1f, -3f));

        Assert.Equal(new[] { cup }, detached);
        Assert.False(slot.IsSlotTaken());
        Assert.Equal(floor, cup.CurrentArea);
    }

    [Fact]
    public void WrappingTheLightResetsItAndHidesIt()
    {
        ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        StreetHouse1LightingItem lamp = Scenes.Item<StreetHouse1LightingItem>("Lamp", 10110, floor, 0f, -3f);
        GameObject glow = SceneKit.Child("Glow", lamp.transform);
        glow.SetActive(false);
        GameObject box = SceneKit.Child("WrapBox", lamp.transform);
        SVGRenderer body = SceneKit.Add<SVGRenderer>("Body", lamp.transform);
        lamp.Set("toggleActiveHelper", SceneKit.Add<ToggleActiveHelper>("Switch", lamp.transform).Set("targets", new[] { glow }))
            .Set("sortedRendererController", SceneKit.Add<SortedRendererController>("Renderers", lamp.transform).Set("renderers", new List<SVGRenderer> { body }));
        lamp.EffectManager.Set("wrapVisual", box);
        ItemScene.Start(floor);
        // OnAreaTap is called directly instead of simulating a press, and the first tap turns the
        // glow on.
        lamp.OnAreaTap();
        Assert.True(glow.activeSelf);
        Assert.False(box.activeSelf);

        // Wrapping resets the lamp: the glow goes off, the wrap box appears and the body renderer
        // is hidden.
        lamp.EffectManager.ToggleWrap(true);

        Assert.True(lamp.IsWrapped());
        Assert.False(glow.activeSelf);
        Assert.True(box.activeSelf);
        Assert.False(body.gameObject.activeSelf);
        // While the lamp is wrapped, a tap must not turn the glow back on.
        lamp.OnAreaTap();
        Assert.False(glow.activeSelf);
    }

    [Fact]
    public void PoolHandsOutItemsByIdAndTakesThemBack()
    {
        // The prefab has no area and is deactivated, so only the copies the pool hands out are
        // active.
        ItemDraggable prefab = Scenes.Item<ItemDraggable>("Apple", 10301, null, 0f, 0f);
        prefab.gameObject.SetActive(false);
        ItemDraggablePoolManager pool = SceneKit.Add<ItemDraggablePoolManager>("Pool").Set("itemPrefabs", new List<ItemDraggable> { prefab });

        // The first request for an id returns a new active instance, not the prefab, and an id
        // with no prefab gives null.
        ItemDraggable apple = pool.GetItem(10301);

        Assert.NotSame(prefab, apple);
        Assert.Equal(10301, apple.ItemId);
        Assert.True(apple.gameObject.activeInHierarchy);
        Assert.Null(pool.GetItem(99999));

        // A returned item is deactivated, and the next request for its id hands back that same
        // object.
        pool.ReturnItem(apple);

        Assert.False(apple.gameObject.activeSelf);
        Assert.Same(apple, pool.GetItem(10301));
    }

    [Fact]
    public void DraggingTheBackgroundPansTheCameraInsideItsBounds()
    {
        CameraController cameraController = SceneKit.Add<CameraController>("CameraController")
            .Set("mainCamera", ItemScene.Camera)
            .Set("bounds", new Rect(-20f, -5f, 40f, 10f));
        cameraController.Initialize();
        // One frame runs after Initialize, before any drag is made.
        EngineHost.Step();

        // A 1000-pixel leftward screen drag followed by 12 frames must move the camera by 1000 *
        // 10 / 1080 ≈ 9.259 world units to the right.
        EngineHost.Drag(new Vector2(1500f, 500f), new Vector2(500f, 500f));
        EngineHost.Step(12);

        Assert.Equal(1000f * 10f / 1080f, ItemScene.Camera.transform.position.x, 3);
        Assert.Equal(0f, ItemScene.Camera.transform.position.y);

        EngineHost.Drag(new Vector2(1500f, 500f), new Vector2(500f, 500f));
        EngineHost.Step(12);

        // A second drag would reach about 18.5, but the camera is clamped. The bounds end at x 20
        // and the half-width is 5 * 1920 / 1080 ≈ 8.889, so x stops at 11.111 and the pan percent
        // is 1.
        Assert.Equal(20f - 5f * 1920f / 1080f, ItemScene.Camera.transform.position.x, 3);
        Assert.Equal(1f, cameraController.GetCameraCurrentPercent());
    }
}
