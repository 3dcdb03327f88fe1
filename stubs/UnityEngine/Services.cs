// Stand-in for Unity's services (Time, Input, Application, PlayerPrefs, Resources, Debug, Camera,
// Physics): not the real engine; a plain stand-in for running the game's scripts off the engine.
// Input is fed by Host; the screen is 480 x 800 with its centre at the world origin.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return (float)Engine.Step; } }
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly List<Touch> pending = new List<Touch>();
		internal static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
		static readonly List<Touch> touches = new List<Touch>();
		static readonly List<KeyCode> keys = new List<KeyCode>();
		public static Vector3 mousePosition { get; private set; }

		internal static void BeginFrame()
		{
			touches.Clear(); touches.AddRange(pending); pending.Clear();
			keys.Clear(); keys.AddRange(pendingKeys); pendingKeys.Clear();
			if (touches.Count > 0) mousePosition = touches[0].position;
		}
		internal static void EndFrame() { touches.Clear(); keys.Clear(); }
		internal static void Clear() { pending.Clear(); pendingKeys.Clear(); EndFrame(); mousePosition = Vector3.zero; }

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;   // a setting for the start
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// Only prints the address in this stub, unlike Unity, which opens it with the system's
		/// default handler.
		/// </summary>
		public static void OpenURL(string url) { Console.Out.WriteLine("[Application] OpenURL " + url); }
		/// <summary>
		/// Only prints a line, and the program keeps running, unlike a Unity player, which Quit
		/// closes.
		/// </summary>
		public static void Quit() { Console.Out.WriteLine("[Application] Quit"); }
	}

	// In memory; written to Host.PrefsPath (key=value lines, values escaped) on every change.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		internal static void Load()
		{
			values.Clear();
			if (Host.PrefsPath == null || !File.Exists(Host.PrefsPath)) return;
			foreach (string line in File.ReadAllLines(Host.PrefsPath))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
			}
		}
		public static void Save()
		{
			if (Host.PrefsPath == null) return;
			var lines = new List<string>();
			foreach (var kv in values) lines.Add(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value));
			File.WriteAllLines(Host.PrefsPath, lines);
		}
		static void Set(string key, string value) { values[key] = value; Save(); }
		static string Get(string key) { string v; return values.TryGetValue(key, out v) ? v : null; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>
		/// Only a .txt file under Host.ResourcesPath loads here, as a TextAsset, and any other
		/// requested type gives null, unlike Unity, which loads any kind of asset from its
		/// Resources folders.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(Host.ResourcesPath, path + ".txt");
			if (!typeof(TextAsset).IsAssignableFrom(systemTypeInstance) && systemTypeInstance != typeof(Object)) return null;
			if (!File.Exists(file)) return null;
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	// Orthographic over the 480 x 800 screen, one world unit a pixel, screen centre at the origin.
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy) { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x - 240f, p.y - 400f, p.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x + 240f, p.y + 400f, p.z); }
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 o = ScreenToWorldPoint(p);
			o.z = transform.position.z;
			return new Ray { origin = o };
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	// No simulation: a ray along z hits the nearest enabled 3D box collider of an active object
	// whose world-space box (rotation ignored) holds the ray's x, y.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy) continue;
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled) continue;
				Vector3 s = Vector3.Scale(go.transform.lossyScale, box.size), c = go.transform.TransformPoint(box.center);
				if (Math.Abs(ray.origin.x - c.x) > Math.Abs(s.x) / 2 || Math.Abs(ray.origin.y - c.y) > Math.Abs(s.y) / 2) continue;
				if (c.z < best) { best = c.z; hitInfo = new RaycastHit { collider = box, point = new Vector3(ray.origin.x, ray.origin.y, c.z) }; }
			}
			return hitInfo.collider != null;
		}
	}
}
