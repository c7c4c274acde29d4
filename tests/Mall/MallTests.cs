/*
 * Tests for the mall's play-ground items and the police station's screen and mugshot parts. Each
 * test builds its objects with the Scenes and SceneKit helpers, fills private fields through Set
 * by name, starts ItemScene with the areas that hold items, drives drags and taps, moves time on
 * with EngineHost, and then checks states, areas and renderers. The constructor resets ItemScene,
 * so one test leaves nothing behind for the next.
 */
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;
using Xunit;

public class MallTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this reset runs before every test.
	/// </summary>
	public MallTests() => ItemScene.Reset();

	[Fact]
	public void EggClosesWithItsTopOnAndOpensOnTap()
	{
		// The floor is where items start and where they fall back when they leave a slot.
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		MallPlayGroundEggItem egg = Scenes.Item<MallPlayGroundEggItem>("Egg", 20801, floor, 2f, -3f);
		// The pet slot is parented to the egg and takes only animal-sized items.
		ActionAreaAttachSlot inside = Scenes.Area<ActionAreaAttachSlot>("PetInside", 0f, 0f, 0.8f, 0.8f, egg.transform).Set("acceptedSizes", ItemDraggableSize.Animal);
		// The top area gets a link back to its egg, so a top dropped on it can close that egg.
		MallPlayGroundCombineEggArea topArea = Scenes.Area<MallPlayGroundCombineEggArea>("TopArea", 0f, 1f, 1f, 0.6f, egg.transform).Set("petEggItem", egg);
		// Both areas are listed as the egg's own, so Start reaches them through the egg and needs
		// only the floor.
		egg.Set("petArea", inside).Set("eggTopArea", topArea).Set("ownedAreas", new List<ActionArea> { inside, topArea })
			.Set("customSounds", new List<ZenvoRix.SoundInfo> { Scenes.Sound("Item_Egg") });
		MallPlayGroundEggTopItem top = Scenes.Item<MallPlayGroundEggTopItem>("EggTop", 20802, floor, -3f, -3f);
		ItemScene.Start(floor);

		// The drag picks the top up at (-3, -3) and drops it at (2, -2), one unit above the egg at
		// (2, -3), where the top area sits.
		ItemScene.Drag(new Vector2(-3f, -3f), new Vector2(2f, -2f));

		Assert.Equal(topArea, top.CurrentArea);
		// With the top on, the egg is closed, so the pet slot is inactive and hidden and the top
		// can't be dragged.
		Assert.Equal(ObjectState.InActiveAndHiding, inside.CurrentState);
		Assert.Equal(ObjectState.InActive, top.CurrentState);

		// The tap at (2, -3.3) hits the egg's body below the top area, and the half second lets
		// the sound start and the top come off.
		StreetScene.Tap(new Vector2(2f, -3.3f));
		EngineHost.Advance(0.5f);

		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Item_Egg"));
		Assert.Equal(ObjectState.Active, inside.CurrentState);
		Assert.Equal(floor, top.CurrentArea);
		Assert.Equal(ObjectState.Active, top.CurrentState);
		// Switching the floor off also switches off the collider of the egg lying on it.
		floor.ToggleArea(ObjectState.InActive);
		Assert.False(egg.GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void JigsawPiecesSnapOnlyIntoTheirSlotsAreSavedAndScatterWhenDone()
	{
		// The board at (0, 2) carries both slots, so they lie at (-2, 2) and (2, 2) in the world.
		ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
		GameObject board = SceneKit.Child("Board", null, 0f, 2f);
		PlayGroundJigsawAreaSlot first = Scenes.Area<PlayGroundJigsawAreaSlot>("Slot0", -2f, 0f, 1f, 1f, board.transform).Set("jigsawIndex", 0);
		PlayGroundJigsawAreaSlot second = Scenes.Area<PlayGroundJigsawAreaSlot>("Slot1", 2f, 0f, 1f, 1f, board.transform).Set("jigsawIndex", 1);
		// Each of the three pictures gets its own asset, so Assert.Same can tell which one a
		// renderer shows.
		var pictures = new JigsawItemType[3];
		for (int i = 0; i < 3; i++)
			pictures[i] = new JigsawItemType { jigsawType = (JigsawTypeEnum)i, jigsawSVG = ScriptableObject.CreateInstance<SVGAsset>() };
		DPPlane plane = SceneKit.Add<DPPlane>("DragPlane", null, 0f, -0.5f).Set("width", 10f).Set("height", 6f);
		var pieces = new List<MallPlayGroundJigsawItem>();
		for (int i = 0; i < 2; i++)
		{
			// For i = 0 the piece starts at x -4, and for i = 1 at x 4.
			MallPlayGroundJigsawItem piece = Scenes.Item<MallPlayGroundJigsawItem>("Piece" + i, 20803, floor, -4f + 8f * i, -3f);
			// Each piece's index is the same as the index of its slot.
			pieces.Add(piece.Set("jigsawIndex", i).Set("jigsawRenderer", SceneKit.Add<SVGRenderer>("Picture", piece.transform)).Set("jigsawItemAsset", pictures));
		}
		// The slots are passed to Start because no item owns them.
		ItemScene.Start(floor, first, second);
		pieces.ForEach(piece => piece.SetDragPlane(plane));

		// Piece 0 is dropped on slot 1 at (2, 2). The indexes don't match, so it stays on the
		// floor.
		ItemScene.Drag(new Vector2(-4f, -3f), new Vector2(2f, 2f));
		Assert.Equal(floor, pieces[0].CurrentArea);
		// Dropped on its own slot at (-2, 2), piece 0 is accepted, and its save data then records
		// the right position.
		ItemScene.Drag(pieces[0].transform.position, new Vector2(-2f, 2f));
		var saved = (JigsawSaveData)pieces[0].GetSaveData();
		Assert.True(saved.RightPosition);
		Assert.Equal(JigsawTypeEnum.RedDinosaur, saved.JigsawType);

		// Once the second piece is in its slot, every slot is filled.
		ItemScene.Drag(new Vector2(4f, -3f), new Vector2(2f, 2f));
		Assert.Equal(second, pieces[1].CurrentArea);
		// After 2.5 seconds the finished puzzle has scattered. Both pieces are back on the floor,
		// inside the drag plane's 10-unit width (x from -5 to 5), they show one shared picture,
		// and piece 1 is no longer in the right position.
		EngineHost.Advance(2.5f);

		Assert.All(pieces, piece => Assert.Equal(floor, piece.CurrentArea));
		Assert.All(pieces, piece => Assert.InRange(piece.transform.position.x, -5f, 5f));
		Assert.Same(pieces[0].GetComponentInChildren<SVGRenderer>().vectorGraphics, pieces[1].GetComponentInChildren<SVGRenderer>().vectorGraphics);
		Assert.False(((JigsawSaveData)pieces[1].GetSaveData()).RightPosition);
		// Applying piece 0's save data to piece 1 copies its index, its picture and its
		// right-position flag.
		pieces[1].ApplySaveData(saved);
		Assert.Equal(0, pieces[1].JigsawIndex);
		Assert.Same(pictures[0].jigsawSVG, pieces[1].GetComponentInChildren<SVGRenderer>().vectorGraphics);
		Assert.True(((JigsawSaveData)pieces[1].GetSaveData()).RightPosition);
	}

	[Fact]
	public void PoliceCameraPictureRendersOnlyWhileTheScreenIsSeen()
	{
		// The picture camera sits far off at (100, 100) and starts disabled. Only the culling
		// component on the screen turns it on.
		Camera picture = SceneKit.Add<Camera>("CameraPicture", null, 100f, 100f);
		picture.enabled = false;
		GameObject screen = SceneKit.Child("Screen", null, 0f, 0f);
		screen.AddComponent<SpriteRenderer>();
		screen.AddComponent<StreetPoliceStationCameraCulling>().Set("CameraPicture", picture);

		EngineHost.Step();
		Assert.True(picture.enabled);
		// Moving the main camera to x 40 takes the screen at the origin out of view, so the next
		// step turns the picture camera off.
		ItemScene.Camera.transform.position = new Vector3(40f, 0f, -10f);
		EngineHost.Step();
		Assert.False(picture.enabled);
	}

	[Fact]
	public void MugshotShowsARandomAnimalFaceHairAndColourEachTime()
	{
		GameObject mugshot = SceneKit.Child("Mugshot");
		var parts = new Dictionary<string, SVGRenderer>();
		// Each renderer is registered under the name of the helper field it fills.
		foreach (string part in new[] { "head", "face", "frontHair", "rearHair" })
			parts[part] = SceneKit.Add<SVGRenderer>(part, mugshot.transform);
		StreetPoliceStationFaceHelper helper = mugshot.AddComponent<StreetPoliceStationFaceHelper>();
		foreach (var part in parts)
			helper.Set(part.Key, part.Value);
		helper.Setup();

		SVGAsset lastHead = null;
		var faceTypes = new HashSet<AnimalFaceType>();
		// Each of the 12 rounds works back from the head asset to its animal type, then from the
		// face asset to its face type. It checks that the head differs from the previous round and
		// that both hair renderers share one colour.
		for (int i = 0; i < 12; i++)
		{
			helper.ChangeVisualRandomly();
			AnimalType type = ((AnimalType[])System.Enum.GetValues(typeof(AnimalType))).First(t => AnimalPartsManager.GetSVG(t)?.GetBodyPart(AnimalPartType.Head) == parts["head"].vectorGraphics);
			AnimalSVGs svg = AnimalPartsManager.GetSVG(type);
			faceTypes.Add(((AnimalFaceType[])System.Enum.GetValues(typeof(AnimalFaceType))).First(f => svg.GetFace(f) == parts["face"].vectorGraphics));
			Assert.NotSame(lastHead, parts["head"].vectorGraphics);
			Assert.Equal(parts["frontHair"].color, parts["rearHair"].color);
			lastHead = parts["head"].vectorGraphics;
		}
		// Over 12 rounds more than one face type must appear.
		Assert.True(faceTypes.Count > 1);
	}
}
