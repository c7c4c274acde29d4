using System.Collections.Generic;
using System.Linq;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using ZenvoRix;

// Parts of the street scenes as the scene holds them: hidden looks, effects, drawn items and
// touch receivers wired to the handlers the scene names.
static class StreetScene
{
    public static GameObject Hidden(string name, Component parent)
    {
        GameObject go = SceneKit.Child(name, parent.transform);
        go.SetActive(false);
        return go;
    }

    public static EffectController Effect(Component parent, out GameObject shown)
    {
        shown = Hidden("Particles", parent);
        return SceneKit.Add<EffectController>("Effect", parent.transform).Set("effects", new[] { shown });
    }

    // An item drawn by one renderer at an order, so that what lies in its areas sorts in front.
    public static T Drawn<T>(T item, int order = 0) where T : ItemBase
    {
        SVGRenderer body = SceneKit.Add<SVGRenderer>("Body", item.transform);
        body.sortingOrder = order;
        return item.Set("sortedRendererController", SceneKit.Add<SortedRendererController>("Renderers", item.transform).Set("renderers", new List<SVGRenderer> { body }));
    }

    // A collider that takes taps, handed to a handler as the scene's receiver event does.
    public static GameObject Tappable(Component owner, float width, float height, DPRaycastReceiver.TouchHandler onTap)
    {
        GameObject go = owner.gameObject;
        if (go.GetComponent<Collider2D>() == null)
            go.Box(width, height);
        DPRaycastReceiver receiver = go.GetComponent<DPRaycastReceiver>() ?? go.AddComponent<DPRaycastReceiver>();
        receiver.OnTouchAndRelease += onTap;
        return go;
    }

    // The scene manager with the scene's sound player, which holds the named (looping) sounds.
    public static SoundPlayer SceneSounds(params string[] names)
    {
        SoundPlayer player = SceneKit.Add<SoundPlayer>("SoundPlayer");
        SoundList list = SceneKit.Add<SoundList>("Sounds", player.transform);
        list.sounds = names.Select(n => { SoundInfo sound = Scenes.Sound(n); sound.loop = true; return sound; }).ToArray();
        list.poolSize = 8;
        player.Initialize();
        GardenTests.SceneManager(player);
        return player;
    }

    // A frame animation of two blank frames that plays once.
    public static StreetSVGAnimator Animator(string name, Component parent)
    {
        StreetSVGAnimator animator = HouseItemTests.Animator(name, parent);
        animator.wrapMode = DRATEREX.Town.Core.WrapMode.ONCE;
        return animator;
    }

    public static void Tap(Vector2 world)
    {
        ItemScene.Press(world);
        ItemScene.Release(world);
    }
}
