// Plain stand-in for the Unity engine, which cannot run here: only the members that src/ and
// example/ call. What the engine sets each frame are plain statics for the host to set.
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 660, 661
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public override string ToString() => $"({x}, {y}, {z})";
	}

	public struct Rect
	{
		public float width, height;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector3 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		// Button 0 pressed or released in this frame.
		public static bool mouseButtonDown, mouseButtonUp;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseButtonUp;
	}

	public static class Screen
	{
		public static int width, height;
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public class Object
	{
		public static void Destroy(Object obj) => GameObject.live.Remove(obj as GameObject);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class MonoBehaviour : Component { }

	public class SphereCollider : Component
	{
		public float radius = 0.5f;
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		readonly List<Component> components = new List<Component>();
		public string name;
		public int layer;
		public Transform transform { get; }
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			live.Add(this);
		}
		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public static GameObject Find(string name) => live.Find(obj => obj.name == name);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	// Orthographic, looking along +z, centred on its position, one world unit a screen pixel.
	public class Camera : Component
	{
		public Ray ScreenPointToRay(Vector3 point) =>
			new Ray { origin = transform.position + new Vector3(point.x - Screen.width / 2f, point.y - Screen.height / 2f, 0), direction = new Vector3(0, 0, 1) };
	}

	public static class Physics
	{
		// The nearest sphere in front of the ray's origin whose layer is in the mask.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = default(RaycastHit);
			foreach (var obj in GameObject.live)
			{
				var sphere = obj.GetComponent<SphereCollider>();
				if (sphere == null || (layerMask & (1 << obj.layer)) == 0) continue;
				Vector3 to = obj.transform.position - ray.origin;
				float along = Vector3.Dot(to, ray.direction), off = Vector3.Dot(to, to) - along * along;
				float distance = along - (float)Math.Sqrt(sphere.radius * sphere.radius - off);
				// A miss gives NaN.
				if (distance >= 0 && distance <= maxDistance)
				{
					maxDistance = distance;
					hit.transform = obj.transform;
				}
			}
			return hit.transform != null;
		}
	}

	public static class LayerMask
	{
		// Unity's built-in layers and the game's own user layer, as its Tags and Layers settings give them.
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "BaconIgnore" };
		public static int NameToLayer(string name) => Array.IndexOf(layers, name);
	}
}
