// Stand-in for UnityEngine.Object: not the real engine; a plain stand-in for running the game's
// scripts off the engine. A destroyed object compares equal to null; Instantiate copies a whole
// hierarchy with its serialized field values, as Unity does; Destroy takes effect at frame end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates UnityEngine.Object. Equality treats a destroyed object as null. Destroy puts the
	/// object on Engine.pendingDestroy with the earliest time asked for. Instantiate rebuilds the
	/// source's whole hierarchy and maps each original to its copy, then copies serialized field
	/// values, pointing references inside that hierarchy at the copies.
	/// </summary>
	public class Object
	{
		string _name;
		internal bool destroyed;
		internal double destroyAt = -1;   // the time at which a pending Destroy takes effect

		public virtual string name { get { return _name; } set { _name = value; } }
		/// <summary>
		/// Uses the short type name, giving "Player (GameObject)", where Unity writes the full
		/// name, as in "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return (name ?? "") + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			return da || db ? da && db : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (Dead(obj)) return;
			double at = Engine.now + Math.Max(t, 0f);
			if (obj.destroyAt < 0 || at < obj.destroyAt) obj.destroyAt = at;
			Engine.pendingDestroy.Add(obj);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, new Pose { p = position, r = rotation }); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

		class Pose { public Vector3 p; public Quaternion r; }

		static Object Clone(Object original, Pose pose)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// An object that is neither a GameObject nor a Component is copied here with
			// MemberwiseClone, so its reference fields stay shared with the original. Unity's
			// Instantiate copies such an object's serialized data instead.
			if (src == null) { Object a = (Object)original.MemberwiseClone(); a.destroyAt = -1; return a; }  // an asset
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, map);
			Transform t = copy.transform, st = src.transform;
			t.localPosition = pose != null ? pose.p : st.position;
			t.localRotation = pose != null ? pose.r : st.rotation;
			t.localScale = st.lossyScale;
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			Engine.Refresh(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name + (map.Count == 0 ? "(Clone)" : ""));
			go.tag = src.tag; go.layer = src.layer; go.activeSelfValue = src.activeSelf;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)nc).enabledValue = ((Behaviour)c).enabledValue;
				go.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform ch in st.children)
				if (!ch.gameObject.destroyed) CopyTree(ch.gameObject, map).transform.AttachTo(t);
			return go;
		}

		// Unity's serialization: public or [SerializeField] fields of the game's types; every field
		// of the stand-ins' own types (they keep their state in plain fields).
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(Behaviour) && type != typeof(Component) && type != typeof(MonoBehaviour) && type != typeof(Object); type = type.BaseType)
			{
				bool standIn = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!standIn && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					object v;
					if (CopyValue(f.GetValue(from), f.FieldType, map, 0, out v)) f.SetValue(to, v);
				}
			}
		}

		static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object o; if (v != null && map.TryGetValue((Object)v, out o)) result = o;
				return true;
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return true;
			if (v == null || depth > 7) return v == null;
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				Array a = (Array)v, na = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; if (CopyValue(a.GetValue(i), type.GetElementType(), map, depth + 1, out e)) na.SetValue(e, i); }
				result = na; return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = type.GetGenericArguments()[0];
				IList l = (IList)v, nl = (IList)Activator.CreateInstance(type);
				foreach (object x in l) { object e; nl.Add(CopyValue(x, et, map, depth + 1, out e) ? e : null); }
				result = nl; return true;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System.") && !typeof(Delegate).IsAssignableFrom(type))
			{
				object n = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))) continue;
					object e; if (CopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out e)) f.SetValue(n, e);
				}
				result = n; return true;
			}
			return false;  // not serialized by Unity: the copy keeps its own initial value
		}
	}
}
