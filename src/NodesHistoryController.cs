/*
 * Records which Yarn dialogue nodes have been visited in each chapter and whether the last node
 * checked was new. The list is a comma-separated string kept in a global variable of
 * FlowVariableStorage, named "$visitedNodesFrom" followed by the chapter. SetCurrentChapter must
 * be called before LogNode or SetCurrentNode, because every read and write builds the variable
 * name from currentChapter. The first instance persists across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NodesHistoryController : MonoBehaviour {
    public static NodesHistoryController instance;

    //Init variables
    public Yarn.Unity.DialogueRunner dialogueRunner;

    private string VISITED_NODES_FROM = "$visitedNodesFrom";
    private string currentChapter;
    private FlowVariableStorage variableStorage;
    private bool isNodeNew;

    void Awake() {
        //Check if the main instance has been set
        if (FindObjectsOfType(typeof(NodesHistoryController)).Length > 1 && instance != null) {
            if(instance != this) {
                Destroy(gameObject);
            }
        }
        else {
            instance = this;
            DontDestroyOnLoad(gameObject);
            Initialize();
        }
    }

    public void Test() {
    }

    private void Initialize() {
        // Requires the dialogue runner's storage to be a FlowVariableStorage; any other type makes
        // this cast throw.
        variableStorage = (FlowVariableStorage)dialogueRunner.variableStorage;
        isNodeNew = true;
    }

    private string GetCurrentValue() {
        string visitedNodesFromChapterName = VISITED_NODES_FROM + currentChapter;
        string currentValue = variableStorage.GetGlobalValue(visitedNodesFromChapterName).AsString;
        return variableStorage.GetGlobalValue(visitedNodesFromChapterName).AsString;
    }

    /*Comprobamos si la variable is Empty (is empty if the player has visited the node for the first time)
     o si ya tiene nodos visitados que apuntar*/
    private bool IsCurrentValueValid() {
        string visitedNodesFromChapterName = VISITED_NODES_FROM + currentChapter;
        string actualValue = variableStorage.GetGlobalValue(visitedNodesFromChapterName).AsString;

        // The stored text "null" is taken to mean this chapter has no history yet.
        if (actualValue == "null") {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Joins entries with commas, dropping the comma once counter reaches the count. For
    /// ["a","b","c"] the steps are "a," then "a,b," and finally "a,b,c". LogNode always passes at
    /// least two entries.
    /// </summary>
    string ConvertLogsToString(List<string> playerEntries) {
        int counter = 1;
        int playerEntriesLength = playerEntries.Count;
        string logString = string.Empty;

        string comaText = ",";

        foreach (var visitedNodeId in playerEntries) {
            logString = logString + visitedNodeId + comaText;
            counter++;
            if (counter == playerEntriesLength) {
                comaText = string.Empty;
            }
        }

        return logString;
    }

    public void SetCurrentChapter(string _currentChapter) {
        currentChapter = _currentChapter;
    }

    /*Metodo llamado para guardar los nodos visitados(o solo el último)*/
    public void LogNode(string _nextNodeInt) {
        string visitedNodesFromChapterName = VISITED_NODES_FROM + currentChapter;
        string nodeIdToAdd = _nextNodeInt;

        if (IsCurrentValueValid()) {
            string logsFromNodes = GetCurrentValue();

            List<string> playerEntry = new List<string>(System.Array.ConvertAll(logsFromNodes.Split(','), Convert.ToString));

            int nodeIndex = playerEntry.IndexOf(nodeIdToAdd);
            // A node is appended only if it is absent, so the list holds no duplicates. A repeat
            // leaves storage unchanged and marks the node as not new.
            if (nodeIndex == -1) {
                isNodeNew = true;
                playerEntry.Add(nodeIdToAdd);

                var logString = ConvertLogsToString(playerEntry);  

                variableStorage.SetGlobalValue(visitedNodesFromChapterName, new Yarn.Value(logString));
            }
            else {
                isNodeNew = false;
            }
        }
        else {
            // The first node of a chapter is stored on its own, without a comma.
            isNodeNew = true;
            variableStorage.SetGlobalValue(visitedNodesFromChapterName, new Yarn.Value(nodeIdToAdd));
        }
    }

    public bool IsCurrentNodeNew() {
        return isNodeNew;
    }

    public void LogstartNode(string startNode) {
        LogNode(startNode);
    }

    /// <summary>
    /// Checks membership without writing, so a node can be tested as new without being recorded.
    /// </summary>
    public void SetCurrentNode(string _currentNode) {
        string logsFromNodes = GetCurrentValue();
        List<string> playerEntry = new List<string>(System.Array.ConvertAll(logsFromNodes.Split(','), Convert.ToString));
        int nodeIndex = playerEntry.IndexOf(_currentNode);
        if (nodeIndex == -1) {
            isNodeNew = true;
        }
        else {
            isNodeNew = false;
        }
    }
}
