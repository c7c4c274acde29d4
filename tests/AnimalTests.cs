/*
 * Checks animal behaviour end to end. Each test either builds a small scene with the Scenes and
 * SceneKit helpers or loads a saved world through SaveWorld. It then drives the scene with
 * simulated presses, drags and EngineHost time steps, and asserts on the rendered parts, on which
 * area holds what and on which sounds play. The constructor resets ItemScene before every test,
 * and the dock and secret-animal tests also reset SaveWorld first. Part is the shared helper the
 * visual tests use to reach a named renderer under the animal's Visual child.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using Xunit;
using ZenvoRix;

public class AnimalTests
{
	/// <summary>
	/// xUnit creates a new instance of the class for every test, so this reset runs once before
	/// each one.
	/// </summary>
	public AnimalTests() => ItemScene.Reset();

	/// <summary>
	/// Transform.Find returns null for a missing path, so a mistyped part name fails here with a
	/// null reference rather than with a clear assertion.
	/// </summary>
	public static SVGRenderer Part(Animal animal, string part) => animal.transform.Find("Visual/" + part).GetComponent<SVGRenderer>();

	[Fact]
	public void AnimalShowsItsPartsHairColourAndCostume()
	{
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		Animal cow = Scenes.Animal("Cow", AnimalType.Cow, floor, 0f, -3f);
		// The appearance fields are set by name before Start, so the visual has to apply them
		// itself when the scene starts.
		cow.AnimalVisual.Set("hairType", AnimalHairType.HairStyle3).Set("hairColorType", AnimalHairColorType.Blue).Set("costumeType", AnimalCostumeType.Costume5);

		ItemScene.Start(floor);

		AnimalSVGs svg = AnimalPartsManager.GetSVG(AnimalType.Cow);
		AnimalHairData hair = AnimalPartsManager.Instance.GetHairData(AnimalHairType.HairStyle3);
		// Assert.Same checks reference identity, so the renderer must hold the exact asset object
		// the parts manager hands out.
		Assert.Same(svg.GetBodyPart(AnimalPartType.Head), Part(cow, "Head").vectorGraphics);
		// Only the left leg is checked, and it must show the shared Leg body part.
		Assert.Same(svg.GetBodyPart(AnimalPartType.Leg), Part(cow, "LeftLeg").vectorGraphics);
		Assert.Same(svg.GetFace(AnimalFaceType.Normal), Part(cow, "Face").vectorGraphics);
		Assert.Same(hair.FrontHairSVG, Part(cow, "FrontHair").vectorGraphics);
		Assert.Same(hair.BackHairSVG, Part(cow, "BackHair").vectorGraphics);
		// Only the red and blue channels are compared, each to three decimals, which absorbs float
		// rounding in the applied colour.
		Color blue = AnimalPartsManager.GetHairColor(AnimalHairColorType.Blue), shown = Part(cow, "FrontHair").color;
		Assert.Equal(blue.r, shown.r, 3);
		Assert.Equal(blue.b, shown.b, 3);
		Assert.Same(AnimalPartsManager.GetCostume(AnimalCostumeType.Costume5).GetBodyPart(AnimalPartType.Body), Part(cow, "BodyCloth").vectorGraphics);
		// Without this check, both sides of the Same assertion above being null would let it pass
		// vacuously.
		Assert.NotNull(Part(cow, "BodyCloth").vectorGraphics);
	}

	[Fact]
	public void HairColourFadesAllTheWayAndAFakeCostumeAfterAFakeOneKeepsTheRealOne()
	{
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		Animal cow = Scenes.Animal("Cow", AnimalType.Cow, floor, 0f, -3f);
		ItemScene.Start(floor);

		// Costume5 is the real costume, and the two calls passing true apply fake costumes one
		// after the other.
		cow.AnimalVisual.SetHairColor(AnimalHairColorType.Red);
		cow.AnimalVisual.SetCostumeType(AnimalCostumeType.Costume5);
		cow.AnimalVisual.SetCostumeType(AnimalCostumeType.Costume2, true);
		cow.AnimalVisual.SetCostumeType(AnimalCostumeType.Costume3, true);
		// One second of time must let the hair fade reach its target, so the shown colour is the
		// final red and not an in-between value.
		EngineHost.Advance(1f);

		Color red = AnimalPartsManager.GetHairColor(AnimalHairColorType.Red), shown = Part(cow, "BackHair").color;
		Assert.Equal(red.r, shown.r, 3);
		Assert.Equal(red.b, shown.b, 3);
		// The reported costume stays the real Costume5, while the renderer shows the latest fake,
		// Costume3.
		Assert.Equal(AnimalCostumeType.Costume5, cow.AnimalVisual.GetAnimalCostumeType());
		Assert.Same(AnimalPartsManager.GetCostume(AnimalCostumeType.Costume3).GetBodyPart(AnimalPartType.Body), Part(cow, "BodyCloth").vectorGraphics);
	}

	[Fact]
	public void FaceChangesReturnsAfterItsTimeAndBlinks()
	{
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		Animal cat = Scenes.Animal("Cat", AnimalType.Cat, floor, 0f, -3f);
		ItemScene.Start(floor);
		var faces = new List<AnimalFaceType>();
		// Every face change is recorded, including automatic ones, so both the order and the count
		// of the changes are asserted.
		cat.AnimalVisual.OnFaceTypeChanged += faces.Add;

		// Happy is set to last one second.
		cat.AnimalVisual.SetFace(AnimalFaceType.Happy, 1f);

		Assert.Same(AnimalPartsManager.GetSVG(AnimalType.Cat).GetFace(AnimalFaceType.Happy), Part(cat, "Face").vectorGraphics);
		// At 1.1 s the one-second Happy face has expired, so the face must be back to Normal.
		EngineHost.Advance(1.1f);
		Assert.Equal(AnimalFaceType.Normal, cat.AnimalVisual.GetAnimalFaceType());
		// The next 4.4 s must contain exactly one blink, Sleeping then Normal, which gives the
		// four-entry list below.
		EngineHost.Advance(4.4f);
		Assert.Equal(new[] { AnimalFaceType.Happy, AnimalFaceType.Normal, AnimalFaceType.Sleeping, AnimalFaceType.Normal }, faces);
	}

	[Fact]
	public void AnimalSitsOnASeatAndStandsWhenDraggedAway()
	{
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		ActionAreaAttachSlot chair = Scenes.Area<ActionAreaAttachSlot>("Chair", 6f, 3f, 2f, 1f);
		Animal pig = Scenes.Animal("Pig", AnimalType.Pig, floor, 0f, -3f);
		ItemScene.Start(floor, chair);

		// The drag starts at the pig's placement point and ends on the chair.
		ItemScene.Drag(new Vector2(0f, -3f), new Vector2(6f, 3f));

		Assert.Equal(chair, pig.CurrentArea);
		Assert.Equal(AnimalLimpManager.AnimalPose.Sit, pig.AnimalLimpManager.CurrentPose);
		// Sitting turns the left hand to 30 degrees about z, and the comparison uses two decimals.
		Assert.Equal(30f, Part(pig, "LeftHand").transform.localEulerAngles.z, 2);

		// A drop at (-4,-3) lands on the floor, which frees the chair and brings the hand back to
		// 0 degrees.
		ItemScene.Drag(new Vector2(6f, 3f), new Vector2(-4f, -3f));

		Assert.False(chair.IsSlotTaken());
		Assert.Equal(floor, pig.CurrentArea);
		Assert.Equal(AnimalLimpManager.AnimalPose.Normal, pig.AnimalLimpManager.CurrentPose);
		Assert.Equal(0f, Part(pig, "LeftHand").transform.localEulerAngles.z, 2);
	}

	[Fact]
	public void ItemDroppedInAHandIsHeldUntilDraggedAway()
	{
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		Animal bear = Scenes.Animal("Bear", AnimalType.Bear, floor, 0f, -3f);
		ItemDraggable cup = Scenes.Item<ItemDraggable>("Cup", 10106, floor, -6f, -3f);
		ItemScene.Start(floor);

		// The drop point must fall inside the bear's right-hand area, so the cup goes to the hand
		// and not to the floor.
		ItemScene.Drag(new Vector2(-6f, -3f), new Vector2(1.5f, -1f));

		// Holding is checked three ways: the hand area's list, the cup's Parent and the transform
		// hierarchy.
		Assert.Equal(new SaveableObject[] { cup }, bear.RightHandArea.PossessedObjects);
		Assert.Equal(bear, cup.Parent);
		Assert.True(cup.transform.IsChildOf(bear.transform));

		// Dragging the cup back out must empty the hand and return the cup to the floor.
		ItemScene.Drag(new Vector2(1.5f, -1f), new Vector2(-6f, -3f));

		Assert.Empty(bear.RightHandArea.PossessedObjects);
		Assert.Equal(floor, cup.CurrentArea);
	}

	[Fact]
	public void DockShowsTheChosenCategoryAndAnAnimalDraggedOutStaysThereAfterSaving()
	{
		// Clearing the saved data first makes the Street load start from the same state on every
		// run.
		SaveWorld.Reset();
		SaveWorld.Load(SaveWorld.Street);
		Animal cat = SaveWorld.Find<Animal>(1005);
		ActionAreaAttach dockArea = Object.FindObjectOfType<AnimalDock>().GetSaveableAreas()[0];

		// Each press and release pair is a tap on a dock category. The first tap hides the cat and
		// the second shows it again.
		ItemScene.Press(new Vector2(4.5f, 4f));
		ItemScene.Release(new Vector2(4.5f, 4f));
		Assert.Equal(ObjectState.InActiveAndHiding, cat.CurrentState);
		ItemScene.Press(new Vector2(1.5f, 4f));
		ItemScene.Release(new Vector2(1.5f, 4f));
		// Waiting 0.3 s lets the show step finish before the state and the chosen button's 1.25
		// scale are checked.
		EngineHost.Advance(0.3f);
		Assert.Equal(ObjectState.Active, cat.CurrentState);
		Assert.Equal(1.25f, GameObject.Find("AnimalAdultButton").transform.localScale.x, 3);

		// Loading House and then Street again makes the dragged-out cat come back through saved
		// data, so the checks below test what was restored.
		ItemScene.Drag(new Vector2(-6f, 4f), new Vector2(6f, -2f));
		SaveWorld.Load(SaveWorld.House);
		SaveWorld.Load(SaveWorld.Street);

		// The cat is looked up again after the reload instead of reusing the earlier reference.
		cat = SaveWorld.Find<Animal>(1005);
		Assert.Contains(cat, SaveWorld.Floor);
		ItemScene.AssertAt(new Vector2(6f, -2f), cat);
		// The dock's first area must no longer list the cat, so the cat is not held in two places.
		Assert.Empty(Object.FindObjectOfType<AnimalDock>().GetSaveableAreas()[0].PossessedObjects);
	}

	[Fact]
	public void HiddenSecretAnimalKnocksAndJumpsOutWhenReleased()
	{
		SaveWorld.Reset();
		Animal monster = null;
		SecretAnimalHolder holder = null;
		EffectController knock = null;
		// Registers a builder for Street1 that sets up the game scene and a wardrobe with the
		// monster hidden inside. The builder assigns the outer locals so the test body can reach
		// what it creates.
		EngineHost.RegisterScene("Street1", () =>
		{
			Scenes.GameScene(false);
			ItemScene.Camera = Camera.main;
			LocalSceneManager manager = Object.FindObjectOfType<LocalSceneManager>();
			SoundList list = SceneKit.Add<SoundList>("MonsterSounds", SceneKit.Add<SoundPlayer>("Sounds").transform);
			// The three monster sounds sit under a SoundPlayer that is given to the scene manager,
			// which lets the test later ask that player what is playing.
			list.sounds = new[] { Scenes.Sound("General_Monster_Knock"), Scenes.Sound("General_Monster_Hiding"), Scenes.Sound("General_Monster_Unlock") };
			manager.Set("soundPlayer", list.GetComponentInParent<SoundPlayer>());

			// A wardrobe on the floor, with the monster hidden inside and the release button on top.
			ActionAreaAttach floor = manager.GetSaveableAreas()[0];
			// The wardrobe owns the Inside slot, and it is added to the floor's possessed objects
			// by hand.
			SaveableObjectStatic wardrobe = SceneKit.Add<SaveableObjectStatic>("Wardrobe", floor.transform, 6f, 1f).Set("uniqueDataID", "static_WARDROBE");
			ActionAreaAttachSlot inside = Scenes.Area<ActionAreaAttachSlot>("Inside", 0f, 1f, 1f, 2f, wardrobe.transform);
			wardrobe.Set("ownedAreas", new List<ActionArea> { inside });
			floor.PossessedObjects.Add(wardrobe);
			// The monster starts in the Inside slot, flagged as both secret and hidden.
			monster = Scenes.Animal("Monster", AnimalType.Monster01, inside, 6f, 0f).Set("uniqueDataID", "MONSTER01").Set("isSecretAnimal", true).Set("isHidden", true);
			GameObject button = SceneKit.Child("ReleaseButton", wardrobe.transform, 0f, 3.5f);
			button.Box(1f, 1f);
			// The holder ties together the hiding area, the jump-out point, the knock effect and
			// the release button.
			holder = SceneKit.Add<SecretAnimalHolder>("Holder", wardrobe.transform)
				.Set("holdAnimalArea", inside)
				.Set("jumpOutPoint", SceneKit.Child("JumpOut", wardrobe.transform, 0f, -1f).transform)
				.Set("knockEffect", knock = SceneKit.Add<EffectController>("Knock", wardrobe.transform))
				.Set("releaseButton", button.AddComponent<DPRaycastReceiver>());
		});
		SaveWorld.Load(SaveWorld.Street);
		SoundPlayer sounds = LocalSceneManager.Instance.SoundPlayer;

		// After 2.2 s the monster must still be hidden and inactive, while the knock effect and
		// the knock sound play.
		EngineHost.Advance(2.2f);
		Assert.True(monster.IsHidden);
		Assert.Equal(ObjectState.InActive, monster.CurrentState);
		Assert.True(knock.IsPlaying);
		Assert.True(sounds.IsSoundPlaying("General_Monster_Knock"));

		// This tap hits the release button on the wardrobe.
		ItemScene.Press(new Vector2(6f, 2.5f));
		ItemScene.Release(new Vector2(6f, 2.5f));
		EngineHost.Advance(0.8f);
		Assert.False(monster.IsHidden);
		// Releasing the monster sets its entry in the secret-animal dictionary to false.
		Assert.False(Animal.SecretAnimalDictionary[AnimalType.Monster01]);
		Assert.True(sounds.IsSoundPlaying("General_Monster_Unlock"));
		// A further 2.5 s lets the jump-out finish. The monster must end active on the scene's
		// floor at (6,-2), and the holder must clear its reference.
		EngineHost.Advance(2.5f);

		Assert.Equal(LocalSceneManager.Instance.GetSaveableAreas()[0], monster.CurrentArea);
		Assert.Equal(ObjectState.Active, monster.CurrentState);
		ItemScene.AssertAt(new Vector2(6f, -2f), monster);
		Assert.Null(holder.secretAnimal);
	}
}
