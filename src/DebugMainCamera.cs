/*
 * Holds inspector-assigned prefab references and two flags; the class itself has no behaviour.
 */
using UnityEngine;

public class DebugMainCamera : MonoBehaviour {

    public Object cameraPrefab;
    public Object musicPrefab;
    public bool eventManagerIfNecessary = false;
    public bool randomizerIfNecessary = false;
    
}
