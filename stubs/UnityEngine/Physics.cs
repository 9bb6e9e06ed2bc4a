// Stand-in for the Unity engine (UnityEngine): plain physics. Rigidbodies move by their velocity
// under gravity; sphere and axis-aligned box colliders are hit by rays and report entering each
// other (OnTriggerEnter, OnCollisionEnter); there is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public bool isKinematic;
		public bool useGravity = true;
		internal bool sleeping;

		public void AddForce (Vector3 force)
		{
			if (isKinematic) return;
			velocity += force / mass * Time.fixedDeltaTime;
			sleeping = false;
		}
		public void AddForce (float x, float y, float z) => AddForce (new Vector3 (x, y, z));
		public void AddRelativeForce (Vector3 force) => AddForce (transform.rotation * force);
		public void AddTorque (Vector3 torque)
		{
			if (!isKinematic) angularVelocity += torque / mass * Time.fixedDeltaTime;
		}

		/// <summary>Pushes away from the point (lowered by upwardsModifier), weaker with distance,
		/// nothing beyond the radius.</summary>
		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			float distance = Vector3.Distance (explosionPosition, transform.position);
			// With an explosionRadius of 0, this stub returns for any body that is not exactly at
			// the point, unlike Unity, where a zero radius applies the full force at any distance.
			if (distance > explosionRadius) return;
			AddForce ((transform.position - from).normalized * (explosionForce * (1 - distance / explosionRadius)));
		}

		public void Sleep ()
		{
			velocity = Vector3.zero;
			sleeping = true;
		}
	}

	public abstract class Collider : Component
	{
		/// <summary>A ray starting this close to a surface counts as starting inside.</summary>
		internal const float Skin = 1e-3f;
		public bool isTrigger;
		public bool enabled { get; set; } = true;
		internal abstract bool Contains (Vector3 p);
		internal abstract bool Hit (Ray ray, out float distance, out Vector3 normal);
		internal abstract bool Overlaps (Vector3 center, float radius);
		internal abstract (Vector3 min, Vector3 max) Bounds { get; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		Vector3 WorldCenter => transform.TransformPoint (center);
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max (Math.Abs (s.x), Math.Max (Math.Abs (s.y), Math.Abs (s.z))); } }
		internal override (Vector3 min, Vector3 max) Bounds => (WorldCenter - Vector3.one * WorldRadius, WorldCenter + Vector3.one * WorldRadius);
		internal override bool Contains (Vector3 p) => Vector3.Distance (p, WorldCenter) < WorldRadius + Skin;
		internal override bool Overlaps (Vector3 c, float r) => Vector3.Distance (c, WorldCenter) <= r + WorldRadius;

		internal override bool Hit (Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 oc = ray.origin - WorldCenter;
			float b = Vector3.Dot (oc, ray.direction), c = Vector3.Dot (oc, oc) - WorldRadius * WorldRadius;
			float disc = b * b - c;
			distance = -b - (float)Math.Sqrt (Math.Max (disc, 0));
			normal = (ray.GetPoint (distance) - WorldCenter).normalized;
			return disc >= 0 && distance >= 0;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// These bounds ignore the transform's rotation, so a turned box is hit and overlapped as
		/// an unrotated, axis-aligned box, unlike Unity's oriented box colliders.
		/// </summary>
		internal override (Vector3 min, Vector3 max) Bounds {
			get {
				Vector3 c = transform.TransformPoint (center), s = Vector3.Scale (size, transform.lossyScale) / 2;
				s = new Vector3 (Math.Abs (s.x), Math.Abs (s.y), Math.Abs (s.z));
				return (c - s, c + s);
			}
		}
		internal override bool Contains (Vector3 p)
		{
			var (min, max) = Bounds;
			return p.x > min.x - Skin && p.x < max.x + Skin && p.y > min.y - Skin && p.y < max.y + Skin && p.z > min.z - Skin && p.z < max.z + Skin;
		}
		internal override bool Overlaps (Vector3 c, float r)
		{
			var (min, max) = Bounds;
			Vector3 nearest = new Vector3 (Mathf.Clamp (c.x, min.x, max.x), Mathf.Clamp (c.y, min.y, max.y), Mathf.Clamp (c.z, min.z, max.z));
			return Vector3.Distance (nearest, c) <= r;
		}

		internal override bool Hit (Ray ray, out float distance, out Vector3 normal)
		{
			var (min, max) = Bounds;
			float near = 0, far = float.MaxValue;
			normal = default;
			distance = 0;
			for (int axis = 0; axis < 3; axis++) {
				float o = Axis (ray.origin, axis), d = Axis (ray.direction, axis), lo = Axis (min, axis), hi = Axis (max, axis);
				if (Math.Abs (d) < 1e-9f) {
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				float sign = -1;
				if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1; }
				if (t1 > near) {
					near = t1;
					normal = new Vector3 (axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
				}
				far = Math.Min (far, t2);
				if (near > far) return false;
			}
			distance = near;
			return true;
		}

		static float Axis (Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore)
		{
			if (ignore) ignoredLayers.Add (LayerPair (layer1, layer2)); else ignoredLayers.Remove (LayerPair (layer1, layer2));
		}

		static (int, int) LayerPair (int layer1, int layer2) => (Math.Min (layer1, layer2), Math.Max (layer1, layer2));

		internal static void Clear ()
		{
			ignoredLayers.Clear ();
			touching.Clear ();
		}

		static Collider[] Colliders () => Host.Active ().SelectMany (g => g.components.OfType<Collider> ()).Where (c => c && c.enabled).ToArray ();

		/// <summary>All hits along the ray, nearest first. Layer 2 (Ignore Raycast) is skipped and a
		/// ray does not hit a collider it starts inside.</summary>
		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float maxDistance)
		{
			Ray ray = new Ray (origin, direction);
			List<RaycastHit> hits = new List<RaycastHit> ();
			// Layer 2 is skipped whatever layer mask the caller later filters with, unlike Unity,
			// where a mask that includes Ignore Raycast does hit colliders on that layer.
			foreach (Collider c in Colliders ())
				if (c.gameObject.layer != 2 && !c.Contains (origin) && c.Hit (ray, out float d, out Vector3 n) && d <= maxDistance)
					hits.Add (new RaycastHit { point = ray.GetPoint (d), normal = n, distance = d, collider = c });
			return hits.OrderBy (h => h.distance).ToArray ();
		}

		/// <summary>The nearest of RaycastAll's hits on a layer in layerMask (every layer by default).</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
		{
			RaycastHit[] hits = RaycastAll (origin, direction, maxDistance).Where (h => (layerMask & 1 << h.collider.gameObject.layer) != 0).ToArray ();
			hitInfo = hits.FirstOrDefault ();
			return hits.Length > 0;
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo) => Raycast (ray.origin, ray.direction, out hitInfo, float.MaxValue);

		public static Collider[] OverlapSphere (Vector3 position, float radius) => Colliders ().Where (c => c.Overlaps (position, radius)).ToArray ();

		/// <summary>Moves the bodies, then tells each pair of colliders that has just begun to overlap.</summary>
		internal static void Step ()
		{
			Rigidbody[] bodies = Host.Active ().SelectMany (g => g.components.OfType<Rigidbody> ()).Where (b => b).ToArray ();
			foreach (Rigidbody b in bodies.Where (b => !b.isKinematic && !b.sleeping)) {
				// Bodies move by Time.deltaTime on each call, unlike Unity, which integrates in
				// steps of Time.fixedDeltaTime; nothing pushes overlapping bodies apart, so they
				// pass through each other.
				if (b.useGravity) b.velocity += gravity * Time.deltaTime;
				b.transform.position += b.velocity * Time.deltaTime;
			}
			Collider[] colliders = Colliders ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			foreach (Rigidbody body in bodies)
				foreach (Collider a in body.gameObject.components.OfType<Collider> ().Where (c => c && c.enabled))
					foreach (Collider b in colliders) {
						if (b.gameObject == a.gameObject || ignoredLayers.Contains (LayerPair (a.gameObject.layer, b.gameObject.layer)))
							continue;
						// Overlap is judged on the bounds boxes for spheres too, so a sphere
						// touches as its enclosing cube, unlike Unity's exact shapes.
						var (amin, amax) = a.Bounds;
						var (bmin, bmax) = b.Bounds;
						if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z)
							continue;
						var pair = a.GetHashCode () < b.GetHashCode () ? (a, b) : (b, a);
						if (!now.Add (pair) || touching.Contains (pair)) continue;
						Rigidbody other = b.GetComponent<Rigidbody> ();
						if (a.isTrigger || b.isTrigger) {
							a.SendMessage ("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
							b.SendMessage ("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
						} else if (!body.isKinematic || (other && !other.isKinematic)) {
							Vector3 relative = body.velocity - (other ? other.velocity : Vector3.zero);
							a.SendMessage ("OnCollisionEnter", new Collision { collider = b, relativeVelocity = relative }, SendMessageOptions.DontRequireReceiver);
							b.SendMessage ("OnCollisionEnter", new Collision { collider = a, relativeVelocity = -relative }, SendMessageOptions.DontRequireReceiver);
						}
					}
			// Only entering is reported; unlike Unity, no stay or exit messages are ever sent.
			touching = now;
		}
	}
}
