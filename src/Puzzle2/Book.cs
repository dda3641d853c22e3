/*
 * Holds one book sprite's name, transform, remembered local positions, grab offset and width, read
 * from the sprite bounds scaled by the given factor; the copy constructor shares the same
 * transform and resets taken to false.
 */
using UnityEngine;

namespace Puzzle2
{
    public class Book
    {
        public Book(Book book)
        {
            name = book.name;
            transform = book.transform;
            local_pos0 = book.local_pos0;
            local_pos1 = book.local_pos1;
            position_difference = book.position_difference;
            width = book.width;
            taken = false;
        }

        public Book(Transform transform, float scale = 1.0f)
        {
            name = transform.name;
            this.transform = transform;
            local_pos0 = transform.localPosition;
            local_pos1 = local_pos0;
            position_difference = Vector2.zero;
            width = bounds.size.x * scale;
            taken = false;
        }

        public string name { get; private set; }
        public Transform transform { get; private set; }
        public Vector2 local_pos0 { get; private set; }
        public Vector2 local_pos1 { get; private set; }
        public Vector2 position_difference { get; private set; }
        public float width { get; private set; }
        public bool taken { get; private set; }

        public Bounds bounds
        {
            get { return transform.GetComponent<SpriteRenderer>().bounds; }
        }

        public Vector2 center
        {
            // Transform x, with y raised by half the sprite bounds height; Bookcase sorts books
            // and tests containment with this point.
            get { return new Vector2(transform.position.x, transform.position.y + bounds.extents.y); }
        }

        /// <summary>
        /// Records the local position and the offset from the finger, and raises the sorting order
        /// to 1 so the book draws above the others.
        /// </summary>
        public void TakeBook(Vector3 finger_position)
        {
            local_pos0 = transform.localPosition;
            position_difference = transform.position - finger_position;
            transform.GetComponent<SpriteRenderer>().sortingOrder = 1;
            taken = true;
        }

        /// <summary>
        /// Undoes the offset and sorting order but leaves taken set.
        /// </summary>
        public void Clear()
        {
            position_difference = Vector2.zero;
            transform.GetComponent<SpriteRenderer>().sortingOrder = 0;
        }

        private Bounds _bounds;
        private Vector2 _center;

        public int bookCaseGood;
    }
}
