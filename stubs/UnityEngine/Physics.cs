// Stand-in for the Unity engine (UnityEngine): 2D physics as boxes. Colliders are boxes from their object's position
// and scale; Physics2D answers rays and points over them; each frame the boxes that start or stop meeting get
// OnTriggerEnter2D/Exit2D (one is a trigger) or OnCollisionEnter2D/Exit2D (neither is, one has a Rigidbody2D).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		/// <summary>The project's layer names by index; the host may name more.</summary>
		public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static int NameToLayer(string name) { return string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(layerNames, name); }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public class Rigidbody2D : Component { }

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		protected virtual Vector2 LocalSize { get { return Vector2.one; } }
		protected virtual Vector2 LocalOffset { get { return Vector2.zero; } }
		/// <summary>The world box: position plus scaled offset, scaled size.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 size = LocalSize, off = LocalOffset;
				return new Bounds(transform.position + new Vector3(off.x * s.x, off.y * s.y, 0), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
		public bool OverlapPoint(Vector2 point) { return isActiveAndEnabled && bounds.Contains(point); }

		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static Collider2D()
		{
			Engine.BeforeUpdate += Contacts;
			Engine.OnReset += touching.Clear;
		}

		static void Contacts()
		{
			Collider2D[] all = Engine.FindObjects(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToArray();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || (!a.isTrigger && !b.isTrigger && a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
					if (a.bounds.Intersects(b.bounds)) now.Add(a.id < b.id ? (a, b) : (b, a));
				}
			foreach ((Collider2D, Collider2D) pair in touching.Where(x => !now.Contains(x)).ToArray()) { touching.Remove(pair); Send(pair, "Exit"); }
			foreach ((Collider2D, Collider2D) pair in now.Where(x => !touching.Contains(x)).ToArray()) { touching.Add(pair); Send(pair, "Enter"); }
		}

		static void Send((Collider2D, Collider2D) pair, string phase)
		{
			Collider2D a = pair.Item1, b = pair.Item2;
			bool trigger = a.isTrigger || b.isTrigger;
			if (a != null && a.gameObject.activeInHierarchy) a.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? (object)b : new Collision2D(b, a), SendMessageOptions.DontRequireReceiver);
			if (b != null && b.gameObject.activeInHierarchy) b.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? (object)a : new Collision2D(a, b), SendMessageOptions.DontRequireReceiver);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		Vector2? sizeValue;
		/// <summary>As when added to an object with a sprite, the size is the sprite's until set (else 1 x 1).</summary>
		public Vector2 size
		{
			get
			{
				if (sizeValue.HasValue) return sizeValue.Value;
				SpriteRenderer r = GetComponent<SpriteRenderer>();
				return r != null && r.sprite != null ? (Vector2)r.sprite.bounds.size : Vector2.one;
			}
			set { sizeValue = value; }
		}
		public Vector2 offset { get; set; }
		protected override Vector2 LocalSize { get { return size; } }
		protected override Vector2 LocalOffset { get { return offset; } }
	}

	public class Collision2D
	{
		public Collider2D collider { get; private set; }
		public Collider2D otherCollider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		internal Collision2D(Collider2D collider, Collider2D other) { this.collider = collider; otherCollider = other; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~4;

		static IEnumerable<Collider2D> Live(int layerMask)
		{
			return Engine.FindObjects(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		/// <summary>The first box along the ray (a box holding the origin is hit at distance 0).</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 d = direction.normalized;
			RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
			foreach (Collider2D c in Live(layerMask))
			{
				Bounds b = c.bounds;
				float near = 0, far = distance;
				if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far)) continue;
				if (near < best.distance) best = new RaycastHit2D { collider = c, distance = near, point = origin + d * near };
			}
			return best.collider != null ? best : new RaycastHit2D();
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) { return OverlapPointAll(point, layerMask).FirstOrDefault(); }
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) { return Live(layerMask).Where(c => c.OverlapPoint(point)).ToArray(); }
	}
}
