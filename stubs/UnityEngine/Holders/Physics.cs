// Stand-in of the Unity engine: physics. Queries answer from the colliders in the scene, tested against
// their bounds; no bodies are simulated. CharacterController.Move moves by the offset (the game's own
// terrain controller does the voxel collision).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0) yield return c;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(origin, direction, out RaycastHit hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return Raycast(origin, direction, out RaycastHit hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return Raycast(origin, direction, out RaycastHit hit, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray) { return Raycast(ray.origin, ray.direction); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }
		/// <summary>
		/// Each collider is tested through its axis-aligned world bounds, so a sphere, capsule or
		/// rotated box is hit as the box around it, unlike Unity, which tests the collider's real
		/// shape; the nearest hit within the distance wins.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			var ray = new Ray(origin, direction);
			foreach (Collider c in Colliders(layerMask))
				if (c.Raycast(ray, out RaycastHit h, distance) && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
			return found;
		}

		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>The trigger messages of a physics step: when a trigger and another collider start to overlap (one of the
		/// two moved by a rigidbody or a character controller, as Unity requires), both objects get OnTriggerEnter with the
		/// other collider, OnTriggerStay at each later step while they overlap, and OnTriggerExit when they part.</summary>
		internal static void SendTriggers()
		{
			Collider[] all = Colliders(-1).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in all.Where(c => c is CharacterController || c.attachedRigidbody != null))
				foreach (Collider b in all)
					if (a != b && (a.isTrigger || b.isTrigger) && !now.Contains((b, a)) && a.bounds.Intersects(b.bounds)) now.Add((a, b));
			foreach (var pair in now.Where(p => !touching.Contains(p))) Tell(pair, "OnTriggerEnter");
			foreach (var pair in now.Where(p => touching.Contains(p))) Tell(pair, "OnTriggerStay");
			foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 != null && p.Item2 != null)) Tell(pair, "OnTriggerExit");
			touching = now;
		}

		static void Tell((Collider, Collider) pair, string message)
		{
			Messages.Send(pair.Item1.gameObject, message, pair.Item2, true);
			Messages.Send(pair.Item2.gameObject, message, pair.Item1, true);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			// Measures to the bounds box too, so a collider just outside a sphere's corner region
			// can count as overlapping, unlike Unity's shape test.
			return Colliders(layerMask).Where(c => (c.ClosestPointOnBounds(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public class Collider : Component
	{
		[SerializeField] bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		[field: SerializeField] public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		protected virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds;
				var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			return new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
		}
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Bounds b = bounds;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			float near = 0f, far = distance;
			int axis = -1;
			float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				float enter = Mathf.Min(t1, t2), exit = Mathf.Max(t1, t2);
				if (enter > near) { near = enter; axis = i; sign = d[i] > 0f ? -1f : 1f; }
				far = Mathf.Min(far, exit);
				if (near > far) return false;
			}
			// A ray that starts inside the collider does not hit it, as in Unity.
			if (axis < 0) return false;
			Vector3 normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : axis == 2 ? new Vector3(0f, 0f, sign) : -ray.direction;
			hitInfo = new RaycastHit { point = ray.GetPoint(near), normal = normal, distance = near, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		[field: SerializeField] public Vector3 center { get; set; }
		[field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
		protected override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		[field: SerializeField] public Vector3 center { get; set; }
		[field: SerializeField] public float radius { get; set; } = 0.5f;
		protected override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// A mesh collider without a mesh still gets a unit box here and can be hit, while in Unity
		/// it has no shape.
		/// </summary>
		protected override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float stepOffset { get; set; } = 0.3f;
		public float slopeLimit { get; set; } = 45f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }
		protected override Bounds LocalBounds { get { return new Bounds(center, new Vector3(radius * 2f, height, radius * 2f)); } }
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			// After every move isGrounded is false and the flags are None, unlike Unity, which
			// sets them from what the capsule touched on the way.
			isGrounded = false;
			return collisionFlags = CollisionFlags.None;
		}
		/// <summary>
		/// Keeps the y part of the speed, adds no gravity and always returns false, unlike Unity,
		/// which ignores y, applies gravity and returns whether the controller is grounded.
		/// </summary>
		public bool SimpleMove(Vector3 speed) { Move(speed * Time.deltaTime); return false; }
	}

	[System.Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		[field: SerializeField] public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += mode == ForceMode.VelocityChange ? force : mode == ForceMode.Impulse ? force / mass
				: mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force / mass * Time.fixedDeltaTime;
		}
		/// <summary>
		/// Divides by mass, unlike Unity, which turns torque into angular change through the body's
		/// inertia tensor.
		/// </summary>
		public void AddRelativeTorque(Vector3 torque) { angularVelocity += transform.TransformDirection(torque) / mass * Time.fixedDeltaTime; }
		public void AddTorque(Vector3 torque) { angularVelocity += torque / mass * Time.fixedDeltaTime; }
	}
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Collision
	{
		public Collider collider { get; set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector3 relativeVelocity { get; set; }
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Vector3 moveDirection { get; set; }
	}
}
