using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DRATEREX.Town.Core;
using UnityEngine;
using ZenvoRix;

// A scene for the item framework tests, held as the engine's scene would hold it: a main camera,
// a scene root owning its areas, and items with a collider (their touch receiver, drag and
// effect manager come with them). Touches go in through the engine host at the screen points
// of world positions.
static class ItemScene
{
    public static Camera Camera;

    public static void Reset()
    {
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "town-items-" + Guid.NewGuid().ToString("N"));
        EngineHost.Reset();
        // DPInput keeps its own static instance; the reset world destroyed its object.
        typeof(DPInput).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Camera = Scenes.MainCamera();
    }

    // The scene root initializes its hierarchy and the item sounds, as the scene manager does.
    public static SaveableObjectStatic Start(params ActionArea[] areas)
    {
        SaveableObjectStatic root = SceneKit.Add<SaveableObjectStatic>("Scene").Set("ownedAreas", new List<ActionArea>(areas));
        foreach (ActionArea area in areas)
            area.transform.SetParent(root.transform, true);
        root.Initialize();
        ItemDraggablePoolManager.Instance.RefreshItemSoundList();
        EngineHost.Step();
        return root;
    }

    public static void AssertAt(Vector2 expected, Component item)
    {
        Xunit.Assert.True(Vector2.Distance(expected, item.transform.position) < 0.001f, item.name + " is at " + item.transform.position);
    }

    public static Vector2 ScreenPoint(Vector2 world) => Camera.WorldToScreenPoint(world);

    public static void Press(Vector2 world) => EngineHost.Touch(0, TouchPhase.Began, ScreenPoint(world));

    // Moves the held finger to a point in a few frames and runs them.
    public static void MoveTo(Vector2 from, Vector2 to)
    {
        for (int i = 1; i <= 5; i++)
            EngineHost.Touch(0, TouchPhase.Moved, ScreenPoint(Vector2.Lerp(from, to, i / 5f)));
        EngineHost.Step(6);
    }

    public static void Release(Vector2 world)
    {
        EngineHost.Touch(0, TouchPhase.Ended, ScreenPoint(world));
        EngineHost.Step(2);
    }

    public static void Drag(Vector2 from, Vector2 to)
    {
        Press(from);
        MoveTo(from, to);
        Release(to);
        EngineHost.Advance(0.5f);
    }
}
