/*
 * Runs a text command console over the engine's static state and prints each result as one line.
 * The constructor clears the engine and the stored prefs, then installs the scene builder and a
 * hook that prints each scene load. `Execute` splits a line on spaces and picks a case by its
 * first word. Each case drives frames, input, triggers or scene loads, or reads and writes
 * components by reflection through `Members`, `Parse` and `Format`. Any exception a command throws
 * is caught and printed with the line, so a bad command does not stop the input loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the player's, the physics' and the inspector's part on the engine stand-in: one command a
/// line, each fact printed as one line.
/// </summary>
public class Host
{
	/// <summary>
	/// Resets the engine and deletes all prefs before anything else, so each host starts empty.
	/// `Scenes.Build` is then what fills a level whenever one loads.
	/// </summary>
	public Host()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Engine.SceneBuilder = Scenes.Build;
		Engine.SceneLoaded = name => Console.WriteLine("scene " + name);
	}

	/// <summary>
	/// Recomputed on every access from the current GUI list. The index that "buttons" prints is the
	/// one "click" takes, against the list as it stands at that moment.
	/// </summary>
	public static List<GuiItem> Buttons => Engine.Gui.FindAll(item => item.Kind == "button");

	public void Execute(string line)
	{
		// Removing empty entries lets repeated spaces pass. A blank line gives an empty array,
		// which matches the empty case.
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			// A missing argument throws an index exception, and a bad number throws a format
			// exception. Both are caught below and printed, not thrown to the caller.
			switch (a.Length > 0 ? a[0] : "")
			{
				case "": break;
				case "frames":
					// Stops early once a frame quits the game, so "frames 100" can run fewer than
					// 100 frames.
					for (int i = int.Parse(a[1]); i > 0 && !Engine.HasQuit; i--)
						Engine.Frame();
					break;
				case "buttons":
					List<GuiItem> buttons = Buttons;
					for (int i = 0; i < buttons.Count; i++)
						Console.WriteLine(i + " " + buttons[i].Name + " " + buttons[i].Rect);
					break;
				case "click":
					// Aims at the button's centre, then runs one frame so the press is seen. A
					// rect at (10, 20) sized 100 by 40 is clicked at (60, 40).
					Rect r = Buttons[int.Parse(a[1])].Rect;
					Engine.ClickPoint = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
					Engine.Frame();
					break;
				case "draws":
					foreach (GuiItem item in Engine.Gui)
						if (item.Kind != "button")
							Console.WriteLine(item.ToString().Replace("\n", "\\n"));
					break;
				// `Number` parses with the invariant culture, so "0.5" reads the same under any
				// locale.
				case "axis": Input.Axes[a[1]] = Number(a[2]); break;
				case "platform": Application.platform = Enum.Parse<RuntimePlatform>(a[1]); break;
				case "tilt": Input.acceleration = new Vector3(Number(a[1]), 0, 0); break;
				case "touch":
					// Takes the form "touch x y phase finger". It drops any existing touch with
					// the same finger id and keeps the others, then adds the new one. "touch
					// clear" empties the list without reading the other arguments.
					List<Touch> touches = a[1] == "clear" ? new List<Touch>() : Input.touches.Where(t => t.fingerId != int.Parse(a[4])).ToList();
					if (a[1] != "clear")
						touches.Add(new Touch { position = new Vector2(Number(a[1]), Number(a[2])), phase = Enum.Parse<TouchPhase>(a[3]), fingerId = int.Parse(a[4]) });
					Input.touches = touches.ToArray();
					break;
				case "trigger":
					// Takes the form "trigger A B". It reports B's collider entering A, then runs
					// a frame so the scripts react.
					Engine.Trigger(Find(a[1]), Find(a[2]).collider);
					Engine.Frame();
					break;
				case "show":
					// Prints every component's public fields and its own declared properties, each
					// as "Type.member value".
					foreach (Component c in Find(a[1]).GetComponents(typeof(Component)))
						foreach (MemberInfo m in Members(c.GetType()))
							Console.WriteLine(c.GetType().Name + "." + m.Name + " " + Format(m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c)));
					break;
				case "set":
					// Takes the form "set object Component member value". It takes the first
					// component whose type name matches and the first member of that name. An
					// absent component or member throws and is printed as a failed command.
					Component target = Find(a[1]).GetComponents(typeof(Component)).First(c => c.GetType().Name == a[2]);
					MemberInfo member = target.GetType().GetMember(a[3], BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)[0];
					if (member is FieldInfo field)
						field.SetValue(target, Parse(a[4], field.FieldType));
					else
						((PropertyInfo)member).SetValue(target, Parse(a[4], ((PropertyInfo)member).PropertyType));
					break;
				case "pref": PlayerPrefs.SetInt(a[1], int.Parse(a[2])); break;
				case "prefs":
					foreach (KeyValuePair<string, object> pref in PlayerPrefs.All)
						Console.WriteLine(pref.Key + " " + Format(pref.Value));
					break;
				case "load": Engine.LoadLevel(a[1]); break;
				default: Console.WriteLine("unknown command " + a[0]); break;
			}
		}
		catch (Exception e)
		{
			// Prints the whole command line with the exception message.
			Console.WriteLine("cannot do '" + line + "': " + e.Message);
		}
	}

	/// <summary>
	/// Throws instead of returning null, so the printed error names the missing object.
	/// </summary>
	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	// Public fields, and the properties that the component's own type declares (a Transform's position and rotation).
	static IEnumerable<MemberInfo> Members(Type type) =>
		type.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>()
			.Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.GetIndexParameters().Length == 0));

	/// <summary>
	/// A `Vector3` is written "x,y,z", for example "1,2.5,0". Enums are parsed by member name, and
	/// every other type goes through `ChangeType` with the invariant culture.
	/// </summary>
	static object Parse(string text, Type type)
	{
		if (type == typeof(Vector3))
		{
			float[] v = text.Split(',').Select(Number).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Floats keep up to three decimals, so 1.5f prints "1.5" and 1f/3 prints "0.333". Unity
	/// objects print their name. The string case comes before the enumerable case because a string
	/// is enumerable and would otherwise print as a list of characters. Other collections print
	/// recursively as "[a, b]".
	/// </summary>
	static string Format(object value) => value switch
	{
		null => "null",
		string s => s,
		float f => f.ToString("0.###", CultureInfo.InvariantCulture),
		UnityEngine.Object o => o.name,
		GUIStyle style => style.name + (style.normal.background != null ? " " + style.normal.background.name : ""),
		IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]",
		_ => value.ToString(),
	};
}
