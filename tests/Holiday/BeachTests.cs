/*
 * Checks beach items end to end. Each test builds areas and items with Scenes and SceneKit and
 * sets their private fields through Set. ItemScene.Start then initializes the scene root, and it
 * has to run before any touch is sent. Input goes in as ItemScene presses, moves and drags or
 * StreetScene taps at world points. EngineHost.Step and Advance run frames, so that timed effects,
 * sounds, tilts and animations can be asserted afterwards. Two tests use ForestTests.Scene
 * instead, which loads the saved street with its cow at (0, -2) and adds the item to its floor.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using Xunit;

public class BeachTests
{
	/// <summary>
	/// xUnit makes a new instance for every test, so this reset gives each test a fresh data
	/// folder, a reset engine world and a new main camera.
	/// </summary>
	public BeachTests() => ItemScene.Reset();

	[Fact]
	public void ConchDroppedInTheSeaShowsTheSeaThrough()
	{
		ActionAreaAttach beach = Scenes.Area<ActionAreaAttach>("Beach", 0f, -3f, 30f, 2f);
		ActionAreaAttach sea = Scenes.Area<ActionAreaAttach>("SeaWaterArea", 6f, 2f, 4f, 2f);
		// The drag below starts at the point given here, so the press lands on the conch's
		// collider.
		BeachConchItem conch = Scenes.Item<BeachConchItem>("Conch", 30101, beach, -2f, -3f);
		// The overlay is a child of the conch and is handed to its private seaSVG field; the test
		// reads only its alpha.
		SVGRenderer overlay = SceneKit.Add<SVGRenderer>("Sea", conch.transform);
		conch.Set("seaSVG", overlay);
		ItemScene.Start(beach, sea);

		ItemScene.Drag(new Vector2(-2f, -3f), new Vector2(6f, 2f));

		Assert.Equal(sea, conch.CurrentArea);
		// Dropped in the sea, the overlay's alpha is 0.4, compared to three decimal places.
		Assert.Equal(0.4f, overlay.color.a, 3);
		// The finger is pressed and moved but never released, so alpha is back to 1 while the
		// conch is still being dragged, not only after it lands somewhere.
		ItemScene.Press(new Vector2(6f, 2f));
		ItemScene.MoveTo(new Vector2(6f, 2f), new Vector2(0f, 0f));
		Assert.Equal(1f, overlay.color.a, 3);
	}

	[Fact]
	public void BottleMapOpensAndClosesOnTap()
	{
		ActionAreaAttach beach = Scenes.Area<ActionAreaAttach>("Beach", 0f, -3f, 30f, 2f);
		BeachDriftBottleMap map = Scenes.Item<BeachDriftBottleMap>("Map", 30102, beach, 2f, -3f);
		StreetSVGAnimator animation = StreetScene.Animator("MapAnimation", map);
		EffectController effect = SceneKit.Add<EffectController>("Sparkle", map.transform);
		// The open and close sound names match the two entries put in customSounds, which are the
		// names the sound assertions look up.
		map.Set("mapAnimation", animation).Set("effect", effect).Set("openSoundName", "MapOpen").Set("closeSoundName", "MapClose")
			.Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("MapOpen"), Scenes.Sound("MapClose") });
		ItemScene.Start(beach);
		// The collider is read after Start, so the sizes asserted below are the ones the map sets
		// when it opens and closes.
		BoxCollider2D box = map.GetComponent<BoxCollider2D>();

		StreetScene.Tap(new Vector2(2f, -3f));

		Assert.True(map.IsOpen);
		Assert.True(animation.direction && animation.isPlaying);
		// Open, the box grows to 2.4 by 1.8; closing puts it back to 1 by 1.2.
		Assert.Equal(new Vector2(2.4f, 1.8f), box.size);
		Assert.True(effect.IsPlaying);
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("MapOpen"));

		StreetScene.Tap(new Vector2(2f, -3f));

		Assert.False(map.IsOpen || animation.direction);
		Assert.Equal(new Vector2(1f, 1.2f), box.size);
		// Closing stops the open sound as well as starting the close sound.
		Assert.False(ItemSoundManager.Instance.IsSoundPlaying("MapOpen"));
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("MapClose"));
	}

	[Fact]
	public void MegaphoneTogglesOnTapsOnceItsSoundHasEnded()
	{
		ActionAreaAttach beach = Scenes.Area<ActionAreaAttach>("Beach", 0f, -3f, 30f, 2f);
		BeachMegaphoneItem megaphone = Scenes.Item<BeachMegaphoneItem>("Megaphone", 30103, beach, 2f, -3f);
		EffectController effect = SceneKit.Add<EffectController>("Waves", megaphone.transform);
		megaphone.Set("effect", effect).Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Megaphone") });
		ItemScene.Start(beach);
		StreetScene.Tap(new Vector2(2f, -3f));
		Assert.True(effect.IsPlaying);
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Megaphone"));
		// A second tap while the megaphone's sound still plays leaves the effect running.
		StreetScene.Tap(new Vector2(2f, -3f));
		Assert.True(effect.IsPlaying);
		// After 1.1 seconds a tap does turn the effect off, which is the toggle the test name ties
		// to the sound having ended.
		EngineHost.Advance(1.1f);
		StreetScene.Tap(new Vector2(2f, -3f));
		Assert.False(effect.IsPlaying);
	}

	[Fact]
	public void SandBucketScoopsAndPoursTiltingWithParticles()
	{
		ActionAreaAttach beach = Scenes.Area<ActionAreaAttach>("Beach", 0f, -3f, 30f, 2f);
		BeachSandBucketItem bucket = Scenes.Item<BeachSandBucketItem>("Bucket", 30104, beach, 2f, -3f);
		SVGRenderer sand = SceneKit.Add<SVGRenderer>("Sand", bucket.transform);
		EffectController particle = SceneKit.Add<EffectController>("Particles", bucket.transform);
		Transform model = SceneKit.Child("Model", bucket.transform).transform;
		bucket.Set("sandSVG", sand).Set("particle", particle).Set("model", model).Set("scoopSoundName", "Scoop").Set("castleSoundName", "Castle")
			.Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Scoop"), Scenes.Sound("Castle") });
		ItemScene.Start(beach);

		// The bucket is filled by calling SetBucketState directly, with no touch.
		bucket.SetBucketState(true);
		EngineHost.Advance(0.15f);

		Assert.True(bucket.IsFull && sand.enabled);
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Scoop"));
		Assert.True(particle.IsPlaying);
		// localEulerAngles reports 0 to 360 degrees, so only a positive tilt of 5 to 44 degrees
		// passes here, 0.15 s in.
		Assert.InRange(model.localEulerAngles.z, 5f, 44f);
		// At 0.45 s in total the tilt is back to 0 and the particles have stopped.
		EngineHost.Advance(0.3f);
		Assert.Equal(0f, model.localEulerAngles.z, 3);
		Assert.False(particle.IsPlaying);

		// Emptying hides the sand at once, swaps the Scoop sound for Castle, and needs no extra
		// frames.
		bucket.SetBucketState(false);

		Assert.False(sand.enabled);
		Assert.False(ItemSoundManager.Instance.IsSoundPlaying("Scoop"));
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Castle"));
	}

	[Fact]
	public void VolleyballSoundsOnceWhenItComesToRest()
	{
		ActionAreaAttach beach = Scenes.Area<ActionAreaAttach>("Beach", 0f, -3f, 30f, 2f);
		ActionAreaAttach court = Scenes.Area<ActionAreaAttach>("Court", 6f, 2f, 4f, 2f);
		// The ball is built by hand. Its BeachVolleyball type is fetched by name from the assembly
		// of BeachConchItem, added as an ItemDraggable, given its id and sound, and put into the
		// beach's PossessedObjects.
		GameObject go = SceneKit.Child("Volleyball", beach.transform, -2f, 0f);
		go.Box(1f, 1f);
		var ball = (ItemDraggable)go.AddComponent(typeof(BeachConchItem).Assembly.GetType("DRATEREX.Town.Holiday.BeachVolleyball"));
		ball.Set("itemId", 30105).Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Beach_Volleyball") });
		beach.PossessedObjects.Add(ball);
		ItemDraggable towel = Scenes.Item<ItemDraggable>("Towel", 30106, beach, 2f, -3f);
		ItemScene.Start(beach, court);

		ItemScene.Drag(new Vector2(-2f, -3f), new Vector2(5f, 2f));

		Assert.Equal(court, ball.CurrentArea);
		// The volleyball sound plays once the ball lands in the court.
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Beach_Volleyball"));
		EngineHost.Advance(1f);
		// A second item, the towel, lands in the same court a second later, and the ball's sound
		// is not playing afterwards.
		ItemScene.Drag(new Vector2(2f, -3f), new Vector2(7f, 2f));
		Assert.Equal(court, towel.CurrentArea);
		Assert.False(ItemSoundManager.Instance.IsSoundPlaying("Beach_Volleyball"));
	}

	[Fact]
	public void FlyPlaneFliesWithAnAnimalAboardAndComesBackWhenItLeaves()
	{
		BeachFlyPlane station = null;
		Transform plane = null;
		ForestTests.Scene(floor =>
		{
			// The fly-plane station stands on the street floor. It has a unique data id, and its
			// plane carries the seat area the cow is dropped into.
			station = SceneKit.Add<BeachFlyPlane>("FlyPlane", floor.transform, 6f, 2f).Set("uniqueDataID", "static_FLYPLANE");
			plane = SceneKit.Child("Plane", station.transform).transform;
			plane.gameObject.Box(3f, 1f);
			plane.gameObject.AddComponent<ZenvoRix.DPDrag2D>();
			StreetStreet1CarAttachArea seat = Scenes.Area<StreetStreet1CarAttachArea>("Seat", 0f, 0.5f, 1.5f, 1f, plane);
			station.Set("animalAttachArea", seat).Set("thePlane", plane).Set("ownedAreas", new List<ActionArea> { seat });
			// The stop point sits at the station's origin and the fly point 4 units above it; the
			// plane moves between the two.
			SceneKit.Child("StopAttachPosition", station.transform);
			SceneKit.Child("FlyAttachPosition", station.transform, 0f, 4f);
			floor.PossessedObjects.Add(station);
		});
		Animal cow = SaveWorld.Find<Animal>(1002);

		// The cow starts at (0, -2) in the street save and is dragged onto the seat at (6, 0.5).
		ItemScene.Drag(new Vector2(0f, -2f), new Vector2(6f, 0.5f));
		EngineHost.Advance(1f);

		// One second after boarding, the plane is up near the fly point, at half its width with
		// its collider on. The cow's right hand is inactive and its face is happy.
		Assert.InRange(plane.position.y, 3.5f, 4.5f);
		Assert.Equal(0.5f, plane.localScale.x, 3);
		Assert.True(plane.GetComponent<Collider2D>().enabled);
		Assert.Equal(ObjectState.InActive, cow.RightHandArea.CurrentState);
		Assert.Equal(AnimalFaceType.Happy, cow.AnimalVisual.GetAnimalFaceType());

		// The press goes 0.6 above the cow's pivot so that it hits the cow while it rides, not the
		// plane.
		Vector2 top = (Vector2)cow.transform.position + new Vector2(0f, 0.6f);
		ItemScene.Drag(top, new Vector2(-6f, -2f));
		// Right after the cow leaves, the plane is part way down. After 4 more seconds it is back
		// at (6, 0) at full scale, with its collider off and the cow's hand active again.
		Assert.InRange(plane.position.y, 1f, 4f);
		EngineHost.Advance(4f);

		ItemScene.AssertAt(new Vector2(6f, 0f), plane);
		Assert.Equal(1f, plane.localScale.x, 3);
		Assert.False(plane.GetComponent<Collider2D>().enabled);
		Assert.Equal(ObjectState.Active, cow.RightHandArea.CurrentState);
	}

	[Fact]
	public void FloatDipsWithASplashWhenAnAnimalSettlesOnIt()
	{
		BeachOnSeaItem ring = null;
		ForestTests.Scene(floor =>
		{
			ring = Scenes.Item<BeachOnSeaItem>("SwimRing", 30402, floor, 6f, -2f);
			ring.Set("ownedAreas", new List<ActionArea> { Scenes.Area<ActionAreaAttachSlot>("RingSeat", 0f, 0.5f, 1.5f, 1f, ring.transform) });
			// The ring's splash sound is given to a SoundPlayer on the LocalSceneManager, and the
			// final assertion reads that player rather than ItemSoundManager.
			ZenvoRix.SoundPlayer sounds = SceneKit.Add<ZenvoRix.SoundPlayer>("SoundPlayer");
			SceneKit.Add<ZenvoRix.SoundList>("Sounds", sounds.transform).sounds = new[] { Scenes.Sound("SwimmingPool_SwimmingRing") };
			Object.FindObjectOfType<LocalSceneManager>().Set("soundPlayer", sounds);
		});

		// Press, move and release are used instead of Drag because Drag would advance half a
		// second and skip the dip.
		ItemScene.Press(new Vector2(0f, -2f));
		ItemScene.MoveTo(new Vector2(0f, -2f), new Vector2(6f, -1.5f));
		ItemScene.Release(new Vector2(6f, -1.5f));
		// lowest starts at 0 and keeps the smallest offset from the rest height of -2 over 30
		// frames. The for loop's iterator runs one frame after each sample.
		float lowest = 0f;
		for (int i = 0; i < 30; i++, EngineHost.Step())
			lowest = Mathf.Min(lowest, ring.transform.position.y + 2f);

		// The cow's area is a child of the ring, so it sits in the ring's seat slot.
		Assert.Equal(ring.transform, SaveWorld.Find<Animal>(1002).CurrentArea.transform.parent);
		// The ring dips 0.2 to 0.31 below rest, then returns to exactly -2.
		Assert.InRange(lowest, -0.31f, -0.2f);
		Assert.Equal(-2f, ring.transform.position.y, 3);
		Assert.True(LocalSceneManager.Instance.SoundPlayer.IsSoundPlaying("SwimmingPool_SwimmingRing"));
	}

	[Fact]
	public void SurfboardSpraysAndSoundsOnlyWhileDraggedAndStaysWhereLeft()
	{
		ActionAreaAttach sea = Scenes.Area<ActionAreaAttach>("Sea", 0f, 0f, 30f, 8f);
		BeachSurfboard board = Scenes.Item<BeachSurfboard>("Surfboard", 30107, sea, -4f, 0f);
		EffectController spray = SceneKit.Add<EffectController>("Spray", board.transform), trail = SceneKit.Add<EffectController>("Trail", board.transform);
		board.Set("boardEffect", new[] { spray, trail }).Set("boardSoundName", "Surf")
			.Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Surf") });
		ItemScene.Start(sea);

		// While the board is held and moving, both effects and the Surf sound are on.
		ItemScene.Press(new Vector2(-4f, 0f));
		ItemScene.MoveTo(new Vector2(-4f, 0f), new Vector2(3f, 1f));
		Assert.True(spray.IsPlaying && trail.IsPlaying);
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Surf"));
		ItemScene.Release(new Vector2(3f, 1f));
		EngineHost.Advance(0.5f);

		Assert.False(spray.IsPlaying || trail.IsPlaying);
		Assert.False(ItemSoundManager.Instance.IsSoundPlaying("Surf"));
		// Dropped at (3, 1) the board belongs to no area. It still stays where it was left: its x
		// rounds to 3.0 at one decimal.
		Assert.Null(board.CurrentArea);
		Assert.Equal(3f, board.transform.position.x, 1);
	}
}
