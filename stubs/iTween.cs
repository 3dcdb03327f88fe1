// Stand-in for the iTween tweening plug-in: not the real library; a small tween component written
// from how the game calls it. MoveTo/ScaleTo/RotateTo/FadeTo add an iTween component to the object
// that runs frame by frame (Update, Time.deltaTime) on the arguments the game passes: path
// (Transform[] or Vector3[], straight segments at an even speed), x, y, z, position, scale,
// rotateto, amount (alpha of the renderer's material colour), time, delay, easetype, looptype,
// islocal, movetopath, oncomplete, oncompletetarget, oncompleteparams; keys in any letter case.
// Other arguments (orienttopath, looktime, tweengroup...) are accepted and ignored. A new tween of
// the same kind on an object replaces a running one. DrawPath is an editor gizmo: draws nothing.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeInQuart, easeInOutSine, easeInBack, easeOutBack, easeOutExpo }
	public enum LoopType { none, loop, pingPong }

	// All state of one tween; a plain class, so that a copy made by Instantiate does not carry it.
	class Spec
	{
		public string kind, complete;
		public float time = 1f, delay, elapsed;
		public EaseType ease = EaseType.easeOutExpo;
		public LoopType loop;
		public bool local, started, done, forward = true, hasTarget, fromStart;
		public GameObject target;
		public object param;
		public Vector3[] path;
		public float? x, y, z;
		public Vector3? to;
		public float alpha;
		public Vector3 from;
		public float fromAlpha;
	}
	Spec s;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "fade"); }

	// Ends the object's tweens at once, without their completion messages.
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) t.End();
	}

	public static void DrawPath(Transform[] path) { }

	static void Launch(GameObject go, Hashtable args, string kind)
	{
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		Spec s = new Spec { kind = kind };
		s.local = a.ContainsKey("islocal") && (bool)a["islocal"];
		if (a.ContainsKey("time")) s.time = Convert.ToSingle(a["time"]);
		if (a.ContainsKey("delay")) s.delay = Convert.ToSingle(a["delay"]);
		if (a.ContainsKey("easetype")) s.ease = a["easetype"] is EaseType ? (EaseType)a["easetype"] : Parse(a["easetype"], EaseType.linear);
		if (a.ContainsKey("looptype")) s.loop = a["looptype"] is LoopType ? (LoopType)a["looptype"] : Parse(a["looptype"], LoopType.none);
		s.complete = a["oncomplete"] as string;
		s.param = a["oncompleteparams"];
		s.hasTarget = a.ContainsKey("oncompletetarget");
		s.target = a["oncompletetarget"] as GameObject;
		if (a["path"] is Transform[])
			s.path = Array.ConvertAll((Transform[])a["path"], t => s.local ? t.localPosition : t.position);
		else if (a["path"] is Vector3[])
			s.path = (Vector3[])((Vector3[])a["path"]).Clone();
		if (a.ContainsKey("x")) s.x = Convert.ToSingle(a["x"]);
		if (a.ContainsKey("y")) s.y = Convert.ToSingle(a["y"]);
		if (a.ContainsKey("z")) s.z = Convert.ToSingle(a["z"]);
		object to = a[kind == "move" ? "position" : kind == "scale" ? "scale" : "rotateto"];
		if (to is Transform) to = kind == "move" ? ((Transform)to).position : kind == "scale" ? ((Transform)to).localScale : ((Transform)to).rotation.eulerAngles;
		if (to is Vector3) s.to = (Vector3)to;
		if (a.ContainsKey("amount")) s.alpha = Convert.ToSingle(a["amount"]);
		if (s.path != null && (!a.ContainsKey("movetopath") || (bool)a["movetopath"]))
		{
			// moves from where the object is to the first point, then along the path
			Vector3[] p = new Vector3[s.path.Length + 1];
			Array.Copy(s.path, 0, p, 1, s.path.Length);
			s.path = p;
			s.fromStart = true;
		}
		go.AddComponent<iTween>().s = s;
	}

	static T Parse<T>(object v, T otherwise) where T : struct
	{
		T r;
		return v != null && Enum.TryParse(v.ToString(), true, out r) ? r : otherwise;
	}

	void Update()
	{
		if (s == null) { Destroy(this); return; }
		if (s.done) return;
		s.elapsed += Time.deltaTime;
		if (s.elapsed < s.delay) return;
		if (!s.started) Begin();
		float p = s.time > 0f ? (s.elapsed - s.delay) / s.time : 1f;
		if (p >= 1f)
		{
			if (s.loop == LoopType.none)
			{
				Apply(1f);
				End();
				if (s.complete == null) return;
				GameObject to = s.hasTarget ? s.target : gameObject;
				if (to == null) return;
				if (s.param != null) to.SendMessage(s.complete, s.param); else to.SendMessage(s.complete);
				return;
			}
			p -= (float)Math.Floor(p);
			s.elapsed = s.delay + p * s.time;
			if (s.loop == LoopType.pingPong) s.forward = !s.forward;
		}
		Apply(s.forward ? p : 1f - p);
	}

	void Begin()
	{
		s.started = true;
		foreach (iTween t in GetComponents<iTween>())
			if (t != this && t.s != null && t.s.started && !t.s.done && t.s.kind == s.kind) t.End();
		Transform tr = transform;
		if (s.kind == "move") s.from = s.local ? tr.localPosition : tr.position;
		else if (s.kind == "scale") s.from = tr.localScale;
		else if (s.kind == "rotate") s.from = (s.local ? tr.localRotation : tr.rotation).eulerAngles;
		else
		{
			Renderer r = GetComponent<Renderer>();
			s.fromAlpha = r != null ? r.material.color.a : 1f;
		}
		Vector3 v = s.to ?? s.from;
		if (s.x.HasValue) v.x = s.x.Value;
		if (s.y.HasValue) v.y = s.y.Value;
		if (s.z.HasValue) v.z = s.z.Value;
		s.to = v;
	}

	void Apply(float p)
	{
		float e = Ease(s.ease, p);
		Transform tr = transform;
		Vector3 to = s.to.Value;
		if (s.kind == "move")
		{
			Vector3 v = s.path != null ? OnPath(Mathf.Clamp01(e)) : s.from + (to - s.from) * e;
			if (s.local) tr.localPosition = v; else tr.position = v;
		}
		else if (s.kind == "scale") tr.localScale = s.from + (to - s.from) * e;
		else if (s.kind == "rotate")
		{
			Vector3 d = to - s.from;
			d = new Vector3(Turn(d.x), Turn(d.y), Turn(d.z));
			Quaternion q = Quaternion.Euler(s.from + d * e);
			if (s.local) tr.localRotation = q; else tr.rotation = q;
		}
		else
		{
			Renderer r = GetComponent<Renderer>();
			if (r == null) return;
			Color c = r.material.color;
			c.a = s.fromAlpha + (s.alpha - s.fromAlpha) * e;
			r.material.color = c;
		}
	}

	// the shorter way round
	static float Turn(float d) { d %= 360f; return d > 180f ? d - 360f : d < -180f ? d + 360f : d; }

	// the point at fraction p of the path's length
	Vector3 OnPath(float p)
	{
		Vector3[] pts = s.path;
		if (pts.Length == 0) return s.from;
		float total = 0f;
		for (int i = 1; i < pts.Length; i++) total += Vector3.Distance(Point(i - 1), Point(i));
		if (total <= 0f) return Point(pts.Length - 1);
		float want = p * total;
		for (int i = 1; i < pts.Length; i++)
		{
			float len = Vector3.Distance(Point(i - 1), Point(i));
			if (want <= len || i == pts.Length - 1) return Vector3.Lerp(Point(i - 1), Point(i), len > 0f ? want / len : 1f);
			want -= len;
		}
		return Point(pts.Length - 1);
	}

	Vector3 Point(int i) { return i == 0 && s.fromStart ? s.from : s.path[i]; }

	static float Ease(EaseType type, float t)
	{
		const float b = 1.70158f;
		switch (type)
		{
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			case EaseType.easeInBack: return t * t * ((b + 1f) * t - b);
			case EaseType.easeOutBack: t -= 1f; return t * t * ((b + 1f) * t + b) + 1f;
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
			default: return t;
		}
	}

	void End()
	{
		if (s != null) s.done = true;
		Destroy(this);
	}
}
