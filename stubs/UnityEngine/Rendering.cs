// Stand-in for the Unity engine (UnityEngine): renderers, materials, shaders, particles and audio (state only).
using System.Collections.Generic;

namespace UnityEngine {
	public class Renderer : Component {
		Material shared;
		bool own;
		public Material sharedMaterial { get => shared; set { shared = value; own = false; } }
		public Material material {
			get {
				if (!own && shared != null) { shared = new Material(shared); own = true; }
				return shared;
			}
			set { shared = value; own = true; }
		}
		internal override void Cloned() => own = false;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class MeshFilter : Component { }
	public class ParticleSystem : Component { }

	public class Shader : Object {
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		public static Shader Find(string name) {
			// Any name yields a shader here, unlike Unity, which returns null for an unknown name.
			if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object {
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; name = source.name; }
	}

	public class AudioSource : Behaviour {
		public float volume { get; set; } = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying never turns false here, unlike Unity, where it does once playback ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}
}
