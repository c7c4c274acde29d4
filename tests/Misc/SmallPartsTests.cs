/*
 * Tests for small scene parts. Each test builds its parts with SceneKit, usually sets their fields
 * directly or by name, steps or advances the engine, and checks the result. Point adds an empty
 * object at a world position to serve as a spawn point, target or bound.
 */
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Small scene parts: the SVG flip modifier, the eyes that follow, the SVG spawn test scene, the
// sun's turning border and a random point on an edge.
public class SmallPartsTests
{
	public SmallPartsTests()
	{
		ItemScene.Reset();
	}

	static Transform Point(string name, float x, float y) => SceneKit.Child(name, null, x, y).transform;

	[Fact]
	public void FlipModifierDrawsTheShapeMirrored()
	{
		SVGAsset bird = ScriptableObject.CreateInstance<SVGAsset>().Set("_layers", new[]
		{
			new SVGLayer { name = "Body", shapes = new[] { new SVGShape { vertices = new[] { new Vector2(1f, 2f), new Vector2(3f, -1f) } } } }
		});
		SVGRenderer renderer = SceneKit.Add<SVGRenderer>("Bird");
		renderer.gameObject.AddComponent<SVGFlipModifier>();
		SVGLayer[] drawn = null;
		// The handler keeps the layers passed in just before drawing, which shows the modifier's
		// effect without rendering anything.
		renderer.OnPrepareForRendering += (layers, asset, force) => drawn = layers;

		renderer.vectorGraphics = bird;
		EngineHost.Step();

		// The flip negates x and keeps y: (1, 2) becomes (-1, 2), and (3, -1) becomes (-3, -1).
		Assert.Equal(new[] { new Vector2(-1f, 2f), new Vector2(-3f, -1f) }, drawn[0].shapes[0].vertices);
	}

	[Fact]
	public void FaceEasesTowardItsTargetByAtMostATenth()
	{
		Transform head = Point("Head", 2f, 1f);
		Transform face = SceneKit.Child("Face", head, 0.5f, 0f).transform;
		LookTest look = head.gameObject.AddComponent<LookTest>();
		look.face = face;
		// The ball lies to the right of and below the head, so the face moves toward positive x
		// and negative y.
		look.target = Point("Ball", 12f, -5f);

		EngineHost.Step();
		// One step moves the face 0.01 on each axis, from (0.5, 0) to (0.51, -0.01).
		Assert.True(Vector2.Distance(new Vector2(0.51f, -0.01f), face.localPosition) < 1e-4f);

		EngineHost.Step(60);
		// After 61 steps the face has stopped 0.1 from where it started on each axis, at (0.6,
		// -0.1).
		Assert.True(Vector2.Distance(new Vector2(0.6f, -0.1f), face.localPosition) < 1e-3f);
	}

	[Fact]
	public void SvgTestSpawnsPandasAndBallsInTheirLanesAndCountsThem()
	{
		SVGTestTwo test = SceneKit.Add<SVGTestTwo>("SVGTest");
		test.pandaprefab = SceneKit.Child("Panda");
		test.ballprefab = SceneKit.Child("Ball");
		test.pandaspawnPoint = Point("PandaSpawn", -8f, 0f);
		test.ballspawnPoint = Point("BallSpawn", 0f, 5f);
		test.left = Point("Left", -4f, 0f);
		test.right = Point("Right", 4f, 0f);
		test.up = Point("Up", 0f, 3f);
		test.down = Point("Down", 0f, -3f);
		test.text = SceneKit.Add<Text>("Count");
		EngineHost.Step();

		// Pandas spawn at the spawn point's x of -8, with y between the down and up points (-3 to
		// 3). The ball spawns at y 5, with x between the left and right points (-4 to 4).
		test.Spawn10Panda();
		test.SpawnBall();

		Transform[] pandas = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Panda(Clone)").ToArray();
		Transform ball = Object.FindObjectsOfType<Transform>().Single(t => t.name == "Ball(Clone)");
		Assert.Equal(10, pandas.Length);
		Assert.All(pandas, p => Assert.True(p.position.x == -8f && p.position.y >= -3f && p.position.y <= 3f));
		Assert.True(ball.position.y == 5f && ball.position.x >= -4f && ball.position.x <= 4f);
		// The count text lists the pandas, the balls and the totals of SVGs and vertices in the
		// scene.
		Assert.Equal("Total panda's : 10\nTotal balls : 1\nTotal svg count : 101\nTotal vertices count : 5803", test.text.text);
	}

	[Fact]
	public void SunBorderTurnsRoundAndARandomPointOfAnUprightEdgeLiesOnIt()
	{
		DayNightSunAnimation sun = SceneKit.Add<DayNightSunAnimation>("Sun");
		StreetSVGAnimator border = SceneKit.Add<SVGRenderer>("Border", sun.transform).gameObject.AddComponent<StreetSVGAnimator>();
		StreetSVGAnimator body = SceneKit.Add<SVGRenderer>("Body", sun.transform).gameObject.AddComponent<StreetSVGAnimator>();
		SVGAsset[] frames = { ScriptableObject.CreateInstance<SVGAsset>() };
		sun.Set("borderAnimation", border).Set("bodyAnimation", body)
			.Set("bodySVGList", new List<DayNightSunAnimation.SVGArray> { new DayNightSunAnimation.SVGArray { svgArray = frames } });
		EdgeCollider2D wall = SceneKit.Add<EdgeCollider2D>("Wall", null, 3f, 0f);
		// The edge runs upright from (0, -1) to (0, 2) around the wall at x 3, so a random point
		// on it keeps x at 3 and y between -1 and 2.
		wall.points = new[] { new Vector2(0f, -1f), new Vector2(0f, 2f) };

		sun.Initialize();
		// Three seconds after Initialize, the border has turned to 180 degrees.
		EngineHost.Advance(3f);
		Vector2 point = StreetUtils.GetRandomPointFromEdgeCollider2d(wall);

		Assert.Equal(180f, border.transform.localEulerAngles.z, 1);
		Assert.True(point.x == 3f && point.y >= -1f && point.y <= 2f, point.ToString());
	}
}
