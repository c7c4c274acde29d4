using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRATEREX.Town.Core;
using UnityEngine;

// The street game's scenes for the save tests, held as the engine's scenes would hold them: the
// main street (Street1) and House1 with its door, each with its scene manager, floor, animal dock,
// scene builder, front plan, camera and drag plane; the item pool kept across scenes holds the
// items and animals the default save data names. Scenes are loaded through TownLoader.
static class SaveWorld
{
    public const int Street = 10700, House = 10100, Start = 10000;

    public static string SavePath => Path.Combine(Application.persistentDataPath, "savedata.json");

    // A new world; with a new save folder unless the app only restarts on the same device.
    public static void Reset(bool restart = false)
    {
        string dataPath = EngineHost.DataPath;
        ItemScene.Reset();
        if (restart)
        {
            EngineHost.DataPath = dataPath;
            SaveDataManager.LoadData(true);
        }
        else
        {
            SaveDataManager.DeleteSaveData();
        }

        EngineHost.RegisterScene("start", () => { });
        EngineHost.RegisterScene("Street1", () => Build(false));
        EngineHost.RegisterScene("House1", () => Build(true));

        ItemDraggablePoolManager pool = SceneKit.Add<ItemDraggablePoolManager>("ItemDraggablePoolManager");
        var prefabs = new List<ItemDraggable>
        {
            ItemScene.Item<ItemDraggable>("Car", 10701, null, 0f, 0f),
            ItemScene.Item<ItemDraggable>("Ball", 10703, null, 0f, 0f),
            AnimalTests.Make("Cow", AnimalType.Cow, null, 0f, 0f),
            AnimalTests.Make("Cat", AnimalType.Cat, null, 0f, 0f)
        };
        foreach (ItemDraggable prefab in prefabs)
        {
            prefab.transform.SetParent(pool.transform, false);
            prefab.gameObject.SetActive(false);
        }
        pool.Set("itemPrefabs", prefabs).Initialize();
    }

    public static void Build(bool house)
    {
        Camera camera = SceneKit.Add<Camera>("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        ItemScene.Camera = camera;

        LocalSceneManager manager = SceneKit.Add<LocalSceneManager>("SceneManager");
        ActionAreaAttach floor = ItemScene.Area<ActionAreaAttach>("Floor", 0f, -2f, 30f, 2f, manager.transform);
        if (house)
        {
            SaveableObjectStatic door = SceneKit.Add<SaveableObjectStatic>("Door", floor.transform, 6f, 0f).Set("uniqueDataID", "static_HOUSE1DOOR");
            ActionAreaDoorPortal doorArea = ItemScene.Area<ActionAreaDoorPortal>("DoorArea", 6f, -2f, 2f, 2f, door.transform);
            door.Set("ownedAreas", new List<ActionArea> { doorArea });
            floor.PossessedObjects.Add(door);
        }

        AnimalDock dock = SceneKit.Add<AnimalDock>("AnimalDock").Set("uniqueDataID", "static_ANIMALDOCK")
            .Set("categoryButton", SceneKit.Add<AnimalCategoryButton>("CategoryButton").Set("visuals", new CategoryButtonVisual[0]));
        dock.Set("ownedAreas", new List<ActionArea> { ItemScene.Area<ActionAreaAttach>("DockArea", -6f, 4f, 8f, 2f, dock.transform) });

        manager.Set("ownedAreas", new List<ActionArea> { floor })
            .Set("animalDock", dock)
            .Set("sceneBuilder", SceneKit.Add<SceneBuilder>("SceneBuilder").Set("animalDock", dock))
            .Set("frontPlan", SceneKit.Add<ItemDraggableFrontPlan>("FrontPlan"))
            .Set("cameraController", SceneKit.Add<CameraController>("CameraController").Set("mainCamera", camera))
            .Set("dragPlane", SceneKit.Add<DPPlane>("DragPlane"));
    }

    public static void Load(int sceneId)
    {
        TownLoader.LoadSceneWithId(sceneId);
        WhileLoading();
    }

    public static void WhileLoading()
    {
        for (int i = 0; i < 300 && (i < 2 || TownLoader.IsLoading()); i++)
            EngineHost.Step();
    }

    public static List<SaveableObject> Floor => Object.FindObjectOfType<LocalSceneManager>().GetSaveableAreas()[0].PossessedObjects;

    public static T Find<T>(int itemId) where T : ItemDraggable =>
        Object.FindObjectsOfType<T>().FirstOrDefault(item => item.ItemId == itemId && item.gameObject.activeInHierarchy);
}
