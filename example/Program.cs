// Does the engine's part: sets the stand-in's screen, input and frame time, calls the scripts
// as the engine would, and prints what they give back.
using System;
using Boo.Lang;
using UnityEngine;

/// <summary>
/// Program is itself an ICallable so that it can be handed to LazyAction.Create, and its Call only
/// reports that it ran, along with the current frame.
/// </summary>
class Program : ICallable
{
	/// <summary>
	/// Set by the frame loop in Main and read by Ran, so each printed line names its frame; it
	/// stays 0 until that loop starts.
	/// </summary>
	static int frame;

	public object Call(object[] args) => Ran("Create(wait, ICallable)");

	static object Ran(string what)
	{
		Console.WriteLine($"frame {frame}: {what} runs");
		return null;
	}

	static void Print(BaconTouch t) =>
		Console.WriteLine($"{(t.isBegan ? "Began" : t.isMoved ? "Moved" : t.isStationary ? "Stationary" : t.isEnded ? "Ended" : "Canceled")} started {t.isStarted} at {t.position}, bacon {t.baconPosition}, began {t.beganPosition}");

	/// <summary>
	/// One frame of mouse input: the button flags hold only for this InputDevice call, and they are
	/// cleared afterwards so the next call is a frame with the button held or left up.
	/// </summary>
	static void Mouse(float x, float y, bool down = false, bool up = false)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseButtonDown = down;
		Input.mouseButtonUp = up;
		BaconTouch.InputDevice();
		Input.mouseButtonDown = Input.mouseButtonUp = false;
		Print(BaconTouch.touches[0]);
	}

	static void Fingers(params Touch[] touches)
	{
		Input.touches = touches;
		BaconTouch.InputDevice();
		Console.WriteLine($"{touches.Length} fingers: count {BaconTouch.count}");
		// Prints every record in BaconTouch.touches, including records past count, not only the
		// first count records.
		Array.ForEach(BaconTouch.touches, Print);
	}

	static void Main()
	{
		Screen.width = 640;
		Screen.height = 960;
		Mouse(100, 100, down: true);
		Mouse(200, 300);
		Mouse(200, 300);
		Mouse(200, 300, up: true);
		Fingers(new Touch { position = new Vector3(10, 20, 0), phase = TouchPhase.Began }, new Touch { position = new Vector3(30, 40, 0), phase = TouchPhase.Moved });
		// A frame with no fingers, after which the tests expect BaconTouch to use the mouse again.
		Fingers();

		var touch = BaconTouch.touches[0];
		var camera = (Camera)new GameObject("camera").AddComponent(typeof(Camera));
		// With a 640 by 960 screen, ScreenPointToRay subtracts 320 and 480 and this position adds
		// them back, so screen point (x, y) casts from world (x, y, -100).
		camera.transform.position = new Vector3(320, 480, -100);
		foreach (var (name, z) in new[] { ("near", 0f), ("far", 10f) })
		{
			var obj = new GameObject(name);
			obj.AddComponent(typeof(SphereCollider));
			obj.transform.position = touch.position + new Vector3(0, 0, z);
		}
		// NameToLayer gives 8 here, so 1 << 8 below lets only this sphere through.
		GameObject.Find("near").layer = LayerMask.NameToLayer("BaconIgnore");
		Console.WriteLine($"hit {touch.hitObject(camera).name}, through BaconIgnore only {touch.hitObject(camera, 1 << 8).name}");
		var copy = new BaconTouch();
		BaconTouch.Copy(copy, touch);
		Console.WriteLine($"copy at {copy.position}");

		Time.deltaTime = 0.25f;
		var lazies = new[] { LazyAction.Create(0.5f, new Program()), LazyAction.Create(1) };
		lazies[1].func = (Action)(() => Ran("func = delegate"));
		// A distinct name lets GameObject.Find tell the two actions apart.
		lazies[1].gameObject.name = "delegate";
		for (frame = 1; frame <= 5; ++frame)
			foreach (var lazy in lazies)
				if (GameObject.Find(lazy.gameObject.name) == lazy.gameObject) lazy.Update();
		Console.WriteLine($"both gone: {GameObject.Find("LazyAction") == null && GameObject.Find("delegate") == null}");
	}
}
