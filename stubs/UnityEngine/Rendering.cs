// Stand-in for the Unity engine (UnityEngine): drawing assets and components (Sprite, Texture, Font, Material,
// Renderer, SpriteRenderer, MeshRenderer, Light, Camera, GL). They hold their values and draw nothing.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture : Object
	{
		public int width { get; set; } = 100;
		public int height { get; set; } = 100;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public enum TextureFormat { BGRA32 }

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
		public IntPtr GetNativeTexturePtr() { return IntPtr.Zero; }
	}

	/// <summary>Native plugin calls draw nothing.</summary>
	public static class GL
	{
		public static void IssuePluginEvent(IntPtr callback, int eventId) { }
	}

	/// <summary>A placeholder sprite: a name and a rect of pixels; new Sprite("name") for the host's art.</summary>
	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Sprite() : this("Sprite") { }
		public Sprite(string name, float width = 100, float height = 100, float pixelsPerUnit = 100)
		{
			this.name = name; rect = new Rect(0, 0, width, height); pivot = new Vector2(width / 2, height / 2); this.pixelsPerUnit = pixelsPerUnit;
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite(texture.name, rect.width, rect.height, pixelsPerUnit) { pivot = pivot };
		}
		/// <summary>The sprite's box in its object's space (pivot at the origin), in world units.</summary>
		public Bounds bounds { get { return new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}

	public class Font : Object
	{
		public Material material { get; set; }
		public Font() : this("Font") { }
		public Font(string name) { this.name = name; material = new Material { name = name, mainTexture = new Texture { name = name } }; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		protected virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
		/// <summary>The world box: the local box moved by the object's position and scaled by its lossy scale.</summary>
		public Bounds bounds
		{
			get
			{
				Bounds b = LocalBounds;
				Vector3 s = transform.lossyScale;
				Vector3 size = Vector3.Scale(b.size, s);
				return new Bounds(transform.position + Vector3.Scale(b.center, s), new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		Vector2? sizeValue;
		public Vector2 size { get { return sizeValue ?? (sprite != null ? (Vector2)sprite.bounds.size : Vector2.zero); } set { sizeValue = value; } }
		protected override Bounds LocalBounds { get { return sprite == null ? new Bounds(Vector3.zero, Vector3.zero) : sizeValue.HasValue ? new Bounds(sprite.bounds.center, sizeValue.Value) : sprite.bounds; } }
	}

	public class MeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1;
		public Color color { get; set; } = Color.white;
		public float range { get; set; } = 10;
	}

	/// <summary>Orthographic cameras: screen points map to the world over the screen size, centred on the camera.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;

		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float k = UnitsPerPixel;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float k = UnitsPerPixel;
			return new Vector3((p.x - c.x) / k + Screen.width / 2f, (p.y - c.y) / k + Screen.height / 2f, p.z - c.z);
		}
	}
}
