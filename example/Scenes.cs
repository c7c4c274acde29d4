/*
 * The scenes the game loads by name, as the engine's scene files would hold them, and the item and
 * animal prefabs that the global start's item pool holds. Tests build their scenes from the same
 * parts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using SVGImporter;
using ZenvoRix;
using DRATEREX.Base.Language;
using DRATEREX.Starter2;
using DRATEREX.Town.Core;

public static class Scenes
{
	/// <summary>The play button's place on the start screen, in screen pixels.</summary>
	public static readonly Vector2 PlayButton = new Vector2(960f, 324f);

	/// <summary>The home button's place on the game screens (top right), in screen pixels.</summary>
	public static readonly Vector2 HomeButton = new Vector2(1824f, 972f);

	/// <summary>The layer of the overlay that the UI camera draws.</summary>
	private const int UILayer = 5;

	private static readonly string[] animalParts = { "Head", "FrontHair", "BackHair", "LeftHand", "RightHand", "LeftLeg", "RightLeg", "Body", "Face", "LeftHandCloth", "RightHandCloth", "LeftLegCloth", "RightLegCloth", "BodyCloth", "FaceMask" };

	public static void Register()
	{
		EngineHost.RegisterScene("TownGlobalStart", TownGlobalStart);
		EngineHost.RegisterScene("DPStarter", Starter);
		EngineHost.RegisterScene("start", Start);
		foreach (StreetScenes scene in System.Enum.GetValues(typeof(StreetScenes)))
		{
			if (scene != StreetScenes.Start && scene != StreetScenes.Dummy)
				EngineHost.RegisterScene(scene.ToString(), () => GameScene(scene == StreetScenes.House1));
		}
	}

	public static T Area<T>(string name, float x, float y, float width, float height, Transform parent = null) where T : ActionArea
	{
		GameObject go = SceneKit.Child(name, parent, x, y);
		go.Box(width, height);
		return go.AddComponent<T>();
	}

	public static T Item<T>(string name, int itemId, ActionAreaAttach area, float x, float y) where T : ItemDraggable
	{
		GameObject go = SceneKit.Child(name, area != null ? area.transform : null);
		go.transform.position = new Vector3(x, y, 0f);
		go.Box(1f, 1f);
		T item = go.AddComponent<T>().Set("itemId", itemId);
		if (area != null)
			area.PossessedObjects.Add(item);
		return item;
	}

	/// <summary>An animal as its prefab holds it: look, limbs, two hand slots and the secret effect.</summary>
	public static Animal Animal(string name, AnimalType type, ActionAreaAttach area, float x, float y)
	{
		Animal animal = Item<Animal>(name, 1000 + (int)type, area, x, y).Set("size", ItemDraggableSize.Animal);
		animal.GetComponent<BoxCollider2D>().size = new Vector2(2f, 3f);
		Transform t = animal.transform;
		AnimalVisual visual = SceneKit.Add<AnimalVisual>("Visual", t).Set("animalType", type);
		foreach (string part in animalParts)
			visual.Set(char.ToLower(part[0]) + part.Substring(1), SceneKit.Add<SVGRenderer>(part, visual.transform));
		visual.Set("glassAttachPointTransform", SceneKit.Child("Glasses", t).transform)
			.Set("hatAttachPointTransform", SceneKit.Child("Hat", t).transform)
			.Set("mouthAttachPointTransform", SceneKit.Child("Mouth", t).transform);
		AnimalLimpManager limbs = SceneKit.Add<AnimalLimpManager>("Limbs", t)
			.Set("limbs", new List<Transform> { visual.transform.Find("LeftHand"), visual.transform.Find("RightHand") })
			.Set("poseSettings", new List<AnimalLimpManager.PoseSetting>
			{
				new AnimalLimpManager.PoseSetting { pose = AnimalLimpManager.AnimalPose.Normal, limbAngles = new List<float> { 0f, 0f } },
				new AnimalLimpManager.PoseSetting { pose = AnimalLimpManager.AnimalPose.Sit, limbAngles = new List<float> { 30f, -30f } }
			});
		visual.Set("limpManager", limbs);
		ActionAreaAnimalHandSlot right = Hand(t, "RightHandSlot", AnimalHandSide.Right, 1.5f);
		ActionAreaAnimalHandSlot left = Hand(t, "LeftHandSlot", AnimalHandSide.Left, -1.5f);
		return animal.Set("animalVisual", visual).Set("animalLimpManager", limbs)
			.Set("rightHandArea", right).Set("leftHandArea", left)
			.Set("ownedAreas", new List<ActionArea> { right, left })
			.Set("secretAnimalEffect", SceneKit.Add<EffectController>("SecretEffect", t));
	}

	private static ActionAreaAnimalHandSlot Hand(Transform animal, string name, AnimalHandSide side, float x)
	{
		ActionAreaAnimalHandSlot hand = Area<ActionAreaAnimalHandSlot>(name, x, 2f, 1f, 1f, animal);
		return hand.Set("handSide", side).Set("acceptedSizes", ItemDraggableSize.ItemSmall | ItemDraggableSize.ItemBig);
	}

	/// <summary>The animal dock's category buttons, one per category in a row from (0, 4), each sliding in from above.</summary>
	private static AnimalCategoryButton CategoryButtons()
	{
		AnimalCategoryButton buttons = SceneKit.Add<AnimalCategoryButton>("CategoryButton");
		var visuals = new List<CategoryButtonVisual>();
		foreach (AnimalCategory category in new[] { AnimalCategory.All, AnimalCategory.AnimalAdult, AnimalCategory.HumanAdult, AnimalCategory.Child })
		{
			float x = 1.5f * visuals.Count;
			GameObject button = SceneKit.Child(category + "Button", buttons.transform, x, 6f);
			button.Box(1f, 1f);
			button.AddComponent<DPRaycastReceiver>();
			visuals.Add(new CategoryButtonVisual().Set("category", category).Set("buttonVisual", button.transform)
				.Set("showReference", SceneKit.Child("Shown", buttons.transform, x, 4f).transform)
				.Set("hideReference", SceneKit.Child("Hidden", buttons.transform, x, 6f).transform)
				.Set("render", button.AddComponent<SVGRenderer>())
				.Set("selectedVisual", ScriptableObject.CreateInstance<SVGAsset>())
				.Set("unselectedVisual", ScriptableObject.CreateInstance<SVGAsset>()));
		}
		return buttons.Set("visuals", visuals.ToArray());
	}

	/// <summary>The item pool kept across scenes, holding the items and animals the save data names.</summary>
	public static ItemDraggablePoolManager ItemPool()
	{
		ItemDraggablePoolManager pool = SceneKit.Add<ItemDraggablePoolManager>("ItemDraggablePoolManager");
		List<ItemDraggable> prefabs = new List<ItemDraggable>
		{
			Item<ItemDraggable>("Car", 10701, null, 0f, 0f),
			Item<ItemDraggable>("Ball", 10703, null, 0f, 0f),
			Animal("Cow", AnimalType.Cow, null, 0f, 0f),
			Animal("Cat", AnimalType.Cat, null, 0f, 0f)
		};
		foreach (ItemDraggable prefab in prefabs)
		{
			prefab.transform.SetParent(pool.transform, false);
			prefab.gameObject.SetActive(false);
		}
		return pool.Set("itemPrefabs", prefabs);
	}

	/// <summary>A sound with one blank clip of that name.</summary>
	public static SoundInfo Sound(string name)
	{
		return new SoundInfo { name = name, audioClips = new[] { AudioClip.Create(name, 44100, 1, 44100, false) } };
	}

	public static Camera MainCamera()
	{
		Camera camera = SceneKit.Add<Camera>("Main Camera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.tag = "MainCamera";
		camera.cullingMask = ~(1 << UILayer);
		return camera;
	}

	/// <summary>The overlay kept across scenes: its camera, drawing the UI layer over the scene's, its sound player and the home button, which slides in from the right to the top right corner.</summary>
	public static MainUI MainUIOverlay()
	{
		GameObject root = new GameObject("MainUI");
		root.SetActive(false);
		SoundPlayer sounds = SceneKit.Add<SoundPlayer>("Sounds", root.transform);
		SceneKit.Add<SoundList>("UISounds", sounds.transform).sounds = new[] { Sound("HomeButton_Press"), Sound("HomeButton_Confirm") };
		Camera camera = SceneKit.Add<Camera>("UICamera", root.transform);
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.depth = 1f;
		camera.cullingMask = 1 << UILayer;
		GameObject home = SceneKit.Child("HomeButton", root.transform);
		home.layer = UILayer;
		home.Box(1.2f, 1.2f);
		home.AddComponent<DPRaycastReceiver>();
		MainUIButton button = home.AddComponent<MainUIButton>()
			.Set("button", SceneKit.Add<UITransformAnimator>("Icon", home.transform))
			.Set("soundPlayer", sounds).Set("soundNamePress", "HomeButton_Press").Set("soundNameConfirm", "HomeButton_Confirm")
			.Set("moveType", "LocalPosition").Set("moveInPoint", new Vector3(8f, 4f, 0f)).Set("moveOutPoint", new Vector3(10.5f, 4f, 0f));
		MainUI mainUI = root.AddComponent<MainUI>().Set("buttons", new List<MainUIButton> { button }).Set("homeButton", button).Set("soundPlayer", sounds);
		root.SetActive(true);
		return mainUI;
	}

	public static void TownGlobalStart()
	{
		EventSystem eventSystem = SceneKit.Add<EventSystem>("EventSystem");
		ItemPool();
		MainUIOverlay();
		GameObject start = new GameObject("TownGlobalStart");
		start.SetActive(false);
		start.AddComponent<DRATEREX.Town.Core.TownGlobalStart>().Set("globalEventSystem", eventSystem);
		start.SetActive(true);
	}

	public static void Starter()
	{
		new GameObject("DPStarter").AddComponent<DPStarter>();
	}

	public static void Start()
	{
		MainCamera();
		GameObject root = new GameObject("StartScene");
		root.SetActive(false);
		Transform scene = root.transform;

		SoundPlayer sounds = SceneKit.Add<SoundPlayer>("Sounds", scene);
		SceneKit.Add<SoundList>("StartSounds", sounds.transform).sounds = new[] { Sound(StartSceneGlobalValues.SoundLogo), Sound(StartSceneGlobalValues.SoundPlayButton) };
		StartSceneSoundHelper soundHelper = SceneKit.Add<StartSceneSoundHelper>("SoundHelper", scene).Set("soundPlayer", sounds);

		GameObject button = SceneKit.Child("PlayButton", scene, 0f, -2f);
		StartScenePlayButton playButton = button.AddComponent<StartScenePlayButton>()
			.Set("buttonReceiver", button.AddComponent<DPRaycastReceiver>())
			.Set("buttonCollider", button.Box(2f, 2f));

		SVGRenderer logo = SceneKit.Add<SVGRenderer>("Logo", scene, 0f, 6f);
		StartSceneAnimatorLogo animatorLogo = SceneKit.Add<StartSceneAnimatorLogo>("LogoAnimator", scene)
			.Set("logo", logo.transform)
			.Set("logoStarPoint", SceneKit.Child("LogoStart", scene, 0f, 6f).transform)
			.Set("logoFinalPoint", SceneKit.Child("LogoFinal", scene, 0f, 2f).transform);
		StartSceneGlobalAnimator globalAnimator = SceneKit.Add<StartSceneGlobalAnimator>("GlobalAnimator", scene)
			.Set("animatorLogo", animatorLogo)
			.Set("animatorPlayButton", SceneKit.Add<StartSceneAnimatorPlayButton>("PlayButtonAnimator", scene).Set("playButton", button.transform));
		StartSceneLogoLocalizator localizator = SceneKit.Add<StartSceneLogoLocalizator>("LogoLocalizator", scene)
			.Set("logoRenderer", logo)
			.Set("logoDataLookUp", new List<StartSceneLogoLocalizator.StartSceneLogoData>())
			.Set("logoLocalizers", new ImageLocalizerUI[0]);

		GameObject background = SceneKit.Child("Background", scene);
		background.transform.position = new Vector3(0f, 0f, 1f);
		background.Box(40f, 20f);

		root.AddComponent<StartSceneManager>()
			.Set("playButton", playButton)
			.Set("soundHelper", soundHelper)
			.Set("logoLocalizator", localizator)
			.Set("globalAnimator", globalAnimator)
			.Set("globalReceiver", background.AddComponent<DPRaycastReceiver>());
		root.SetActive(true);
	}

	/// <summary>A street scene: its manager owning the floor (and House1's door), the animal dock, scene builder, front plan, camera and drag plane.</summary>
	public static void GameScene(bool house)
	{
		Camera camera = MainCamera();
		LocalSceneManager manager = SceneKit.Add<LocalSceneManager>("SceneManager");
		ActionAreaAttach floor = Area<ActionAreaAttach>("Floor", 0f, -2f, 30f, 2f, manager.transform);
		if (house)
		{
			SaveableObjectStatic door = SceneKit.Add<SaveableObjectStatic>("Door", floor.transform, 6f, 0f).Set("uniqueDataID", "static_HOUSE1DOOR");
			door.Set("ownedAreas", new List<ActionArea> { Area<ActionAreaDoorPortal>("DoorArea", 6f, -2f, 2f, 2f, door.transform) });
			floor.PossessedObjects.Add(door);
		}

		AnimalDock dock = SceneKit.Add<AnimalDock>("AnimalDock").Set("uniqueDataID", "static_ANIMALDOCK")
			.Set("categoryButton", CategoryButtons());
		dock.Set("ownedAreas", new List<ActionArea> { Area<ActionAreaAttach>("DockArea", -6f, 4f, 8f, 2f, dock.transform) });

		manager.Set("ownedAreas", new List<ActionArea> { floor })
			.Set("animalDock", dock)
			.Set("sceneBuilder", SceneKit.Add<SceneBuilder>("SceneBuilder").Set("animalDock", dock))
			.Set("frontPlan", SceneKit.Add<ItemDraggableFrontPlan>("FrontPlan"))
			.Set("cameraController", SceneKit.Add<CameraController>("CameraController").Set("mainCamera", camera))
			.Set("dragPlane", SceneKit.Add<DPPlane>("DragPlane"));
	}
}
