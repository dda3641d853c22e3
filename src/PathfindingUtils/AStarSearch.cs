/*
 * Small graph library for A* search. Graph stores nodes and directed connections in lists and
 * keeps, per node, a lookup list of its outgoing connection indices. GraphNode also carries
 * per-search state: cost, priority and a back link. PathfindAStar expands nodes from a list-based
 * priority queue, relaxes outgoing connections, and rebuilds the path by following each node's
 * cameFromIndex back through the connection list. Node state persists between searches, so callers
 * reset it before each one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathfindingUtils {
    /// <summary>
    /// Initial list capacities only; the lists grow beyond them as needed.
    /// </summary>
    public class Constants {
        public const int nodesInitialCapacity = 16;
        public const int connectionsInitialCapacity = 32;
        public const int LUTInitialCapacity = 16;
        public const int LUTConnectionsInitialCapacity = 4;
        public const int priorityQueueInitialCapacity = 8;
        public const int pathInitialCapacity = 16;
    }

    public class HeuristicUtils {
        // avoids using sqrt and just compare distances
        public static float EuclideanDistanceSquared(Position a, Position b) {
            // Example: a = (3,4) and b = (0,0) give 9 + 16 = 25, the square of the distance 5.
            float dx = (a.x - b.x);
            float dy = (a.y - b.y);
            return dx*dx + dy*dy;
        }
    }

    public class GraphNode {
        public readonly int index;
        public readonly Position position;
        public float priority;
        public float heuristic;
        public float costSoFar;
        /// <summary>
        /// Index into Graph.connections of the connection that reached this node, or -1 if none.
        /// </summary>
        public int cameFromIndex;

        public GraphNode(int index, int x, int y) {
            this.index = index;
            this.position = new Position(x, y);
            this.priority = 0;
            this.heuristic = 0;
            // -1 marks a node the current search has not reached; PathfindAStar tests for it.
            this.costSoFar = -1;
            this.cameFromIndex = -1;
        }

        public void Reset() {
            priority = 0;
            heuristic = 0;
            costSoFar = -1;
            cameFromIndex = -1;
        }
    }

    public struct Connection {
        public readonly int index;
        public readonly int fromNodeIndex;
        public readonly int toNodeIndex;
        public readonly float weight;

        public Connection(int index, int fromNodeIndex, int toNodeIndex, float weight) {
            this.index = index;
            this.fromNodeIndex = fromNodeIndex;
            this.toNodeIndex = toNodeIndex;
            this.weight = weight;
        }
    }

    public class Graph {
        public List<Connection> connections;
        public List<GraphNode> nodes;
        /// <summary>
        /// For each node index, the indices into connections of the connections leaving that node.
        /// </summary>
        List<List<int>> connectionLUT;

        public Graph() {
            nodes = new List<GraphNode>(Constants.nodesInitialCapacity);
            connections = new List<Connection>(Constants.connectionsInitialCapacity);
            connectionLUT = new List<List<int>>(Constants.LUTInitialCapacity);
        }

        public void DEBUG_ReportCapacity() {
            for(int i = 0; i < connectionLUT.Count; ++i) {
            }
        }

        public int AddNode(int x, int y) {
            int newNodeIndex = nodes.Count;
            GraphNode node = new GraphNode(newNodeIndex, x, y);
            nodes.Add(node);
            // Every node gets its own lookup list, keeping connectionLUT aligned with nodes.
            connectionLUT.Add(new List<int>(Constants.LUTConnectionsInitialCapacity));

            return newNodeIndex;
        }

        public int AddConnection(int fromIndex, int toIndex, float weight = -1.0f) {
            // -1 is a sentinel meaning the weight should be computed. The computed weight is the
            // squared distance, so a 3 by 4 step costs 25, not 5.
            if(weight == -1.0f) {
                weight = HeuristicUtils.EuclideanDistanceSquared(nodes[fromIndex].position, nodes[toIndex].position);
            }

            int index = connections.Count;
            Connection con = new Connection(index, fromIndex, toIndex, weight);
            connections.Add(con);
            // Only the source node's lookup list records the connection, which makes connections
            // one-way.
            connectionLUT[fromIndex].Add(index);

            return index;
        }

        /// <summary>
        /// Adds two connections with the same weight, one in each direction.
        /// </summary>
        public void AddBidirectionalConnection(int indexA, int indexB, float weight = -1.0f) {
            if (weight == -1.0f) {
                weight = HeuristicUtils.EuclideanDistanceSquared(nodes[indexA].position, nodes[indexB].position);
            }

            AddConnection(indexA, indexB, weight);
            AddConnection(indexB, indexA, weight);
        }

        public List<int> GetConnections(int nodeIndex) {
            return connectionLUT[nodeIndex];
        }

        public void ResetNodes() {
            int count = nodes.Count;
            for (int i = 0; i < count; ++i) {
                nodes[i].Reset();
            }
        }

        public int AddEmptyNode() {
            int newNodeIndex = nodes.Count;
            // Placeholder node with stored index 0 and position (0,0); its lookup list stays
            // empty, so a search from it finds no neighbours.
            GraphNode node = new GraphNode(0, 0, 0);
            nodes.Add(node);
            connectionLUT.Add(new List<int>(Constants.LUTConnectionsInitialCapacity));

            return newNodeIndex;
        }
        public int AddEmptyConnection() {
            int index = connections.Count;
            // All-zero placeholder connection, added to connections but to no lookup list, so
            // searches never follow it.
            var con = new Connection(0, 0, 0, 0);
            connections.Add(con);

            return index;
        }
    }


    public class Element {
        /// <summary>
        /// A node paired with its queue priority.
        /// </summary>
        public GraphNode Item1;
        public float Item2;

        public Element(GraphNode _Item1, float _Item2) {
            Item1 = _Item1;
            Item2 = _Item2;
        }
    }

    // PRIORITY QUEUE
    public class PriorityQueue<T> {

        /// <summary>
        /// Unsorted list: Enqueue appends in constant time, and Dequeue scans every element.
        /// </summary>
        private List<Element> elements = new List<Element>(Constants.priorityQueueInitialCapacity);

        public int Count { get { return elements.Count; } }

        public int Capacity { get { return elements.Capacity; } }

        public void Enqueue(GraphNode item, float priority) {
            Element element = new Element(item, priority);
            elements.Add(element);
        }

        /// <summary>
        /// Returns the element with the smallest priority. On ties the earliest added wins, since
        /// only a strictly smaller value replaces bestIndex. On an empty queue, reading elements[0]
        /// throws.
        /// </summary>
        public GraphNode Dequeue() {
            int bestIndex = 0;

            int count = elements.Count;

            for (int i = 0; i < count; i++) {
                if (elements[i].Item2 < elements[bestIndex].Item2) {
                    bestIndex = i;
                }
            }

            GraphNode bestItem = elements[bestIndex].Item1;
            // A node can sit in the queue several times with different priorities; each copy is
            // expanded again when dequeued.
            elements.RemoveAt(bestIndex);

            return bestItem;
        }
    }

    // AStar
    public class AStarSearch {
        public static List<int> PathfindAStar(Graph graph, GraphNode start, GraphNode end) {
            List<int> path = new List<int>(Constants.pathInitialCapacity);

            // The start node's cost is 0; every other node must hold -1 from a prior reset.
            start.costSoFar = 0;
            start.priority = 0;

            PriorityQueue<GraphNode> frontier = new PriorityQueue<GraphNode>();
            frontier.Enqueue(start, 0);

            GraphNode current = null;
            while (frontier.Count > 0) {
                current = frontier.Dequeue();
                // Stops as soon as the goal leaves the queue; if the goal is unreachable, the loop
                // runs until the queue empties.
                if (current == end) break;

                List<int> connections = graph.GetConnections(current.index);

                int connectionsCount = connections.Count;
                for (int i = 0; i < connectionsCount; i++) {
                    Connection con = graph.connections[connections[i]];
                    GraphNode conDestNode = graph.nodes[con.toNodeIndex];

                    // Cost accumulates the connection weights, which by default are squared
                    // distances, while the heuristic below is a true distance.
                    var newCurrentCost = current.costSoFar + con.weight;
                    var newConDestNodeCurrentCost = conDestNode.costSoFar;

                    // new cost to path is any lower than previously calculated?
                    if (newConDestNodeCurrentCost == -1 || newCurrentCost < newConDestNodeCurrentCost) {
                        // -1 means not yet reached, so the first route found to a node is always
                        // recorded.
                        conDestNode.costSoFar = newCurrentCost;

                        var h = Mathf.Sqrt(HeuristicUtils.EuclideanDistanceSquared(end.position, conDestNode.position));
                        var newPriority = newCurrentCost + h;

                        conDestNode.heuristic = h;
                        conDestNode.priority = newPriority;
                        // Stores the connection index rather than the node index; path rebuilding
                        // reads that connection's fromNodeIndex.
                        conDestNode.cameFromIndex = con.index;

                        frontier.Enqueue(conDestNode, conDestNode.priority);
                    }
                }
            }

            // An empty path means end was never dequeued. When start equals end, the loop breaks
            // at once and the path holds just that node.
            if (current != end) {
                return path;
            }

            path.Add(current.index);
            while (current != start) {
                // Walks back one connection at a time, collecting nodes from end to start, then
                // reverses them. Example: 0 to 2 via connection 5 and 2 to 4 via connection 7 give
                // [4,2,0], reversed to [0,2,4].
                current = graph.nodes[ graph.connections[current.cameFromIndex].fromNodeIndex ];
                path.Add(current.index);
            }
            path.Reverse();

            return path;
        }
    }

    /// <summary>
    /// Helpers around System.Tuple: Create builds a pair, and the Unpack extension copies both
    /// items into out variables.
    /// </summary>
    public static class Tuple {
        public static Tuple<T1, T2> Create<T1, T2>(T1 item1, T2 second) {
            return new Tuple<T1, T2>(item1, second);
        }

        public static void Unpack<T1, T2>(this Tuple<T1, T2> tuple, out T1 ref1, out T2 ref2) {
            ref1 = tuple.Item1;
            ref2 = tuple.Item2;
        }
    }

}
