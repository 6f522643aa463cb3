// Stand-in for the Unity engine: the player loop, the host's side. Scene builders are registered
// by name (the example registers them), scenes load at the end of a frame, and each frame runs
// Start, Update, coroutines and LateUpdate the way Unity orders them. Exceptions that a script
// throws are logged, as Unity logs them, and kept in PlayerLoop.Errors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int buildingAsset;
		static int deferAwake;
		static readonly HashSet<string> reported = new HashSet<string>();

		/// <summary>Where the engine's log goes (the console by default).</summary>
		public static Action<string> Log = Console.WriteLine;
		/// <summary>Exceptions thrown by scripts, as Unity would log them.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>Every scene loaded, in order.</summary>
		public static readonly List<string> LoadedScenes = new List<string>();
		public static int FrameCount { get; private set; }

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Loads a scene now (the host's first scene).</summary>
		public static void LoadScene(string name) { Load(name, false); }

		internal static void RequestLoad(string name, bool additive) { pendingLoads.Add(new KeyValuePair<string, bool>(name, additive)); }

		/// <summary>Empties the world: every object, pending load and logged error.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) MarkDestroyed(g);
			objects.Clear(); pendingLoads.Clear(); pendingDestroy.Clear(); pendingAwake.Clear();
			Errors.Clear(); LoadedScenes.Clear(); reported.Clear();
			FrameCount = 0; deferAwake = 0;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Resources.Reset();
			Application.loadedLevelName = "";
		}

		/// <summary>Runs code that builds objects so that Awake waits until all of them are set up, as a scene or prefab load does.</summary>
		public static void Build(Action build)
		{
			deferAwake++;
			try { build(); }
			finally { deferAwake--; }
			if (deferAwake == 0) FlushAwake();
		}

		/// <summary>Builds a prefab the way the editor holds one: not in the scene, never woken; Instantiate makes live copies.</summary>
		public static GameObject Asset(Func<GameObject> build)
		{
			buildingAsset++;
			try { return build(); }
			finally { buildingAsset--; }
		}

		static void Load(string name, bool additive)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Log("[engine] Level '" + name + "' (-1) couldn't be loaded: it is not registered by the host.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject g in objects.ToArray())
					if (!g.transform.root.gameObject.dontDestroyOnLoad) MarkDestroyed(g);
				objects.RemoveAll(g => g.destroyed);
				Application.loadedLevelName = name;
			}
			LoadedScenes.Add(name);
			Log("[scene] " + name + (additive ? " (additive)" : "") + " at frame " + FrameCount);
			Build(builder);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.isAsset) return;
			if (deferAwake > 0) pendingAwake.Add(c);
			else if (c.gameObject.activeInHierarchy) Awake(c);
		}

		static void FlushAwake()
		{
			while (pendingAwake.Count > 0)
			{
				Component[] list = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (Component c in list)
					if (!c.destroyed && c.gameObject.activeInHierarchy) Awake(c);
			}
		}

		static void Awake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			if (c is MonoBehaviour) Send((MonoBehaviour)c, "Awake");
		}

		internal static void Activated(GameObject g)
		{
			if (!g.activeInHierarchy || g.isAsset) return;
			foreach (Component c in g.components.ToArray())
				if (!c.awoken)
				{
					if (deferAwake > 0) pendingAwake.Add(c); else Awake(c);
				}
			foreach (Transform child in g.transform) Activated(child.gameObject);
		}

		internal static void Deactivated(GameObject g)
		{
			foreach (Component c in g.components)
				if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
			foreach (Transform child in g.transform) Deactivated(child.gameObject);
		}

		internal static List<Object> FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
			methods[key] = m;
			return m;
		}

		/// <summary>Sends a message to one script, as Unity does: an IEnumerator result runs as a coroutine.</summary>
		internal static void Send(MonoBehaviour b, string message, object argument = null)
		{
			MethodInfo m = FindMethod(b.GetType(), message);
			if (m == null) return;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { argument } : null);
				if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		/// <summary>Logs a script's exception; a repeat of one already logged is only counted, as Unity's console collapses it.</summary>
		internal static void Report(Exception e)
		{
			Errors.Add(e);
			string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			if (reported.Add(text)) Log("[exception] " + text);
		}

		/// <summary>Sends a message to every script on every active object.</summary>
		public static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Behaviours()) Send(b, message);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		public static void Run(int frames, float deltaTime = 1f / 60f)
		{
			for (int i = 0; i < frames; i++) Step(deltaTime);
		}

		/// <summary>One frame: Start, triggers, Update, engine components, coroutines, LateUpdate, then destroys and scene loads.</summary>
		public static void Step(float deltaTime = 1f / 60f)
		{
			Time.Advance(deltaTime);
			List<MonoBehaviour> list = Behaviours();
			foreach (MonoBehaviour b in list)
				if (!b.started && b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Send(b, "Start");
				}
			// Trigger messages come once per frame, between Start and Update, and this stub never
			// sends FixedUpdate. Unity instead sends FixedUpdate and its physics callbacks on a
			// fixed timestep, which can run zero or several times in one frame.
			Physics.SendTriggers();
			foreach (MonoBehaviour b in list)
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "Update");
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (!c.destroyed && !(c is MonoBehaviour))
						{
							try { c.EngineUpdate(Time.deltaTime); }
							catch (Exception e) { Report(e); }
						}
			foreach (MonoBehaviour b in Behaviours())
				foreach (Coroutine co in b.coroutines.ToArray())
				{
					if (!co.done) Resume(co, false);
					if (co.done) b.coroutines.Remove(co);
				}
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.enabled) Send(b, "LateUpdate");
			EndOfFrame();
			Input.EndFrame();
			FrameCount++;
		}

		static void EndOfFrame()
		{
			for (int i = 0; i < pendingDestroy.Count; i++)
			{
				KeyValuePair<Object, float> d = pendingDestroy[i];
				if (d.Value <= Time.time) { DestroyNow(d.Key); pendingDestroy.RemoveAt(i--); }
			}
			while (pendingLoads.Count > 0)
			{
				KeyValuePair<string, bool> load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				Load(load.Key, load.Value);
			}
		}

		internal static void Destroy(Object o, float delay)
		{
			if (!ReferenceEquals(o, null)) pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		/// <summary>
		/// This path sends no OnDisable or OnDestroy, neither for a single component nor for the
		/// objects that MarkDestroyed takes down, including those cleared by a non-additive scene
		/// load. Unity sends OnDestroy to each awoken script it destroys.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject) { MarkDestroyed((GameObject)o); objects.Remove((GameObject)o); return; }
			if (o is Transform) { DestroyNow(((Transform)o).gameObject); return; }
			Component c = o as Component;
			if (c != null)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
				return;
			}
			o.destroyed = true;
		}

		static void MarkDestroyed(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Transform child in g.transform) { MarkDestroyed(child.gameObject); objects.Remove(child.gameObject); }
			g.destroyed = true;
			foreach (Component c in g.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
			}
			Transform p = g.transform.parent;
			if (p != null) p.children.Remove(g.transform);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Log("[engine] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.stack.Push(routine);
			Resume(co, true);
			if (!co.done) owner.coroutines.Add(co);
			return co;
		}

		/// <summary>Runs a coroutine to its next wait: null or a number waits a frame, WaitForSeconds waits scaled time, a nested IEnumerator runs first.</summary>
		static void Resume(Coroutine co, bool first)
		{
			if (!first)
			{
				if (co.lastFrame == FrameCount) return;
				if (co.waitFor != null && !co.waitFor.done) return;
				if (Time.time < co.waitUntil) return;
			}
			co.lastFrame = FrameCount;
			co.waitFor = null;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.done = true; return; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds) { co.waitUntil = Time.time + ((WaitForSeconds)y).seconds - 1e-5f; return; }
				if (y is Coroutine) { co.waitFor = (Coroutine)y; return; }
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				if (y is IEnumerable && !(y is string)) { co.stack.Push(((IEnumerable)y).GetEnumerator()); continue; }
				return;
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal float waitUntil;
		internal Coroutine waitFor;
		internal int lastFrame = -1;
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale = 1;
		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		/// <summary>The stand-in runs as a Linux player, so the game's editor-only paths stay off.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; internal set; }
		public static bool isPlaying { get { return true; } }
		public static void LoadLevel(string name) { PlayerLoop.RequestLoad(name, false); }
		public static void LoadLevelAdditive(string name) { PlayerLoop.RequestLoad(name, true); }
		/// <summary>
		/// This only broadcasts OnApplicationQuit, and Run and Step keep going afterwards. A Unity
		/// player shuts down after sending it.
		/// </summary>
		public static void Quit() { PlayerLoop.Broadcast("OnApplicationQuit"); }
	}

	public static class Debug
	{
		public static void Log(object message) { PlayerLoop.Log("[log] " + message); }
		public static void LogError(object message) { PlayerLoop.Log("[error] " + message); }
	}

	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
