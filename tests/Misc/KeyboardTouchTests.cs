/*
 * Tests for touches that don't come from the screen. In editor mode a keyboard simulator moves a
 * fake finger with the arrow keys and presses it with right Alt, and showing the debug console
 * switches input off. The constructor turns on editor mode, adds the simulator and steps once so
 * it is running. The handlers on DPInput record each touch event.
 */
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Base.DPConsole;
using DRATEREX.Town.Core;
using UnityEngine;
using Xunit;
using ZenvoRix;

// Touches that don't come from the screen: the editor's keyboard fingers, and the debug console
// that switches input off while it shows.
public class KeyboardTouchTests
{
	public KeyboardTouchTests()
	{
		ItemScene.Reset();
		EngineHost.IsEditor = true;
		SceneKit.Add<DPKeyboardTouchSimulator>("KeyboardTouchSimulator");
		EngineHost.Step();
	}

	/// <summary>
	/// The key is held for the given number of frames and released without a further step, so the
	/// frame that handles the release belongs to the caller.
	/// </summary>
	static void Hold(KeyCode key, int frames)
	{
		EngineHost.Key(key, true);
		EngineHost.Step(frames);
		EngineHost.Key(key, false);
	}

	[Fact]
	public void ArrowsMoveTheFirstFingerAndRightAltTouchesWithIt()
	{
		var touches = new List<(int finger, TouchPhase phase, Vector2 at)>();
		DPInput.Instance.OnTouchDown += t => touches.Add((t.fingerId, t.touchPhase, t.touchPosition));
		DPInput.Instance.OnTouching += t => touches.Add((t.fingerId, t.touchPhase, t.touchPosition));
		DPInput.Instance.OnTouchUp += t => touches.Add((t.fingerId, t.touchPhase, t.touchPosition));

		// Three frames of the right arrow place the finger at (20, 0) before any touch, so the
		// touch begins there.
		Hold(KeyCode.RightArrow, 3);
		EngineHost.Key(KeyCode.RightAlt, true);
		EngineHost.Step();
		// The simulated finger has id -2, which can't clash with real touches numbered from 0.
		Assert.Equal(-2, DPInput.Touches.Single().fingerId);
		Hold(KeyCode.UpArrow, 3);
		EngineHost.Key(KeyCode.RightAlt, false);
		EngineHost.Step();

		// The recorded events are: Began when Alt goes down, Moved for each of the three up-arrow
		// frames, and Ended when Alt is released, at (20, 20).
		Assert.Equal(new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Moved, TouchPhase.Moved, TouchPhase.Ended }, touches.Select(t => t.phase));
		Assert.True(touches.All(t => t.finger == -2));
		Assert.True(Vector2.Distance(new Vector2(20f, 0f), touches[0].at) < 1e-3f);
		Assert.True(Vector2.Distance(new Vector2(20f, 20f), touches[4].at) < 1e-3f);
		Assert.Empty(DPInput.Touches);
	}

	[Fact]
	public void ConsoleSwitchesInputOffAndOnAndTheHeldFakeFingerKeepsItsTouch()
	{
		TownGameSettings.Setup();
		var downs = new List<int>();
		var ups = new List<int>();
		DPTouch fake = null;
		DPInput.Instance.OnTouchDown += t => { downs.Add(t.fingerId); fake = fake ?? t; };
		DPInput.Instance.OnTouchUp += t => ups.Add(t.fingerId);
		EngineHost.Key(KeyCode.RightAlt, true);
		EngineHost.Step();

		// Opening the console at once ends the fake finger's touch, and taps made while it shows
		// produce no new touch down.
		DPConsole.Toggle(true);
		Assert.Equal(new[] { -2 }, ups);
		EngineHost.Tap(new Vector2(960f, 540f));
		EngineHost.Step(2);
		Assert.Single(downs);

		// With the console closed, a real tap is reported again as finger 0. The first touch
		// recorded is still the fake finger's.
		DPConsole.Toggle(false);
		EngineHost.Tap(new Vector2(960f, 540f));
		EngineHost.Step(2);
		Assert.Equal(new[] { -2, 0 }, downs);
		Assert.Equal(-2, fake.fingerId);
	}
}
