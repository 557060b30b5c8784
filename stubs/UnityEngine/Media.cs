// A plain stand-in for the Unity engine, which can't be had here: animation, sound, cameras, input,
// saved prefs and gizmos. Nothing is drawn or heard; what plays is recorded.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer, StopAll }
	public enum WrapMode { Once, Loop }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape }

	public class AnimationState
	{
		public string name;
		public float length, time, speed = 1;
		public WrapMode wrapMode;
	}

	/// <summary>Clips by name with a length; the one playing advances by deltaTime × speed.</summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState current;

		public void AddClip(string name, float length, WrapMode wrapMode)
		{
			states[name] = new AnimationState { name = name, length = length, wrapMode = wrapMode };
		}

		public AnimationState this[string name]
		{
			get { return Has(name) ? states[name] : null; }
		}

		public bool isPlaying
		{
			get { return current != null && (current.wrapMode == WrapMode.Loop || current.time < current.length); }
		}

		public bool IsPlaying(string name) { return isPlaying && current.name == name; }

		/// <summary>
		/// The mode argument is ignored and only one clip plays at a time, whereas Unity's
		/// PlayMode.StopSameLayer stops only clips on the same layer and leaves clips on other
		/// layers playing.
		/// </summary>
		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (!Has(name)) return false;
			current = states[name];
			current.time = 0;
			return true;
		}

		/// <summary>Starts the clip from the beginning, unless it is the one already playing.</summary>
		public void CrossFade(string name, float fadeLength = 0.3f)
		{
			// fadeLength is ignored and the switch is instant, whereas Unity's CrossFade blends
			// from the playing clips to the new one over fadeLength seconds.
			if (!IsPlaying(name)) Play(name);
		}

		bool Has(string name)
		{
			if (name != null && states.ContainsKey(name)) return true;
			Engine.Log("Error: the animation state " + name + " could not be found on " + gameObject.name);
			return false;
		}

		internal void Advance(float deltaTime)
		{
			if (current != null) current.time += deltaTime * current.speed;
		}

		internal override Component CloneFor(GameObject owner)
		{
			Animation copy = (Animation)base.CloneFor(owner);
			copy.states = states.ToDictionary(s => s.Key, s => new AnimationState { name = s.Value.name, length = s.Value.length, wrapMode = s.Value.wrapMode, speed = s.Value.speed });
			copy.current = null;
			return copy;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Records the names of what it played.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public List<string> played = new List<string>();

		public void Play() { played.Add(clip != null ? clip.name : ""); }
		public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot.name); }

		internal override Component CloneFor(GameObject owner)
		{
			AudioSource copy = (AudioSource)base.CloneFor(owner);
			copy.played = new List<string>();
			return copy;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool value; return bools.TryGetValue(name, out value) && value; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class Canvas : Behaviour { }

	public class Texture : Object { }

	public class GUITexture : Behaviour
	{
		public Color color = Color.black;
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	/// <summary>Keys and touches that the host set for this frame only.</summary>
	public static class Input
	{
		internal static List<KeyCode> keys = new List<KeyCode>(), nextKeys = new List<KeyCode>();
		internal static List<Touch> touches = new List<Touch>(), nextTouches = new List<Touch>();

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		internal static void NextFrame()
		{
			keys = nextKeys;
			touches = nextTouches;
			nextKeys = new List<KeyCode>();
			nextTouches = new List<Touch>();
		}

		internal static void Clear()
		{
			keys.Clear();
			touches.Clear();
			nextKeys.Clear();
			nextTouches.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Always 1080 here, whereas Unity gives the pixel height of the actual screen or window.
		/// </summary>
		public static int height { get { return 1080; } }
	}

	/// <summary>Saved numbers, kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Engine.Prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { Engine.Prefs[key] = value; }
	}

	/// <summary>Prints a line for each shape that the editor would draw.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { Engine.Log("gizmo sphere " + color + " " + center + " r" + radius); }
		public static void DrawLine(Vector3 from, Vector3 to) { Engine.Log("gizmo line " + color + " " + from + " " + to); }
	}
}
