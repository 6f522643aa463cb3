// Stand-in for the Unity engine: input, preferences and the sign-in service. The host (the example
// or a test) sets touches, mouse and keys; the game reads them through Input as written.
// PlayerPrefs are kept in a file so a save survives a restart. Game Center is a sign-in service:
// the stand-in never signs in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97, I = 105, K = 107, L = 108, O = 111, S = 115, T = 116 }

	public static class Input
	{
		static readonly List<Touch> current = new List<Touch>();
		static readonly HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
		static readonly bool[] mouse = new bool[3], mouseBefore = new bool[3];
		public static Vector3 mousePosition { get; private set; }

		/// <summary>Host side: the touches held from this frame on (none to lift them).</summary>
		public static void SetTouches(params Vector2[] positions)
		{
			List<Touch> before = new List<Touch>(current);
			current.Clear();
			for (int i = 0; i < positions.Length; i++)
			{
				bool had = i < before.Count;
				current.Add(new Touch
				{
					fingerId = i, position = positions[i], tapCount = 1,
					deltaPosition = had ? positions[i] - before[i].position : Vector2.zero,
					phase = !had ? TouchPhase.Began : positions[i] == before[i].position ? TouchPhase.Stationary : TouchPhase.Moved
				});
			}
		}
		/// <summary>Host side: the mouse pointer and whether a button is held.</summary>
		public static void SetMouse(Vector3 position, int button, bool down) { mousePosition = position; mouse[button] = down; }
		/// <summary>Host side: a key held or released, by Unity's key name ("a", "escape").</summary>
		public static void SetKey(string name, bool down) { if (down) held.Add(name); else held.Remove(name); }

		public static int touchCount { get { return current.Count; } }
		public static Touch[] touches { get { return current.ToArray(); } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static bool GetMouseButton(int button) { return mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return mouse[button] && !mouseBefore[button]; }
		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return held.Contains(name) && !heldBefore.Contains(name); }
		public static bool GetKeyUp(string name) { return !held.Contains(name) && heldBefore.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(KeyName(key)); }
		static string KeyName(KeyCode key) { return key.ToString().ToLowerInvariant(); }

		internal static void EndFrame()
		{
			heldBefore.Clear(); heldBefore.UnionWith(held);
			Array.Copy(mouse, mouseBefore, mouse.Length);
			for (int i = 0; i < current.Count; i++)
			{
				Touch t = current[i];
				t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero;
				current[i] = t;
			}
		}
		internal static void Reset()
		{
			current.Clear(); held.Clear(); heldBefore.Clear();
			Array.Clear(mouse, 0, 3); Array.Clear(mouseBefore, 0, 3);
			mousePosition = Vector3.zero;
		}
	}

	/// <summary>Kept in playerprefs.json in the folder that PLAYERPREFS_DIR names (or PlayerPrefs.folder), beside the program by default.</summary>
	public static class PlayerPrefs
	{
		static string folderPath;
		static Dictionary<string, string> values;

		public static string folder
		{
			get { return folderPath ?? (folderPath = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ?? AppContext.BaseDirectory); }
			set { folderPath = value; values = null; }
		}
		static string File_ { get { return Path.Combine(folder, "playerprefs.json"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(File_) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(File_)) : new Dictionary<string, string>();
				return values;
			}
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(folder);
			File.WriteAllText(File_, JsonSerializer.Serialize(Values));
		}
	}

	public static class Social
	{
		public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();
		public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback) { callback(new SocialPlatforms.IAchievement[0]); }
		/// <summary>Nothing is signed in, so no report reaches the service.</summary>
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}

	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	/// <summary>Game Center is not reached: authentication always fails.</summary>
	internal sealed class LocalUser : ILocalUser
	{
		public void Authenticate(Action<bool> callback) { callback(false); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
	}
}
