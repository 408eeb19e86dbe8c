// Plain stand-in for Unity's engine: physics. Rigidbody (velocity, gravity), colliders as world
// axis-aligned boxes (BoxCollider, CapsuleCollider), landing on the top of solid colliders,
// OnTriggerEnter/OnTriggerExit/OnCollisionEnter when overlaps begin/end, and Physics.Raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentT) { Rigidbody r = t.gameObject.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}
		internal virtual void Local(out Vector3 center, out Vector3 half) { center = Vector3.zero; half = Vector3.one * 0.5f; }
		/// <summary>World axis-aligned box of the collider.</summary>
		public Bounds bounds
		{
			get
			{
				Local(out Vector3 c, out Vector3 h);
				Transform t = transform;
				Vector3 s = t.lossyScale;
				Vector3 e = new Vector3(Math.Abs(h.x * s.x), Math.Abs(h.y * s.y), Math.Abs(h.z * s.z));
				Quaternion q = t.rotation;
				if (q != Quaternion.identity)
				{
					Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
					e = new Vector3(Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
						Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z,
						Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z);
				}
				return new Bounds(t.TransformPoint(c), e * 2f);
			}
		}
		internal bool Running => enabled && !destroyed && go.Running;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void Local(out Vector3 c, out Vector3 h) { c = center; h = size * 0.5f; }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>0 x, 1 y, 2 z.</summary>
		public int direction = 1;
		internal override void Local(out Vector3 c, out Vector3 h)
		{
			c = center;
			h = new Vector3(radius, radius, radius);
			h[Math.Clamp(direction, 0, 2)] = Math.Max(height * 0.5f, radius);
		}
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform => collider == null ? null : collider.transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float Eps = 0.001f;
		static Dictionary<long, (Collider a, Collider b)> pairs = new Dictionary<long, (Collider, Collider)>();

		static bool Overlap(Bounds a, Bounds b) =>
			Pen(a.min.x, a.max.x, b.min.x, b.max.x) > Eps && Pen(a.min.y, a.max.y, b.min.y, b.max.y) > Eps && Pen(a.min.z, a.max.z, b.min.z, b.max.z) > Eps;
		static float Pen(float amin, float amax, float bmin, float bmax) => Math.Min(amax - bmin, bmax - amin);

		internal static void Step(float dt)
		{
			var act = new List<(Collider c, Bounds box, Rigidbody rb)>();
			foreach (Collider c in Engine.colliders) if (c.Running) act.Add((c, c.bounds, c.attachedRigidbody));
			var landed = new List<(Collider, Collider)>();
			foreach (Rigidbody rb in Engine.bodies.ToArray())
				if (!rb.destroyed && !rb.isKinematic && rb.go.Running) Move(rb, dt, act, landed);
			for (int i = 0; i < act.Count; i++) if (act[i].rb != null) act[i] = (act[i].c, act[i].c.bounds, act[i].rb);
			Contacts(act, landed);
		}

		/// <summary>Gravity, velocity, then landing; a landing is a touch (a collision, as in Unity).</summary>
		static void Move(Rigidbody rb, float dt, List<(Collider c, Bounds box, Rigidbody rb)> act, List<(Collider, Collider)> landed)
		{
			// Bodies move here only through gravity and landing on a top face. Unity's solver
			// pushes bodies out of any solid they overlap, but this stub does not. Sideways and
			// ceiling overlaps are left unresolved, and velocity keeps its x and z.
			if (rb.useGravity) rb.velocity += gravity * dt;
			var own = new List<Collider>();
			foreach (Component c in rb.go.components) if (c is Collider col && col.enabled && !col.isTrigger && !col.destroyed) own.Add(col);
			float prevBottom = own.Count > 0 ? Bottom(own) : 0f;
			rb.transform.position += rb.velocity * dt;
			if (own.Count == 0) return;
			Bounds box = own[0].bounds;
			foreach (Collider c in own) box = Union(box, c.bounds);
			float best = float.NegativeInfinity;
			Collider under = null;
			foreach (var (c, o, orb) in act)
			{
				// Landing on a solid box under the body: it was above the top before the step, or the
				// body sits mostly above the top (the shallowest way out is up).
				if (c.isTrigger || ReferenceEquals(orb, rb) || !c.Running) continue;
				float px = Pen(box.min.x, box.max.x, o.min.x, o.max.x), pz = Pen(box.min.z, box.max.z, o.min.z, o.max.z);
				if (px <= Eps || pz <= Eps) continue;
				float top = o.max.y, bottom = box.min.y;
				if (bottom >= top || box.max.y <= top) continue;
				if ((prevBottom >= top - 0.05f || (top - bottom <= Math.Min(px, pz) && rb.velocity.y <= 0f)) && top > best) { best = top; under = c; }
			}
			if (best > float.NegativeInfinity)
			{
				rb.transform.position += new Vector3(0, best - box.min.y, 0);
				if (rb.velocity.y < 0f) rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
				Collider feet = own[0];
				foreach (Collider c in own) if (c.bounds.min.y < feet.bounds.min.y) feet = c;
				landed.Add((feet, under));
			}
		}
		static float Bottom(List<Collider> cs) { float b = float.PositiveInfinity; foreach (Collider c in cs) b = Math.Min(b, c.bounds.min.y); return b; }
		static Bounds Union(Bounds a, Bounds b) { Vector3 mn = Vector3.Min(a.min, b.min), mx = Vector3.Max(a.max, b.max); return new Bounds((mn + mx) * 0.5f, mx - mn); }

		/// <summary>
		/// Unity also sends OnCollisionExit and the Stay messages. This stub sends only
		/// OnTriggerEnter, OnTriggerExit and OnCollisionEnter, so a solid pair that separates gets
		/// no message. Overlap is judged on world axis-aligned boxes rather than the colliders'
		/// real shapes.
		/// </summary>
		static void Contacts(List<(Collider c, Bounds box, Rigidbody rb)> act, List<(Collider, Collider)> landed)
		{
			var now = new Dictionary<long, (Collider, Collider)>();
			var began = new List<(Collider, Collider)>();
			foreach (var a in act)
			{
				if (a.rb == null) continue;
				foreach (var b in act)
				{
					if (ReferenceEquals(a.c, b.c) || ReferenceEquals(a.rb, b.rb)) continue;
					if (b.rb != null && b.c.id < a.c.id) continue;
					if (!Overlap(a.box, b.box)) continue;
					long key = Key(a.c, b.c);
					now[key] = (a.c, b.c);
					if (!pairs.ContainsKey(key)) began.Add((a.c, b.c));
				}
			}
			foreach (var (a, b) in landed)
			{
				long key = Key(a, b);
				if (now.ContainsKey(key)) continue;
				now[key] = (a, b);
				if (!pairs.ContainsKey(key)) began.Add((a, b));
			}
			var ended = new List<(Collider a, Collider b)>();
			foreach (var kv in pairs) if (!now.ContainsKey(kv.Key)) ended.Add(kv.Value);
			pairs = now;
			foreach (var (a, b) in began)
			{
				if (!a.Running || !b.Running) continue;
				if (a.isTrigger || b.isTrigger) { Tell(a, Msg.OnTriggerEnter, b); Tell(b, Msg.OnTriggerEnter, a); }
				else
				{
					Tell(a, Msg.OnCollisionEnter, new Collision { collider = b });
					Tell(b, Msg.OnCollisionEnter, new Collision { collider = a });
				}
			}
			// As in Unity, no exit message when a collider is disabled or destroyed while inside.
			foreach (var (a, b) in ended)
				if (a.Running && b.Running && (a.isTrigger || b.isTrigger)) { Tell(a, Msg.OnTriggerExit, b); Tell(b, Msg.OnTriggerExit, a); }
		}
		static long Key(Collider a, Collider b) => a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;

		static void Tell(Collider to, Msg msg, object arg)
		{
			foreach (Component c in to.go.components.ToArray())
				if (c is MonoBehaviour mb && mb.live && !mb.destroyed && mb.go.activeInHierarchy) Engine.Send(mb, msg, arg);
		}

		internal static void Forget()
		{
			var dead = new List<long>();
			foreach (var kv in pairs) if (kv.Value.a.destroyed || kv.Value.b.destroyed) dead.Add(kv.Key);
			foreach (long k in dead) pairs.Remove(k);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);
		/// <summary>Nearest enabled collider box on the ray; boxes containing the origin are skipped.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			// Unity tests the collider's real shape. This stub tests only the world axis-aligned
			// box from bounds, so the empty corners around a capsule's rounded ends or a rotated
			// box can still register a hit.
			hit = default;
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Engine.colliders)
			{
				if (!c.Running) continue;
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				float tmin = 0f, tmax = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = origin[i], di = d[i], lo = b.min[i], hi = b.max[i];
					if (Math.Abs(di) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
					float t1 = (lo - o) / di, t2 = (hi - o) / di;
					if (t1 > t2) (t1, t2) = (t2, t1);
					if (t1 > tmin) tmin = t1;
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) miss = true;
				}
				if (miss || tmin > best) continue;
				best = tmin;
				found = true;
				hit = new RaycastHit { collider = c, distance = tmin };
			}
			return found;
		}
	}
}
