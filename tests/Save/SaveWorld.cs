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

        Scenes.ItemPool().Initialize();
    }

    public static void Build(bool house)
    {
        Scenes.GameScene(house);
        ItemScene.Camera = Camera.main;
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
