/*
 * Runs a callable once after a delay. Create spawns a dedicated GameObject carrying this
 * component, and Update counts the timer down by dt each frame. When the timer reaches zero it
 * calls the function and destroys its own GameObject.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class LazyAction : BaconMonoBehaviour
{
	protected float wait_timer = default(float);
	protected ICallable act_func = null;
	protected bool is_finished = default(bool);
	public LazyAction()
	{
		act_func = null;
	}
	public object func
	{
		set
		{
			object callable = value;
			// Values that are not already ICallable are converted through the Boo runtime.
			if (!(value is ICallable)) callable = RuntimeServices.Coerce(callable, typeof(ICallable));
			act_func = (ICallable)callable;
		}
	}
	public static LazyAction Create(float wait)
	{
		GameObject obj = new GameObject("LazyAction");
		LazyAction lazy = (LazyAction)obj.AddComponent(typeof(LazyAction));
		lazy.init(wait);
		return lazy;
	}
	public static LazyAction Create(float wait, ICallable func)
	{
		LazyAction lazy = Create(wait);
		lazy.act_func = func;
		return lazy;
	}
	public void init(float wait)
	{
		wait_timer = wait;
	}
	public void Update()
	{
		wait_timer -= dt;
		// A wait of zero or less fires on the first Update; is_finished blocks a second call,
		// since Unity destroys the object only at the end of the frame.
		if (!(wait_timer > 0) && !is_finished)
		{
			act_func.Call(new object[] {});
			GameObject.Destroy(gameObject);
			is_finished = true;
		}
	}
}
