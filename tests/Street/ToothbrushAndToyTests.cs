/*
 * Tests two toothbrush kinds brushing an animal's mouth, and the toy ball's clicked picture. The
 * constructor resets the scene, lays a floor and puts a mouth area at (4, 1) whose brush effect
 * shows a hidden foam object. Each brush test drags its brush to the mouth and checks foam,
 * rotation, frame and sound.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using Xunit;

// Toothbrushes brushing an animal's mouth, and the toy ball.
public class ToothbrushAndToyTests
{
    readonly ActionAreaAttach floor;
    readonly GameObject foam;

    public ToothbrushAndToyTests()
    {
        ItemScene.Reset();
        floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        ActionAreaAnimalMouth mouth = Scenes.Area<ActionAreaAnimalMouth>("Mouth", 4f, 1f, 2f, 2f);
        foam = SceneKit.Child("Foam", mouth.transform);
        foam.SetActive(false);
        mouth.Set("toothBrushEffect", SceneKit.Add<EffectController>("Effect", mouth.transform).Set("effects", new[] { foam }));
    }

    static bool Playing(string sound) => ItemSoundManager.Instance.IsSoundPlaying(sound);

    [Fact]
    public void TappedToothbrushLooksClickedAndBrushesTheMouth()
    {
        var brush = Scenes.Item<ItemToothbrush>("Toothbrush", 10161, floor, 0f, -3f);
        SVGRenderer body = SceneKit.Add<SVGRenderer>("Body", brush.transform);
        SVGRenderer clicked = SceneKit.Add<SVGRenderer>("Clicked", brush.transform);
        clicked.gameObject.SetActive(false);
        GameObject sparkle = SceneKit.Child("Sparkle", brush.transform);
        sparkle.SetActive(false);
        brush.Set("svgClicked", clicked)
            .Set("simpleParticlePlayer", SceneKit.Add<SimpleParticlePlayer>("Particles", brush.transform).Set("particle", sparkle))
            .Set("frame", SceneKit.Add<SVGFrameAnimator>("Frame", brush.transform))
            .Set("sortedRendererController", SceneKit.Add<SortedRendererController>("Renderers", brush.transform).Set("renderers", new List<SVGRenderer> { body }))
            .Set("raycastTransforms", new List<Transform> { SceneKit.Child("Bristles", brush.transform, 0.3f).transform })
            .Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("ToothbrushClick"), Scenes.Sound("ToothbrushBrush") });
        ItemScene.Start(floor);

        ItemScene.Press(new Vector2(0f, -3f));
        // Before the brush has been clicked, moving it onto the mouth does not start the foam.
        ItemScene.MoveTo(new Vector2(0f, -3f), new Vector2(4f, 1f));
        Assert.False(foam.activeSelf);
        ItemScene.Release(new Vector2(4f, 1f));
        // The brush is released at the mouth, and after 0.5 seconds it is clicked where it lies.
        EngineHost.Advance(0.5f);
        ItemScene.Press(brush.transform.position);
        ItemScene.Release(brush.transform.position);

        Assert.True(clicked.gameObject.activeSelf);
        Assert.False(body.gameObject.activeSelf);
        Assert.True(sparkle.activeSelf);
        Assert.True(Playing("ToothbrushClick"));
        // The clicked state is expected to be carried in the brush's save data.
        Assert.True(((ToothbrushSaveData)brush.GetSaveData()).isClicked);

        ItemScene.Press(brush.transform.position);
        // Once clicked, dragging the brush onto the mouth is expected to turn it to 90 degrees,
        // move the frame animator to frame 1, show the foam and play the brushing sound.
        ItemScene.MoveTo(brush.transform.position, new Vector2(4f, 1f));
        Assert.Equal(90f, brush.transform.localEulerAngles.z, 1);
        Assert.Equal(1, brush.GetComponentInChildren<SVGFrameAnimator>().frameIndex);
        Assert.True(foam.activeSelf);
        Assert.True(Playing("ToothbrushBrush"));
    }

    [Fact]
    public void House1ToothbrushBrushesUntilLetGo()
    {
        var brush = Scenes.Item<StreetHouse1ToothBursh>("Toothbrush", 10156, floor, 0f, -3f);
        SVGFrameAnimator frame = SceneKit.Add<SVGFrameAnimator>("Frame", brush.transform);
        brush.Set("frame", frame).Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("ToothbrushBrush") });
        ItemScene.Start(floor);

        ItemScene.Press(new Vector2(0f, -3f));
        ItemScene.MoveTo(new Vector2(0f, -3f), new Vector2(4f, 1f));

        Assert.Equal(90f, brush.transform.localEulerAngles.z, 1);
        Assert.Equal(1, frame.frameIndex);
        Assert.True(foam.activeSelf);
        Assert.True(Playing("ToothbrushBrush"));
        // Letting go returns the frame to 0 and stops the brushing sound. This brush needs no
        // click before it brushes.
        ItemScene.Release(new Vector2(4f, 1f));
        Assert.Equal(0, frame.frameIndex);
        Assert.False(Playing("ToothbrushBrush"));
    }

    [Fact]
    public void TappedToyBallShowsItsClickedPictureAndKeepsIt()
    {
        var ball = Scenes.Item<ItemToyBall>("ToyBall", 10140, floor, 0f, -3f);
        SVGRenderer visual = SceneKit.Add<SVGRenderer>("Visual", ball.transform);
        ball.Set("visual", visual).Set("toyBallType", ToyBallType.cat);
        ItemScene.Start(floor);
        // OnValidate is called directly after Start so the visual shows the picture for the cat
        // type.
        ball.OnValidate();
        Assert.Equal("ToyBallCat", visual.vectorGraphics.name);

        ItemScene.Press(new Vector2(0f, -3f));
        ItemScene.Release(new Vector2(0f, -3f));

        Assert.Equal("ToyBallCatClicked", visual.vectorGraphics.name);
        var saved = (ToyBallSaveData)ball.GetSaveData();
        // Clearing the click and then applying the saved data shows that the clicked picture comes
        // back from the save data.
        ball.SetToUnClicked();
        ball.ApplySaveData(saved);
        Assert.Equal("ToyBallCatClicked", visual.vectorGraphics.name);
    }
}
