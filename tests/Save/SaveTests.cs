/*
 * Checks that the town's save data carries the scene's state across scene switches, a restart, a
 * reset and a resume. Each test starts from a new SaveWorld, loads scenes by id and moves things
 * with ItemScene drags. Going to House and back to Street is the round trip that saves the street
 * and then restores it. Find only returns active objects, so an item from a scene that is not
 * loaded comes back null. That null is how the tests see that an item has left with its scene.
 */
using System.IO;
using System.Linq;
using DRATEREX.Base.GameSettings;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using UnityEngine;
using Xunit;
using ZenvoRix;

public class SaveTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every test. Without the
    /// restart flag it deletes the save data, so each test starts from the default data.
    /// </summary>
    public SaveTests() => SaveWorld.Reset();

    [Fact]
    public void FirstStartBuildsTheMainSceneFromTheDefaultData()
    {
        SaveWorld.Load(SaveWorld.Street);

        // Floor is the first saveable area's possessed list, in order. The cast assumes that every
        // object on it is an ItemDraggable.
        Assert.Equal(new[] { 10701, 10703, 1002 }, SaveWorld.Floor.Select(item => ((ItemDraggable)item).ItemId));
        ItemScene.AssertAt(new Vector2(-4f, -2f), SaveWorld.Find<ItemDraggable>(10701));
        ItemScene.AssertAt(new Vector2(0f, -2f), SaveWorld.Find<Animal>(1002));
        // Animal 1005 is not on the floor list above, because it starts parented to the animal
        // dock.
        Animal cat = SaveWorld.Find<Animal>(1005);
        Assert.IsType<AnimalDock>(cat.Parent);
        Assert.Equal(AnimalType.Cat, cat.AnimalVisual.GetAnimalType());
    }

    [Fact]
    public void MovedItemAndAnimalAreWhereTheyWereLeftOnReturn()
    {
        SaveWorld.Load(SaveWorld.Street);
        ItemScene.Drag(new Vector2(-4f, -2f), new Vector2(-7f, -2f));
        ItemScene.Drag(new Vector2(0f, -2f), new Vector2(7f, -2f));

        // Loading House takes the street's objects out of play, so the car can no longer be found
        // until the street is loaded again.
        SaveWorld.Load(SaveWorld.House);
        Assert.Null(SaveWorld.Find<ItemDraggable>(10701));
        SaveWorld.Load(SaveWorld.Street);

        ItemScene.AssertAt(new Vector2(-7f, -2f), SaveWorld.Find<ItemDraggable>(10701));
        ItemScene.AssertAt(new Vector2(7f, -2f), SaveWorld.Find<Animal>(1002));
    }

    [Fact]
    public void ItemDraggedOutOfAGeneratorIsSavedWhereItWasLeft()
    {
        // The car comes back from the orphan list: the save held in memory is ahead of the file.
        SaveWorld.Load(SaveWorld.Street);
        // ReturnItem on the car, followed by the House and Street round trip, restores the car
        // from the orphan list before the generator part of the test runs.
        OrphanTest orphanTest = SceneKit.Add<OrphanTest>("OrphanTest");
        orphanTest.item = SaveWorld.Find<ItemDraggable>(10701);
        orphanTest.ReturnItem();
        SaveWorld.Load(SaveWorld.House);
        SaveWorld.Load(SaveWorld.Street);
        // The box at (-6, 0) is an item generator for id 10703. Dragging from it makes a new 10703
        // item and drops it at (-8, -2).
        GameObject box = SceneKit.Child("BallBox", null, -6f, 0f);
        box.Box(1f, 1f);
        box.AddComponent<DPRaycastReceiver>();
        box.AddComponent<ItemGenerator>().Set("itemId", 10703);
        ItemScene.Drag(new Vector2(-6f, 0f), new Vector2(-8f, -2f));

        SaveWorld.Load(SaveWorld.House);
        Assert.Null(SaveWorld.Find<ItemDraggable>(10703));
        SaveWorld.Load(SaveWorld.Street);

        // Two 10703 items are on the floor now: the default one at (4, -2) and the generated one.
        // The condition x < 0 picks the generated one.
        ItemDraggable ball = SaveWorld.Floor.OfType<ItemDraggable>().Single(item => item.ItemId == 10703 && item.transform.position.x < 0f);
        ItemScene.AssertAt(new Vector2(-8f, -2f), ball);
        // The car that came back through the orphan list must not appear twice after the round
        // trip.
        Assert.Single(SaveWorld.Floor, item => ((ItemDraggable)item).ItemId == 10701);
    }

    [Fact]
    public void QuitAndRestartLoadsTheSaveFile()
    {
        SaveWorld.Load(SaveWorld.Street);
        ItemScene.Drag(new Vector2(-4f, -2f), new Vector2(-7f, -2f));

        // The restart keeps the same data path, and LoadData(true) reads it, so the only thing
        // that carries the moved car is the file on disk.
        Application.Quit();
        SaveWorld.Reset(restart: true);
        SaveWorld.Load(SaveWorld.Street);

        Assert.True(File.Exists(SaveWorld.SavePath));
        ItemScene.AssertAt(new Vector2(-7f, -2f), SaveWorld.Find<ItemDraggable>(10701));
    }

    [Fact]
    public void ItemCarriedThroughADoorArrivesInTheTargetScene()
    {
        SaveWorld.Load(SaveWorld.Street);
        Animal cow = SaveWorld.Find<Animal>(1002);
        // The ball starts at (4, -2). Dropping it at (1.5, 0) gives it to the cow, and the next
        // line checks that the ball's parent is the cow.
        ItemScene.Drag(new Vector2(4f, -2f), new Vector2(1.5f, 0f));
        Assert.Equal(cow, SaveWorld.Find<ItemDraggable>(10703).Parent);

        // What a scene door does with an animal put in front of it (ScenePortal.SwitchScene).
        LocalSceneManager.Instance.NotifyAnimalTriggeredPortal(new ActionAreaDoorPortal.PortalData { targetAnimal = cow, targetSceneId = SaveWorld.House, targetSceneAreaID = "static_HOUSE1DOOR" });
        // After the portal notification, the cow enters House at the door area with the ball still
        // parented to it.
        SaveWorld.Load(SaveWorld.House);

        cow = SaveWorld.Find<Animal>(1002);
        Assert.IsType<ActionAreaDoorPortal>(cow.CurrentArea);
        Assert.Equal(cow, SaveWorld.Find<ItemDraggable>(10703).Parent);
        SaveWorld.Load(SaveWorld.Street);
        // Only the car is left on the street floor, so both the cow and the ball left the street's
        // save with the portal.
        Assert.Equal(new[] { 10701 }, SaveWorld.Floor.Select(item => ((ItemDraggable)item).ItemId));
    }

    [Fact]
    public void OrphanItemIsKeptUntilItIsPlacedInItsScene()
    {
        SaveWorld.Load(SaveWorld.Street);
        // An orphan whose item the pool cannot make is passed over and kept.
        SaveDataManager.LoadData().AddOrphinData(new ItemSaveData { ItemId = 99999, UniqueId = "99999GONE00001", DefaultLocationId = SaveWorld.Street });
        // The car is dragged away from its default spot before it is sent to the orphan list.
        ItemScene.Drag(new Vector2(-4f, -2f), new Vector2(-7f, -2f));
        OrphanTest orphanTest = SceneKit.Add<OrphanTest>("OrphanTest");
        orphanTest.item = SaveWorld.Find<ItemDraggable>(10701);
        orphanTest.ReturnItem();

        SaveWorld.Load(SaveWorld.House);
        // While House is loaded, the car's orphan entry stays under the "Street" key.
        Assert.Contains("10000CAR00001", SaveDataManager.LoadData().OrphanItems["Street"].Keys);
        SaveWorld.Load(SaveWorld.Street);

        // The car is placed at its default spot (-4, -2) and not at (-7, -2). Its orphan entry is
        // gone, while the entry the pool cannot make stays.
        ItemScene.AssertAt(new Vector2(-4f, -2f), SaveWorld.Find<ItemDraggable>(10701));
        Assert.Equal(new[] { "99999GONE00001" }, SaveDataManager.LoadData().OrphanItems["Street"].Keys);
    }

    [Fact]
    public void DataOfAnUninstalledGameIsDroppedOnLoadAndThatOfAnInstalledOneKept()
    {
        SaveDatabase database = SaveDataManager.LoadData();
        database.SavedGames.AddRange(new[] { "Mall", "Holiday" });
        SaveDataManager.SaveData(database);
        // Only the "street:" and "mall:" schemes count as installed, so LoadData(true) drops
        // "Holiday".
        NativeAppLinker.InstalledApps.UnionWith(new[] { "street:", "mall:" });

        string[] games = SaveDataManager.LoadData(true).SavedGames.ToArray();
        // InstalledApps is static and is cleared before the assert. A failing assert therefore
        // cannot leave it set for later tests.
        NativeAppLinker.InstalledApps.Clear();

        // "Street" comes first because it was already in SavedGames before the two added names.
        Assert.Equal(new[] { "Street", "Mall" }, games);
    }

    [Fact]
    public void ResetGameDeletesTheSaveAndTheNextLoadUsesTheDefaults()
    {
        SaveWorld.Load(SaveWorld.Street);
        ItemScene.Drag(new Vector2(-4f, -2f), new Vector2(-7f, -2f));
        // Leaving the street for Start writes the save file, which the next line checks.
        SaveWorld.Load(SaveWorld.Start);
        Assert.True(File.Exists(SaveWorld.SavePath));

        // Setup has to run before ChangeModuleStatus. Turning RESETGAME on deletes the file, so
        // the next street load falls back to the car's default spot.
        TownGameSettings.Setup();
        GameSettingsController.ChangeModuleStatus(GameSettingsModuleType.RESETGAME, true);
        Assert.False(File.Exists(SaveWorld.SavePath));
        SaveWorld.Load(SaveWorld.Street);

        ItemScene.AssertAt(new Vector2(-4f, -2f), SaveWorld.Find<ItemDraggable>(10701));
    }

    [Fact]
    public void DataChangedByAnotherGameIsReloadedOnResume()
    {
        SaveWorld.Load(SaveWorld.Street);
        // Losing focus first means the file edits below happen while the game is away.
        EngineHost.Focus(false);

        // Another town game moves the car in the shared save file while this one is away.
        object loaded;
        DataStorage.LoadObjectFromFile(SaveWorld.SavePath, typeof(SaveDatabase), out loaded);
        SaveDatabase database = (SaveDatabase)loaded;
        ItemSaveData car = (ItemSaveData)database.ItemData[SaveWorld.Street]["10000CAR00001"];
        // Both stored positions of the car entry are set to (-6, -2).
        car.Position.position = car.LocalPosition.localPosition = new Vector3(-6f, -2f, 0f);
        DataStorage.StoreObjectToFile(database, SaveWorld.SavePath);
        // The modifier file goes next to the save file in the persistent data folder.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "savedatamodifier.json"), "Mall_End");

        // Focus plus 0.2 seconds lets the game read the changed file and start a reload, and
        // WhileLoading waits for that reload to finish.
        EngineHost.Focus(true);
        EngineHost.Advance(0.2f);
        SaveWorld.WhileLoading();

        ItemScene.AssertAt(new Vector2(-6f, -2f), SaveWorld.Find<ItemDraggable>(10701));
    }
}
