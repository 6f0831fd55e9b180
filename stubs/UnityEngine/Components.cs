// Stand-in for the Unity engine's built-in components (UnityEngine): colliders with ray and sphere
// queries, cameras, and sound, particles, animators, text meshes and renderers that keep their state.
// Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public abstract class Collider : Component {
		public Vector3 center;
		// the distance along a ray to this collider, or -1
		internal abstract float Hit (Vector3 origin, Vector3 direction, out Vector3 normal);
		internal abstract bool Overlaps (Vector3 point, float radius);
		public bool Raycast (Ray ray, out RaycastHit hit, float maxDistance) {
			Vector3 direction = ray.direction.normalized, normal = Vector3.zero;
			float t = gameObject.activeInHierarchy ? Hit (ray.origin, direction, out normal) : -1;
			hit = new RaycastHit { point = ray.origin + direction * t, normal = normal, distance = t, collider = this };
			return t >= 0 && t <= maxDistance;
		}
		internal Vector3 ToLocal (Vector3 p) { return Quaternion.Inverse (transform.rotation) * (p - transform.position) - center; }
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		/// <summary>
		/// Uses only the local scale, where Unity scales a box collider by its world scale, parents
		/// included.
		/// </summary>
		Vector3 Half { get { Vector3 s = transform.localScale; return new Vector3 (size.x * s.x, size.y * s.y, size.z * s.z) / 2f; } }

		internal override float Hit (Vector3 origin, Vector3 direction, out Vector3 normal) {
			Vector3 o = ToLocal (origin), d = Quaternion.Inverse (transform.rotation) * direction, h = Half;
			float near = float.MinValue, far = float.MaxValue;
			int axis = 0;
			float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, ha = { h.x, h.y, h.z };
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs (da [i]) < 1e-8f) {
					if (Mathf.Abs (oa [i]) > ha [i]) { normal = Vector3.zero; return -1; }
					continue;
				}
				float t1 = (-ha [i] - oa [i]) / da [i], t2 = (ha [i] - oa [i]) / da [i];
				if (Math.Min (t1, t2) > near) { near = Math.Min (t1, t2); axis = i; }
				far = Math.Min (far, Math.Max (t1, t2));
			}
			Vector3 n = new Vector3 (axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0) * -Mathf.Sign (da [axis]);
			normal = transform.rotation * n;
			// A ray starting inside the box counts as a hit at distance 0, and so does one
			// starting inside a sphere below. Unity's raycasts do not report a collider the ray
			// starts inside.
			return near <= far && far >= 0 ? Math.Max (near, 0) : -1;
		}

		internal override bool Overlaps (Vector3 point, float radius) {
			Vector3 p = ToLocal (point), h = Half;
			Vector3 c = new Vector3 (Mathf.Clamp (p.x, -h.x, h.x), Mathf.Clamp (p.y, -h.y, h.y), Mathf.Clamp (p.z, -h.z, h.z));
			return (p - c).sqrMagnitude <= radius * radius;
		}
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;

		internal override float Hit (Vector3 origin, Vector3 direction, out Vector3 normal) {
			Vector3 c = transform.position + transform.rotation * center, o = origin - c;
			float b = Vector3.Dot (o, direction), disc = b * b - o.sqrMagnitude + radius * radius;
			float t = disc < 0 ? -1 : Math.Max (-b - Mathf.Sqrt (disc), 0);
			normal = (origin + direction * t - c).normalized;
			return disc < 0 || -b + Mathf.Sqrt (disc) < 0 ? -1 : t;
		}

		internal override bool Overlaps (Vector3 point, float radius) {
			return ToLocal (point).magnitude <= radius + this.radius;
		}
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics {
		static IEnumerable<Collider> Colliders (int mask) {
			return Engine.Live ().Where (g => g.activeInHierarchy && (mask & 1 << g.layer) != 0).SelectMany (g => g.components.OfType<Collider> ());
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) {
			direction = direction.normalized;
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Colliders (layerMask)) {
				Vector3 normal;
				float t = c.Hit (origin, direction, out normal);
				if (t >= 0 && t <= distance && t < hit.distance) hit = new RaycastHit { point = origin + direction * t, normal = normal, distance = t, collider = c };
			}
			return hit.collider != null;
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask) {
			return Colliders (layerMask).Where (c => c.Overlaps (position, radius)).ToArray ();
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
	}

	// an orthographic camera: orthographicSize is half the height of the view in world units
	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		public static Camera[] allCameras { get { return Engine.Live ().Where (g => g.activeInHierarchy).Select (g => g.GetComponent<Camera> ()).Where (c => c != null && c.enabled).ToArray (); } }
		public static Camera main { get { return Engine.Live ().Where (g => g.tag == "MainCamera" && g.activeInHierarchy).Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null); } }

		/// <summary>
		/// Every camera here casts parallel orthographic rays. A Unity camera is perspective unless
		/// set orthographic, and then its rays spread from its position.
		/// </summary>
		public Ray ScreenPointToRay (Vector3 p) {
			float unit = 2f * orthographicSize / Screen.height;
			return new Ray { origin = transform.position + transform.right * ((p.x - Screen.width / 2f) * unit) + transform.up * ((p.y - Screen.height / 2f) * unit), direction = transform.forward };
		}

		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 d = p - transform.position;
			float unit = 2f * orthographicSize / Screen.height;
			return new Vector3 (Vector3.Dot (d, transform.right) / unit + Screen.width / 2f, Vector3.Dot (d, transform.up) / unit + Screen.height / 2f, Vector3.Dot (d, transform.forward));
		}
	}

	public class AudioSource : Behaviour {
		public bool isPlaying, loop;
		public float volume = 1f;
		/// <summary>
		/// A sound stays playing until Stop or Pause; in Unity, isPlaying turns false once a clip
		/// that does not loop ends.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public void Pause () { isPlaying = false; }
	}

	public static class AudioListener {
		public static bool pause;
	}

	public class ParticleSystem : Component {
		public bool enableEmission = true;
	}

	public class Animator : Behaviour {
		public string lastTrigger;
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public void SetTrigger (string name) { lastTrigger = name; }
		public void SetBool (string name, bool value) { bools [name] = value; }
	}

	public struct Keyframe {
		public float time, value;
		public Keyframe (float time, float value) { this.time = time; this.value = value; }
	}

	// a curve through its keys, straight between them
	public class AnimationCurve {
		public Keyframe[] keys;
		public AnimationCurve (params Keyframe[] keys) { this.keys = keys; }
		/// <summary>
		/// Straight between keys, where Unity blends with the keys' tangents.
		/// </summary>
		public float Evaluate (float t) {
			if (keys.Length == 0) return 0f;
			Keyframe a = keys.LastOrDefault (k => k.time <= t), b = keys.FirstOrDefault (k => k.time > t);
			if (t < keys [0].time) return keys [0].value;
			if (b.time <= a.time) return a.value;
			return Mathf.Lerp (a.value, b.value, (t - a.time) / (b.time - a.time));
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Material {
		public Texture2D mainTexture;
		public Vector2 mainTextureOffset;
		public void SetTextureOffset (string propertyName, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}
}
