using System;
using Boo.Lang;
using UnityEngine;
using Xunit;

// One class, as the scripts keep static state.
public class BaconTests
{
	/// <summary>
	/// Twice the game's 320 by 480 screen, so positions scale by one half.
	/// </summary>
	public BaconTests()
	{
		Screen.width = 640;
		Screen.height = 960;
	}

	static BaconTouch Mouse(float x, float y, bool down = false, bool up = false)
	{
		// No fingers, so InputDevice reads the mouse.
		Input.touches = new Touch[0];
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseButtonDown = down;
		Input.mouseButtonUp = up;
		BaconTouch.InputDevice();
		return BaconTouch.touches[0];
	}

	static BaconTouch[] Fingers(params (float x, float y, TouchPhase phase)[] fingers)
	{
		Input.touches = Array.ConvertAll(fingers, f => new Touch { position = new Vector3(f.x, f.y, 0), phase = f.phase });
		BaconTouch.InputDevice();
		return BaconTouch.touches;
	}

	[Fact]
	public void MouseFramesGoThroughEachPhase()
	{
		// Releasing first clears any press left by another fact.
		Mouse(10, 20, up: true);
		Assert.True(Mouse(10, 20, down: true).isBegan);
		Assert.True(BaconTouch.use_mouse && BaconTouch.count == 1);
		Assert.True(Mouse(10, 20).isStationary);
		Assert.True(Mouse(30, 40).isMoved);
		Assert.True(Mouse(30, 40, up: true).isEnded);
		// With no button down after Ended, the record stays Canceled even when the mouse moves,
		// until the next press.
		Assert.True(Mouse(30, 40).isCanceled);
		Assert.True(Mouse(50, 60).isCanceled);
		Assert.True(Mouse(70, 80, down: true).isBegan);
	}

	[Fact]
	public void TouchInputFillsBothRecords()
	{
		var touches = Fingers((1, 2, TouchPhase.Began), (3, 4, TouchPhase.Stationary));
		Assert.True(!BaconTouch.use_mouse && BaconTouch.count == 2);
		Assert.True(touches[1].isStationary && touches[1].position == new Vector3(3, 4, 0));
		Fingers((5, 6, TouchPhase.Moved));
		// The array returned earlier is updated in place, so touches[0] shows this frame.
		Assert.True(BaconTouch.count == 1 && touches[0].isMoved);
		// A record past count is reset to Canceled at zero.
		Assert.True(touches[1].isCanceled && touches[1].position == Vector3.zero);
		Fingers();
		Assert.True(BaconTouch.use_mouse);
	}

	[Fact]
	public void StartIsMarkedOnTheFirstFrameOnly()
	{
		// Ending both fingers makes the next Began count as a start.
		Fingers((0, 0, TouchPhase.Ended), (0, 0, TouchPhase.Ended));
		var touches = Fingers((100, 960, TouchPhase.Began), (640, 0, TouchPhase.Moved));
		Assert.True(touches[0].isStarted && touches[1].isStarted);
		// (640, 0) scales to x 320 and y 480 - 0 = 480.
		Assert.Equal(new Vector3(320, 480, 0), BaconTouch.beganPositions[1]);
		Fingers((200, 200, TouchPhase.Moved), (300, 300, TouchPhase.Moved));
		Assert.False(touches[0].isStarted || touches[1].isStarted);
		// (100, 960) became (50, 480 - 480) = (50, 0) and is kept after the start frame.
		Assert.Equal(new Vector3(50, 0, 0), touches[0].beganPosition);
		Fingers((0, 0, TouchPhase.Canceled));
		Assert.True(Fingers((0, 0, TouchPhase.Began))[0].isStarted);
	}

	[Fact]
	public void BaconPositionScalesAndFlipsIntoTheGameScreen()
	{
		// x 200 / 2 = 100, y flipped: 480 - 360 / 2 = 300.
		Assert.Equal(new Vector3(100, 300, 0), Mouse(200, 360).baconPosition);
	}

	[Fact]
	public void HitObjectPicksTheNearestObjectThatTheMaskLetsThrough()
	{
		var camera = (Camera)new GameObject("camera").AddComponent(typeof(Camera));
		camera.transform.position = new Vector3(320, 480, -100);
		GameObject Sphere(float z, string layer)
		{
			var obj = new GameObject(layer) { layer = LayerMask.NameToLayer(layer) };
			obj.AddComponent(typeof(SphereCollider));
			obj.transform.position = new Vector3(100, 100, z);
			return obj;
		}
		var far = Sphere(10, "Default");
		var ignored = Sphere(0, "BaconIgnore");
		// Nearer than far, but the default mask skips it, as it skips BaconIgnore.
		Sphere(5, "Ignore Raycast");
		var touch = Mouse(100, 100);
		Assert.Same(far, touch.hitObject(camera));
		Assert.Same(ignored, touch.hitObject(camera, 1 << 8));
		Assert.Same(ignored, BaconTouch.raycastHit.transform.gameObject);
		Assert.Null(touch.hitObject(null));
	}

	[Fact]
	public void CopyTakesTheWholeRecord()
	{
		Mouse(10, 20, up: true);
		var copy = new BaconTouch();
		BaconTouch.Copy(copy, Mouse(10, 20, down: true));
		Assert.True(copy.isBegan && copy.isStarted && copy.position == new Vector3(10, 20, 0));
		Assert.Equal(BaconTouch.touches[0].beganPosition, copy.beganPosition);
	}

	class Counter : ICallable
	{
		public int calls;
		public object Call(object[] args) => ++calls;
	}

	[Fact]
	public void LazyActionCallsOnceWhenTheWaitRunsOut()
	{
		Time.deltaTime = 0.1f;
		var counter = new Counter();
		var lazy = LazyAction.Create(0.25f, counter);
		int delegateCalls = 0;
		var delegated = LazyAction.Create(0.15f);
		delegated.func = (Action)(() => delegateCalls++);
		for (int frame = 0; frame < 4; ++frame)
		{
			// At 0.1 a frame, the 0.15 wait has passed after two updates and the 0.25 wait after
			// three.
			Assert.Equal((frame > 2 ? 1 : 0, frame > 1 ? 1 : 0), (counter.calls, delegateCalls));
			lazy.Update();
			delegated.Update();
		}
		Assert.Null(GameObject.Find("LazyAction"));
		Assert.Equal((1, 1), (counter.calls, delegateCalls));
	}
}
