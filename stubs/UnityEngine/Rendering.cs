// A plain stand-in for Unity's rendering state (renderers, materials, shaders, textures, cameras, GUI, gizmos, particles); no pixels are drawn, not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Renderer : Component
	{
		bool isEnabled = true;
		Material shared;
		bool ownsMaterial;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		public Material sharedMaterial
		{
			get { return shared; }
			set
			{
				shared = value;
				ownsMaterial = false;
			}
		}

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!ownsMaterial && !(shared is null))
				{
					Material copy = new Material(shared);
					copy.name = shared.name + " (Instance)";
					shared = copy;
					ownsMaterial = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				ownsMaterial = true;
			}
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			Renderer r = (Renderer)original;
			isEnabled = r.isEnabled;
			shared = r.shared;
			ownsMaterial = false;
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		internal readonly HashSet<string> knownProperties = new HashSet<string>();

		Shader(string name)
		{
			objectName = name;
			// HasProperty relies on this fixed set plus any values set on the material: _MainTex
			// and _Color always, and _TintColor only for names containing Particle. Unity reports
			// the properties the real shader declares.
			knownProperties.Add("_MainTex");
			knownProperties.Add("_Color");
			if (name.IndexOf("Particle", System.StringComparison.OrdinalIgnoreCase) >= 0)
				knownProperties.Add("_TintColor");
		}

		/// <summary>
		/// In this stub any non-empty name yields a shader, which is created and cached on first
		/// request, unlike Unity, which returns null when no shader of that name exists.
		/// </summary>
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			Shader shader;
			if (!found.TryGetValue(name, out shader) || shader.destroyed)
			{
				shader = new Shader(name);
				found[name] = shader;
			}
			return shader;
		}

		internal static void Reset() { found.Clear(); }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			if (source is null)
				return;
			objectName = source.objectName;
			shader = source.shader;
			foreach (KeyValuePair<string, object> p in source.properties)
				properties[p.Key] = p.Value;
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		T Get<T>(string name, T fallback)
		{
			object value;
			return properties.TryGetValue(name, out value) && value is T ? (T)value : fallback;
		}

		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public Color GetColor(string propertyName) { return Get(propertyName, new Color(0, 0, 0, 0)); }
		public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
		public Vector4 GetVector(string propertyName) { return Get(propertyName, new Vector4(0, 0, 0, 0)); }
		public void SetVector(string propertyName, Vector4 vector) { properties[propertyName] = vector; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }

		public bool HasProperty(string propertyName)
		{
			return properties.ContainsKey(propertyName) || (!(shader is null) && shader.knownProperties.Contains(propertyName));
		}

		internal override Object CloneObject() { return new Material(this); }
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public sealed class Camera : Behaviour
	{
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public float farClipPlane { get; set; } = 1000f;
		public float nearClipPlane { get; set; } = 0.3f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.cameras)
					if (!c.destroyed && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFrom(original, map);
			Camera c = (Camera)original;
			backgroundColor = c.backgroundColor;
			clearFlags = c.clearFlags;
			cullingMask = c.cullingMask;
			depth = c.depth;
			farClipPlane = c.farClipPlane;
			nearClipPlane = c.nearClipPlane;
			orthographic = c.orthographic;
			orthographicSize = c.orthographicSize;
			rect = c.rect;
		}
	}

	public sealed class GUILayer : Behaviour
	{
	}

	public sealed class ParticleSystem : Component
	{
		internal int emitted;

		public bool enableEmission { get; set; } = true;

		/// <summary>
		/// In this stub Emit only adds to a counter and creates or simulates no particles, unlike
		/// Unity.
		/// </summary>
		public void Emit(int count)
		{
			if (count > 0)
				emitted += count;
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			enableEmission = ((ParticleSystem)original).enableEmission;
		}
	}

	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
