/*
 * Vertical version of a recycling scroll list: it measures items by preferred height plus spacing,
 * works only on the y axis, and on each bounds update adds or removes items at the bottom and top
 * so content keeps covering the viewport.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public class LoopVerticalScrollRect : LoopScrollRect
    {
        public float manualScrollSpeed = 1;
        protected override float GetSize(RectTransform item)
        {
            // Spacing is added once per item, so the measured size covers an item and the gap
            // after it.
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
            // Set after base.Awake, so it replaces any value the base assigns there.
            directionSign = -1;
            var rect = content.gameObject.GetComponent<RectTransform>();
            // Zeroes only the horizontal offset of the content and keeps its vertical position.
            rect.anchoredPosition = new Vector2(0, rect.anchoredPosition.y);

            GridLayoutGroup layout2 = content.GetComponent<GridLayoutGroup>();
            if (layout2 != null && layout2.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
            }
        }

        public void OnClickFastForward()
        {
        }

        public void DoManualScroll(float value)
        {
            Vector3 worldPosition = content.transform.position;
            // A positive value moves the content down in world space; with value 2 and speed 1, y
            // drops by 2.
            worldPosition.y -= value * manualScrollSpeed;
            content.transform.position = worldPosition;
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            // The view's bottom is at, below, or within 1 unit of the content's bottom, so another
            // item is needed at the end.
            if (viewBounds.min.y < contentBounds.min.y + 1)
            {
                // add 1px threshold to improve stability 
                var size = NewItemAtEnd();
                if (size > 0)
                {
                    if (threshold < size)
                    {
                        // With an item of size 50, threshold becomes 55. Items are deleted only
                        // once the view is this far past an edge, so a newly added item is not
                        // removed straight away.
                        threshold = size * 1.1f; // Pad with extra space
                    }

                    changed = true;
                }
            }
            else if (viewBounds.min.y > contentBounds.min.y + threshold)
            {
                var size = DeleteItemAtEnd();
                if (size > 0) changed = true;
            }

            // Mirrors the bottom-edge check for the top edge, adding or removing items at the
            // start.
            if (viewBounds.max.y > contentBounds.max.y - 1)
            {
                // add 1px threshold to improve stability 
                var size = NewItemAtStart();
                if (size > 0)
                {
                    if (threshold < size)
                    {
                        threshold = size * 1.1f; // Pad with extra space
                    }

                    changed = true;
                }
            }
            else if (viewBounds.max.y < contentBounds.max.y - threshold)
            {
                var size = DeleteItemAtStart();
                if (size > 0) changed = true;
            }
            // True when any add or delete reported a size above zero.
            return changed;
        }
    }
}
