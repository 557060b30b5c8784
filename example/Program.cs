using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part: reads commands from standard input, one a line, and runs the game's
/// scenes on the engine stand-in. It holds no game logic.
/// </summary>
public static class Program
{
	/// <summary>
	/// Only members declared on the component's own type, so Show lists a script's own fields and
	/// leaves out everything inherited from MonoBehaviour or Component.
	/// </summary>
	const BindingFlags Declared = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;

	public static void Main()
	{
		// With the invariant culture, float.Parse and the printed numbers use a dot on every
		// machine, so "1.5" parses as 1.5 everywhere.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// This has to run before the first load command; otherwise LoadScene finds no registered
		// builder for the name.
		Scenes.Register();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			try
			{
				Command(words);
			}
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				// Methods run through reflection wrap their exceptions in
				// TargetInvocationException, so the loop above unwraps them and the script's own
				// message is printed.
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	static void Command(string[] w)
	{
		// The key is the word plus the argument count, so "move Pickup 1 2 3" becomes "move 4". A
		// known command given the wrong number of arguments falls through to default as unknown.
		switch (w[0] + " " + (w.Length - 1))
		{
			case "prefs 2": PlayerPrefs.SetInt(w[1], int.Parse(w[2])); break;
			case "load 1": SceneManager.LoadScene(w[1]); break;
			case "run 1": Engine.Run(float.Parse(w[1])); break;
			case "key 1": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
			// Only the x movement is read; y is always 0.
			case "drag 1": Engine.Drag(new Vector2(float.Parse(w[1]), 0)); break;
			case "move 4": Find(w[1]).transform.position = new Vector3(float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4])); break;
			// This counts a deer as down without any shot being fired.
			case "hit 0": LevelManager.deers--; break;
			case "gizmos 0": Engine.DrawGizmos(); break;
			case "show 0":
				Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", timeScale " + Time.timeScale + ", prefs "
					+ string.Join(" ", Engine.Prefs.Select(p => p.Key + "=" + p.Value)) + ", deers " + LevelManager.deers + ", timeLeft " + Timer.timeLeft.ToString("F1") + ", volume " + AudioListener.volume);
				break;
			case "show 1": Show(Find(w[1])); break;
			case "set 3": Set(Find(w[1]), w[2], w[3]); break;
			default:
				// call takes any number of arguments, so it cannot be keyed on the count; it needs
				// at least an object and a method name.
				if (w[0] == "call" && w.Length >= 3) Call(Find(w[1]), w[2], w.Skip(3).ToArray());
				else Console.WriteLine("unknown command: " + string.Join(" ", w));
				break;
		}
	}

	/// <summary>
	/// Throws instead of returning null, so a mistyped name becomes an "error: no object named"
	/// line.
	/// </summary>
	static GameObject Find(string name)
	{
		GameObject o = Scenes.Named(name);
		if (o == null) throw new ArgumentException("no object named " + name);
		return o;
	}

	/// <summary>What a button or slider wired in the scene does.</summary>
	static void Call(GameObject o, string method, string[] args)
	{
		foreach (Component c in o.GetComponents<Component>())
		{
			// Components are searched in order, and only the first public instance method with
			// this name and parameter count is invoked; any other component that also has one is
			// never tried.
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) continue;
			m.Invoke(c, m.GetParameters().Select((p, i) => Argument(args[i], p.ParameterType)).ToArray());
			return;
		}
		Console.WriteLine("no method " + method + " with " + args.Length + " arguments on " + o.name);
	}

	static object Argument(string text, Type type)
	{
		double number;
		// Numeric text is converted to the parameter type; Convert rounds half to even, so "2.5"
		// passed to an int parameter gives 2. Any other text is taken as an object name and passed
		// as the object itself or as its component of the parameter's type.
		if (double.TryParse(text, out number)) return Convert.ChangeType(number, type);
		GameObject o = Find(text);
		return type == typeof(GameObject) ? o : o.GetComponent(type);
	}

	/// <summary>A public field or property of a component: an inspector value or a control that
	/// the scripts read.</summary>
	static void Set(GameObject o, string field, string value)
	{
		foreach (Component c in o.GetComponents<Component>())
		{
			// On a component that has both, the field wins over the property. The first component
			// with either one gets the value, and read-only properties are skipped.
			FieldInfo f = c.GetType().GetField(field);
			PropertyInfo p = c.GetType().GetProperty(field);
			if (f != null) f.SetValue(c, Convert.ChangeType(value, f.FieldType));
			else if (p != null && p.CanWrite) p.SetValue(c, Convert.ChangeType(value, p.PropertyType));
			else continue;
			return;
		}
		Console.WriteLine("no field " + field + " on " + o.name);
	}

	static void Show(GameObject o)
	{
		Console.WriteLine(o.name + ": " + (o.activeInHierarchy ? "active" : "inactive") + " at " + o.transform.position);
		foreach (Component c in o.GetComponents<Component>())
		{
			Type t = c.GetType();
			// Indexed properties are left out because GetValue without an index would throw.
			var members = t.GetFields(Declared).Select(f => f.Name + "=" + Text(f.GetValue(c)))
				.Concat(t.GetProperties(Declared).Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + Text(p.GetValue(c))));
			bool off = c is Behaviour && !((Behaviour)c).enabled;
			Console.WriteLine("  " + t.Name + (off ? " (disabled)" : "") + ": " + string.Join(", ", members));
		}
	}

	static string Text(object value)
	{
		if (value == null) return "none";
		if (value is UnityEngine.Object) return ((UnityEngine.Object)value).name;
		// Strings are excluded here, or they would be printed as lists of characters. Nested
		// collections are printed recursively, as [a, [b, c]].
		if (value is IEnumerable && !(value is string)) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Text)) + "]";
		return value.ToString();
	}
}
