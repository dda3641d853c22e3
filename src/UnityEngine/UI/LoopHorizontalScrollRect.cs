/*
 * Horizontal variant of LoopScrollRect: it measures items by preferred width, reads and builds
 * vectors on the x axis, and decides when items are added to or removed from either end of the
 * content. UpdateItems compares the view and content bounds and reports whether it changed
 * anything.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Loop Horizontal Scroll Rect", 50)]
    [DisallowMultipleComponent]
    public class LoopHorizontalScrollRect : LoopScrollRect
    {
        protected override float GetSize(RectTransform item)
        {
            // Space an item takes along the scroll axis, its preferred width plus the spacing
            // after it.
            return LayoutUtility.GetPreferredWidth(item) + contentSpacing;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.x;
        }

        protected override Vector2 GetVector(float value)
        {
            // The value is negated on x, and y is always 0.
            return new Vector2(-value, 0);
        }

        protected override void Awake()
        {
            base.Awake();
            directionSign = 1;

            GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
            if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedRowCount)
            {

            }
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            // The view reaching past the content's right edge means a new item is needed at the
            // end.
            if (viewBounds.max.x > contentBounds.max.x) //going to left , new item shows at right pos
            {
                float size = NewItemAtEnd();
                if (size > 0)
                {
                    // Raising threshold to 1.1 times the added size keeps the delete test below
                    // from removing that item at once: with size 100 and threshold 50, threshold
                    // becomes 110.
                    if (threshold < size)
                        threshold = size * 1.1f; //extend the threshold for source changing.
                    changed = true;
                }
            }
            else if (viewBounds.max.x < contentBounds.max.x - threshold)
            {
                float size = DeleteItemAtEnd();
                if (size > 0)
                    changed = true;
            }

            // The start edge is checked independently of the end edge, so one call can change both
            // ends.
            if (viewBounds.min.x < contentBounds.min.x)
            {
                float size = NewItemAtStart();
                if (size > 0)
                {
                    if (threshold < size)
                        threshold = size * 1.1f;
                    changed = true;
                }
            }
            else if (viewBounds.min.x > contentBounds.min.x + threshold)
            {
                float size = DeleteItemAtStart();
                if (size > 0)
                    changed = true;
            }

            return changed;
        }

    }
}
