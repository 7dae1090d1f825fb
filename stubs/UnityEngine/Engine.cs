// Stand-in for the Unity engine: the player loop (scene loads, script messages, coroutines, frames)
// and the engine's static services. Engine is this stand-in's own: it is what a host drives in
// place of the engine's player. Frames are 0.02 s of scaled time; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		static readonly List<(GameObject target, Collider other)> Triggers = new List<(GameObject, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();
		internal static bool Building;
		internal static string PendingLevel;

		/// <summary>Builds the objects of the named scene; set by the host.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Told the name of each scene once it is loaded and awake.</summary>
		public static Action<string> SceneLoaded;
		/// <summary>Set by Application.Quit: the player ends.</summary>
		public static bool HasQuit;
		/// <summary>A point in screen coordinates that the next GUI pass clicks.</summary>
		public static Vector2? ClickPoint;
		/// <summary>What the last GUI pass drew, in order.</summary>
		public static readonly List<GuiItem> Gui = new List<GuiItem>();

		/// <summary>Destroys every object, kept ones too, and sets the clock, input and platform back.</summary>
		public static void Reset()
		{
			foreach (GameObject o in Objects.ToArray())
				DestroyGameObject(o);
			Coroutines.Clear();
			Triggers.Clear();
			Gui.Clear();
			PendingLevel = null;
			HasQuit = false;
			ClickPoint = null;
			Time.Reset();
			Input.Reset();
			AudioListener.pause = false;
			Application.platform = RuntimePlatform.LinuxPlayer;
		}

		public static void LoadLevel(string name)
		{
			foreach (GameObject o in Objects.ToArray())
				if (!o.kept)
					DestroyGameObject(o);
			PendingLevel = null;
			Time.timeSinceLevelLoad = 0;
			Building = true;
			try
			{
				SceneBuilder(name);
			}
			finally
			{
				Building = false;
			}
			foreach (GameObject o in Objects.ToArray())
				Awaken(o);
			SceneLoaded?.Invoke(name);
		}

		/// <summary>Has the scripts on target get OnTriggerEnter(other) in the next frame.</summary>
		public static void Trigger(GameObject target, Collider other) => Triggers.Add((target, other));

		public static void Frame()
		{
			Time.Advance();
			foreach (MonoBehaviour b in Scripts())
				if (!b.started && b)
				{
					b.started = true;
					Send(b, "Start");
				}
			// As in the engine, fixed steps stop while time is stopped.
			if (Time.timeScale > 0)
				foreach (MonoBehaviour b in Scripts())
					Send(b, "FixedUpdate");
			foreach (var (target, other) in Triggers.ToArray())
				foreach (Component c in target.GetComponents(typeof(MonoBehaviour)))
					Send((MonoBehaviour)c, "OnTriggerEnter", other);
			Triggers.Clear();
			foreach (MonoBehaviour b in Scripts())
				Send(b, "Update");
			foreach (NavMeshAgent agent in Active<NavMeshAgent>())
				agent.transform.position = Vector3.MoveTowards(agent.transform.position, agent.destination, agent.speed * Time.deltaTime);
			foreach (Coroutine c in Coroutines.ToArray())
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy)
					Coroutines.Remove(c);
				else if (Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime - 1e-4f)
					Step(c);
			}
			foreach (MonoBehaviour b in Scripts())
				Send(b, "LateUpdate");
			Gui.Clear();
			foreach (MonoBehaviour b in Scripts())
			{
				GUI.BeginPass();
				Send(b, "OnGUI");
			}
			ClickPoint = null;
			if (PendingLevel != null)
				LoadLevel(PendingLevel);
		}

		internal static List<T> Active<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject o in Objects.ToArray())
				if (o.activeInHierarchy)
					foreach (Component c in o.GetComponents(typeof(T)))
						list.Add((T)c);
			return list;
		}

		static List<MonoBehaviour> Scripts() => Active<MonoBehaviour>();

		internal static void Awaken(GameObject o)
		{
			if (!o.activeInHierarchy)
				return;
			foreach (Component c in o.GetComponents(typeof(MonoBehaviour)))
				if (c is MonoBehaviour b && !b.awoken)
				{
					b.awoken = true;
					Send(b, "Awake");
				}
			foreach (Transform child in o.transform.children.ToArray())
				Awaken(child.gameObject);
		}

		internal static void DestroyGameObject(GameObject o)
		{
			foreach (Transform child in o.transform.children.ToArray())
				DestroyGameObject(child.gameObject);
			o.destroyed = true;
			Objects.Remove(o);
		}

		// Messages are found by name, public or private; an exception is logged and the frame goes on.
		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			if (!b)
				return;
			Type type = b.GetType();
			if (!Messages.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; method == null && t != null; t = t.BaseType)
					method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						m => m.Name == message && m.GetParameters().Length == args.Length);
				Messages[(type, message)] = method;
			}
			try
			{
				method?.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine("exception in " + type.Name + "." + message + ": " + e.InnerException);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			Coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			if (!c.routine.MoveNext())
			{
				Coroutines.Remove(c);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeTime = wait != null ? Time.time + wait.seconds : 0;
			c.resumeFrame = Time.frameCount + 1;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeTime;
		internal int resumeFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		static double elapsed, sinceLevelLoad;
		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float time => (float)elapsed;
		public static float timeSinceLevelLoad { get => (float)sinceLevelLoad; internal set => sinceLevelLoad = value; }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = 0.02f * timeScale;
			elapsed += deltaTime;
			sinceLevelLoad += deltaTime;
		}

		internal static void Reset()
		{
			elapsed = sinceLevelLoad = 0;
			timeScale = 1;
			deltaTime = 0;
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool isLoadingLevel => Engine.PendingLevel != null;
		public static void LoadLevel(string name) => Engine.PendingLevel = name;
		public static void OpenURL(string url) => Console.WriteLine("open " + url);

		public static void Quit()
		{
			Console.WriteLine("quit");
			Engine.HasQuit = true;
		}
	}

	public static class Screen
	{
		public static int width => 800;
		public static int height => 480;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Holds what the host sets: axes, the accelerometer and the touches on the screen.</summary>
	public static class Input
	{
		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
		public static Vector3 acceleration { get; set; }
		public static Touch[] touches { get; set; } = new Touch[0];
		public static int touchCount => touches.Length;
		public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out float value) ? value : 0;

		internal static void Reset()
		{
			Axes.Clear();
			acceleration = Vector3.zero;
			touches = new Touch[0];
		}
	}

	/// <summary>Saved settings, kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, object> All = new SortedDictionary<string, object>(StringComparer.Ordinal);
		public static int GetInt(string key, int defaultValue = 0) => All.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => All.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => All[key] = value;
		public static void SetFloat(string key, float value) => All[key] = value;
		public static void SetString(string key, string value) => All[key] = value;
		public static void DeleteAll() => All.Clear();
	}

	public static class Resources
	{
		/// <summary>A blank placeholder of the asked type, named by the path.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = (Object)Activator.CreateInstance(systemTypeInstance);
			asset.name = path;
			return asset;
		}
	}

	public static class Random
	{
		static readonly System.Random Source = new System.Random();
		public static int Range(int min, int max) => Source.Next(min, max);
		public static float Range(float min, float max) => min + (float)Source.NextDouble() * (max - min);
	}
}
