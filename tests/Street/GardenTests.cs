/*
 * Drives the garden logic of House 1 through the plant slot built in the constructor, through tool
 * drags, save data and the plant light. The Load helper writes a chosen seed, plant and state into
 * the first slot's save entry and applies it, so a test can start at any growth stage. The tests
 * then water, light or drag, and advance engine time. The asserts read the slot's state, the save
 * data the garden returns, the objects under the plant and seed spots, and which garden sounds are
 * playing.
 */
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using Xunit;
using ZenvoRix;

// House 1's garden as the scene holds it: the garden manager with its item pools, plant and seed
// prefabs and one plant slot (dug spot with its dirt area, undug spot with its dig area, flower
// and vegetable generators), the shovel and a flower seed bag, and the scene manager's sounds.
public class GardenTests
{
    /// <summary>
    /// The ids the slot's flower and vegetable generators make.
    /// </summary>
    const int FlowerId = 10131, VeggieId = 10132;
    readonly SoundPlayer sounds;
    readonly PlantGrowManage garden;
    readonly PlantSlot slot;
    readonly GameObject dug, undug, veggies;
    readonly Transform plantSpot, seedSpot;

    public GardenTests()
    {
        ItemScene.Reset();
        sounds = SceneKit.Add<SoundPlayer>("Sounds");
        SceneKit.Add<SoundList>("GardenSounds", sounds.transform).sounds = new[] { "Dig", "Seeds", "Seed_Grow", "ChristmasStar" }.Select(Scenes.Sound).ToArray();
        // The sound player is initialized before the scene manager is given it.
        sounds.Initialize();
        SceneManager(sounds);
        // A wide floor area at y = -4 that the watering can is placed on.
        Scenes.Area<ActionAreaAttach>("Floor", 0f, -4f, 30f, 2f);

        garden = SceneKit.Add<PlantGrowManage>("Garden").Set("uniqueDataID", "static_GARDEN");
        foreach (string pool in new[] { "FlowerItemPool", "VeggieItemPool" })
        {
            Transform items = SceneKit.Child(pool, garden.transform).transform;
            // Each item pool gets three empty child slots.
            for (int i = 0; i < 3; i++)
                SceneKit.Child("Item" + i, items);
        }
        var plants = new List<PlantGrowLogic>();
        // One PlantGrowLogic is made for each seed type and plant type, flowers first. Each is
        // named by joining the two enum names, for example "FlowerSeedPlant01".
        foreach (PlantSeedTypeEnum seedType in new[] { PlantSeedTypeEnum.FlowerSeed, PlantSeedTypeEnum.VeggieSeed })
            for (PlantTypeEnum type = PlantTypeEnum.Plant01; type < PlantTypeEnum.Max; type++)
            {
                PlantGrowLogic plant = SceneKit.Add<PlantGrowLogic>(seedType + "" + type, garden.transform);
                plant.Set("plantSVG", plant.gameObject.AddComponent<SVGRenderer>()).Set("plantKinds", Assets(5))
                    .Set("plantSeedType", seedType).Set("seedType", type).Set("growEffect", plant.gameObject.AddComponent<EffectController>());
                plants.Add(plant);
            }
        PlantSeed seed = SceneKit.Add<PlantSeed>("Seed", garden.transform);
        seed.Set("currentSVGRender", seed.gameObject.AddComponent<SVGRenderer>()).Set("seedSVGAsset", Assets(2));

        slot = SceneKit.Add<PlantSlot>("Slot0", garden.transform);
        dug = SceneKit.Child("HaveSpot", slot.transform);
        dug.SetActive(false);
        undug = SceneKit.Child("HaveNotSpot", slot.transform);
        Scenes.Area<ActionArea>("PlantDirtHoverArea", 0f, 0f, 2f, 1f, dug.transform);
        Scenes.Area<ActionArea>("DigArea", 0f, 0f, 2f, 1f, undug.transform);
        plantSpot = SceneKit.Child("PlantSpot", slot.transform).transform;
        // The seed spot sits 0.2 below the slot, apart from the plant spot.
        seedSpot = SceneKit.Child("SeedSpot", slot.transform, 0f, -0.2f).transform;
        // The vegetable generator is kept in a field so the tests can check that it is shown, and
        // can drag from it.
        veggies = Generator("VeggieGenerator", VeggieId);
        slot.Set("plantManage", garden).Set("plantAttchTrans", plantSpot).Set("seedAttchTrans", seedSpot)
            .Set("SortedRenderer", slot.gameObject.AddComponent<SortedRendererController>())
            .Set("flowerItemGenerator", Generator("FlowerGenerator", FlowerId).GetComponent<ItemGenerator>())
            .Set("veggieItemGenerator", veggies.GetComponent<ItemGenerator>())
            .Set("haveSpotTrans", dug.transform).Set("haveNotSpotTrans", undug.transform)
            .Set("fullPlantEffect", slot.gameObject.AddComponent<EffectController>());
        garden.Set("plantPrefabArray", plants.ToArray()).Set("plantSlotArray", new[] { slot }).Set("plantSeed", seed)
            .Set("plantSeedParentTrans", SceneKit.Child("Seeds", garden.transform).transform)
            .Set("poolTrans", SceneKit.Child("Plants", garden.transform).transform);
    }

