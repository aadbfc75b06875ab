// Stand-in for the Unity engine: not Unity, only the members that src/, the example (the host) and the tests use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public enum KeyCode { Escape, Mouse0, A, D }

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
	}

	public static class Screen {
		public static int width = 800, height = 600;
	}

	public static class Time {
		public static float timeScale = 1, fixedDeltaTime = 0.02f;
	}

	// In memory for the run; a key never set reads 0.
	public static class PlayerPrefs {
		static Dictionary<string, float> values = new Dictionary<string, float>();
		public static int GetInt(string key) => (int)GetFloat(key);
		public static float GetFloat(string key) => values.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	// The host switches to the requested scene at the end of the frame.
	public static class Application {
		public static string loadedLevelName, requested;
		public static void LoadLevel(string name) => requested = name;
	}

	// The host feeds one frame's input at a time.
	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = held;
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static int touchCount;
		public static void Feed(HashSet<KeyCode> keys, Dictionary<string, float> frameAxes, int touches) {
			before = held;
			held = keys;
			axes = frameAxes;
			touchCount = touches;
		}
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
		public static bool GetKeyUp(KeyCode key) => before.Contains(key) && !held.Contains(key);
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
	}

	// Draws by writing each box and button on standard output; the host sets the frame's click.
	public static class GUI {
		public static GUISkin skin;
		public static (float x, float y)? click;
		public static void Box(Rect r, string text) => Console.WriteLine("box " + text);
		public static bool Button(Rect r, string text) {
			Console.WriteLine("button " + text);
			return click is var (x, y) && x >= r.x && x < r.x + r.width && y >= r.y && y < r.y + r.height;
		}
	}

	public class Object {
		public string name;
		bool destroyed;
		// Destroyed objects leave the scene at the end of the frame; the host asks with if (obj).
		public static void Destroy(Object obj) => obj.destroyed = true;
		public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;
	}

	public class Texture : Object { }

	public class GUISkin : Object { }

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		// Calls the named method, public or private, on each of this object's scripts.
		public void SendMessage(string methodName, object value = null) {
			foreach (var component in components.ToArray()) {
				var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	// No parents here, so local and world position are one; each angle is kept in [0, 360).
	public class Transform : Component {
		Vector3 angles;
		public Vector3 position;
		public Vector3 localPosition { get => position; set => position = value; }
		public Vector3 localEulerAngles {
			get => angles;
			set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
		}
		static float Wrap(float angle) => (angle % 360 + 360) % 360;
	}

	public class Collider : Component { }

	// Mass 1: a force adds force x fixedDeltaTime to the velocity.
	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * Time.fixedDeltaTime;
		public void AddTorque(float x, float y, float z) => angularVelocity += new Vector3(x, y, z) * Time.fixedDeltaTime;
	}

	public class MonoBehaviour : Component {
		public static void print(object message) => Console.WriteLine(message);
	}
}
