// Stand-in for the Unity engine (not rebuilt): only the members the game calls, acting as the engine
// does for them, plus Engine, the host's call to run a frame. Cameras look along +z, orthographic.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;
		internal virtual bool alive { get { return !destroyed; } }
		// if(obj): the object exists and isn't destroyed
		public static implicit operator bool(Object o){ return o != null && o.alive; }
		// destroyed at the end of the frame
		public static void Destroy(Object o){ Engine.toDestroy.Add(o); }
		// copies a prefab's objects into the scene
		public static Object Instantiate(Object original){
			Transform t = Copy(((GameObject)original).transform, null);
			t.name += "(Clone)";
			return t.gameObject;
		}
		static Transform Copy(Transform from, Transform parent){
			Transform t = new GameObject(from.name).transform;
			t.parent = parent;
			t.localPosition = from.localPosition;
			t.localEulerAngles = from.localEulerAngles;
			t.localScale = from.localScale;
			foreach(Transform child in from.children) Copy(child, t);
			return t;
		}
	}

	public class GameObject : Object {
		public Transform transform;
		internal List<Component> components = new List<Component>();
		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.roots.Add(transform);
		}
		// adds a component and wakes it
		public T AddComponent<T>() where T : Component, new(){
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Call(c, "Awake");
			return c;
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public Camera camera { get { return GetComponent<Camera>(); } }
		// by name anywhere in the scene, or by path ("A/B/C")
		public static GameObject Find(string path){
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach(Transform t in Engine.All()){
				if(t.name != first) continue;
				Transform found = slash < 0 ? t : t.Find(path.Substring(slash + 1));
				if(found) return found.gameObject;
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool alive { get { return gameObject.alive; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component {
		public Vector3 localPosition, localEulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform parentT;
		public Transform parent {
			get { return parentT; }
			set {
				(parentT == null ? Engine.roots : parentT.children).Remove(this);
				parentT = value;
				(value == null ? Engine.roots : value.children).Add(this);
			}
		}
		// world position through the parent chain
		public Vector3 position { get { return parentT == null ? localPosition : parentT.position + localPosition; } }
		public Transform Find(string path){
			Transform t = this;
			foreach(string n in path.Split('/')){
				t = t.children.Find(c => c.name == n);
				if(t == null) return null;
			}
			return t;
		}
		public void Rotate(float x, float y, float z){ localEulerAngles += new Vector3(x, y, z); }
	}

	public class MonoBehaviour : Component {
		public bool enabled = true;
		internal bool started;
		// runs to the first yield now, then one step a frame while its object lives
		public void StartCoroutine(IEnumerator routine){
			if(routine.MoveNext()) Engine.coroutines.Add(Tuple.Create(this, routine));
		}
		public static void print(object message){ Console.WriteLine(message); }
	}

	public class BoxCollider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Camera : Component {
		// world units shown by the screen's height
		public float height = 20f;
		public Ray ScreenPointToRay(Vector3 p){
			float k = height / Screen.height;
			return new Ray { origin = transform.position + new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, 0) };
		}
		public Vector3 WorldToScreenPoint(Vector3 w){
			float k = height / Screen.height;
			Vector3 d = w - transform.position;
			return new Vector3(d.x / k + Screen.width / 2f, d.y / k + Screen.height / 2f, d.z);
		}
	}

	// a ray along +z from origin
	public struct Ray { public Vector3 origin; }

	public struct RaycastHit { public Transform transform; }

	public static class Physics {
		// the nearest box collider in front of the ray's origin that holds its x and y
		public static bool Raycast(Ray ray, out RaycastHit hit){
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach(Transform t in Engine.All()){
				BoxCollider box = t.GetComponent<BoxCollider>();
				Vector3 p = t.position;
				if(box && p.z >= ray.origin.z && p.z < nearest && Math.Abs(ray.origin.x - p.x) <= box.size.x / 2 && Math.Abs(ray.origin.y - p.y) <= box.size.y / 2){
					nearest = p.z;
					hit.transform = t;
				}
			}
			return hit.transform != null;
		}
	}

	public enum KeyCode { None, Escape }

	// set by the host for each frame
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		public static KeyCode keyDown;
		public static bool GetMouseButtonDown(int button){ return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button){ return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key){ return key == keyDown; }
	}

	public static class Screen {
		public static int width = 1920, height = 1080;
	}

	public static class Time {
		public static float deltaTime, time;
	}

	public static class Mathf {
		public static float Min(float a, float b){ return Math.Min(a, b); }
		// gradient noise: a hashed unit gradient at each lattice point, blended with a quintic fade; 0..1
		public static float PerlinNoise(float x, float y){
			int ix = (int)Math.Floor(x), iy = (int)Math.Floor(y);
			float fx = x - ix, fy = y - iy;
			float u = fx * fx * fx * (fx * (fx * 6 - 15) + 10), v = fy * fy * fy * (fy * (fy * 6 - 15) + 10);
			float bottom = Lerp(Gradient(ix, iy, fx, fy), Gradient(ix + 1, iy, fx - 1, fy), u);
			float top = Lerp(Gradient(ix, iy + 1, fx, fy - 1), Gradient(ix + 1, iy + 1, fx - 1, fy - 1), u);
			return Math.Clamp(Lerp(bottom, top, v) + 0.5f, 0f, 1f);
		}
		static float Lerp(float a, float b, float t){ return a + (b - a) * t; }
		static float Gradient(int ix, int iy, float dx, float dy){
			uint h = unchecked((uint)ix * 374761393u + (uint)iy * 668265263u);
			h = unchecked((h ^ (h >> 13)) * 1274126177u);
			double angle = (h ^ (h >> 16)) * (2 * Math.PI / uint.MaxValue);
			return (float)(Math.Cos(angle) * dx + Math.Sin(angle) * dy);
		}
	}

	public class AudioClip : Object { }

	// audio output: logs what is played
	public class AudioSource : Component {
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position){ Console.WriteLine("[sound] " + clip.name); }
	}

	// the game's saves, in memory
	public static class PlayerPrefs {
		static Dictionary<string, string> saved = new Dictionary<string, string>();
		public static void SetInt(string key, int value){ saved[key] = value.ToString(); }
		public static int GetInt(string key, int defaultValue){ return saved.ContainsKey(key) ? int.Parse(saved[key]) : defaultValue; }
		public static void SetString(string key, string value){ saved[key] = value; }
		public static string GetString(string key, string defaultValue){ return saved.ContainsKey(key) ? saved[key] : defaultValue; }
		public static void DeleteAll(){ saved.Clear(); }
	}

	// the host's side of the engine: the scene and its frames
	public static class Engine {
		public static List<Transform> roots = new List<Transform>();
		internal static List<Tuple<MonoBehaviour, IEnumerator>> coroutines = new List<Tuple<MonoBehaviour, IEnumerator>>();
		internal static List<Object> toDestroy = new List<Object>();

		// an empty scene at time 0
		public static void Reset(){
			roots.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			Time.time = 0;
		}

		// one frame: Start before a behaviour's first Update, Update while enabled, a step of each
		// coroutine started before this frame, then the frame's destroys; the input is used up
		public static void Frame(float deltaTime){
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			var running = coroutines.ToList();
			foreach(MonoBehaviour b in Behaviours()){
				if(!b.started){ b.started = true; Call(b, "Start"); }
			}
			foreach(MonoBehaviour b in Behaviours()){
				if(b && b.enabled) Call(b, "Update");
			}
			foreach(var c in running){
				if(!c.Item1 || !c.Item2.MoveNext()) coroutines.Remove(c);
			}
			foreach(Object o in toDestroy){
				Transform t = ((GameObject)o).transform;
				t.parent = null;
				roots.Remove(t);
				MarkDestroyed(t);
			}
			toDestroy.Clear();
			Input.mouseDown = Input.mouseUp = false;
			Input.keyDown = KeyCode.None;
		}

		static void MarkDestroyed(Transform t){
			t.gameObject.destroyed = true;
			foreach(Transform child in t.children) MarkDestroyed(child);
		}

		internal static IEnumerable<Transform> All(){
			var stack = new Stack<Transform>(Enumerable.Reverse(roots));
			while(stack.Count > 0){
				Transform t = stack.Pop();
				yield return t;
				for(int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
		}

		static List<MonoBehaviour> Behaviours(){
			return All().SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Call(Component c, string method){
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
