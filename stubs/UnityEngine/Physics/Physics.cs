// Stand-in for Unity's Physics: plain axis-aligned-box physics.
// Each fixed step (EngineFixedStep, called by the core after the FixedUpdate calls): every live Rigidbody
// integrates its forces and gravity, then moves axis by axis and stops (per axis) against the non-trigger boxes it
// runs into; then box overlaps send OnTriggerEnter/Stay/Exit (either side a trigger) and OnCollisionEnter/Stay/Exit
// (both solid, touching) to both objects' scripts. As in Unity, a pair needs a Rigidbody on at least one side.
// Raycasts hit the boxes honouring layer masks, and skip boxes the ray starts inside.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		const float Skin = 0.0001f;
		const float Touch = 0.01f;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static HashSet<Pair> s_Triggers = new HashSet<Pair>();
		static HashSet<Pair> s_Collisions = new HashSet<Pair>();
		static HashSet<Pair> s_Ignored = new HashSet<Pair>();

		struct Pair : IEquatable<Pair>
		{
			public Collider a, b;
			public Pair(Collider x, Collider y) { if (x.GetInstanceID() < y.GetInstanceID()) { a = x; b = y; } else { a = y; b = x; } }
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return a.GetInstanceID() * 486187739 ^ b.GetInstanceID(); }
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.Live) list.Add(c);
			}
			return list;
		}

		// Clears pair state (for Host.Reset).
		internal static void EngineReset()
		{
			s_Triggers.Clear();
			s_Collisions.Clear();
			s_Ignored.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		static bool Overlap(Bounds a, Bounds b, float margin)
		{
			Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
			return a0.x < b1.x - margin && a1.x > b0.x + margin && a0.y < b1.y - margin && a1.y > b0.y + margin && a0.z < b1.z - margin && a1.z > b0.z + margin;
		}

		static Bounds Shift(Bounds b, int axis, float d) { Vector3 c = b.center; c[axis] += d; b.center = c; return b; }

		internal static void EngineFixedStep(float dt)
		{
			List<Collider> colliders = LiveColliders();
			Dictionary<Collider, Rigidbody> bodyOf = new Dictionary<Collider, Rigidbody>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Collider c in colliders) bodyOf[c] = c.attachedRigidbody;
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody rb = (Rigidbody)o;
				if (rb.Live) bodies.Add(rb);
			}

			foreach (Rigidbody rb in bodies)
			{
				Vector3 v = rb.velocity + rb.accel * dt + rb.deltaV;
				if (rb.useGravity) v += gravity * dt;
				rb.accel = rb.deltaV = Vector3.zero;
				rb.velocity = Move(rb, v, dt, colliders, bodyOf);
			}

			SendContacts(colliders, bodyOf);
		}

		// Moves the body axis by axis; an axis whose move would run into a solid box stops at the box's face.
		static Vector3 Move(Rigidbody rb, Vector3 v, float dt, List<Collider> colliders, Dictionary<Collider, Rigidbody> bodyOf)
		{
			List<Collider> own = new List<Collider>();
			foreach (Collider c in colliders)
				if (bodyOf[c] == rb && !c.isTrigger) own.Add(c);
			Vector3 pos = rb.position;
			if (own.Count == 0) { rb.position = pos + v * dt; return v; }

			Bounds box = own[0].bounds;
			for (int i = 1; i < own.Count; i++) box.Encapsulate(own[i].bounds);
			List<Bounds> blockers = new List<Bounds>();
			foreach (Collider c in colliders)
			{
				if (c.isTrigger || bodyOf[c] == rb) continue;
				bool ignored = false;
				foreach (Collider o in own) if (s_Ignored.Contains(new Pair(o, c))) { ignored = true; break; }
				if (!ignored) blockers.Add(c.bounds);
			}

			for (int axis = 0; axis < 3; axis++)
			{
				float d = v[axis] * dt;
				if (d == 0f) continue;
				Bounds moved = Shift(box, axis, d);
				bool hit = false;
				foreach (Bounds b in blockers)
				{
					// A box the body already overlaps never blocks it, so a body that starts
					// inside a collider or sinks into one passes through it; Unity would push the
					// two apart instead.
					if (!Overlap(moved, b, Skin) || Overlap(box, b, Skin)) continue;
					float allowed = d > 0f ? b.min[axis] - box.max[axis] : b.max[axis] - box.min[axis];
					if (d > 0f) d = Mathf.Max(0f, Mathf.Min(d, allowed));
					else d = Mathf.Min(0f, Mathf.Max(d, allowed));
					hit = true;
					moved = Shift(box, axis, d);
				}
				// The blocked axis loses all its velocity and the blocker never moves, whether it
				// is a static collider or another body: there is no bounce, friction or mass-based
				// push as in Unity's solver.
				if (hit) v[axis] = 0f;
				box = moved;
				pos[axis] += d;
			}
			rb.position = pos;
			return v;
		}

		static void SendContacts(List<Collider> colliders, Dictionary<Collider, Rigidbody> bodyOf)
		{
			int n = colliders.Count;
			Bounds[] boxes = new Bounds[n];
			for (int i = 0; i < n; i++) boxes[i] = colliders[i].bounds;
			HashSet<Pair> triggers = new HashSet<Pair>();
			HashSet<Pair> collisions = new HashSet<Pair>();
			List<Pair> order = new List<Pair>();
			for (int i = 0; i < n; i++)
			{
				Collider a = colliders[i];
				Rigidbody ra = bodyOf[a];
				for (int j = i + 1; j < n; j++)
				{
					Collider b = colliders[j];
					Rigidbody rb = bodyOf[b];
					if (ra == null && rb == null) continue;
					if (ra == rb) continue;
					Pair p = new Pair(a, b);
					if (s_Ignored.Contains(p)) continue;
					if (a.isTrigger || b.isTrigger)
					{
						if (boxes[i].Intersects(boxes[j])) { triggers.Add(p); order.Add(p); }
					}
					else if (Overlap(boxes[i], boxes[j], -Touch))
					{
						collisions.Add(p); order.Add(p);
					}
				}
			}

			List<Pair> exits = new List<Pair>();
			foreach (Pair p in s_Triggers) if (!triggers.Contains(p)) exits.Add(p);
			foreach (Pair p in s_Collisions) if (!collisions.Contains(p)) exits.Add(p);
			HashSet<Pair> oldTriggers = s_Triggers, oldCollisions = s_Collisions;
			s_Triggers = triggers;
			s_Collisions = collisions;

			foreach (Pair p in order)
			{
				if (triggers.Contains(p))
				{
					string msg = oldTriggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
					SendBoth(p.a, msg, p.b);
					SendBoth(p.b, msg, p.a);
				}
				else
				{
					string msg = oldCollisions.Contains(p) ? "OnCollisionStay" : "OnCollisionEnter";
					SendBoth(p.a, msg, MakeCollision(p.b));
					SendBoth(p.b, msg, MakeCollision(p.a));
				}
			}
			foreach (Pair p in exits)
			{
				if (!p.a.Live || !p.b.Live) continue;
				if (oldTriggers.Contains(p))
				{
					SendBoth(p.a, "OnTriggerExit", p.b);
					SendBoth(p.b, "OnTriggerExit", p.a);
				}
				else
				{
					SendBoth(p.a, "OnCollisionExit", MakeCollision(p.b));
					SendBoth(p.b, "OnCollisionExit", MakeCollision(p.a));
				}
			}
		}

		static Collision MakeCollision(Collider other) { return new Collision { collider = other }; }

		// To the collider's object, and to its Rigidbody's object when that is another one.
		static void SendBoth(Collider self, string message, object arg)
		{
			if (!self.Live) return;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject && rb.Live)
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// Ray against a box (slab test); misses when the ray starts inside the box.
		internal static bool RayBox(Collider c, Bounds box, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 o = ray.origin, dir = ray.direction, lo = box.min, hi = box.max;
			if (o.x > lo.x && o.x < hi.x && o.y > lo.y && o.y < hi.y && o.z > lo.z && o.z < hi.z) return false;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int enterAxis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(dir[i]) < 1E-12f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; enterAxis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmax < 0f || tmin < 0f || tmin > maxDistance) return false;
			Vector3 normal = Vector3.zero;
			if (enterAxis >= 0) normal[enterAxis] = dir[enterAxis] > 0f ? -1f : 1f;
			hit.point = ray.GetPoint(tmin);
			hit.normal = normal;
			hit.distance = tmin;
			hit.collider = c;
			return true;
		}

		static List<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds box = c.bounds;
				// The sweep is a ray against each box grown by the radius on every side, so edges
				// and corners act square rather than rounded as with Unity's swept sphere.
				if (radius > 0f) box.Expand(radius * 2f);
				RaycastHit h;
				if (!RayBox(c, box, ray, maxDistance, out h)) continue;
				if (radius > 0f) h.point -= h.normal * radius;
				hits.Add(h);
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			List<RaycastHit> hits = Cast(ray, 0f, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return SphereCast(new Ray(origin, direction), radius, out hitInfo, distance, layerMask); }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			if (ray.direction.sqrMagnitude < 1E-10f) return false;
			List<RaycastHit> hits = Cast(ray, radius, distance, layerMask);
			if (hits.Count > 0) hitInfo = hits[0];
			return hits.Count > 0;
		}
	}
}
