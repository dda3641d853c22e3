/*
 * Keeps its game object alive across scene loads. In Awake it first checks whether other
 * DontDestroy components exist, then marks itself and calls DontDestroyOnLoad.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

    DontDestroy instance;

    void Awake() {
        // FindObjectsOfType counts every active DontDestroy in the loaded scenes, including this
        // one, so a length above one means another copy is present.
        if (FindObjectsOfType(typeof(DontDestroy)).Length > 1 && instance != null) {
            if (instance != this) {
                Destroy(gameObject);
            }
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
