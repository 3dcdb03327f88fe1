// The frame loop of the stand-in of the Unity engine: not the real engine; a plain stand-in for
// running the game's scripts off the engine. Unity's order: Awake/OnEnable when a component comes
// alive (then OnApplicationPause(false) as its object starts), Start before the first Update,
// FixedUpdate, the 2D physics step, Update, due Invoke calls, coroutines, LateUpdate, then the
// objects destroyed during the frame and a pending Application.LoadLevel.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		public const double Step = 1.0 / 60.0;
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<Object> pendingDestroy = new List<Object>();
		public static readonly List<Invocation> invokes = new List<Invocation>();
		public static int frameCount;
		public static double now;
		public static bool loading;   // while a scene is built: Awake/OnEnable wait until it is whole
		public static string pendingLevel;

		public class Invocation { public MonoBehaviour target; public string method; public double at; public float rate; }

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		public static MethodInfo Method(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
			return methods[key] = m;
		}

		public static void Error(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string line = e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim();
			Host.Errors.Add(line);
			Console.Error.WriteLine("[Exception] " + line);
		}

		// Calls a message method (any access, inherited too) if the behaviour has it; a method
		// returning IEnumerator runs as a coroutine, as Unity does.
		public static void Call(Component c, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = Method(c.GetType(), name, withArg ? 1 : 0);
			if (m == null) return;
			try
			{
				object r = m.Invoke(c, withArg ? new[] { arg } : null);
				if (r is System.Collections.IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)r);
			}
			catch (Exception e) { Error(e); }
		}
		public static void CallMessage(Component c, string name, object arg)
		{
			bool one = arg != null ? Method(c.GetType(), name, 1) != null : Method(c.GetType(), name, 0) == null;
			Call(c, name, arg, one);
		}

		// Brings every behaviour under go in line with its object's activeInHierarchy and its
		// enabled flag: Awake on first activation, OnEnable / OnDisable on each change, and, as
		// the object starts, OnApplicationPause(false) after them.
		public static void Refresh(GameObject go)
		{
			if (loading || go.destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				bool first = active && !b.awoken;
				if (first) { b.awoken = true; Call(b, "Awake"); }
				EnabledChanged(b);
				if (first && !b.destroyed) CallMessage(b, "OnApplicationPause", false);
			}
			foreach (Transform ch in go.transform.children.ToArray()) Refresh(ch.gameObject);
		}

		public static void EnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour b = behaviour as MonoBehaviour;
			if (b == null || loading || !b.awoken || b.destroyed) return;
			bool should = b.enabledValue && b.go.activeInHierarchy;
			if (should == b.live) return;
			b.live = should;
			if (!b.go.activeInHierarchy) StopCoroutines(b);
			Call(b, should ? "OnEnable" : "OnDisable");
		}

		public static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine c in b.coroutines) c.done = true;
			b.coroutines.Clear();
		}

		public static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		public static void Frame()
		{
			frameCount++;
			now = frameCount * Step;
			Input.BeginFrame();
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour b in all) if (b.live && !b.destroyed && !b.started) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in all) if (b.live && !b.destroyed && b.started) Call(b, "FixedUpdate");
			Physics2D.Step((float)Step);
			foreach (MonoBehaviour b in all) if (b.live && !b.destroyed && b.started) Call(b, "Update");
			RunInvokes();
			foreach (MonoBehaviour b in Behaviours())
				foreach (Coroutine c in b.coroutines.ToArray())
					if (c.Due && !b.destroyed) { c.Step(); if (c.done) b.coroutines.Remove(c); }
			foreach (MonoBehaviour b in all) if (b.live && !b.destroyed && b.started) Call(b, "LateUpdate");
			DestroyDue();
			Input.EndFrame();
			if (pendingLevel != null)
			{
				string level = pendingLevel; pendingLevel = null;
				try { LoadScene(level); } catch (ArgumentException e) { Error(e); }
			}
		}

		static void RunInvokes()
		{
			var due = invokes.FindAll(i => i.at <= now);
			due.Sort((a, b) => a.at.CompareTo(b.at));
			foreach (Invocation i in due)
			{
				if (!invokes.Contains(i)) continue;   // cancelled by an earlier one
				if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
				if (!i.target.destroyed) Call(i.target, i.method);
			}
		}

		static void DestroyDue()
		{
			foreach (Object o in pendingDestroy.ToArray())
				if (o.destroyAt <= now + 1e-6) DestroyNow(o);
		}

		public static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				foreach (Transform ch in go.transform.children.ToArray()) DestroyNow(ch.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.destroyed = go.transform.destroyed = true;
				go.transform.AttachTo(null);
				objects.Remove(go);
			}
			else if (comp != null)
			{
				if (comp is Transform) return;   // a Transform goes with its object
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null)
				{
					if (b.live) { b.live = false; Call(b, "OnDisable"); }
					StopCoroutines(b);
					invokes.RemoveAll(i => ReferenceEquals(i.target, b));
				}
				comp.destroyed = true;
				comp.go.components.Remove(comp);
			}
			else o.destroyed = true;
			pendingDestroy.Remove(o);
		}

		// Application.LoadLevel: the scene's objects go (DontDestroyOnLoad ones stay), then the
		// registered builder makes the new scene; its objects wake once it is whole.
		public static void LoadScene(string name)
		{
			Action build;
			if (!Host.scenes.TryGetValue(name, out build)) throw new ArgumentException("Scene '" + name + "' is not registered");
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.transform.root.gameObject.keepOnLoad) DestroyNow(go);
			Host.currentScene = name;
			var before = new HashSet<GameObject>(objects);
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject go in objects.ToArray())
				if (!before.Contains(go) && go.transform.parent == null) Refresh(go);
		}
	}
}
