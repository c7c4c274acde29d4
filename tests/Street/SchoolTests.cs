/*
 * Covers the school's blackboard tools, the exam paper with its pen, and the globe. Each test
 * builds its objects with their parts on a floor area that is reset for every test, then presses,
 * drags and steps time before checking positions, pictures, save data and sounds.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using Xunit;

// The school room: blackboard tools, the exam paper and its pen, the globe.
public class SchoolTests
{
    readonly ActionAreaAttach floor;

    public SchoolTests()
    {
        ItemScene.Reset();
        floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
    }

    /// <summary>
    /// Creates a blackboard tool at (x, 0) with a 1 by 1 box so presses can hit it. The type passed
    /// in sets which tool it is.
    /// </summary>
    static PainterItem Painter(string name, BlackboardItemTypeEnum type, float x)
    {
        GameObject go = SceneKit.Child(name, null, x, 0f);
        go.Box(1f, 1f);
        return go.AddComponent<PainterItem>().Set("blackboardItemType", type);
    }

    /// <summary>
    /// Presses and releases at the item's own position, then advances 0.1 seconds so the slide has
    /// moved before the next check.
    /// </summary>
    static void Tap(Component item)
    {
        ItemScene.Press(item.transform.position);
        ItemScene.Release(item.transform.position);
        EngineHost.Advance(0.1f);
    }

    [Fact]
    public void PickedBlackboardToolSlidesUpAndPutsTheOtherDown()
    {
        PainterItem red = Painter("CrayonRed", BlackboardItemTypeEnum.CrayonRed, -2f);
        PainterItem eraser = Painter("Eraser", BlackboardItemTypeEnum.Eraser, 2f);
        EngineHost.Step();

        // Picking a tool raises it to local y = 0.5. Picking another lowers the first back to 0,
        // and tapping the raised tool again lowers it.
        Tap(red);
        Assert.Equal(0.5f, red.transform.localPosition.y, 3);

        Tap(eraser);
        Assert.Equal(0f, red.transform.localPosition.y, 3);
        Assert.Equal(0.5f, eraser.transform.localPosition.y, 3);

        Tap(eraser);
        Assert.Equal(0f, eraser.transform.localPosition.y, 3);
    }

    [Fact]
    public void PenWritesTheExamPaperOnceAndThePaperIsSaved()
    {
        var paper = Scenes.Item<SchoolExamPaper>("ExamPaper", 10401, floor, -3f, -3f);
        SchoolExamPaperArea writeArea = Scenes.Area<SchoolExamPaperArea>("WriteArea", 0f, 0f, 2f, 1f, paper.transform);
        // The write area is a child of the paper and points back at it through mSchoolExamPaper.
        writeArea.mSchoolExamPaper = paper;
        SVGRenderer sheet = SceneKit.Add<SVGRenderer>("Sheet", paper.transform);
        SVGAsset blank = ScriptableObject.CreateInstance<SVGAsset>();
        // The test only requires the picture shown after writing to be one of these two.
        SVGAsset[] written = { ScriptableObject.CreateInstance<SVGAsset>(), ScriptableObject.CreateInstance<SVGAsset>() };
        paper.Set("currentSVGRender", sheet).Set("originalPapersSVG", blank).Set("papersSVG", written)
            .Set("ownedAreas", new List<ActionArea> { writeArea });
        var pen = Scenes.Item<SchoolPenItem>("Pen", 10402, floor, 3f, -3f);
        ItemScene.Start(floor);
        Assert.Same(blank, sheet.vectorGraphics);

        // Dragging the pen from (3, -3) onto the paper at (-3, -3) writes on it.
        ItemScene.Drag(new Vector2(3f, -3f), new Vector2(-3f, -3f));

        SVGAsset first = sheet.vectorGraphics;
        Assert.Contains(first, written);
        // A second drag leaves the same picture, so the paper is written only once.
        ItemScene.Drag(pen.transform.position, new Vector2(-3f, -3f));
        Assert.Same(first, sheet.vectorGraphics);
        // Reset brings back the blank sheet, and applying the saved data restores the written
        // picture.
        SaveData saved = paper.GetSaveData();
        paper.Reset();
        Assert.Same(blank, sheet.vectorGraphics);
        paper.ApplySaveData(saved);
        Assert.Same(first, sheet.vectorGraphics);
    }

    [Fact]
    public void TouchedGlobeTurnsWithItsSound()
    {
        var globe = Scenes.Item<SchoolWorldGlobe>("Globe", 10403, floor, 0f, -3f);
        StreetSVGAnimator turning = HouseItemTests.Animator("Earth", globe);
        globe.Set("mAnimator", turning).Set("mReceiver", globe.GetComponent<ZenvoRix.DPRaycastReceiver>()).Set("tapSound", "Globe")
            .Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Globe") });
        ItemScene.Start(floor);

        // A press and one engine step are enough to start the turning animator and the sound named
        // by tapSound.
        ItemScene.Press(new Vector2(0f, -3f));
        EngineHost.Step();

        Assert.True(turning.isPlaying);
        Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Globe"));
    }
}
