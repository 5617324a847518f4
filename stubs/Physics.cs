// Stand-in for Unity's physics: 2D box and circle colliders with world bounds from offset, size and
// the transform; point, circle and ray queries; Rigidbody2D moved by velocity, gravity, forces and
// torque; trigger and collision messages when bounds overlap and one side has a Rigidbody2D, a
// dynamic body being pushed out of what it hits. 3D colliders answer Physics.Raycast by their bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		public Bounds bounds
		{
			get
			{
				var b = new Bounds(transform.TransformPoint(Corner(0)), Vector3.zero);
				for (int i = 1; i < 4; i++) b.Encapsulate(transform.TransformPoint(Corner(i)));
				return b;
			}
		}
		internal abstract Vector2 Half { get; }
		Vector3 Corner(int i) { return new Vector3(offset.x + (i % 2 == 0 ? -Half.x : Half.x), offset.y + (i < 2 ? -Half.y : Half.y), 0); }
		internal bool Live { get { return enabled && gameObject.activeInHierarchy && Alive(this); } }
		public bool OverlapPoint(Vector2 p) { return Distance(p) <= 0; }
		// How far a world point lies outside the shape (0 inside), measured in world units.
		internal virtual float Distance(Vector2 p)
		{
			Vector3 l = transform.InverseTransformPoint(new Vector3(p.x, p.y, transform.position.z));
			Vector3 c = new Vector3(Mathf.Clamp(l.x, offset.x - Half.x, offset.x + Half.x), Mathf.Clamp(l.y, offset.y - Half.y, offset.y + Half.y), l.z);
			Vector2 w = transform.TransformPoint(c);
			return (w - p).magnitude;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 center { get { return offset; } set { offset = value; } }
		internal override Vector2 Half { get { return size / 2; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 Half { get { return new Vector2(radius, radius); } }
		internal override float Distance(Vector2 p)
		{
			Vector3 s = transform.lossyScale;
			return Math.Max(0, ((Vector2)transform.TransformPoint(offset) - p).magnitude - radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity, gravityScale = 1, mass = 1, drag, angularDrag = 0.05f;
		public bool isKinematic, fixedAngle;
		[NonSerialized] internal Vector2 m_Force;
		[NonSerialized] internal float m_Torque;
		[NonSerialized] internal bool m_Sleeping;
		[NonSerialized] internal float m_Still;
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { transform.eulerAngles = new Vector3(0, 0, value); } }
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			m_Sleeping = false;
			if (mode == ForceMode2D.Impulse) velocity += force / mass; else m_Force += force;
		}
		public void AddTorque(float torque) { m_Sleeping = false; m_Torque += torque; }
		public void Sleep() { m_Sleeping = true; velocity = Vector2.zero; angularVelocity = 0; }
		public void WakeUp() { m_Sleeping = false; }
		public bool IsSleeping() { return m_Sleeping; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance, fraction;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Vector2 relativeVelocity;
		public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public bool enabled = true;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
		static HashSet<Tuple<Collider2D, Collider2D>> ignored = new HashSet<Tuple<Collider2D, Collider2D>>();
		static HashSet<Tuple<int, int>> ignoredLayers = new HashSet<Tuple<int, int>>();
		static void ResetStatics() { touching.Clear(); ignored.Clear(); ignoredLayers.Clear(); }

		static IEnumerable<Collider2D> All()
		{
			return Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<Collider2D>()).Where(c => c.Live).ToList();
		}
		static bool Hits(int layer, int mask) { return (mask & (1 << layer)) != 0; }

		/// <summary>
		/// Every collider on every layer is tested here, as there is no layer mask to pass, unlike
		/// Unity, whose OverlapPoint takes one and by default skips the Ignore Raycast layer.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 p) { return All().FirstOrDefault(c => c.OverlapPoint(p)); }
		public static Collider2D OverlapCircle(Vector2 p, float radius) { return OverlapCircle(p, radius, -5); }
		public static Collider2D OverlapCircle(Vector2 p, float radius, int layerMask) { return OverlapCircleAll(p, radius, layerMask).FirstOrDefault(); }
		public static Collider2D[] OverlapCircleAll(Vector2 p, float radius, int layerMask = -5)
		{
			return All().Where(c => Hits(c.gameObject.layer, layerMask) && c.Distance(p) <= radius).OrderBy(c => c.transform.position.z).ToArray();
		}

		// A 2D collider is hit where the ray crosses the plane of its transform.
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray) { return GetRayIntersectionAll(ray, float.PositiveInfinity); }
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance)
		{
			var hits = new List<RaycastHit2D>();
			foreach (Collider2D c in All())
			{
				if (!Hits(c.gameObject.layer, -5)) continue;
				float z = c.transform.position.z;
				float t = ray.direction.z == 0 ? 0 : (z - ray.origin.z) / ray.direction.z;
				if (t < 0 || t > distance) continue;
				Vector3 p = ray.GetPoint(t);
				if (c.OverlapPoint(p)) hits.Add(new RaycastHit2D { collider = c, point = p, distance = t });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit2D GetRayIntersection(Ray ray) { return GetRayIntersectionAll(ray).FirstOrDefault(); }

		public static void IgnoreCollision(Collider2D a, Collider2D b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
		{
			if (ignore) { ignored.Add(Tuple.Create(a, b)); ignored.Add(Tuple.Create(b, a)); }
			else { ignored.Remove(Tuple.Create(a, b)); ignored.Remove(Tuple.Create(b, a)); }
		}
		public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }
		public static void IgnoreLayerCollision(int a, int b, bool ignore)
		{
			if (ignore) { ignoredLayers.Add(Tuple.Create(a, b)); ignoredLayers.Add(Tuple.Create(b, a)); }
			else { ignoredLayers.Remove(Tuple.Create(a, b)); ignoredLayers.Remove(Tuple.Create(b, a)); }
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D) return b.Distance(a.transform.TransformPoint(a.offset)) <= ((CircleCollider2D)a).radius * Math.Abs(a.transform.lossyScale.x);
			if (b is CircleCollider2D) return Overlap(b, a);
			// Two boxes are tested by their world axis-aligned bounds in this stub, so rotated
			// boxes can touch where Unity, which tests the actual shapes, finds a gap.
			Bounds x = a.bounds, y = b.bounds;
			x.extents = new Vector3(x.extents.x, x.extents.y, 1); y.extents = new Vector3(y.extents.x, y.extents.y, 1);
			x.center = new Vector3(x.center.x, x.center.y, 0); y.center = new Vector3(y.center.x, y.center.y, 0);
			return x.Intersects(y);
		}

		/// <summary>One fixed step: bodies move, then contacts are found and their messages sent.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody2D rb in Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<Rigidbody2D>()).ToList())
			{
				if (rb.isKinematic || rb.m_Sleeping) { rb.m_Force = Vector2.zero; rb.m_Torque = 0; continue; }
				rb.velocity += (gravity * rb.gravityScale + rb.m_Force / rb.mass) * dt;
				rb.velocity *= 1 / (1 + rb.drag * dt);
				rb.transform.position += (Vector3)(rb.velocity * dt);
				if (!rb.fixedAngle)
				{
					// Torque is divided by mass in this stub, unlike Unity, which divides it by
					// the body's rotational inertia worked out from its colliders.
					rb.angularVelocity += rb.m_Torque / rb.mass * Mathf.Rad2Deg * dt;
					rb.angularVelocity *= 1 / (1 + rb.angularDrag * dt);
					rb.transform.Rotate(0, 0, rb.angularVelocity * dt, Space.World);
				}
				rb.m_Force = Vector2.zero; rb.m_Torque = 0;
			}
			var all = All().ToList();
			var now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					Rigidbody2D ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
					if (ra == null && rbb == null || ra == rbb) continue;
					if (ignored.Contains(Tuple.Create(a, b)) || ignoredLayers.Contains(Tuple.Create(a.gameObject.layer, b.gameObject.layer))) continue;
					if (!Overlap(a, b)) continue;
					now.Add(Tuple.Create(a, b));
					if (!a.isTrigger && !b.isTrigger) { PushOut(a, ra, b, rbb); PushOut(b, rbb, a, ra); }
				}
			// A dynamic body that has stayed still for half a second falls asleep, as in Unity.
			foreach (Rigidbody2D rb in Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<Rigidbody2D>()).Where(r => !r.isKinematic && !r.m_Sleeping).ToList())
			{
				rb.m_Still = rb.velocity.sqrMagnitude < 1e-4f && Math.Abs(rb.angularVelocity) < 2 ? rb.m_Still + dt : 0;
				if (rb.m_Still >= 0.5f) rb.Sleep();
			}
			foreach (var p in now) Message(p, touching.Contains(p) ? "Stay" : "Enter");
			// A collider switched off or gone sends no exit, as in Unity 4.
			foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) if (p.Item1.Live && p.Item2.Live) Message(p, "Exit");
			touching = now;
		}

		// A dynamic body leaves what it hits along the shorter way out, loses its speed that way and is slowed by
		// friction.
		static void PushOut(Collider2D a, Rigidbody2D ra, Collider2D b, Rigidbody2D rb)
		{
			// Contacts are resolved in this stub by shifting the body along one axis of the bounds
			// and cutting speed by fixed amounts, unlike Unity, whose solver works along the
			// contact normal and uses the colliders' physics materials for friction and bounce.
			if (ra == null || ra.isKinematic || rb != null && !rb.isKinematic && rb.GetInstanceID() < ra.GetInstanceID()) return;
			Bounds x = a.bounds, y = b.bounds;
			float dx = x.center.x < y.center.x ? y.min.x - x.max.x : y.max.x - x.min.x;
			float dy = x.center.y < y.center.y ? y.min.y - x.max.y : y.max.y - x.min.y;
			if (Math.Abs(dx) < Math.Abs(dy)) { ra.transform.position += new Vector3(dx, 0, 0); ra.velocity = new Vector2(0, ra.velocity.y); }
			else { ra.transform.position += new Vector3(0, dy, 0); ra.velocity = new Vector2(ra.velocity.x * 0.5f, 0); }
			ra.angularVelocity *= 0.5f;
		}

		static void Message(Tuple<Collider2D, Collider2D> p, string stage)
		{
			Collider2D a = p.Item1, b = p.Item2;
			bool trigger = a.isTrigger || b.isTrigger;
			string name = (trigger ? "OnTrigger" : "OnCollision") + stage + "2D";
			Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			Vector2 rel = (rb == null ? Vector2.zero : rb.velocity) - (ra == null ? Vector2.zero : ra.velocity);
			Player.Send(a.gameObject, name, trigger ? (object)b : new Collision2D { collider = b, relativeVelocity = rel });
			if (Object.Alive(a) && Object.Alive(b)) Player.Send(b.gameObject, name, trigger ? (object)a : new Collision2D { collider = a, relativeVelocity = -rel });
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public abstract Bounds bounds { get; }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public override Bounds bounds
		{
			get
			{
				Mesh m = sharedMesh ?? (GetComponent<MeshFilter>() == null ? null : GetComponent<MeshFilter>().sharedMesh);
				if (m == null || m.vertices.Length == 0) return new Bounds(transform.position, Vector3.zero);
				var b = new Bounds(transform.TransformPoint(m.vertices[0]), Vector3.zero);
				foreach (Vector3 v in m.vertices) b.Encapsulate(transform.TransformPoint(v));
				return b;
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<Collider>()).Where(c => c.enabled).ToList())
			{
				// A mesh collider is hit where the ray enters its world bounds in this stub,
				// unlike Unity, which tests the mesh's triangles; every layer is tested, where
				// Unity's Raycast by default skips Ignore Raycast.
				Bounds b = c.bounds;
				float near = 0, far = maxDistance;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(ray.direction[i]) < 1e-7f) { miss = ray.origin[i] < b.min[i] || ray.origin[i] > b.max[i]; continue; }
					float t1 = (b.min[i] - ray.origin[i]) / ray.direction[i], t2 = (b.max[i] - ray.origin[i]) / ray.direction[i];
					near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				// A ray whose origin lies inside the bounds hits at distance 0 in this stub,
				// unlike Unity, whose Raycast does not report colliders it starts inside.
				if (!miss && near < hit.distance) hit = new RaycastHit { collider = c, point = ray.GetPoint(near), distance = near };
			}
			return hit.collider != null;
		}
	}
}
