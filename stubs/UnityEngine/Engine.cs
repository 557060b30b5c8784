// A plain stand-in for the Unity engine, which can't be had here: the host side that the example
// and the tests drive. It keeps the scene, runs frames at 30 a second and feeds input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroyQueue = new List<GameObject>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static string activeScene = "";
		static string sceneToLoad;
		static bool inFrame;

		/// <summary>Builders of the scenes that SceneManager.LoadScene can load, by name.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Every line printed, since the last Reset.</summary>
		public static readonly List<string> Output = new List<string>();
		public static readonly Dictionary<string, int> Prefs = new Dictionary<string, int>();

		internal class Pending
		{
			public MonoBehaviour target;
			public string method;
			public float due, repeat;
			public Pending(MonoBehaviour target, string method, float delay, float repeat)
			{
				this.target = target;
				this.method = method;
				this.repeat = repeat;
				due = Time.time + delay;
			}
		}

		public static void Log(string line)
		{
			Console.WriteLine(line);
			Output.Add(line);
		}

		/// <summary>Every object of the scene, active or not; prefabs kept out are not in it.</summary>
		public static IEnumerable<GameObject> All { get { return objects.Where(o => !o.destroyed).ToArray(); } }

		internal static IEnumerable<GameObject> ActiveObjects() { return All.Where(o => o.activeInHierarchy); }

		/// <summary>Takes an object and its children out of the scene, for Instantiate to copy.</summary>
		public static GameObject KeepOut(GameObject prefab)
		{
			objects.Remove(prefab);
			foreach (Transform child in prefab.transform.children) KeepOut(child.gameObject);
			return prefab;
		}

		/// <summary>Empties the scene and puts prefs, input, time and the random numbers back to
		/// where they start.</summary>
		public static void Reset(int seed = 1)
		{
			DropScene();
			destroyQueue.Clear();
			Output.Clear();
			Prefs.Clear();
			Input.Clear();
			activeScene = "";
			sceneToLoad = null;
			Time.timeScale = 1;
			Time.time = 0;
			AudioListener.volume = 1;
			GoogleMobileAdsScript.Instance = new GoogleMobileAdsScript();
			Random.InitState(seed);
		}

		internal static void RequestScene(string name)
		{
			sceneToLoad = name;
			if (!inFrame) LoadPendingScene();
		}

		static void LoadPendingScene()
		{
			string name = sceneToLoad;
			sceneToLoad = null;
			Action build;
			if (!Scenes.TryGetValue(name, out build))
			{
				Log("Error: Scene '" + name + "' couldn't be loaded: it is not registered");
				return;
			}
			DropScene();
			activeScene = name;
			Log("Scene loaded: " + name);
			build();
		}

		/// <summary>Destroys every object of the scene, with its pending invokes and contacts.</summary>
		static void DropScene()
		{
			foreach (GameObject o in objects) o.destroyed = true;
			objects.Clear();
			invokes.Clear();
			Physics.contacts.Clear();
		}

		/// <summary>Runs frames for the given number of seconds.</summary>
		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--) Frame();
		}

		public static void Frame()
		{
			inFrame = true;
			Input.NextFrame();
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			WakeAll();
			foreach (Behaviour b in Running().Where(b => !b.started).ToArray())
				if (Runs(b)) { b.started = true; Call(b, "Start"); }
			foreach (Behaviour b in Running().Where(b => b.started).ToArray())
				if (Runs(b)) Call(b, "Update");
			foreach (Pending p in invokes.Where(p => p.due <= Time.time + 1e-4f).ToArray())
			{
				if (p.repeat > 0) p.due += p.repeat; else invokes.Remove(p);
				if (p.target) Call(p.target, p.method);
			}
			foreach (Animation a in Running().OfType<Animation>().ToArray()) a.Advance(Time.deltaTime);
			Physics.Contacts();
			foreach (GameObject o in destroyQueue) Remove(o);
			destroyQueue.Clear();
			Input.Clear();
			inFrame = false;
			if (sceneToLoad != null) LoadPendingScene();
		}

		static void Remove(GameObject o)
		{
			o.destroyed = true;
			objects.Remove(o);
			if (o.transform.parent != null) o.transform.parent.children.Remove(o.transform);
			foreach (Transform child in o.transform.children.ToArray()) Remove(child.gameObject);
		}

		static IEnumerable<Behaviour> Running()
		{
			return ActiveObjects().SelectMany(o => o.components).OfType<Behaviour>().Where(b => b.enabled);
		}

		static bool Runs(Behaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>Awake, once, for every component of an active object that hasn't had it.</summary>
		static void WakeAll()
		{
			Component[] sleeping;
			while ((sleeping = ActiveObjects().SelectMany(o => o.components).Where(c => !c.awoken).ToArray()).Length > 0)
				foreach (Component c in sleeping)
					if (!c.awoken && c.gameObject.activeInHierarchy) { c.awoken = true; Call(c, "Awake"); }
		}

		/// <summary>During a frame an object that becomes active wakes at once; the host's own
		/// building waits for the next frame, when its fields are in place.</summary>
		internal static void WakeIfPlaying(GameObject o)
		{
			if (inFrame && o.activeInHierarchy) WakeAll();
		}

		static void Call(Component c, string method)
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) m.Invoke(c, null);
		}

		/// <summary>Calls the named method on every component of the object; true if one had
		/// it.</summary>
		internal static bool Send(GameObject o, string method, object value)
		{
			bool received = false;
			foreach (Component c in o.components.ToArray())
				foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != method || ps.Length > 1) continue;
					m.Invoke(c, ps.Length == 0 ? null : new[] { value });
					received = true;
					break;
				}
			return received;
		}

		/// <summary>The editor's gizmo pass: OnDrawGizmos on every behaviour.</summary>
		public static void DrawGizmos()
		{
			foreach (Behaviour b in All.SelectMany(o => o.components).OfType<Behaviour>().ToArray())
				Call(b, "OnDrawGizmos");
		}

		/// <summary>A key pressed on the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.nextKeys.Add(key); }

		/// <summary>The first touch moved by this much on the next frame.</summary>
		public static void Drag(Vector2 delta)
		{
			Input.nextTouches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = delta });
		}
	}
}
