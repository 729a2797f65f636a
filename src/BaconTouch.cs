/*
 * Collects per-frame pointer input into two shared touch slots, so that mouse and touch screens
 * can be read the same way. InputDevice should run once per frame before any slot is read. It maps
 * the mouse onto slot 0 when no hardware touches exist, and otherwise copies the first two
 * hardware touches. It then calls firstTouchUpdate, which flags touches that have just started and
 * records where they began. The hitObject overloads raycast from a screen point to find the
 * GameObject under it.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class BaconTouch
{
	[NonSerialized]
	protected static bool use_mouse_ = default(bool);
	[NonSerialized]
	protected static int count_ = default(int);
	/// <summary>
	/// Canceled doubles as the idle state for a slot with no active pointer.
	/// </summary>
	protected TouchPhase phase_ = TouchPhase.Canceled;
	protected Vector3 position_ = Vector3.zero;
	protected bool is_touching = default(bool);
	protected bool is_started = default(bool);
	protected Vector3 beganPosition_ = Vector3.zero;
	[NonSerialized]
	protected static bool is_touched = default(bool);
	[NonSerialized]
	protected static int mask__ = default(int);
	[NonSerialized]
	protected static BaconTouch[] touches_ = new BaconTouch[]{new BaconTouch(), new BaconTouch()};
	[NonSerialized]
	protected static Vector3[] beganPositions_ = new Vector3[]{Vector3.zero, Vector3.zero};
	[NonSerialized]
	protected static Vector3 last_mouse_position = Vector3.zero;
	[NonSerialized]
	protected static RaycastHit raycast_hit = default(RaycastHit);
	public static void Copy(BaconTouch touch, BaconTouch original)
	{
		touch.phase_ = original.phase_;
		touch.position_ = original.position_;
		touch.is_touching = original.is_touching;
		touch.is_started = original.is_started;
		touch.beganPosition_ = original.beganPosition_;
	}
	public static bool use_mouse => use_mouse_;
	public static BaconTouch[] touches => touches_;
	public static Vector3[] beganPositions => beganPositions_;
	public static int count => count_;
	public Vector3 position => position_;
	/// <summary>
	/// Scales pixels into the size given by Bacon.screen and flips y so it grows downward; e.g.
	/// screen height 1000, target 500, y 800 gives (1000-800)*500/1000 = 100.
	/// </summary>
	public Vector3 baconPosition
	{
		get
		{
			Vector3 pos = Vector3.zero;
			pos.x = position_.x * Bacon.screen.width / Screen.width;
			pos.y = ((Screen.height - position_.y) * Bacon.screen.height) / Screen.height;
			return pos;
		}
	}
	public bool isBegan => phase_ == TouchPhase.Began;
	public bool isEnded => phase_ == TouchPhase.Ended;
	public bool isMoved => phase_ == TouchPhase.Moved;
	public bool isCanceled => phase_ == TouchPhase.Canceled;
	public bool isStationary => phase_ == TouchPhase.Stationary;
	public bool isStarted => is_started;
	public Vector3 beganPosition => beganPosition_;
	public BaconTouch()
	{
		phase_ = TouchPhase.Canceled;
		position_ = Vector3.zero;
		beganPosition_ = Vector3.zero;
	}
	public static void InputDevice()
	{
		// In mouse mode slot 1 is never written here and keeps whatever state it last had.
		use_mouse_ = Input.touchCount == 0;
		if (use_mouse_)
		{
			count_ = 1;
			// Reset each frame, so the phase only becomes Began or Ended on the frame the button
			// changes.
			touches_[ 0 ].phase_ = TouchPhase.Canceled;
			touches_[ 0 ].position_ = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				touches_[ 0 ].phase_ = TouchPhase.Began;
				is_touched = true;
			}
			if (Input.GetMouseButtonUp(0))
			{
				touches_[ 0 ].phase_ = TouchPhase.Ended;
				is_touched = false;
			}
			if (last_mouse_position != Input.mousePosition)
			{
				// The press frame keeps Began even if the mouse also moved.
				if (is_touched && !touches_[ 0 ].isBegan) touches_[ 0 ].phase_ = TouchPhase.Moved;
				last_mouse_position = Input.mousePosition;
			}
			else if (is_touched && touches_[ 0 ].is_touching) touches_[ 0 ].phase_ = TouchPhase.Stationary;
		}
		else
		{
			count_ = Input.touchCount;
			// Slots with no matching hardware touch are set idle at the origin.
			for (int i = 0; i < touches_.Length; ++i)
			{
				if (i < count_)
				{
					var touch = Input.GetTouch(i);
					touches_[ RuntimeServices.NormalizeArrayIndex(touches_, i) ].position_ = touch.position;
					touches_[ RuntimeServices.NormalizeArrayIndex(touches_, i) ].phase_ = touch.phase;
				}
				else
				{
					touches_[ RuntimeServices.NormalizeArrayIndex(touches_, i) ].phase_ = TouchPhase.Canceled;
					touches_[ RuntimeServices.NormalizeArrayIndex(touches_, i) ].position_ = Vector3.zero;
				}
			}
		}
		firstTouchUpdate();
	}
	/// <summary>
	/// is_started is true for only one frame per touch; a Moved phase on an untracked slot also
	/// counts as a start.
	/// </summary>
	public static void firstTouchUpdate()
	{
		for (int i = 0; i < touches_.Length; ++i)
		{
			var touch = touches_[ RuntimeServices.NormalizeArrayIndex(touches_, i) ];
			touch.is_started = false;
			if (!(touch.is_touching))
			{
				if (touch.isBegan || touch.isMoved)
				{
					touch.is_started = true;
					touch.is_touching = true;
					touch.beganPosition_ = touch.baconPosition;
					beganPositions_[ RuntimeServices.NormalizeArrayIndex(beganPositions_, i) ] = touch.baconPosition;
					continue;
				}
			}
			// Because idle slots read Canceled, tracking clears whenever a slot has no pointer.
			if (touch.isEnded || touch.isCanceled)
			{
				touch.is_touching = false;
			}
		}
	}
	public GameObject hitObject(Camera camera)
	{
		return hitObject(camera, position);
	}
	public GameObject hitObject(Camera camera, int mask)
	{
		return hitObject(camera, position, mask);
	}
	/// <summary>
	/// The default mask is built lazily and cached; zero means not built yet. It holds every layer
	/// except BaconIgnore and Ignore Raycast.
	/// </summary>
	public static GameObject hitObject(Camera camera, Vector3 point)
	{
		if (mask__ == 0)
		{
			mask__ = -1;
			mask__ = checked(mask__ - (1 << LayerMask.NameToLayer("BaconIgnore")));
			mask__ = checked(mask__ - (1 << LayerMask.NameToLayer("Ignore Raycast")));
		}
		return hitObject(camera, point, mask__);
	}
	public static GameObject hitObject(Camera camera, Vector3 point, int mask)
	{
		// A null camera yields null rather than a raycast.
		if (camera == null)
		{
			return null;
		}
		else
		{
			Ray ray = camera.ScreenPointToRay(point);
			// Rays reach 1000 units; the hit is kept in shared state that raycastHit exposes.
			return (Physics.Raycast(ray, out raycast_hit, 1000, mask)) ? raycast_hit.transform.gameObject : null;
		}
	}
	public static RaycastHit raycastHit => raycast_hit;
}
