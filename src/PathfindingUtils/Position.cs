/*
 * Holds an immutable pair of integer coordinates, set once by the constructor.
 */
namespace PathfindingUtils {
    public struct Position {
        public readonly int x;
        public readonly int y;

        public Position(int x, int y) {
            this.x = x;
            this.y = y;
        }
    }
}
