// Stand-in for the Unity engine (UnityEngine): Camera projection, raycasts against sphere colliders, Rigidbody.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine {
	public class Camera : Behaviour {
		const float near = 0.3f;
		/// <summary>
		/// The field of view is fixed at 60 here and has no setter, unlike Unity, where it can be
		/// set.
		/// </summary>
		public float fieldOfView { get; } = 60;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public int cullingMask { get; set; } = -1;

		public static Camera main {
			get {
				foreach (Component c in Host.all) if (c.enableSent && c is Camera k && k.gameObject.tag == "MainCamera") return k;
				return null;
			}
		}
		public static Camera[] allCameras => Host.all.FindAll(c => c.enableSent && c is Camera).ConvertAll(c => (Camera)c).ToArray();

		Rect Pixels => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
		Vector2 Half {
			get {
				Rect r = Pixels;
				float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				return new Vector2(h * r.width / r.height, h);
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector2 h = Half;
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float d = orthographic ? 1 : l.z;
			return new Vector3((l.x / (d * h.x) + 1) * 0.5f, (l.y / (d * h.y) + 1) * 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Rect r = Pixels;
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position) {
			Vector2 h = Half;
			float d = orthographic ? 1 : position.z;
			return transform.position + transform.rotation * new Vector3((position.x * 2 - 1) * h.x * d, (position.y * 2 - 1) * h.y * d, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Rect r = Pixels;
			Vector3 o = ViewportToWorldPoint(new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, near));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
	}

	public struct RaycastHit {
		internal Collider hitCollider;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider => hitCollider;
		public Transform transform {
			get {
				if (hitCollider is null) return null;
				for (Transform t = hitCollider.transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null) return t;
				return hitCollider.transform;
			}
		}
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = -5) {
			hitInfo = default(RaycastHit);
			bool any = false;
			foreach (RaycastHit h in RaycastAll(ray, maxDistance, layerMask))
				if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
			return any;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask = -5) {
			var l = new List<RaycastHit>();
			foreach (Component c in Host.all)
				if (c.enableSent && c is Collider k && k.enabled && (layerMask & (1 << k.gameObject.layer)) != 0
					&& k.Cast(ray, maxDistance, out RaycastHit h)) l.Add(h);
			return l.ToArray();
		}
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
		internal virtual bool Cast(Ray ray, float max, out RaycastHit hit) { hit = default(RaycastHit); return false; }
	}

	public class SphereCollider : Collider {
		public float radius { get; set; } = 0.5f;

		internal override bool Cast(Ray ray, float max, out RaycastHit hit) {
			hit = default(RaycastHit);
			Vector3 s = transform.lossyScale, c = transform.position;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), k = oc.sqrMagnitude - r * r, disc = b * b - k;
			if (b > 0 || disc < 0) return false;
			float t = -b - Mathf.Sqrt(disc);
			// An origin on the surface touches it (distance 0); one inside misses it.
			if (t < -1e-4f || t > max) return false;
			if (t < 1e-4f) t = 0;
			Vector3 p = ray.GetPoint(t);
			hit = new RaycastHit { hitCollider = this, point = p, normal = (p - c).normalized, distance = t };
			return true;
		}
	}

	/// <summary>
	/// velocity is only stored and nothing moves the body, unlike Unity, whose physics step moves a
	/// non-kinematic Rigidbody by its velocity.
	/// </summary>
	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
	}
}
