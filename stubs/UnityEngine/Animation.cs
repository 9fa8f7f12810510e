// Stand-in for the Unity engine (UnityEngine): legacy Animation with its states and clips (timing only, no poses).
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationClip : Object {
		public float length { get; set; }
	}

	public class AnimationState {
		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
		public AnimationClip clip { get; }
		public string name { get; set; }
		public float length => clip.length;
		public float speed { get; set; } = 1;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float normalizedTime { set => time = value * length; }
		public AnimationBlendMode blendMode { get; set; }
		internal readonly List<Transform> mixingTransforms = new List<Transform>();
		/// <summary>
		/// recursive is ignored here; Unity also adds all child transforms when it is true.
		/// </summary>
		public void AddMixingTransform(Transform mix, bool recursive = true) { mixingTransforms.Add(mix); }
		public void RemoveMixingTransform(Transform mix) { mixingTransforms.Remove(mix); }
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] => name != null && states.TryGetValue(name, out AnimationState s) ? s : null;
		public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState(clip, newName);
		public bool IsPlaying(string name) => this[name]?.enabled == true;

		public bool Play(string animation) {
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in states.Values) if (o != s && o.layer == s.layer) { o.enabled = false; o.time = 0; }
			s.enabled = true;
			s.weight = 1;
			return true;
		}
		/// <summary>
		/// Switches at once in this stub; Unity blends the weights over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) => Play(animation);

		internal void Tick(float dt) {
			foreach (AnimationState s in states.Values) {
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if ((s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default) && s.length > 0 && s.time >= s.length) { s.enabled = false; s.time = 0; }
			}
		}

		internal override void Cloned() {
			Dictionary<string, AnimationState> old = states;
			states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> kv in old) AddClip(kv.Value.clip, kv.Key);
		}
	}
}
