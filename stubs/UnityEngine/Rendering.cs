// Stand-in for the game engine (Unity): meshes, materials, textures, particles, animators. Draws nothing; records what it was asked.
using System.Collections.Generic;

namespace UnityEngine {

	public class Mesh : Object {
		Vector3[] verts = new Vector3[0];

		public Mesh() { }
		Mesh(Mesh source) {
			name = source.name + " Instance";
			verts = (Vector3[])source.verts.Clone();
		}

		/// <summary>Reading gives a copy: change it and set it back, as with the engine.</summary>
		public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
		/// <summary>Nothing is drawn, so the colours are not kept.</summary>
		public Color[] colors { set { } }
		public int vertexCount => verts.Length;

		internal Mesh Copy() => new Mesh(this);
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		Mesh instanceMesh;

		/// <summary>This object's own copy of sharedMesh, made on first read (and again if sharedMesh is replaced).</summary>
		public Mesh mesh {
			get {
				if (instanceMesh == null || instanceMesh != sharedMesh) {
					instanceMesh = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
					sharedMesh = instanceMesh;
				}
				return instanceMesh;
			}
		}
	}

	public class Renderer : Component {
		public bool enabled { get; } = true;
		public Material sharedMaterial;
		Material instanceMaterial;

		/// <summary>This renderer's own copy of sharedMaterial, made on first read (and again if sharedMaterial is replaced).</summary>
		public Material material {
			get {
				if (instanceMaterial == null || instanceMaterial != sharedMaterial) {
					instanceMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
					instanceMaterial.name += " (Instance)";
					sharedMaterial = instanceMaterial;
				}
				return instanceMaterial;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class ParticleRenderer : Renderer { }

	public class Material : Object {
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;

		public Material(Shader shader) {
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source) {
			name = source.name;
			shader = source.shader;
			color = source.color;
		}

		/// <summary>Nothing is drawn, so the texture is not kept.</summary>
		public void SetTexture(string name, Texture texture) { }
	}

	public class Shader : Object {
		/// <summary>Any name is found: a new shader of that name.</summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Texture : Object {
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Cubemap : Texture { }

	public class Sprite : Object { }

	public class ParticleSystem : Component {
		public float emissionRate { get; set; } = 10;

		/// <summary>Stand-in only: particles asked for by Emit so far.</summary>
		public int emitted { get; private set; }
		public void Emit(int count) { emitted += count; }
	}

	public class ParticleEmitter : Component {
		public float maxEmission { get; set; } = 1;
		public void Emit(int count) { }
	}

	public class Animator : Behaviour {
		/// <summary>Stand-in only: the position a trigger's clip ends at, given by the start (the clip is scene data).</summary>
		public readonly Dictionary<string, Vector3> clipEndPositions = new Dictionary<string, Vector3>();

		/// <summary>Stand-in only: the name given to the last SetTrigger (null before any).</summary>
		public string lastTrigger { get; private set; }
		public void SetTrigger(string name) {
			lastTrigger = name;
			Vector3 end;
			if (clipEndPositions.TryGetValue(name, out end)) transform.position = end;
		}
	}
}
