// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy and local/world pose).
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();
		Quaternion lr = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position {
			get => p == null ? localPosition : p.TransformPoint(localPosition);
			set => localPosition = p == null ? value : p.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => p == null ? lr : p.rotation * lr;
			set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		/// <summary>
		/// lossyScale is internal here, unlike Unity, where it is public.
		/// </summary>
		internal Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);

		public Transform parent {
			get => p;
			set {
				if (ReferenceEquals(value, p)) return;
				Vector3 pos = position, s = lossyScale;
				Quaternion rot = rotation;
				p?.kids.Remove(this);
				p = value;
				p?.kids.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				Host.SyncTree(gameObject);
			}
		}
		static float Div(float a, float b) => b == 0 ? a : a / b;

		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];

		public Vector3 TransformPoint(Vector3 v) {
			Vector3 l = localPosition + lr * Vector3.Scale(localScale, v);
			return p == null ? l : p.TransformPoint(l);
		}
		public Vector3 InverseTransformPoint(Vector3 v) {
			if (p != null) v = p.InverseTransformPoint(v);
			Vector3 l = Quaternion.Inverse(lr) * (v - localPosition), s = localScale;
			return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d);
		}
	}
}
