/*
 * Keeps books on a shelf. BoundsExtention offers 2D containment tests. Bookcase tracks the books
 * whose centers fall within its scaled rectangle and the free width left, and lays the books out
 * edge to edge along the bottom of its bounds. Books are matched by name: TryAddBook and
 * TryRemoveBook update space and call Compact, and CheckVictory compares the left-to-right names
 * with an expected list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Puzzle2;

public static class BoundsExtention
{
    /// <summary>
    /// True when both the lower-left and upper-right corners of in_bounds, at z 0, lie in
    /// out_bounds.
    /// </summary>
    public static bool BoundContained(Bounds out_bounds, Bounds in_bounds)
    {
        if (out_bounds.Contains(new Vector3(in_bounds.center.x - in_bounds.extents.x,
                                            in_bounds.center.y - in_bounds.extents.y, 0)))
        {
            if (out_bounds.Contains(new Vector3(in_bounds.center.x + in_bounds.extents.x,
                                                in_bounds.center.y + in_bounds.extents.y, 0)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Strict tests on x and y only, so a point on an edge is outside; the Vector3 overload ignores
    /// z.
    /// </summary>
    public static bool Contains2D(Bounds bounds, Vector2 point)
    {
        if (point.x > bounds.center.x - bounds.extents.x)
        {
            if (point.x < bounds.center.x + bounds.extents.x)
            {
                if (point.y > bounds.center.y - bounds.extents.y)
                {
                    if (point.y < bounds.center.y + bounds.extents.y)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public static bool Contains2D(Bounds bounds, Vector3 point)
    {
        if (point.x > bounds.center.x - bounds.extents.x)
        {
            if (point.x < bounds.center.x + bounds.extents.x)
            {
                if (point.y > bounds.center.y - bounds.extents.y)
                {
                    if (point.y < bounds.center.y + bounds.extents.y)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}



namespace Puzzle2
{
	public class Bookcase : MonoBehaviour
	{
		/// <summary>
		/// Books whose scaled center lies inside at construction lose their Rigidbody2D and use up
		/// width, so a shelf 100 wide holding books 30 and 25 starts with space 45.
		/// </summary>
		public Bookcase(Transform transform, Book[] books, bool sense, float scale = 1.0f) {

			this.sense = sense;
			name = transform.name;
			this.transform = transform;
			width = bounds.size.x * scale;
			space = width;
			this.scale = scale;

			center = transform.position * scale;
			// Corners of the rectangle used by IsBookInside, with center and extents both
			// multiplied by scale.
			x0y0 = new Vector2(center.x - bounds.extents.x * scale, center.y - bounds.extents.y * scale);
			x1y1 = new Vector2(center.x + bounds.extents.x * scale, center.y + bounds.extents.y * scale);

			my_books = new List<Book>();

			foreach (Book book in books)
			{
				if (IsBookInside(book, true) == true)
				{
					Destroy(book.transform.GetComponent<Rigidbody2D>());
					my_books.Add(book);

					space -= book.width;
				}
			}

			OrderBooksByX();
		}

		public bool sense { get; private set; }
		public string name { get; private set; }
		public Transform transform { get; private set; }
		public float width { get; private set; }
		public float space { get; private set; }
		public List<Book> my_books { get; private set; }

		public Bounds bounds
		{
			get { return transform.GetComponent<Renderer>().bounds; }
		}


		void DebugBookcases() {
			GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
			go.transform.localScale *= 10;
			go.transform.position = center;
			go.name = name;

			GameObject go_vertex_0 = GameObject.CreatePrimitive(PrimitiveType.Cube);
			go_vertex_0.transform.localScale *= 10;
			go_vertex_0.transform.position = x0y0;
			go_vertex_0.name = name + "_00";

			GameObject go_vertex_1 = GameObject.CreatePrimitive(PrimitiveType.Cube);
			go_vertex_1.transform.localScale *= 10;
			go_vertex_1.transform.position = x1y1;
			go_vertex_1.name = name + "_11";
		}


		/// <summary>
		/// A book already here by name is moved to the given book's position and laid out again. A
		/// new one needs book.width &lt;= space, so with space 45 a book 50 wide is refused. Books
		/// outside the rectangle are always refused.
		/// </summary>
		public bool TryAddBook(Book book)
		{
			if (IsBookInside(book, true) == true)
			{
				bool contains = ContainBook(book, true);

				bool fit = contains == false && book.width <= space;
				if (fit)
				{
					space -= book.width;
					my_books.Add(book);
				}

				if(contains || fit)
				{
					OrderBooksByX();
					Compact();
					return true;
				}
			}
			return false;
		}


		public bool TryRemoveBook(Book book)
		{
			// Returning right after Remove leaves the loop before its enumerator is advanced again
			// over the changed list.
			foreach(Book my_book in my_books)
			{
				if (my_book.name == book.name)
				{
					space += my_book.width;

					my_books.Remove(my_book);
					my_books.TrimExcess();
					Compact();
					return true;
				}
			}
			return false;
		}

		void OrderBooksByX()
		{
			my_books = my_books.OrderBy(book => book.center.x).ToList();
		}

		/// <summary>
		/// The local space is 0, so the end book sits flush against the shelf edge. With sense
		/// true, books line up from the right edge leftward; otherwise they line up from the left.
		/// A left edge at -50 with widths 10 and 20 puts the centers at -45 and -30. All books sit
		/// at the bounds' bottom y.
		/// </summary>
		public void Compact()
		{
			float space = 0.0f;

			if (sense == true)
			{
				for (int i = my_books.Count - 1; i > -1; --i)
				{
                    if (i == my_books.Count - 1)
					{
						my_books[i].transform.position = new Vector2(center.x - space + bounds.extents.x - my_books[i].width/2, center.y - bounds.extents.y);
					}
					else
					{
						my_books[i].transform.position = new Vector2(my_books[i + 1].transform.position.x - my_books[i + 1].width/2 - my_books[i].width/2, center.y - bounds.extents.y);
					}
				}
			}
			else
			{
				for (int i = 0; i < my_books.Count; ++i)
				{
					if (i == 0)
					{
						my_books[i].transform.position = new Vector2(center.x - space - bounds.extents.x + my_books[i].width/2, center.y - bounds.extents.y);
					}
					else
					{
						my_books[i].transform.position = new Vector2(my_books[i - 1].transform.position.x + my_books[i - 1].width / 2 + my_books[i].width / 2, center.y - bounds.extents.y );
					}
				}
			}
		}

		/// <summary>
		/// Counts must match exactly, then names must match position by position in x order; two
		/// empty lists count as victory.
		/// </summary>
		public bool CheckVictory(List<string> victory_positions)
		{
			if (my_books.Count < victory_positions.Count)
			{
				return false;
			}

			bool is_victory = true;

			if (my_books.Count > victory_positions.Count)
			{
				return false;
			}

			for (int i = 0; i < my_books.Count; ++i)
			{
				if (my_books[i].name != victory_positions[i])
				{
					is_victory = false;
					break;
				}
			}

			return is_victory;
		}

		public void CountBooks()
		{

		}

		bool ContainBook(Book book, bool place_it)
		{
			foreach (Book my_book in my_books)
			{
				if (my_book.name == book.name)
				{
					if (place_it == true)
					{
						my_book.transform.position = book.transform.position;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Strict comparisons of the book center against x0y0 and x1y1; with scaling, the center is
		/// first multiplied by scale.
		/// </summary>
		bool IsBookInside(Book book, bool scaling = false)
		{
			if (scaling == false)
			{
				if (book.center.x > x0y0.x)
				{
					if (book.center.x < x1y1.x)
					{
						if (book.center.y > x0y0.y)
						{
							if (book.center.y < x1y1.y)
							{
								return true;
							}
						}
					}
				}
			}
			else
			{
				if (book.center.x * scale > x0y0.x)
				{
					if (book.center.x * scale < x1y1.x)
					{
						if (book.center.y * scale > x0y0.y)
						{
							if (book.center.y * scale < x1y1.y)
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		private Bounds _bounds;
		private Vector2 center;
		private Vector2 x0y0;
		private Vector2 x1y1;
		private float scale;
	}
}
