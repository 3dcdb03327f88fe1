// Stand-in for the least of Unity's 2D physics that the game's scripts rely on: not the real
// engine; a plain stand-in for running the game's scripts off the engine. At each fixed step a
// non-kinematic Rigidbody2D gains gravity (0, -9.81) times its gravityScale (world units are the
// screen's pixels) and moves by its velocity. Enabled CircleCollider2Ds on active objects that begin
// to overlap (radius times the object's scale, at its world position), one of them on a
// non-kinematic body (on its object or a parent), each hear of the other once per touching:
// OnTriggerEnter2D if either is a trigger, else OnCollisionEnter2D. The least resting response: before
// a body moves, the part of its velocity that points into a solid collider on no moving body, which
// one of the body's own solid colliders overlaps, is taken away (along the line between the two
// centres, over those colliders a few passes), so that a body held by two colliders under it stays,
// one on a single collider slides off it, and one whose holders are gone falls again. No bounce,
// nothing pushed back, no joints, no rotation: the game itself stops, turns or flies what it needs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal static class Physics2D
	{
		static readonly Vector2 gravity = new Vector2(0f, -9.81f);
		static readonly HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

		internal static void Step(float dt)
		{
			var colliders = new List<CircleCollider2D>();
			var bodies = new List<Rigidbody2D>();
			var moving = new List<Rigidbody2D>();
			foreach (GameObject go in Engine.objects)   // moving adds or removes no object
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Rigidbody2D body = c as Rigidbody2D;
					CircleCollider2D circle = c as CircleCollider2D;
					if (body != null && !body.destroyed && !body.isKinematic) moving.Add(body);
					else if (circle != null && circle.enabled && !circle.destroyed) { colliders.Add(circle); bodies.Add(Body(circle)); }
				}
			}
			var holders = colliders.Where((c, i) => bodies[i] == null && !c.isTrigger).ToList();
			foreach (Rigidbody2D body in moving)
			{
				body.velocity += gravity * body.gravityScale * dt;
				Hold(body, colliders.Where((c, i) => bodies[i] == body && !c.isTrigger).ToList(), holders);
				body.transform.position += (Vector3)(body.velocity * dt);
			}
			// Pairs with a moving body: i on one, j any other collider not on the same body.
			var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = 0; j < colliders.Count; j++)
				{
					if (bodies[i] == null || bodies[j] == bodies[i] || (bodies[j] != null && j < i)) continue;
					CircleCollider2D a = colliders[Math.Min(i, j)], b = colliders[Math.Max(i, j)];
					if (!Live(a) || !Live(b) || !Overlap(a, b)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) Contact(a.gameObject, b.gameObject, a, b);
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		// Takes away the part of the body's velocity that points into each holder one of its own
		// colliders overlaps, along the line between the two centres, over them a few passes.
		static void Hold(Rigidbody2D body, List<CircleCollider2D> own, List<CircleCollider2D> holders)
		{
			for (int pass = 0; pass < 4; pass++)
				foreach (CircleCollider2D a in own)
					foreach (CircleCollider2D b in holders)
					{
						if (!Overlap(a, b)) continue;
						Vector2 n = (b.transform.position - a.transform.position).normalized;
						float into = Vector2.Dot(body.velocity, n);
						if (into > 0f) body.velocity -= n * into;
					}
		}

		// A non-kinematic body on the collider's object or the nearest parent that has a body.
		static Rigidbody2D Body(Collider2D c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Rigidbody2D body = t.GetComponent<Rigidbody2D>();
				if (body != null) return body.isKinematic ? null : body;
			}
			return null;
		}

		static bool Live(Collider2D c) { return c.enabled && !c.destroyed && c.gameObject.activeInHierarchy; }

		static bool Overlap(CircleCollider2D a, CircleCollider2D b)
		{
			return Vector3.Distance(a.transform.position, b.transform.position) < Radius(a) + Radius(b);
		}

		static float Radius(CircleCollider2D c)
		{
			Vector3 s = c.transform.lossyScale;
			return c.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}

		// A trigger if either collider is one, else a collision; each side's scripts hear about the other.
		internal static void Contact(GameObject a, GameObject b, Collider2D ca, Collider2D cb)
		{
			bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
			Report(a, b, cb, trigger);
			Report(b, a, ca, trigger);
		}

		static void Report(GameObject to, GameObject other, Collider2D otherCollider, bool trigger)
		{
			if (to.destroyed || !to.activeInHierarchy) return;
			object arg = trigger ? (object)otherCollider : new Collision2D(other);
			foreach (Component c in to.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", arg, true);
		}
	}
}
