// Stand-in for the Unity engine: plain box physics (colliders as world-space boxes, raycasts,
// rigidbody gravity and push-out, trigger and collision messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		// The world boxes it collides as.
		internal virtual Bounds[] Boxes() { return new[] { bounds }; }
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null) return t.GetComponent<Rigidbody>();
				return null;
			}
		}

		// World box of a local box, through every corner.
		protected Bounds World(Vector3 center, Vector3 size)
		{
			Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
			for (int i = 0; i < 8; i++) {
				Vector3 c = transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
				min = new Vector3(Math.Min(min.x, c.x), Math.Min(min.y, c.y), Math.Min(min.z, c.z));
				max = new Vector3(Math.Max(max.x, c.x), Math.Max(max.y, c.y), Math.Max(max.z, c.z));
			}
			return new Bounds((min + max) / 2, max - min);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return World(center, size); } }
	}

	public class MeshCollider : Collider
	{
		Mesh mesh;
		public Mesh sharedMesh {
			get {
				if (mesh == null && GetComponent<MeshFilter>() != null) mesh = GetComponent<MeshFilter>().sharedMesh;
				return mesh;
			}
			set { mesh = value; }
		}
		public override Bounds bounds {
			get { return sharedMesh == null ? base.bounds : World(sharedMesh.bounds.center, sharedMesh.bounds.size); }
		}

		// Each closed part of the mesh (vertices joined by its triangles) collides as its own box.
		internal override Bounds[] Boxes()
		{
			// Unity tests a mesh collider against its triangles; here each connected part is
			// reduced to its axis-aligned world box, so hollow or concave shapes behave as solid
			// boxes.
			if (sharedMesh == null) return new Bounds[0];
			Vector3[] v = sharedMesh.vertices;
			int[] t = sharedMesh.triangles, part = Enumerable.Range(0, v.Length).ToArray();
			Func<int, int> root = null;
			root = i => part[i] == i ? i : part[i] = root(part[i]);
			for (int i = 0; i < t.Length; i++) part[root(t[i])] = root(t[i - i % 3]);
			return Enumerable.Range(0, v.Length).GroupBy(root).Select(g => {
				Vector3 min = v[g.First()], max = min;
				foreach (int i in g) {
					min = new Vector3(Math.Min(min.x, v[i].x), Math.Min(min.y, v[i].y), Math.Min(min.z, v[i].z));
					max = new Vector3(Math.Max(max.x, v[i].x), Math.Max(max.y, v[i].y), Math.Max(max.z, v[i].z));
				}
				return World((min + max) / 2, max - min);
			}).ToArray();
		}
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

		static Collider[] Colliders()
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }

		/// <summary>The nearest of RaycastAll's hits.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			RaycastHit[] all = RaycastAll(origin, direction, distance, layerMask);
			hit = new RaycastHit();
			foreach (RaycastHit h in all)
				if (hit.collider == null || h.distance <= hit.distance) hit = h;
			return all.Length > 0;
		}

		/// <summary>A hit for each enabled collider in the mask that the ray meets within distance (the
		/// nearest of its boxes); a ray starting inside a box misses that box.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float best = distance;
				bool found = false;
				RaycastHit hit = new RaycastHit();
				foreach (Bounds b in c.Boxes()) {
					if (b.Contains(origin)) continue;
					float tmin = 0, tmax = float.MaxValue;
					int axis = 0;
					bool miss = false;
					for (int i = 0; i < 3 && !miss; i++) {
						if (Math.Abs(d[i]) < 1e-8f) {
							miss = origin[i] < b.min[i] || origin[i] > b.max[i];
							continue;
						}
						float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
						if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
						if (t1 > tmin) { tmin = t1; axis = i; }
						tmax = Math.Min(tmax, t2);
						miss = tmin > tmax;
					}
					if (miss || tmin > best) continue;
					best = tmin;
					found = true;
					Vector3 n = Vector3.zero;
					n[axis] = d[axis] > 0 ? -1 : 1;
					hit = new RaycastHit { point = origin + d * tmin, distance = tmin, collider = c, normal = n };
				}
				if (found) hits.Add(hit);
			}
			return hits.ToArray();
		}

		static bool Overlap(Bounds a, Bounds b, float margin)
		{
			for (int i = 0; i < 3; i++)
				if (a.min[i] >= b.max[i] + margin || b.min[i] >= a.max[i] + margin) return false;
			return true;
		}

		/// <summary>One fixed step: gravity, motion, push-out, then trigger and collision messages.</summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			Collider[] all = Colliders();
			// Only the FreezePosition flags are read below, and a body here has no rotation, so
			// the FreezeRotation flags have no effect, unlike Unity, which simulates angular
			// motion.
			foreach (Rigidbody rb in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToArray()) {
				if (rb.isKinematic || rb.destroyed) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				Vector3 v = rb.velocity;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
				rb.velocity = v;
				rb.transform.position += v * dt;
				foreach (Collider own in all.Where(c => !c.isTrigger && c.gameObject == rb.gameObject)) {
					foreach (Bounds b in all.Where(c => !c.isTrigger && c.attachedRigidbody != rb).SelectMany(c => c.Boxes())) {
						Bounds a = own.bounds;
						if (!Overlap(a, b, 0)) continue;
						float px = Math.Min(a.max.x - b.min.x, b.max.x - a.min.x);
						float py = Math.Min(a.max.y - b.min.y, b.max.y - a.min.y);
						// Push-out picks only between x and y, never z, so overlaps along z are
						// not resolved; Unity separates bodies in all three axes.
						int axis = px < py ? 0 : 1;
						float push = Math.Min(px, py) * (a.center[axis] < b.center[axis] ? -1 : 1);
						Vector3 move = Vector3.zero;
						move[axis] = push;
						rb.transform.position += move;
						Vector3 vel = rb.velocity;
						if (vel[axis] * push < 0) vel[axis] = 0;
						rb.velocity = vel;
					}
				}
			}
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			all = Colliders();
			for (int i = 0; i < all.Length; i++) {
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
					if (ra == null && rbb == null || ra == rbb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (a.Boxes().Any(x => b.Boxes().Any(y => Overlap(x, y, trigger ? 0 : 0.01f)))) now.Add(Tuple.Create(a, b));
				}
			}
			foreach (var p in now) {
				bool trigger = p.Item1.isTrigger || p.Item2.isTrigger;
				bool had = contacts.Contains(p);
				// Touching non-trigger pairs get OnCollisionEnter only once here; Unity also sends
				// OnCollisionStay on every step while they stay in contact.
				if (trigger) Both(p, had ? "OnTriggerStay" : "OnTriggerEnter");
				else if (!had) Both(p, "OnCollisionEnter");
			}
			foreach (var p in contacts.Where(p => !now.Contains(p)).ToArray())
				if (p.Item1 != null && p.Item2 != null) Both(p, p.Item1.isTrigger || p.Item2.isTrigger ? "OnTriggerExit" : "OnCollisionExit");
			contacts = now;
		}

		static void Both(Tuple<Collider, Collider> p, string message)
		{
			Tell(p.Item1, p.Item2, message);
			Tell(p.Item2, p.Item1, message);
		}

		static void Tell(Collider to, Collider other, string message)
		{
			// The Collision here carries only the other collider; Unity's Collision also reports
			// contact points and relative velocity.
			object arg = message.StartsWith("OnCollision") ? (object)new Collision { collider = other } : other;
			Engine.Message(to.gameObject, message, arg);
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && rb.gameObject != to.gameObject) Engine.Message(rb.gameObject, message, arg);
		}
	}
}
