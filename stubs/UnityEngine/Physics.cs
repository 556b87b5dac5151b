// Stand-in for the Unity engine's physics (Rigidbody, colliders, Physics.Raycast): plain. A
// Rigidbody moves by its velocity (and gravity); colliders are boxes (their bounds) that send the
// trigger and collision messages when they start, keep and stop overlapping; a ray tests bounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public RigidbodyInterpolation interpolation;
		public RigidbodyConstraints constraints;
		public CollisionDetectionMode collisionDetectionMode;
		public Vector3 centerOfMass;
		public float maxAngularVelocity = 7f;
		public bool detectCollisions = true;
		bool m_sleeping;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		/// <summary>
		/// MovePosition and MoveRotation set the transform at once, whereas Unity moves the body
		/// there during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }

		/// <summary>
		/// Velocity changes as soon as this is called, with the same per-mode scaling; Unity keeps
		/// the force until the next physics step, so its velocity reads unchanged until then.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (dt / Mathf.Max(mass, 1e-6f)); break;
				case ForceMode.Acceleration: velocity += force * dt; break;
				case ForceMode.Impulse: velocity += force / Mathf.Max(mass, 1e-6f); break;
				default: velocity += force; break;
			}
			m_sleeping = false;
		}

		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * Time.fixedDeltaTime / Mathf.Max(mass, 1e-6f); }
		/// <summary>
		/// The mode is ignored here, so every torque is scaled as ForceMode.Force, unlike Unity.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode) { AddTorque(torque); }
		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.TransformDirection(torque)); }
		public void AddExplosionForce(float force, Vector3 position, float radius)
		{
			Vector3 d = transform.position - position;
			// This applies an Impulse, while Unity's AddExplosionForce uses ForceMode.Force unless
			// told otherwise.
			if (d.magnitude <= radius) AddForce(d.normalized * force * (1f - d.magnitude / Mathf.Max(radius, 1e-6f)), ForceMode.Impulse);
		}

		/// <summary>
		/// Both return the body's linear velocity alone, while Unity adds the spin's share at the
		/// given point.
		/// </summary>
		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity; }
		public Vector3 GetRelativePointVelocity(Vector3 relativePoint) { return velocity; }
		public void Sleep() { m_sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { m_sleeping = false; }
		public bool IsSleeping() { return m_sleeping; }

		/// <summary>
		/// Moves the body by its velocity only, unlike Unity: constraints and maxAngularVelocity
		/// are not applied, bodies never fall asleep by themselves, and nothing pushes overlapping
		/// colliders apart.
		/// </summary>
		internal void Integrate(float dt)
		{
			if (isKinematic || m_sleeping) return;
			if (useGravity) velocity += Physics.gravity * dt;
			if (drag > 0f) velocity *= Mathf.Clamp01(1f - drag * dt);
			if (angularDrag > 0f) angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			transform.position += velocity * dt;
			if (!freezeRotation && angularVelocity.sqrMagnitude > 0f)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity.normalized) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;
		public PhysicMaterial sharedMaterial;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		/// <summary>World box of the collider: a unit box scaled by the transform, unless a shape says otherwise.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Abs(transform.lossyScale)); } }

		internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Physics.RayBounds(this, ray, distance, out hitInfo); }

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			return new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			// The box size ignores rotation, so a turned collider keeps an unturned box; Unity's
			// bounds enclose the rotated shape.
			get { return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(size, transform.lossyScale))); }
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Abs(transform.lossyScale);
				float d = 2f * radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
				return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d));
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		public override Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(2f * radius, 2f * radius, 2f * radius);
				float along = Mathf.Max(height, 2f * radius);
				if (direction == 0) size.x = along;
				else if (direction == 1) size.y = along;
				else size.z = along;
				return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(size, transform.lossyScale)));
			}
		}
	}

	/// <summary>
	/// Has no bounds of its own, so it gets the base unit box scaled by the transform, not the
	/// mesh's extent as in Unity.
	/// </summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;
		public bool smoothSphereCollisions;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float rpm;
		/// <summary>
		/// Always false here, so a wheel never reports ground contact, unlike Unity.
		/// </summary>
		public bool isGrounded { get { return false; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];

		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int kDefaultRaycastLayers = -5;
		public const int kIgnoreRaycastLayer = 4;
		public const int kAllLayers = -1;

		static readonly HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();
		static readonly HashSet<(int, int)> s_ignoredLayers = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			(int, int) a = (layer1, layer2), b = (layer2, layer1);
			if (ignore) { s_ignoredLayers.Add(a); s_ignoredLayers.Add(b); }
			else { s_ignoredLayers.Remove(a); s_ignoredLayers.Remove(b); }
		}

		/// <summary>
		/// Both overloads do nothing, so the two colliders still touch and send messages, unlike
		/// Unity.
		/// </summary>
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }

		static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.LiveObjects)
				if (go.active)
					foreach (Component c in go.m_components)
						if (c is Collider && ((Collider)c).enabled && !c.m_destroyed) list.Add((Collider)c);
			return list;
		}

		/// <summary>One physics step: bodies move, then overlaps send their messages.</summary>
		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.active)
				{
					Rigidbody body = go.GetComponent<Rigidbody>();
					if (body != null) body.Integrate(dt);
				}
			List<Collider> all = Live();
			int n = all.Count;
			Rigidbody[] bodies = new Rigidbody[n];
			Bounds[] boxes = new Bounds[n];
			for (int i = 0; i < n; i++)
			{
				bodies[i] = all[i].attachedRigidbody;
				boxes[i] = all[i].bounds;
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < n; i++)
			{
				if (bodies[i] == null) continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || (bodies[j] != null && j < i) || bodies[j] == bodies[i]) continue;
					Collider a = all[Mathf.Min(i, j)], b = all[Mathf.Max(i, j)];
					if (s_ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
					if (boxes[i].Intersects(boxes[j])) now.Add((a, b));
				}
			}
			foreach ((Collider, Collider) pair in now)
				Send(pair, s_touching.Contains(pair) ? "Stay" : "Enter");
			foreach ((Collider, Collider) pair in s_touching.ToList())
				if (!now.Contains(pair) && pair.Item1 && pair.Item2) Send(pair, "Exit");
			s_touching.Clear();
			foreach ((Collider, Collider) pair in now) s_touching.Add(pair);
		}

		static void Send((Collider, Collider) pair, string phase)
		{
			Collider a = pair.Item1, b = pair.Item2;
			if (a.isTrigger || b.isTrigger)
			{
				Engine.Deliver(a.gameObject, "OnTrigger" + phase, b);
				if (a && b) Engine.Deliver(b.gameObject, "OnTrigger" + phase, a);
				return;
			}
			Engine.Deliver(a.gameObject, "OnCollision" + phase, MakeCollision(b, a));
			if (a && b) Engine.Deliver(b.gameObject, "OnCollision" + phase, MakeCollision(a, b));
		}

		static Collision MakeCollision(Collider other, Collider self)
		{
			Rigidbody ra = other.attachedRigidbody, rb = self.attachedRigidbody;
			// The single contact is the point of self's box nearest the other's center, with a
			// center-to-center normal, not the real touch points Unity reports.
			Vector3 point = self.ClosestPointOnBounds(other.bounds.center);
			return new Collision
			{
				collider = other,
				rigidbody = ra,
				relativeVelocity = (ra == null ? Vector3.zero : ra.velocity) - (rb == null ? Vector3.zero : rb.velocity),
				contacts = new[] { new ContactPoint { point = point, normal = (self.bounds.center - other.bounds.center).normalized, thisCollider = self, otherCollider = other } }
			};
		}

		internal static bool RayBounds(Collider c, Ray ray, float distance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float t;
			if (!c.bounds.IntersectRay(ray, out t) || t > distance) return false;
			hit.collider = c;
			// A ray that starts inside a box hits it at distance 0, whereas Unity's raycasts miss
			// a collider they start inside.
			hit.distance = Mathf.Max(0f, t);
			hit.point = ray.GetPoint(hit.distance);
			// The normal is the reverse of the ray direction, not the surface normal Unity gives.
			hit.normal = Vector3.zero - ray.direction;
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, Mathf.Infinity, kDefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, kDefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, kDefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(new Ray(origin, direction), out hitInfo, distance, kDefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask); }
		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h, Mathf.Infinity, kDefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float distance) { RaycastHit h; return Raycast(ray, out h, distance, kDefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, kDefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, kDefaultRaycastLayers); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit hit;
				if (RayBounds(c, ray, distance, out hit)) hits.Add(hit);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, kDefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) { return RaycastAll(new Ray(origin, direction), distance, kDefaultRaycastLayers); }

		public static bool Linecast(Vector3 start, Vector3 end) { RaycastHit h; return Linecast(start, end, out h); }

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, kDefaultRaycastLayers);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			// Tests a cube of side 2r against boxes, so corner overlaps count that Unity's sphere
			// test would miss.
			Bounds probe = new Bounds(position, new Vector3(2f * radius, 2f * radius, 2f * radius));
			return Live().Where(c => c.bounds.Intersects(probe)).ToArray();
		}

		internal static void Reset() { s_touching.Clear(); s_ignoredLayers.Clear(); }
	}
}
