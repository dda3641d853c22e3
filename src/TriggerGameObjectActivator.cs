/*
 * Hides the target on Awake. When any 2D collider enters this trigger, it shows the target and
 * deactivates its own GameObject, so it fires only once.
 */
using UnityEngine;

public class TriggerGameObjectActivator : MonoBehaviour {
    public GameObject objectToActivate;

    void Awake()
    {
        objectToActivate.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        objectToActivate.SetActive(true);
        this.gameObject.SetActive(false);
    }
}
