/*
 * Tests the holiday forest items and provides two builders that the other holiday test classes
 * reuse. WildAnimal wires up a wild animal's parts and runs it through its own save record. Scene
 * loads the saved street and lets a callback add objects to its floor. The callback runs inside
 * the scene registered as "Street1", after SaveWorld.Build has placed the saved objects. Callers
 * therefore keep the objects they create in locals assigned inside the callback. The other tests
 * build their own floor, start it with ItemScene.Start and drive it with touches and EngineHost
 * frames.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using SVGImporter;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class ForestTests
{
	public ForestTests() => ItemScene.Reset();

	// A wild animal as its prefab holds it (art, clip player, catch-check area), restored from its
	// save record as the scene builder places it.
	public static ItemWildAnimal WildAnimal(string name, WildAnimalTypes type, ActionAreaAttach area, float x, float y)
	{
		// Every wild animal made here gets item id 30404. The type chooses the WildAnimalManager
		// data whose active clip the cockatoo and owl tests compare against.
		ItemWildAnimal animal = Scenes.Item<ItemWildAnimal>(name, 30404, area, x, y).Set("wildAnimalType", type);
		StreetSVGAnimator clips = StreetScene.Animator("Visual", animal);
		// The catch-check area is a child at the animal's origin and points back to the animal
		// through its wildAnimal field.
		WildAnimalCatchCheckingArea check = Scenes.Area<WildAnimalCatchCheckingArea>("CatchCheck", 0f, 0f, 1f, 1f, animal.transform).Set("wildAnimal", animal);
		animal.Set("visual", clips.GetComponent<SVGRenderer>()).Set("svgAnimation", clips)
			.Set("catchingCheckCollider", check.GetComponent<BoxCollider2D>())
			.Set("ownedAreas", new List<ActionArea> { check })
			.Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Woods_Bird"), Scenes.Sound("Woods_Bee") });
		// The animal's own save record is applied to it, so it passes through the load path before
		// any test touches it.
		animal.ApplySaveData(animal.GetSaveData());
		return animal;
	}

	// The street scene of the save tests (its floor holds a cow at (0, -2)) with more objects on the floor.
	public static void Scene(System.Action<ActionAreaAttach> build)
	{
		// Save state from earlier tests is cleared before the street is registered and loaded.
		SaveWorld.Reset();
		EngineHost.RegisterScene("Street1", () =>
		{
			SaveWorld.Build(false);
			// The first saveable area the scene manager returns is used as the floor that the
			// callback fills.
			build(Object.FindObjectOfType<LocalSceneManager>().GetSaveableAreas()[0]);
		});
		SaveWorld.Load(SaveWorld.Street);
	}

	[Fact]
	public void ExtinguisherSpraysWhileDragged()
	{
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		ItemHolidayForestExtinguisher extinguisher = Scenes.Item<ItemHolidayForestExtinguisher>("Extinguisher", 30403, floor, 0f, -3f);
		GameObject idle = SceneKit.Child("Idle", extinguisher.transform), running = SceneKit.Child("Running", extinguisher.transform);
		EffectController spray = SceneKit.Add<EffectController>("Spray", extinguisher.transform);
		extinguisher.Set("svgIdle", idle).Set("svgRunning", running).Set("effect", spray);
		ItemScene.Start(floor);
		// Before any touch only the idle art is shown.
		Assert.False(running.activeSelf);

		ItemScene.Press(new Vector2(0f, -3f));
		ItemScene.MoveTo(new Vector2(0f, -3f), new Vector2(4f, 1f));

		Assert.True(spray.IsPlaying && running.activeSelf);
		Assert.False(idle.activeSelf);
		// Release brings the idle art back and stops the spray within the two frames Release runs.
		ItemScene.Release(new Vector2(4f, 1f));
		Assert.False(spray.IsPlaying || running.activeSelf);
		Assert.True(idle.activeSelf);
	}

	[Fact]
	public void PotTintsWithFoodAndBubblesOnlyWhileCooking()
	{
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		ItemHolidayForestPot pot = Scenes.Item<ItemHolidayForestPot>("Pot", 30401, floor, 4f, -3f);
		ActionAreaAttach cookArea = Scenes.Area<ActionAreaAttach>("CookArea", 0f, 0.5f, 1f, 0.5f, pot.transform);
		SVGRenderer water = SceneKit.Add<SVGRenderer>("Water", pot.transform);
		// Both bubble animators share one UnityEvent, so bubbles counts each play of either
		// animator.
		int bubbles = 0;
		var onPlay = new UnityEvent();
		onPlay.AddListener(() => bubbles++);
		var animations = new List<StreetSVGAnimator> { StreetScene.Animator("Bubble1", pot).Set("onPlay", onPlay), StreetScene.Animator("Bubble2", pot).Set("onPlay", onPlay) };
		pot.Set("cookArea", cookArea).Set("waterSVGs", new List<SVGRenderer> { water }).Set("cookingAnimations", animations)
			.Set("defaultColor", new Color(0.6f, 0.6f, 0.6f, 1f)).Set("ownedAreas", new List<ActionArea> { cookArea });
		ItemConsumable tomato = Scenes.Item<ItemConsumable>("Tomato", 30402, floor, -2f, -3f).Set("foodType", FoodItemTypes.Tomato)
			.Set("foodVisuals", new List<ItemConsumable.FoodVisual> { new ItemConsumable.FoodVisual { foodType = FoodItemTypes.Tomato, color = new Color(1f, 0.5f, 0.2f, 1f) } });
		ItemScene.Start(floor);

		// Cooking is turned on before the tomato is dropped into the cook area.
		pot.Toggle(true);
		ItemScene.Press(new Vector2(-2f, -3f));
		ItemScene.MoveTo(new Vector2(-2f, -3f), new Vector2(4f, -2.5f));
		ItemScene.Release(new Vector2(4f, -2.5f));
		Assert.Equal(cookArea, tomato.CurrentArea);
		// Colors are compared as text, which rounds each component, so tiny float differences
		// don't fail the test.
		Assert.Equal(new Color(0.9f, 0.45f, 0.18f, 1.5f).ToString(), water.color.ToString());
		pot.Toggle(false);
		// With cooking off, 2.5 seconds pass without any bubble animation playing.
		EngineHost.Advance(2.5f);
		Assert.Equal(0, bubbles);

		pot.Toggle(true);
		EngineHost.Advance(2.1f);
		// Once cooking is on again, at least two plays start within 2.1 seconds.
		Assert.True(bubbles >= 2);
		// The bubble tint is the water's color scaled by 1.5.
		Assert.Equal((water.color * 1.5f).ToString(), animations[0].GetComponent<SVGRenderer>().color.ToString());
	}

	[Fact]
	public void NetHeldByAnAnimalCatchesUpToThreeWildAnimals()
	{
		ItemHolidayButterflyNet net = null;
		HolidayButterflyArea catchArea = null;
		var butterflies = new List<ItemWildAnimal>();
		Scene(floor =>
		{
			net = Scenes.Item<ItemHolidayButterflyNet>("Net", 30405, floor, -7f, -2f);
			catchArea = Scenes.Area<HolidayButterflyArea>("NetBag", 0.5f, 1f, 0.6f, 0.6f, net.transform);
			net.Set("catchPoint", catchArea.transform).Set("catchArea", catchArea).Set("ownedAreas", new List<ActionArea> { catchArea });
			// The bush is a static saveable with a unique id; its flowers area holds the
			// butterflies.
			SaveableObjectStatic bush = SceneKit.Add<SaveableObjectStatic>("Bush", floor.transform, 2f, 3f).Set("uniqueDataID", "static_BUSH");
			ActionAreaAttach flowers = Scenes.Area<ActionAreaAttach>("Flowers", 0f, 0f, 4f, 1f, bush.transform);
			bush.Set("ownedAreas", new List<ActionArea> { flowers });
			floor.PossessedObjects.Add(bush);
			for (int i = 0; i < 4; i++)
				butterflies.Add(WildAnimal("Butterfly" + i, WildAnimalTypes.Butterfly1, flowers, 1.6f + 0.1f * i, 1f));
		});

		// The net is dragged into the right hand of the cow from the street save.
		ItemScene.Drag(new Vector2(-7f, -2f), new Vector2(1.5f, 0f));
		EngineHost.Advance(0.5f);

		// Three butterflies end up in the net's bag and exactly one stays out, so the bag holds at
		// most three.
		Assert.Equal(3, catchArea.PossessedObjects.Count);
		Assert.Single(butterflies.FindAll(butterfly => butterfly.CurrentArea != catchArea));
		Assert.Equal(SaveWorld.Find<Animal>(1002).RightHandArea, net.CurrentArea);
	}

	[Fact]
	public void WildAnimalHeldAndTappedPlaysAnActiveClipWithItsSound()
	{
		ItemWildAnimal cockatoo = null;
		// The lambda assigns the local, because the scene callback runs during loading.
		Scene(floor => cockatoo = WildAnimal("Cockatoo", WildAnimalTypes.Cockatoo, floor, -7f, -2f));
		StreetSVGAnimator clips = cockatoo.GetComponentInChildren<StreetSVGAnimator>();

		ItemScene.Drag(new Vector2(-7f, -2f), new Vector2(1.5f, 0f));
		// The cockatoo is tapped while it sits in the cow's hand, and one more frame lets the clip
		// start.
		StreetScene.Tap(new Vector2(1.5f, 0f));
		EngineHost.Step();

		Assert.Equal(SaveWorld.Find<Animal>(1002).RightHandArea, cockatoo.CurrentArea);
		WildAnimalManager.WildAnimalData data = WildAnimalManager.GetWildAnimalData(WildAnimalTypes.Cockatoo);
		// The clip playing is the first active animation from the cockatoo's WildAnimalManager
		// data.
		Assert.Equal(data.activeAnimations[0].SVGList, clips.Frames);
		Assert.True(clips.isPlaying);
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Woods_Bird"));
		// The active clip has stopped by 0.5 seconds later.
		EngineHost.Advance(0.5f);
		Assert.False(clips.isPlaying);
	}
}
