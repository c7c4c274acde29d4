/*
 * Tests for pets and the items around them: how a pet looks and blinks, sleeping and eating in a
 * bed, a wrapped bed, and a carrier with a door. Pet builds a pet's whole hierarchy, and Part
 * finds a renderer in that hierarchy by name. Each test puts the pet on the floor or in a slot,
 * starts ItemScene, and drives drags, steps or wrap changes.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;
using Xunit;

public class PetTests
{
	public PetTests() => ItemScene.Reset();

	// A pet as its prefab holds it: its look with the attach points of its parts, the sleep effect
	// and its own mouth area, in the colours and pattern it was bought with.
	public static ItemPet Pet(string name, ItemPetType type, ActionAreaAttach area, float x, float y)
	{
		// The size is set to animal so that animal-only slots, such as a bed basket or a carrier,
		// accept the pet.
		ItemPet pet = Scenes.Item<ItemPet>(name, 20501, area, x, y).Set("size", ItemDraggableSize.Animal);
		Transform t = pet.transform;
		PetVisual visual = SceneKit.Add<PetVisual>("Visual", t).Set("petType", type);
		// The head parts and the attach points hang under Head, so moving the head carries them
		// along. The body parts sit directly under Visual.
		Transform head = SceneKit.Child("Head", visual.transform).transform;
		foreach (string part in new[] { "head", "extraHead", "face" })
			visual.Set(part, SceneKit.Add<SVGRenderer>(part, head));
		foreach (string part in new[] { "body", "extraBody" })
			visual.Set(part, SceneKit.Add<SVGRenderer>(part, visual.transform));
		foreach (string point in new[] { "hat", "glass", "neck", "mouth", "poop" })
			visual.Set(point + "AttachPointTransform", SceneKit.Child(point, head).transform);
		// The mouth slot takes only small items, which is how food reaches it.
		ActionAreaAttachSlot mouth = Scenes.Area<ActionAreaAttachSlot>("MouthArea", 0.5f, 1f, 0.6f, 0.6f, t).Set("acceptedSizes", ItemDraggableSize.ItemSmall);
		visual.Set("headTransform", head).Set("sleepParticle", SceneKit.Add<EffectController>("SleepParticle", t))
			.Set("necklace", Scenes.Area<ActionAreaPetNecklace>("Neck", 0f, 0.5f, 0.6f, 0.3f, t));
		return pet.Set("petVisual", visual).Set("ownedAreas", new List<ActionArea> { mouth })
			.Set("visualSettings", new PetVisualSettings { Color1 = PetColor.Orange, Color2 = PetColor.Purple, Pattern = PetPattern.Dot });
	}

	/// <summary>
	/// It follows Pet's layout: body and extraBody are direct children of Visual, and every other
	/// part is found under Visual/Head.
	/// </summary>
	static SVGRenderer Part(ItemPet pet, string part) => pet.GetComponentInChildren<PetVisual>().transform.Find(part == "body" || part == "extraBody" ? part : "Head/" + part).GetComponent<SVGRenderer>();

	[Fact]
	public void PetShowsItsBodyFaceColourAndPatternAndBlinks()
	{
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		ItemPet dog = Pet("Dog", ItemPetType.Dog03, floor, 0f, -3f);
		ItemScene.Start(floor);

		PetSVGs svg = PetVisualManager.GetSVG(ItemPetType.Dog03);
		Assert.Same(svg.GetBodyPart(ItemPetBodyPart.Head), Part(dog, "head").vectorGraphics);
		Assert.Same(svg.GetBodyPart(ItemPetBodyPart.Body), Part(dog, "body").vectorGraphics);
		Assert.Same(svg.GetFace(ItemPetFaceType.Normal), Part(dog, "face").vectorGraphics);
		// The first colour tints the body and the second tints extraHead. The dot pattern supplies
		// the extraBody asset.
		Assert.Equal(PetVisualManager.GetPetColor(PetColor.Orange), Part(dog, "body").color);
		Assert.Same(PetVisualManager.GetPetPatternAssets(ItemPetType.Dog03, PetPattern.Dot).Body, Part(dog, "extraBody").vectorGraphics);
		Assert.Equal(PetVisualManager.GetPetColor(PetColor.Purple), Part(dog, "extraHead").color);
		var faces = new HashSet<SVGAsset>();
		// Over 130 frames every face shown is collected. The sleeping face has to appear among
		// them, yet the pet still reports the normal face afterwards, so a blink only passes
		// through it.
		for (int i = 0; i < 130; i++, EngineHost.Step())
			faces.Add(Part(dog, "face").vectorGraphics);
		Assert.Contains(svg.GetFace(ItemPetFaceType.Sleeping), faces);
		Assert.Equal(ItemPetFaceType.Normal, dog.PetVisual.GetPetFaceType());
	}

	[Fact]
	public void PetInABedSleepsAndAfterEatingFallsAsleepAgain()
	{
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		PetBed bed = Scenes.Item<PetBed>("PetBed", 20505, floor, 4f, -3f);
		ActionAreaAttachSlot basket = Scenes.Area<ActionAreaAttachSlot>("Basket", 0f, 0.5f, 2f, 1f, bed.transform);
		bed.Set("ownedAreas", new List<ActionArea> { basket });
		ItemPet cat = Pet("Cat", ItemPetType.Cat02, floor, -4f, -3f);
		ItemConsumable food = Scenes.Item<ItemConsumable>("PetFood", 20506, floor, -8f, -3f);
		ItemScene.Start(floor);
		Transform head = cat.PetVisual.transform.Find("Head");

		// The cat is dropped at (4, -2.5) into the basket of the bed at (4, -3). It falls asleep,
		// and its head drops to a local y of 0.2.
		ItemScene.Drag(new Vector2(-4f, -3f), new Vector2(4f, -2.5f));
		Assert.True(cat.PetVisual.IsSleeping);
		Assert.Equal(0.2f, head.localPosition.y, 3);
		// The meal runs twice, to show that the pet falls asleep again after every meal and not
		// only after the first.
		for (int meal = 0; meal < 2; meal++)
		{
			Vector2 mouth = cat.transform.Find("MouthArea").position;
			// Food in the mouth wakes the pet and lifts its head to a local y of 1.03. Then 2.5
			// seconds bring back the sleeping face and the 0.2 head height.
			ItemScene.Drag(food.transform.position, mouth);
			Assert.Equal(cat.transform.Find("MouthArea").GetComponent<ActionArea>(), food.CurrentArea);
			Assert.Equal(1.03f, head.localPosition.y, 3);
			EngineHost.Advance(2.5f);
			Assert.Equal(ItemPetFaceType.Sleeping, cat.PetVisual.GetPetFaceType());
			Assert.Equal(0.2f, head.localPosition.y, 3);
			// The food is taken back to (-8, -3) so the next meal starts from an empty mouth.
			ItemScene.Drag(mouth, new Vector2(-8f, -3f));
		}
	}

	[Fact]
	public void WrappingTheBedHidesTheSleepingPetsParticles()
	{
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		PetBed bed = Scenes.Item<PetBed>("PetBed", 20505, floor, 4f, -3f);
		ActionAreaAttachSlot basket = Scenes.Area<ActionAreaAttachSlot>("Basket", 0f, 0.5f, 2f, 1f, bed.transform);
		bed.Set("ownedAreas", new List<ActionArea> { basket });
		// The bird starts in the basket, so it is already asleep and its sleep particles are
		// playing after Start.
		ItemPet bird = Pet("Bird", ItemPetType.Bird02, basket, 4f, -2.5f);
		ItemScene.Start(floor);
		EffectController particles = bird.transform.Find("SleepParticle").GetComponent<EffectController>();
		Assert.True(particles.IsPlaying);

		// Wrapping the bed stops the particles of the pet inside it, and unwrapping starts them
		// again.
		bed.EffectManager.ToggleWrap(true);
		Assert.False(particles.IsPlaying);
		bed.EffectManager.ToggleWrap(false);
		Assert.True(particles.IsPlaying);
	}

	[Fact]
	public void CarrierOpensItsDoorTakesThePetInAndClosesIt()
	{
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		ItemDraggable carrier = Scenes.Item<ItemDraggable>("PetCarrier", 20504, floor, 4f, -3f);
		StreetSVGAnimator doorAnimation = StreetScene.Animator("Door", carrier);
		PetShopSmallDoorAnimation door = doorAnimation.gameObject.AddComponent<PetShopSmallDoorAnimation>().Set("doorAnimation", doorAnimation);
		// The slot has a link to the door, so a pet arriving in the slot can drive the door's
		// animation.
		PetCarrierSlot inside = Scenes.Area<PetCarrierSlot>("Inside", 0f, 0.5f, 2f, 1f, carrier.transform).Set("door", door);
		carrier.Set("ownedAreas", new List<ActionArea> { inside });
		ItemPet hamster = Pet("Hamster", ItemPetType.Hamster01, floor, -4f, -3f);
		ItemScene.Start(floor);
		var opened = new List<bool>();

		// The drag is split into press, move and release, so the frames afterwards show how the
		// door behaves after the drop.
		ItemScene.Press(new Vector2(-4f, -3f));
		ItemScene.MoveTo(new Vector2(-4f, -3f), new Vector2(4f, -2.5f));
		ItemScene.Release(new Vector2(4f, -2.5f));
		// Thirty frames record whether the door is open. It has to open at some point and end
		// closed, with the animation's direction false.
		for (int i = 0; i < 30; i++, EngineHost.Step())
			opened.Add(door.IsOpen());

		Assert.Contains(true, opened);
		Assert.False(door.IsOpen() || doorAnimation.direction);
		Assert.Equal(inside, hamster.CurrentArea);
		ItemScene.AssertAt(new Vector2(4f, -2.5f), hamster);
		// While the hamster is in the carrier, its hat attach point is switched off.
		Assert.False(hamster.transform.Find("Visual/Head/hat").gameObject.activeSelf);
	}
}
