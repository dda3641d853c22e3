// Stand-in for the LoopScrollRect UI extension (UnityEngine.UI.LoopScrollRect), the base of the repo's
// LoopVerticalScrollRect and LoopHorizontalScrollRect: a scroll view over totalCount items that keeps only the cells
// near the view. Cells are copies of cellPrefab under content, named "Cell N", laid out one after another along the
// scroll axis; each is sent ScrollCellIndex(N) when it comes to show item N. Removed cells wait, inactive, for reuse.
// In the reverse direction the content holds its end edge (bottom, or right) as it grows, and refills count back
// from the last item.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LoopScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		public GameObject cellPrefab;
		public RectTransform content;
		/// <summary>The visible area; this object's rect when unset.</summary>
		public RectTransform viewport;
		public int totalCount;
		public float contentSpacing;
		public MovementType movementType = MovementType.Elastic;
		public float elasticity = 0.1f, decelerationRate = 0.135f;
		public bool shouldBounce = true, isInteractable = true;
		/// <summary>Fills from the last item: RefillCells' offset counts from the end, the content keeps its end edge.</summary>
		public bool reverseDirection;
		public Vector2 velocity;

		protected float threshold;
		protected int directionSign;
		protected int itemTypeStart, itemTypeEnd;
		List<GameObject> pool = new List<GameObject>();

		protected abstract float GetSize(RectTransform item);
		protected abstract float GetDimension(Vector2 vector);
		protected abstract Vector2 GetVector(float value);
		protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

		int Axis { get { return GetVector(1).x != 0 ? 0 : 1; } }
		RectTransform View { get { return viewport != null ? viewport : (RectTransform)transform; } }

		// ---- cells ----
		RectTransform MakeCell(int index, bool atStart)
		{
			GameObject go;
			if (pool.Count > 0) { go = pool[pool.Count - 1]; pool.RemoveAt(pool.Count - 1); go.transform.SetParent(content, false); }
			else go = Instantiate(cellPrefab, content);
			if (atStart) go.transform.SetAsFirstSibling(); else go.transform.SetAsLastSibling();
			go.name = "Cell " + index;
			go.SetActive(true);
			go.SendMessage("ScrollCellIndex", index, SendMessageOptions.DontRequireReceiver);
			return go.AddComponent<RectTransform>();
		}

		float ReturnCell(int child)
		{
			RectTransform cell = (RectTransform)content.GetChild(child);
			float size = GetSize(cell);
			cell.gameObject.SetActive(false);
			cell.SetParent(transform, false);
			pool.Add(cell.gameObject);
			return size;
		}

		protected float NewItemAtStart()
		{
			if (itemTypeStart <= 0 || content == null) return 0;
			itemTypeStart--;
			float size = GetSize(MakeCell(itemTypeStart, true));
			if (!reverseDirection) content.anchoredPosition += GetVector(size);
			Layout();
			return size;
		}

		protected float DeleteItemAtStart()
		{
			if (itemTypeEnd - itemTypeStart <= 1 || content == null) return 0;
			itemTypeStart++;
			float size = ReturnCell(0);
			if (!reverseDirection) content.anchoredPosition -= GetVector(size);
			Layout();
			return size;
		}

		protected float NewItemAtEnd()
		{
			if (itemTypeEnd >= totalCount || content == null) return 0;
			float size = GetSize(MakeCell(itemTypeEnd++, false));
			if (reverseDirection) content.anchoredPosition -= GetVector(size);
			Layout();
			return size;
		}

		protected float DeleteItemAtEnd()
		{
			if (itemTypeEnd - itemTypeStart <= 1 || content == null) return 0;
			itemTypeEnd--;
			float size = ReturnCell(content.childCount - 1);
			if (reverseDirection) content.anchoredPosition += GetVector(size);
			Layout();
			return size;
		}

		// ---- layout: the cells one after another from the content's start edge (top, or left) ----
		/// <summary>The edge the content keeps as it grows: its start, or its end in the reverse direction.</summary>
		float HeldEdge(RectTransform r, Rect rc)
		{
			if (reverseDirection) return Axis == 1 ? r.localPosition.y + rc.yMin : r.localPosition.x + rc.xMax;
			return Axis == 1 ? r.localPosition.y + rc.yMax : r.localPosition.x + rc.xMin;
		}

		void Layout()
		{
			int a = Axis;
			float total = 0;
			foreach (Transform t in content) total += GetSize((RectTransform)t);
			float edge = HeldEdge(content, content.rect);
			content.SetSizeWithCurrentAnchors((RectTransform.Axis)a, Mathf.Max(0, total - contentSpacing));
			Vector3 p = content.localPosition;
			p[a] += edge - HeldEdge(content, content.rect);
			content.localPosition = p;
			Rect cr = content.rect;
			float pos = 0;
			foreach (Transform t in content)
			{
				RectTransform cell = (RectTransform)t;
				float size = GetSize(cell);
				cell.SetSizeWithCurrentAnchors((RectTransform.Axis)a, size - contentSpacing);
				Rect r = cell.rect;
				Vector3 lp = cell.localPosition;
				if (a == 1) lp.y = cr.yMax - pos - r.yMax; else lp.x = cr.xMin + pos - r.xMin;
				cell.localPosition = lp;
				pos += size;
			}
		}

		Bounds BoundsIn(RectTransform r, RectTransform space)
		{
			Vector3[] c = new Vector3[4];
			r.GetWorldCorners(c);
			Bounds b = new Bounds(space.InverseTransformPoint(c[0]), Vector3.zero);
			for (int i = 1; i < 4; i++) b.Encapsulate(space.InverseTransformPoint(c[i]));
			return b;
		}

		/// <summary>Adds and removes cells until they cover the view; true when any changed.</summary>
		bool Fill(bool fromEnd)
		{
			for (int i = 0; i < 1000; i++)
			{
				Layout();
				if (fromEnd) Align(false);
				if (!UpdateItems(BoundsIn(View, View), BoundsIn(content, View))) return i > 0;
			}
			return true;
		}

		/// <summary>Moves the content so that its start (or end) edge meets the view's.</summary>
		void Align(bool start)
		{
			int a = Axis;
			Bounds v = BoundsIn(View, View), c = BoundsIn(content, View);
			bool atMin = (a == 0) == start;
			float d = atMin ? v.min[a] - c.min[a] : v.max[a] - c.max[a];
			Vector3 p = content.localPosition;
			p[a] += d;
			content.localPosition = p;
		}

		/// <summary>Keeps the view inside the content (or the content at the view's start, or end in the reverse
		/// direction, when it is shorter).</summary>
		void Clamp()
		{
			int a = Axis;
			Bounds v = BoundsIn(View, View), c = BoundsIn(content, View);
			if (c.size[a] <= v.size[a]) { Align(!reverseDirection); return; }
			float d = c.min[a] > v.min[a] ? v.min[a] - c.min[a] : c.max[a] < v.max[a] ? v.max[a] - c.max[a] : 0;
			Vector3 p = content.localPosition;
			p[a] += d;
			content.localPosition = p;
		}

		void Clear()
		{
			while (content.childCount > 0) ReturnCell(content.childCount - 1);
		}

		// ---- what the game calls ----
		/// <summary>Rebuilds the cells from item offset, at the start of the view; in the reverse direction back from
		/// item totalCount - offset, at the end of the view.</summary>
		public void RefillCells(int offset = 0)
		{
			if (content == null) return;
			StopMovement();
			Clear();
			itemTypeStart = itemTypeEnd = Mathf.Clamp(reverseDirection ? totalCount - offset : offset, 0, Mathf.Max(totalCount, 0));
			Layout();
			Align(!reverseDirection);
			Fill(false);
			// the offset items after the view's end lie below it, so the content's position tells how far it reaches
			if (reverseDirection) while (NewItemAtEnd() > 0) { }
		}

		/// <summary>Rebuilds the cells back from item totalCount - offset, at the end of the view.</summary>
		public void RefillCellsFromEnd(int offset = 0)
		{
			if (content == null) return;
			StopMovement();
			Clear();
			itemTypeStart = itemTypeEnd = Mathf.Clamp(totalCount - offset, 0, Mathf.Max(totalCount, 0));
			Fill(true);
		}

		public void StopMovement() { velocity = Vector2.zero; }

		/// <summary>Scrolls by delta as a scroll wheel does (y points down the content).</summary>
		public void OnForcedScroll(Vector2 delta)
		{
			if (content == null) return;
			content.anchoredPosition += Vector2.Scale(Axis == 0 ? Vector2.right : Vector2.up, new Vector2(delta.x, -delta.y));
		}

		public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(0, value); } }
		public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(1, value); } }

		float GetNormalized(int a)
		{
			if (content == null) return 0;
			Bounds v = BoundsIn(View, View), c = BoundsIn(content, View);
			float hidden = c.size[a] - v.size[a];
			return hidden <= 0 ? 0 : (v.min[a] - c.min[a]) / hidden;
		}

		void SetNormalized(int a, float value)
		{
			if (content == null) return;
			Bounds v = BoundsIn(View, View), c = BoundsIn(content, View);
			float hidden = c.size[a] - v.size[a];
			if (hidden <= 0) return;
			Vector3 p = content.localPosition;
			p[a] += v.min[a] - value * hidden - c.min[a];
			content.localPosition = p;
		}

		/// <summary>Each frame: cells follow the content's position and count (an empty list fills from its first item, or its
		/// last in the reverse direction), and the content stays over the view.</summary>
		protected virtual void LateUpdate()
		{
			if (content == null) return;
			int n = Mathf.Max(totalCount, 0);
			while (itemTypeEnd > n && content.childCount > 0) { itemTypeEnd--; ReturnCell(content.childCount - 1); }
			if (content.childCount == 0) itemTypeStart = itemTypeEnd = reverseDirection ? n : Mathf.Min(itemTypeStart, n);
			Fill(false);
			if (movementType != MovementType.Unrestricted)
				for (int i = 0; i < 10; i++) { Clamp(); if (!Fill(false)) break; }
		}
	}
}
