using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// Vertical inventory list, laid out as LoopVerticalScrollRect: item size is preferred height
    /// plus spacing. The chat's gamepad handler starts its selection at the first cell shown and
    /// scrolls the list by hand with the right stick.
    /// </summary>
    public class InventoryLoopVerticalScrollRect : InventoryLoopScrollRect
    {
        public float manualScrollSpeed = 1;

        protected override float GetSize(RectTransform item)
        {
            return LayoutUtility.GetPreferredHeight(item) + contentSpacing;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(0, value);
        }

        protected override void Awake()
        {
            base.Awake();
            directionSign = -1;
        }

        /// <summary>
        /// The cell at the top of the content (the newest item shown).
        /// </summary>
        public GameObject GetFirstItem()
        {
            return content.GetChild(0).gameObject;
        }

        /// <summary>
        /// Moves the content down by value times manualScrollSpeed world units, as
        /// LoopVerticalScrollRect.DoManualScroll.
        /// </summary>
        public void DoManualScroll(float value)
        {
            Vector3 worldPosition = content.transform.position;
            worldPosition.y -= value * manualScrollSpeed;
            content.transform.position = worldPosition;
        }

        /// <summary>
        /// Adds or removes at most one cell per edge per call, with a 1 unit margin, as
        /// LoopVerticalScrollRect; true when any cell changed.
        /// </summary>
        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            if (viewBounds.min.y < contentBounds.min.y + 1)
            {
                float size = NewItemAtEnd();
                if (size > 0)
                {
                    if (threshold < size)
                        threshold = size * 1.1f;
                    changed = true;
                }
            }
            else if (viewBounds.min.y > contentBounds.min.y + threshold)
            {
                if (DeleteItemAtEnd() > 0) changed = true;
            }

            if (viewBounds.max.y > contentBounds.max.y - 1)
            {
                float size = NewItemAtStart();
                if (size > 0)
                {
                    if (threshold < size)
                        threshold = size * 1.1f;
                    changed = true;
                }
            }
            else if (viewBounds.max.y < contentBounds.max.y - threshold)
            {
                if (DeleteItemAtStart() > 0) changed = true;
            }
            return changed;
        }
    }
}
