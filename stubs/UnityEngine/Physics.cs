// Stand-in for Unity's physics: one flat ground plane at y = 0 stands for the road (Raycast hits it, a
// CharacterController rests on it); CharacterController.Move tests box overlaps with the enabled
// BoxColliders and CharacterControllers and sends the trigger and hit messages; Rigidbody velocity and
// AddForce. Other colliders only hold their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct Ray
	{
		Vector3 m_origin, m_direction;
		public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }
		public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
		public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return m_origin + m_direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		internal bool m_enabled = true;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
		public Collider() { Physics.colliders.Add(this); }

		internal bool Live { get { return !destroyed && m_enabled && gameObject != null && !gameObject.isTemplate && gameObject.activeInHierarchy; } }
		internal virtual bool HasBox { get { return false; } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalHalfSize { get { return Vector3.zero; } }

		// World axis-aligned box around the (rotated, scaled) local box.
		internal void WorldBox(out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 c = t.TransformPoint(LocalCenter);
			Vector3 s = t.lossyScale, h = LocalHalfSize;
			h = new Vector3(Math.Abs(h.x * s.x), Math.Abs(h.y * s.y), Math.Abs(h.z * s.z));
			Quaternion r = t.rotation;
			Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
			Vector3 e = new Vector3(
				Math.Abs(ax.x) * h.x + Math.Abs(ay.x) * h.y + Math.Abs(az.x) * h.z,
				Math.Abs(ax.y) * h.x + Math.Abs(ay.y) * h.y + Math.Abs(az.y) * h.z,
				Math.Abs(ax.z) * h.x + Math.Abs(ay.z) * h.y + Math.Abs(az.z) * h.z);
			min = c - e;
			max = c + e;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override bool HasBox { get { return true; } }
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalHalfSize { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider { public Vector3 center = Vector3.zero; public float radius = 0.5f; }
	public class MeshCollider : Collider { public bool convex; }

	public class WheelCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, suspensionDistance = 0.3f;
		public float motorTorque, brakeTorque, steerAngle;
		// Touches the ground plane when the wheel's bottom is within the suspension travel of y = 0.
		public bool isGrounded { get { return transform.TransformPoint(center).y - radius - suspensionDistance <= 0f; } }
	}

	public class ControllerColliderHit
	{
		public CharacterController controller { get; internal set; }
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Vector3 moveDirection { get; internal set; }
		public float moveLength { get; internal set; }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2f;
		public bool detectCollisions = true;
		[NonSerialized] Vector3 m_velocity;
		[NonSerialized] CollisionFlags m_flags;
		[NonSerialized] internal readonly HashSet<Collider> touching = new HashSet<Collider>();

		internal override bool HasBox { get { return true; } }
		internal override Vector3 LocalCenter { get { return center; } }
		/// <summary>
		/// The capsule is tested as a box with half sizes radius, half the height (at least radius)
		/// and radius, so overlaps near its corners register here where Unity's capsule would miss
		/// them.
		/// </summary>
		internal override Vector3 LocalHalfSize { get { return new Vector3(radius, Math.Max(height * 0.5f, radius), radius); } }

		public Vector3 velocity { get { return m_velocity; } }
		public bool isGrounded { get { return (m_flags & CollisionFlags.Below) != 0; } }
		public CollisionFlags collisionFlags { get { return m_flags; } }

		/// <summary>
		/// Unlike Unity, where Move stops at solid colliders and slides along them, this stub
		/// always applies the whole motion, clamped only to y = 0, and only reports what it
		/// overlaps afterwards.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Transform t = transform;
			Vector3 before = t.position, p = before + motion;
			m_flags = CollisionFlags.None;
			if (p.y <= 0f) { p.y = 0f; m_flags |= CollisionFlags.Below; }
			t.position = p;
			float dt = Time.deltaTime;
			m_velocity = dt > 0f ? (p - before) / dt : Vector3.zero;
			if (Live) Physics.Contacts(this, motion);
			return m_flags;
		}
		internal void AddFlags(CollisionFlags f) { m_flags |= f; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero, angularVelocity = Vector3.zero;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool isKinematic, useGravity = true;
		public Rigidbody() { Physics.bodies.Add(this); }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		// Linear part only: there is no rotation physics.
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
	}

	public static class Physics
	{
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		static readonly HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();

		// The ground plane y = 0, hit from above.
		static bool Ground(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			direction = direction.normalized;
			if (origin.y < 0f || direction.y >= 0f) return false;
			float d = origin.y / -direction.y;
			if (d > maxDistance) return false;
			hit.point = origin + direction * d;
			hit.normal = Vector3.up;
			hit.distance = d;
			return true;
		}
		/// <summary>
		/// All four Raycast overloads hit only the ground plane in this stub and ignore layerMask,
		/// so hitInfo.collider stays null; Unity tests the ray against every collider in the layers
		/// the mask selects.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Ground(origin, direction, maxDistance, out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Ground(origin, direction, maxDistance, out hitInfo); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Ground(ray.origin, ray.direction, maxDistance, out hitInfo); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Ground(ray.origin, ray.direction, maxDistance, out hitInfo); }

		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (ignore) { ignored.Add(new KeyValuePair<Collider, Collider>(a, b)); ignored.Add(new KeyValuePair<Collider, Collider>(b, a)); }
			else { ignored.Remove(new KeyValuePair<Collider, Collider>(a, b)); ignored.Remove(new KeyValuePair<Collider, Collider>(b, a)); }
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			a.WorldBox(out amin, out amax);
			b.WorldBox(out bmin, out bmax);
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		// After a Move: trigger enter/exit with both sides, a hit message to the mover for each newly touched solid collider.
		internal static void Contacts(CharacterController cc, Vector3 motion)
		{
			HashSet<Collider> now = new HashSet<Collider>();
			foreach (Collider o in colliders.ToArray())
			{
				if (o == cc || !o.HasBox || !o.Live || o.transform.IsChildOf(cc.transform)) continue;
				if (o is CharacterController && !((CharacterController)o).detectCollisions) continue;
				if (ignored.Contains(new KeyValuePair<Collider, Collider>(cc, o))) continue;
				if (Overlap(cc, o)) now.Add(o);
			}
			foreach (Collider o in now)
			{
				// Unity sends OnControllerColliderHit on each Move that touches a collider and
				// OnTriggerStay while a trigger stays overlapped; this stub sends the hit only on
				// the first Move of a contact and never sends OnTriggerStay.
				if (cc.touching.Contains(o)) continue;
				if (o.isTrigger || cc.isTrigger)
				{
					Engine.Deliver(o.gameObject, "OnTriggerEnter", cc);
					if (!cc.destroyed && !o.destroyed) Engine.Deliver(cc.gameObject, "OnTriggerEnter", o);
				}
				else
				{
					Vector3 c = cc.transform.TransformPoint(cc.center), min, max;
					o.WorldBox(out min, out max);
					Vector3 point = Vector3.Max(min, Vector3.Min(max, c));
					cc.AddFlags(CollisionFlags.Sides);
					Engine.Deliver(cc.gameObject, "OnControllerColliderHit", new ControllerColliderHit
					{
						controller = cc, collider = o, point = point, normal = (c - point).normalized,
						moveDirection = motion.normalized, moveLength = motion.magnitude
					});
				}
				if (cc.destroyed) return;
			}
			foreach (Collider o in new List<Collider>(cc.touching))
			{
				if (now.Contains(o)) continue;
				if (!o.destroyed && (o.isTrigger || cc.isTrigger))
				{
					Engine.Deliver(o.gameObject, "OnTriggerExit", cc);
					if (!cc.destroyed) Engine.Deliver(cc.gameObject, "OnTriggerExit", o);
				}
			}
			cc.touching.Clear();
			cc.touching.UnionWith(now);
		}

		// One fixed step: bodies that are not kinematic move by their velocity (linear drag applied).
		internal static void Step(float dt)
		{
			foreach (Rigidbody b in bodies.ToArray())
			{
				if (b.destroyed || b.isKinematic || b.gameObject == null || b.gameObject.isTemplate || !b.gameObject.activeInHierarchy) continue;
				if (b.drag > 0f) b.velocity *= Mathf.Clamp01(1f - b.drag * dt);
				// No gravity is added here even when useGravity is true, and bodies pass through
				// colliders, whereas Unity accelerates such bodies downward and resolves their
				// contacts.
				b.transform.position += b.velocity * dt;
			}
		}

		internal static void Forget(Component c)
		{
			Collider col = c as Collider;
			if (col != null)
			{
				colliders.Remove(col);
				foreach (Collider o in colliders) if (o is CharacterController) ((CharacterController)o).touching.Remove(col);
			}
			if (c is Rigidbody) bodies.Remove((Rigidbody)c);
		}

		internal static void Reset()
		{
			colliders.Clear();
			bodies.Clear();
			ignored.Clear();
		}
	}
}
