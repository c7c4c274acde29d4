using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using SVGImporter;
using UnityEngine;
using Xunit;

public class BeachTests
{
	public BeachTests() => ItemScene.Reset();

	public static StreetSVGAnimator Animator(string name, Transform parent, int frames)
	{
		var animator = SceneKit.Add<StreetSVGAnimator>(name, parent).Set("playOnAwake", false);
		var assets = new SVGAsset[frames];
		for (int i = 0; i < frames; i++)
			assets[i] = ScriptableObject.CreateInstance<SVGAsset>();
		animator.Frames = assets;
		return animator;
	}

	[Fact]
	public void ConchDroppedInTheSeaShowsTheSeaThrough()
	{
		ActionAreaAttach beach = ItemScene.Area<ActionAreaAttach>("Beach", 0f, -3f, 30f, 2f);
		ActionAreaAttach sea = ItemScene.Area<ActionAreaAttach>("SeaWaterArea", 6f, 2f, 4f, 2f);
		BeachConchItem conch = ItemScene.Item<BeachConchItem>("Conch", 30101, beach, -2f, -3f);
		SVGRenderer overlay = SceneKit.Add<SVGRenderer>("Sea", conch.transform);
		conch.Set("seaSVG", overlay);
		ItemScene.Start(beach, sea);

		ItemScene.Drag(new Vector2(-2f, -3f), new Vector2(6f, 2f));

		Assert.Equal(sea, conch.CurrentArea);
		Assert.Equal(0.4f, overlay.color.a, 3);
		ItemScene.Press(new Vector2(6f, 2f));
		ItemScene.MoveTo(new Vector2(6f, 2f), new Vector2(0f, 0f));
		Assert.Equal(1f, overlay.color.a, 3);
	}

	[Fact]
	public void BottleMapOpensAndClosesOnTap()
	{
		ActionAreaAttach beach = ItemScene.Area<ActionAreaAttach>("Beach", 0f, -3f, 30f, 2f);
		BeachDriftBottleMap map = ItemScene.Item<BeachDriftBottleMap>("Map", 30102, beach, 2f, -3f);
		StreetSVGAnimator animation = Animator("MapAnimation", map.transform, 6);
		EffectController effect = SceneKit.Add<EffectController>("Sparkle", map.transform);
		map.Set("mapAnimation", animation).Set("effect", effect).Set("openSoundName", "MapOpen").Set("closeSoundName", "MapClose")
			.Set("customSounds", new List<ZenvoRix.SoundInfo> { ItemScene.Sound("MapOpen"), ItemScene.Sound("MapClose") });
		ItemScene.Start(beach);
		BoxCollider2D box = map.GetComponent<BoxCollider2D>();

		ItemScene.Press(new Vector2(2f, -3f));
		ItemScene.Release(new Vector2(2f, -3f));

		Assert.True(map.IsOpen);
		Assert.True(animation.direction && animation.isPlaying);
		Assert.Equal(new Vector2(2.4f, 1.8f), box.size);
		Assert.True(effect.IsPlaying);
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("MapOpen"));

		ItemScene.Press(new Vector2(2f, -3f));
		ItemScene.Release(new Vector2(2f, -3f));