    // The scene's manager as the scene holds it, with its item lists still empty.
    internal static LocalSceneManager SceneManager(SoundPlayer sounds = null)
    {
        return SceneKit.Add<LocalSceneManager>("SceneManager")
            .Set("activeItems", new List<ItemBase>()).Set("orphanItems", new List<ItemDraggable>())
            .Set("frontPlan", SceneKit.Add<ItemDraggableFrontPlan>("FrontPlan"))
            .Set("cameraController", SceneKit.Add<CameraController>("CameraController").Set("mainCamera", ItemScene.Camera))
            .Set("dragPlane", SceneKit.Add<DPPlane>("DragPlane"))
            .Set("soundPlayer", sounds);
    }

    static SVGAsset[] Assets(int count) => Enumerable.Range(0, count).Select(i => ScriptableObject.CreateInstance<SVGAsset>()).ToArray();

    GameObject Generator(string name, int itemId)
    {
        // Both generators sit 1.5 above the slot. Each is a 1 by 1 receiver.
        GameObject go = SceneKit.Child(name, slot.transform, 0f, 1.5f);
        go.Box(1f, 1f);
        go.AddComponent<DPRaycastReceiver>();
        go.AddComponent<ItemGenerator>().Set("itemId", itemId);
        return go;
    }

    T Tool<T>(string name, float x) where T : MonoBehaviour
    {
        // Tools are draggable 1 by 1 boxes at y = -2, under the garden.
        GameObject go = SceneKit.Child(name, garden.transform, x, -2f);
        go.Box(1f, 1f);
        go.AddComponent<DPDrag2D>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// True when any audio source under the garden sound player is playing a clip with that name.
    /// </summary>
    bool Playing(string sound) => sounds.GetComponentsInChildren<AudioSource>().Any(source => source.isPlaying && source.clip.name == sound);

    void Load(PlantSeedTypeEnum seedType, PlantTypeEnum type, PlantSlotStateEnum state)
    {
        // The current save data is copied and only the first slot's entry is replaced. The plant
        // id is seedType * 10 + type + 1, and the watering test's expected id follows the same
        // formula.
        var data = new PlantSaveData(garden.GetSaveData());
        data.haveSeeds[0] = new PlantSlotSaveData { hasSeed = true, plantId = (int)seedType * 10 + (int)type + 1, plantState = (int)state };
        garden.ApplySaveData(data);
    }

    [Fact]
    public void ShovelDigsTheSpotAndTheSeedBagDropsASeedInIt()
    {
        PlantShovel shovel = Tool<PlantShovel>("Shovel", -4f);
        // The dig clip lasts 0.5 seconds. This is why the test advances 0.5 seconds after release
        // before checking the dug spot.
        Animation dig = shovel.gameObject.AddComponent<Animation>();
        dig.AddClip(new AnimationClip().Set("m_Length", 0.5f), "PlantShovelDig");
        shovel.Set("soundName", "Dig").Set("model", SceneKit.Child("Model", shovel.transform).transform)
            .Set("digPosition", SceneKit.Child("Blade", shovel.transform).transform)
            .Set("dragPlaneTrans", SceneKit.Child("DragPlane").transform).Set("originalrans", SceneKit.Child("ShovelHome", null, -4f, -2f).transform);
        PlantSeedPackage bag = Tool<PlantSeedPackage>("FlowerSeeds", 4f);
        GameObject falling = SceneKit.Child("Falling", bag.transform);
        bag.Set("seedType", PlantSeedTypeEnum.FlowerSeed).Set("mPlantGrowManage", garden).Set("mSeedSoundName", "Seeds")
            .Set("plantSeedBagDragTrans", SceneKit.Child("BagPlane").transform).Set("originalrans", SceneKit.Child("BagHome", null, 4f, -2f).transform)
            .Set("mSeedEffect", SceneKit.Add<EffectController>("SeedEffect", bag.transform).Set("effects", new[] { falling }));
        falling.SetActive(false);
        garden.Initialize();

        // Moving the shovel over the slot at (0, 0) plays "Dig" at once. The dug spot only appears
        // after release, once the dig has played.
        ItemScene.Press(new Vector2(-4f, -2f));
        ItemScene.MoveTo(new Vector2(-4f, -2f), new Vector2(0f, 0f));
        Assert.False(dug.activeSelf);
        Assert.True(Playing("Dig"));
        ItemScene.Release(new Vector2(0f, 0f));
        EngineHost.Advance(0.5f);
        Assert.True(dug.activeSelf);
        Assert.False(undug.activeSelf);

        // Held over the slot, the bag tilts to 90 degrees and shows its falling seeds effect.
        ItemScene.Press(new Vector2(4f, -2f));
        ItemScene.MoveTo(new Vector2(4f, -2f), new Vector2(0f, 0f));
        EngineHost.Advance(0.2f);
        Assert.Equal(90f, bag.transform.eulerAngles.z, 1);
        Assert.True(falling.activeSelf);
        Assert.True(Playing("Seeds"));
        ItemScene.Release(new Vector2(0f, 0f));
        // 1.5 seconds after release, the seed lies at the seed spot and the bag is back at its
        // home x of 4.
        EngineHost.Advance(1.5f);

        Assert.Equal(PlantSlotStateEnum.HasSeed, slot.CurrentPlantState);
        PlantSeed seed = seedSpot.GetComponentInChildren<PlantSeed>();
        Assert.Equal(PlantSeedTypeEnum.FlowerSeed, seed.PlantSeedType);
        Assert.True(Vector3.Distance(seedSpot.position, seed.transform.position) < 0.01f);
        Assert.Equal(4f, bag.transform.position.x, 3);
        // The garden's save data must already record the seed and the HasSeed state.
        PlantSlotSaveData saved = ((PlantSaveData)garden.GetSaveData()).haveSeeds[0];
        Assert.True(saved.hasSeed);
        Assert.Equal((int)PlantSlotStateEnum.HasSeed, saved.plantState);
    }

    [Fact]
    public void LoadedSeedSproutsWhenWateredAndGrowsAStageASecond()
    {
        garden.Initialize();
        // Loading a HasSeed entry shows the dug spot and places a seed at the seed spot.
        Load(PlantSeedTypeEnum.FlowerSeed, PlantTypeEnum.Plant03, PlantSlotStateEnum.HasSeed);
        Assert.True(dug.activeSelf);
        Assert.NotNull(seedSpot.GetComponentInChildren<PlantSeed>());

        // Watering for one step turns the seed into the first small plant, removes the seed and
        // plays "Seed_Grow".
        slot.OnWaterPlant(true);
        EngineHost.Step();
        Assert.Equal(PlantSlotStateEnum.HasSmallPlant_1, slot.CurrentPlantState);
        Assert.Null(seedSpot.GetComponentInChildren<PlantSeed>());
        Assert.True(Playing("Seed_Grow"));
        PlantGrowLogic plant = plantSpot.GetComponentInChildren<PlantGrowLogic>();
        Assert.Equal(PlantSeedTypeEnum.FlowerSeed, plant.PlantSeedType);
        // About a second of watering moves the plant up one stage, and it stays at HasSmallPlant_2
        // after watering stops.
        EngineHost.Advance(1.1f);
        slot.OnWaterPlant(false);
        EngineHost.Advance(2f);

        Assert.Equal(PlantSlotStateEnum.HasSmallPlant_2, slot.CurrentPlantState);
        PlantSlotSaveData saved = ((PlantSaveData)garden.GetSaveData()).haveSeeds[0];
        Assert.Equal((int)PlantSlotStateEnum.HasSmallPlant_2, saved.plantState);
        Assert.Equal(10 + (int)plant.SeedType + 1, saved.plantId);
    }

    [Fact]
    public void LitVegetableGrowsFullAndIsTakenFromTheEmptiedSlot()
    {
        // The cauliflower prefab is kept inactive in the pool manager, which makes the item for
        // VeggieId.
        ItemConsumable cauliflower = Scenes.Item<ItemConsumable>("Veggie", VeggieId, null, 0f, 0f);
        cauliflower.gameObject.SetActive(false);
        SceneKit.Add<ItemDraggablePoolManager>("Pool").Set("itemPrefabs", new List<ItemDraggable> { cauliflower });
        PlantLight lamp = SceneKit.Add<PlantLight>("PlantLight");
        garden.Initialize();
        // While the slot holds a big flower, the vegetable generator stays hidden.
        Load(PlantSeedTypeEnum.VeggieSeed, PlantTypeEnum.Plant02, PlantSlotStateEnum.HasBigFlower);
        Assert.False(veggies.activeSelf);

        // Switching the light on grows the plant to full within 1.1 seconds, shows the vegetable
        // generator and plays "ChristmasStar".
        lamp.SwitchLightState();
        EngineHost.Advance(1.1f);

        Assert.Equal(PlantSlotStateEnum.FullPlant, slot.CurrentPlantState);
        Assert.True(veggies.activeSelf);
        Assert.True(Playing("ChristmasStar"));
        // Dragging from the generator makes the only active consumable, a cauliflower. The slot is
        // emptied and the plant removed as soon as the drag starts.
        ItemScene.Press(veggies.transform.position);
        ItemScene.MoveTo(veggies.transform.position, new Vector2(3f, 0f));
        ItemConsumable taken = Object.FindObjectsOfType<ItemConsumable>().Single(item => item.gameObject.activeInHierarchy);
        Assert.Equal(FoodItemTypes.Cauliflower, taken.FoodType);
        Assert.Equal(PlantSlotStateEnum.Empty, slot.CurrentPlantState);
        Assert.Null(plantSpot.GetComponentInChildren<PlantGrowLogic>());
        // After release, the generator is hidden and the undug spot is shown again.
        ItemScene.Release(new Vector2(3f, 0f));
        Assert.False(veggies.activeSelf);
        Assert.True(undug.activeSelf);
    }

    [Fact]
    public void WateringCanHeldOverTheSlotWatersItsSeed()
    {
        // The watering hover area sits 1.5 above the slot and is bound to it.
        Scenes.Area<WaterPlantHoverArea>("WaterPlantHoverArea", 0f, 1.5f, 2f, 2f, slot.transform).mPlantSlot = slot;
        ActionAreaAttach floor = GameObject.Find("Floor").GetComponent<ActionAreaAttach>();
        WateringCan can = Scenes.Item<WateringCan>("WateringCan", 10133, floor, 5f, -4f);
        can.Set("model", SceneKit.Child("Model", can.transform).transform);
        garden.Initialize();
        Load(PlantSeedTypeEnum.FlowerSeed, PlantTypeEnum.Plant01, PlantSlotStateEnum.HasSeed);
        ItemScene.Start(floor);

        // Carrying the can from (5, -4) into the hover area waters the seed within one step.
        ItemScene.Press(new Vector2(5f, -4f));
        ItemScene.MoveTo(new Vector2(5f, -4f), new Vector2(0f, 1.5f));
        EngineHost.Step();

        Assert.Equal(PlantSlotStateEnum.HasSmallPlant_1, slot.CurrentPlantState);
        // After the can is released, no further watering happens, so the slot is still at the
        // first small plant 2 seconds later.
        ItemScene.Release(new Vector2(0f, 1.5f));
        EngineHost.Advance(2f);
        Assert.Equal(PlantSlotStateEnum.HasSmallPlant_1, slot.CurrentPlantState);
    }
}
