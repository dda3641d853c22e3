/*
 * Builds a pathfinding graph from scene nodes for one of eight house configurations and answers
 * path queries on it. Each NodeConfiguration marks, per configuration, whether it is enabled and
 * lists its neighbour nodes. CreateGraph adds one graph node per scene node, keeping indices
 * aligned with graphNodes, and connects enabled neighbours. FindPath needs
 * ConfigurePathForHouseConfiguration to have run first, since that is where the graph is built. A
 * debug method checks that neighbour links are mutual.
 */
using System.Collections.Generic;
using UnityEngine;
using PathfindingUtils;

public class NodeConfiguration : MonoBehaviour {
    public int nodeIndex;
    public NodeConfiguration[] neighbors;

    [HideInInspector]
    public bool[] enabledForConfig = new bool[8] { false, false, false, false, false, false, false, false };
}

public class PathfindingController : MonoBehaviour {

    /// <summary>
    /// Set in Awake; a later duplicate controller destroys its own GameObject.
    /// </summary>
    static public PathfindingController instance;

    [Header("Attention: This array should keep its order!")]
    public NodeConfiguration[] graphNodes;
    [HideInInspector]
    public int currentConfiguration;

    Graph pathfindingGraph;


    private void Awake() {
        // When more than one controller exists and one is already registered, any other controller
        // is destroyed. Otherwise, including when this is the only controller, this one becomes
        // the instance.
        if (FindObjectsOfType(typeof(PathfindingController)).Length > 1 && instance != null) {
            if(instance != this) {
                Destroy(this.gameObject);
            }
        }
        else {
            instance = this;
        }
    }

    public RoomEnum[] ConfigurePathForHouseConfiguration(int configuration) {
        currentConfiguration = configuration;
        return CreateGraph(currentConfiguration); // should be called from HouseController
    }

    RoomEnum[] CreateGraph(int configuration) {
        
        pathfindingGraph = new Graph();
        List<RoomEnum> availableRooms = new List<RoomEnum>();

        for (int i = 0; i < graphNodes.Length; ++i) {
            NodeConfiguration node = graphNodes[i];
            // Disabled nodes still get a placeholder graph node, so graph index i always matches
            // graphNodes[i].
            if (node.enabledForConfig[configuration]) {
                // Positions are truncated to whole numbers.
                pathfindingGraph.AddNode((int)node.transform.position.x, (int)node.transform.position.y);
                // The array index is cast to RoomEnum, so the order of graphNodes must match the
                // enum order.
                availableRooms.Add((RoomEnum)i);
            }
            else {
                pathfindingGraph.AddEmptyNode();
            }
        }


        // create connections
        for (int i = 0; i < graphNodes.Length; ++i) {
            NodeConfiguration node = graphNodes[i];
            
            if(node.enabledForConfig[configuration]) {
                for (int j = 0; j < node.neighbors.Length; ++j) {
                    NodeConfiguration neighbor = node.neighbors[j];
                    if (neighbor.enabledForConfig[configuration]) {
                        // The source is the index i but the target is the neighbour's nodeIndex
                        // field, so nodeIndex must equal that neighbour's position in graphNodes.
                        // The weight defaults to the squared distance.
                        pathfindingGraph.AddConnection(i, neighbor.nodeIndex);
                    }
                    else {
                        // Placeholder connection; it joins the connection list but no node's
                        // lookup list.
                        pathfindingGraph.AddEmptyConnection();
                    }
                }
            }
        }
        return availableRooms.ToArray();
    }

    public List<int> FindPath(int pathStartIndex, int pathEndIndex) {
        // Clears costs from any previous search; PathfindAStar relies on cost -1 to recognise
        // unreached nodes.
        pathfindingGraph.ResetNodes();
        // Returns node indices from start to end inclusive, or an empty list when end is
        // unreachable.
        List<int> path = AStarSearch.PathfindAStar(pathfindingGraph, pathfindingGraph.nodes[pathStartIndex], pathfindingGraph.nodes[pathEndIndex]);
        return path;
    }

    void DEBUG_LogPath(List<int> path) {
        for (int i = 0; i < path.Count; ++i) {
        }
    }

    public void DEBUG_CheckBidirectionalConnections() {
        bool foundProblem = false;
        // For all eight configurations, every enabled neighbour of an enabled node is checked for
        // a link back to that node; the outcome is held only in foundProblem.
        for (int h = 0; h < 8; ++h) { 
            for (int i = 0; i < graphNodes.Length; ++i) {
                NodeConfiguration node = graphNodes[i];
                if (node.enabledForConfig[h]) {
                    for (int j = 0; j < node.neighbors.Length; ++j) {
                        NodeConfiguration neighbor = node.neighbors[j];
                        if (neighbor.enabledForConfig[h]) {
                            bool isOK = false;
                            for (int k = 0; k < neighbor.neighbors.Length; ++k) {
                                NodeConfiguration backNode = neighbor.neighbors[k];
                                if (backNode == node) {
                                    isOK = true;
                                }
                            }
                            if (!isOK) {
                                foundProblem = true;
                            }
                        }
                    }
                }
            }
        }
        if (!foundProblem) {
        }
    }

}