		Assert.False(map.IsOpen || animation.direction);
		Assert.Equal(new Vector2(1f, 1.2f), box.size);
		Assert.False(ItemSoundManager.Instance.IsSoundPlaying("MapOpen"));
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("MapClose"));
	}

	[Fact]
	public void MegaphoneTogglesOnTapsOnceItsSoundHasEnded()
	{
		ActionAreaAttach beach = ItemScene.Area<ActionAreaAttach>("Beach", 0f, -3f, 30f, 2f);
		BeachMegaphoneItem megaphone = ItemScene.Item<BeachMegaphoneItem>("Megaphone", 30103, beach, 2f, -3f);
		EffectController effect = SceneKit.Add<EffectController>("Waves", megaphone.transform);
		megaphone.Set("effect", effect).Set("customSounds", new List<ZenvoRix.SoundInfo> { ItemScene.Sound("Megaphone") });
		ItemScene.Start(beach);
		void Tap()
		{
			ItemScene.Press(new Vector2(2f, -3f));
			ItemScene.Release(new Vector2(2f, -3f));
		}

		Tap();
		Assert.True(effect.IsPlaying);
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Megaphone"));
		Tap();
		Assert.True(effect.IsPlaying);
		EngineHost.Advance(1.1f);
		Tap();
		Assert.False(effect.IsPlaying);
	}

	[Fact]
	public void SandBucketScoopsAndPoursTiltingWithParticles()
	{
		ActionAreaAttach beach = ItemScene.Area<ActionAreaAttach>("Beach", 0f, -3f, 30f, 2f);
		BeachSandBucketItem bucket = ItemScene.Item<BeachSandBucketItem>("Bucket", 30104, beach, 2f, -3f);
		SVGRenderer sand = SceneKit.Add<SVGRenderer>("Sand", bucket.transform);
		EffectController particle = SceneKit.Add<EffectController>("Particles", bucket.transform);
		Transform model = SceneKit.Child("Model", bucket.transform).transform;
		bucket.Set("sandSVG", sand).Set("particle", particle).Set("model", model).Set("scoopSoundName", "Scoop").Set("castleSoundName", "Castle")
			.Set("customSounds", new List<ZenvoRix.SoundInfo> { ItemScene.Sound("Scoop"), ItemScene.Sound("Castle") });
		ItemScene.Start(beach);

		bucket.SetBucketState(true);
		EngineHost.Advance(0.15f);

		Assert.True(bucket.IsFull && sand.enabled);
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Scoop"));
		Assert.True(particle.IsPlaying);
		Assert.InRange(model.localEulerAngles.z, 5f, 44f);
		EngineHost.Advance(0.3f);
		Assert.Equal(0f, model.localEulerAngles.z, 3);
		Assert.False(particle.IsPlaying);

		bucket.SetBucketState(false);

		Assert.False(sand.enabled);
		Assert.False(ItemSoundManager.Instance.IsSoundPlaying("Scoop"));
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Castle"));
	}

	[Fact]
	public void VolleyballSoundsOnceWhenItComesToRest()
	{
		ActionAreaAttach beach = ItemScene.Area<ActionAreaAttach>("Beach", 0f, -3f, 30f, 2f);
		ActionAreaAttach court = ItemScene.Area<ActionAreaAttach>("Court", 6f, 2f, 4f, 2f);
		GameObject go = SceneKit.Child("Volleyball", beach.transform, -2f, 0f);
		go.Box(1f, 1f);
		var ball = (ItemDraggable)go.AddComponent(typeof(BeachConchItem).Assembly.GetType("DRATEREX.Town.Holiday.BeachVolleyball"));
		ball.Set("itemId", 30105).Set("customSounds", new List<ZenvoRix.SoundInfo> { ItemScene.Sound("Beach_Volleyball") });
		beach.PossessedObjects.Add(ball);
		ItemDraggable towel = ItemScene.Item<ItemDraggable>("Towel", 30106, beach, 2f, -3f);
		ItemScene.Start(beach, court);

		ItemScene.Drag(new Vector2(-2f, -3f), new Vector2(5f, 2f));

		Assert.Equal(court, ball.CurrentArea);
		Assert.True(ItemSoundManager.Instance.IsSoundPlaying("Beach_Volleyball"));
		EngineHost.Advance(1f);
		ItemScene.Drag(new Vector2(2f, -3f), new Vector2(7f, 2f));
		Assert.Equal(court, towel.CurrentArea);
		Assert.False(ItemSoundManager.Instance.IsSoundPlaying("Beach_Volleyball"));
	}
}
