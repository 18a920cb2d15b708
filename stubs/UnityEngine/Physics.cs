// Stand-in for the Unity engine (UnityEngine): the orthographic camera, colliders, ray casts, rigidbodies and audio.
// Ray casts test the world boxes of active colliders; a rigidbody moves under its forces and gravity and
// OnCollisionEnter is sent when its collider meets another (no bouncing).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's camera, colliders, rigidbodies and audio with boxes. A camera maps screen
	/// pixels to the world orthographically. Ray casts test each active collider's world box or
	/// sphere and sort the hits by distance. Physics.Step moves the rigidbodies and keeps the set
	/// of touching pairs, so OnCollisionEnter goes out only on a new contact.
	/// </summary>
	public class Camera : Behaviour
	{
		/// <summary>
		/// Every camera here is orthographic and its size defaults to 384, unlike Unity, which also
		/// has perspective cameras and starts at 5.
		/// </summary>
		public float orthographicSize = 384f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public static Camera mainCamera { get { return main; } }

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

		public float pixelWidth { get { return pixelRect.width; } }

		public float pixelHeight { get { return pixelRect.height; } }

		public float aspect { get { return pixelWidth / pixelHeight; } }

		private float UnitsPerPixel { get { return orthographicSize * 2 / pixelHeight; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = pixelRect;
			Vector3 offset = new Vector3((p.x - r.x - r.width / 2) * UnitsPerPixel, (p.y - r.y - r.height / 2) * UnitsPerPixel, p.z);
			return transform.position + transform.rotation * offset;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(local.x / UnitsPerPixel + r.x + r.width / 2, local.y / UnitsPerPixel + r.y + r.height / 2, local.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
		}
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>The collider's box in the world.</summary>
		public virtual Bounds bounds { get { return Physics.WorldBounds(transform, new Bounds(Vector3.zero, Vector3.one)); } }

		internal virtual bool Hit(Ray ray, out float distance)
		{
			return Physics.RayBox(ray, bounds, out distance);
		}
	}

	public class BoxCollider : Collider
	{
		private Vector3? sizeValue;

		public Vector3 center { get; set; }

		/// <summary>Fits the object's mesh until it is set, as Unity's does when added.</summary>
		public Vector3 size
		{
			get
			{
				if (sizeValue.HasValue) return sizeValue.Value;
				MeshFilter filter = GetComponent<MeshFilter>();
				return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds.size : Vector3.one;
			}
			set { sizeValue = value; }
		}

		public override Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Vector3 c = !sizeValue.HasValue && filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds.center : center;
				return Physics.WorldBounds(transform, new Bounds(c, size));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		private float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}

		public override Bounds bounds
		{
			get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2); }
		}

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius;
			Vector3 m = ray.origin - c;
			float b = Vector3.Dot(m, ray.direction), q = Vector3.Dot(m, m) - r * r;
			float disc = b * b - q;
			distance = 0;
			if (q > 0 && b > 0 || disc < 0) return false;
			distance = Math.Max(0, -b - (float)Math.Sqrt(disc));
			return true;
		}
	}

	/// <summary>Its box is the object's renderer (or mesh) box.</summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }

		public override Bounds bounds
		{
			get
			{
				if (sharedMesh != null) return Physics.WorldBounds(transform, sharedMesh.bounds);
				Renderer r = GetComponent<Renderer>();
				return r != null ? r.bounds : base.bounds;
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += Change(force, mode);
		}

		/// <summary>
		/// Torque is divided by mass here, unlike Unity, which scales it by the inertia tensor.
		/// </summary>
		public void AddTorque(float x, float y, float z, ForceMode mode) { angularVelocity += Change(new Vector3(x, y, z), mode); }

		private Vector3 Change(Vector3 v, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return v * Time.fixedDeltaTime / mass;
				case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
				case ForceMode.Impulse: return v / mass;
				default: return v;
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Vector2 textureCoord { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		private static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static Bounds WorldBounds(Transform t, Bounds local)
		{
			Vector3 min = local.min, max = local.max;
			Vector3 first = t.TransformPoint(min);
			Vector3 lo = first, hi = first;
			for (int i = 1; i < 8; i++)
			{
				Vector3 corner = t.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z));
				lo = Vector3.Min(lo, corner);
				hi = Vector3.Max(hi, corner);
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}

		internal static bool RayBox(Ray ray, Bounds box, out float distance)
		{
			// Starting tMin at 0 makes a ray that begins inside a box hit it at distance 0, unlike
			// Unity, which does not detect a collider that contains the ray's origin.
			float tMin = 0, tMax = float.MaxValue;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = box.min[i], hi = box.max[i];
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax) return false;
			}
			distance = tMin;
			return true;
		}

		private static IEnumerable<Collider> Active()
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.MaxValue); }

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Active())
			{
				float d;
				if (!c.Hit(ray, out d) || d > distance) continue;
				Vector3 point = ray.GetPoint(d);
				Bounds b = c.bounds;
				// textureCoord is the hit's place across the box in x and y for every collider,
				// unlike Unity, which reads the mesh's UVs and only for mesh colliders.
				Vector2 uv = new Vector2(b.size.x > 0 ? (point.x - b.min.x) / b.size.x : 0, b.size.y > 0 ? (point.y - b.min.y) / b.size.y : 0);
				hits.Add(new RaycastHit { collider = c, distance = d, textureCoord = uv });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.MaxValue); }

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			RaycastHit[] hits = RaycastAll(ray, distance);
			hit = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		/// <summary>Moves the rigidbodies one fixed step and sends OnCollisionEnter to both sides of each new contact.</summary>
		internal static void Step(float dt)
		{
			List<Collider> colliders = Active().ToList();
			foreach (Rigidbody body in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
			{
				body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
				body.transform.Rotate(body.angularVelocity * (dt * Mathf.Rad2Deg));
			}
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider a in colliders.Where(c => c.attachedRigidbody != null))
			{
				foreach (Collider b in colliders)
				{
					// isTrigger is ignored, so triggers also get OnCollisionEnter, unlike Unity,
					// which sends them OnTriggerEnter.
					if (a == b || a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
					var pair = new KeyValuePair<Collider, Collider>(a, b);
					var reverse = new KeyValuePair<Collider, Collider>(b, a);
					if (now.Contains(reverse)) continue;
					now.Add(pair);
					if (touching.Contains(pair) || touching.Contains(reverse)) continue;
					Send(a.gameObject, new Collision { collider = b });
					Send(b.gameObject, new Collision { collider = a });
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		private static void Send(GameObject go, Collision collision)
		{
			if (go.destroyed) return;
			// Only enabled behaviours receive it here, unlike Unity, which also sends collision
			// events to disabled ones.
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				if (mb.enabled) Messages.Call(mb, "OnCollisionEnter", collision, true);
		}
	}

	/// <summary>Nothing is heard; what plays is logged unless the listener's volume is 0.</summary>
	public class AudioSource : Behaviour
	{
		private float endTime = -1;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		/// <summary>
		/// playOnAwake defaults to false in this stub, unlike Unity, where it starts true.
		/// </summary>
		public bool playOnAwake { get; set; }

		public bool isPlaying { get { return endTime >= 0 && (loop || Time.time < endTime); } }

		public void Play()
		{
			if (clip == null) return;
			endTime = Time.time + clip.length;
			if (AudioListener.volume > 0) Debug.Log("[audio] " + gameObject.name + " plays " + clip.name + (loop ? " (loop)" : ""));
		}

		public void Stop() { endTime = -1; }

		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot == null) return;
			if (AudioListener.volume > 0) Debug.Log("[audio] " + gameObject.name + " plays one shot " + oneShot.name);
		}
	}

	/// <summary>The listener; at volume 0 nothing is heard, so nothing is logged as playing.</summary>
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
