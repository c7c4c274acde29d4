/*
 * Tests the holiday mountain items: ski racks, an ice hockey stick and puck, and a frozen cube
 * holding a wild animal. Rack makes a slot area with two attach points, 0.5 below and 0.5 above
 * its origin. The ski test checks which point each kind of ski snaps to. The cube test reuses the
 * street scene and WildAnimal from ForestTests, and adds a tap receiver whose event calls Break.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using SVGImporter;
using UnityEngine;
using UnityEngine.Events;
using ZenvoRix;
using Xunit;

public class MountainTests
{
	public MountainTests() => ItemScene.Reset();

	static CircleSkiSlotArea Rack(string name, float x, float y)
	{
		CircleSkiSlotArea rack = Scenes.Area<CircleSkiSlotArea>(name, x, y, 2f, 2f);
		return rack.Set("slotAttachPoint", SceneKit.Child("SkiPoint", rack.transform, 0f, -0.5f).transform)
			.Set("circleSkiAttachPoint", SceneKit.Child("CircleSkiPoint", rack.transform, 0f, 0.5f).transform);
	}

	[Fact]
	public void SkiSlotsPlaceEachKindOfSkiOnItsPoint()
	{
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		CircleSkiSlotArea left = Rack("LeftRack", -4f, 2f), right = Rack("RightRack", 4f, 2f);
		ItemHolidayMountainCircleSki circleSki = Scenes.Item<ItemHolidayMountainCircleSki>("CircleSki", 30210, floor, 0f, -3f);
		ItemHolidayMountainRectangleSki ski = Scenes.Item<ItemHolidayMountainRectangleSki>("RectangleSki", 30209, floor, 2f, -3f);
		ItemScene.Start(floor, left, right);

		// Both skis are dropped 0.3 off a rack's origin. The asserted positions show that the snap
		// moves them.
		ItemScene.Drag(new Vector2(0f, -3f), new Vector2(4.3f, 2.3f));
		ItemScene.Drag(new Vector2(2f, -3f), new Vector2(-4.3f, 2.3f));

		Assert.Equal(right, circleSki.CurrentArea);
		// The circle ski goes to the upper point, (4, 2) plus 0.5. The rectangle ski goes to the
		// lower point, (-4, 2) minus 0.5.
		ItemScene.AssertAt(new Vector2(4f, 2.5f), circleSki);
		Assert.Equal(left, ski.CurrentArea);
		ItemScene.AssertAt(new Vector2(-4f, 1.5f), ski);
	}

	[Fact]
	public void StickInAnAnimalsHandSwungIntoThePuckPushesItAcrossTheIce()
	{
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -4.5f, 30f, 1f);
		HolidayMountainSkateArea ice = Scenes.Area<HolidayMountainSkateArea>("Ice", 0f, 0f, 14f, 6f);
		ItemHolidayMountainIceHockey puck = Scenes.Item<ItemHolidayMountainIceHockey>("Puck", 30221, floor, -6f, -4.5f);
		// The puck carries a 6 by 6 stick-check area linked back to it through its parent field,
		// plus one blank SVG frame to show.
		IceHockeyStickCheckArea check = Scenes.Area<IceHockeyStickCheckArea>("StickCheck", 0f, 0f, 6f, 6f, puck.transform).Set("parent", puck);
		puck.Set("svgRender", SceneKit.Add<SVGRenderer>("Visual", puck.transform)).Set("svgList", new List<SVGAsset> { ScriptableObject.CreateInstance<SVGAsset>() })
			.Set("ownedAreas", new List<ActionArea> { check });
		Animal cow = Scenes.Animal("Cow", AnimalType.Cow, ice, 5f, -1.5f);
		// The stick starts in the right hand of the cow standing on the ice.
		Scenes.Item<ItemHolidayMountainIceHockeyStick>("Stick", 30222, cow.RightHandArea, 6.5f, 0.5f);
		ItemScene.Start(floor, ice);
		// The puck is moved onto the ice at (0, 0) before the swing.
		ItemScene.Drag(new Vector2(-6f, -4.5f), new Vector2(0f, 0f));

		// The cow is dragged left from x 5 to x 0, which swings the stick through the puck.
		ItemScene.Press(new Vector2(5f, -1.5f));
		ItemScene.MoveTo(new Vector2(5f, -1.5f), new Vector2(0f, -1.5f));
		ItemScene.Release(new Vector2(0f, -1.5f));
		EngineHost.Advance(0.7f);

		Assert.Equal(ice, puck.CurrentArea);
		// After 0.7 seconds the puck is still on the ice and has been pushed left to between -7
		// and -2.
		Assert.InRange(puck.transform.position.x, -7f, -2f);
	}

	[Fact]
	public void BreakingTheFrozenCubeSetsTheWildAnimalFree()
	{
		ItemWildAnimal owl = null;
		HolidayMountainFrozenCube cube = null;
		ForestTests.Scene(floor =>
		{
			SaveableObjectStatic block = SceneKit.Add<SaveableObjectStatic>("IceBlock", floor.transform, 6f, 3f).Set("uniqueDataID", "static_ICEBLOCK");
			cube = Scenes.Area<HolidayMountainFrozenCube>("FrozenCube", 0f, 0f, 2f, 2f, block.transform);
			block.Set("ownedAreas", new List<ActionArea> { cube });
			floor.PossessedObjects.Add(block);
			owl = ForestTests.WildAnimal("Owl", WildAnimalTypes.Owl, cube, 6f, 1f);
			var onTap = new UnityEvent();
			onTap.AddListener(cube.Break);
			// The receiver and the ObjectTappable together let a tap on the cube call Break.
			cube.gameObject.AddComponent<DPRaycastReceiver>();
			cube.gameObject.AddComponent<ObjectTappable>().Set("onTap", onTap);
		});

		// The tap point (6.8, 1.8) is chosen to fall on the cube.
		StreetScene.Tap(new Vector2(6.8f, 1.8f));
		EngineHost.Advance(0.5f);

		// After breaking, the cube's slot is empty, the owl is on the floor at y -1, and it plays
		// its first active clip.
		Assert.False(cube.IsSlotTaken());
		Assert.Equal(Object.FindObjectOfType<LocalSceneManager>().GetSaveableAreas()[0], owl.CurrentArea);
		Assert.Equal(-1f, owl.transform.position.y, 2);
		Assert.Equal(WildAnimalManager.GetWildAnimalData(WildAnimalTypes.Owl).activeAnimations[0].SVGList, owl.GetComponentInChildren<StreetSVGAnimator>().Frames);
	}
}
