// The host side of the stand-in of the Unity engine: not the real engine; a plain stand-in for
// running the game's scripts off the engine. What Unity itself would do (register and load a
// scene, run frames, put a touch or a key down, deliver a contact, pause and resume the
// application), used only by example/ and tests/.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		public static int RandomSeed;
		public static string PrefsPath;
		// The stand-in's sprites are blank: a CircleCollider2D added to an object that draws one
		// takes this radius, as Unity fits it to the sprite.
		public static float SpriteRadius = 0.5f;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		// One line for each exception the game's code threw into the engine since Reset (Unity logs
		// them and goes on; so does the stand-in, also printing them to standard error).
		public static readonly List<string> Errors = new List<string>();

		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string currentScene;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void Reset()
		{
			foreach (GameObject go in Engine.objects.ToArray()) if (go.transform.parent == null) Engine.DestroyNow(go);
			Engine.objects.Clear();
			Engine.pendingDestroy.Clear();
			Engine.invokes.Clear();
			Engine.pendingLevel = null;
			Engine.loading = false;
			Engine.frameCount = 0;
			Engine.now = 0;
			currentScene = null;
			Errors.Clear();
			Random.rnd = new System.Random(RandomSeed);
			PlayerPrefs.Load();
			Input.Clear();
		}

		public static void LoadScene(string name) { Engine.LoadScene(name); }
		public static string CurrentScene { get { return currentScene; } }

		public static void Frame() { Engine.Frame(); }
		public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
		public static void Wait(float seconds) { Frames((int)Math.Round(seconds / Engine.Step)); }

		public static void Touch(float x, float y, TouchPhase phase) { Input.pending.Add(new Touch { position = new Vector2(x, y), phase = phase }); }
		public static void Tap(float x, float y)
		{
			Touch(x, y, TouchPhase.Began); Frame();
			Touch(x, y, TouchPhase.Moved); Frame();
			Touch(x, y, TouchPhase.Ended); Frame();
		}
		public static void Key(KeyCode key) { Input.pendingKeys.Add(key); Frame(); }

		// The application going to the background (true) or coming back (false):
		// OnApplicationPause on every live behaviour.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Engine.Behaviours()) if (b.live) Engine.CallMessage(b, "OnApplicationPause", paused);
		}

		// The contact physics would report, forced: a trigger if either Collider2D is one, else a
		// collision; each side's scripts hear about the other.
		public static void Collide(GameObject a, GameObject b)
		{
			Physics2D.Contact(a, b, a.GetComponent<Collider2D>(), b.GetComponent<Collider2D>());
		}

		public static IEnumerable<GameObject> Objects { get { return Engine.objects.ToArray(); } }
	}
}
