/*
 * Declares empty handlers for the enter, stay and exit 2D trigger and collision callbacks, so
 * contacts on this object run no code.
 */
using UnityEngine;

public class ColliderTest : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
    }

    void OnTriggerStay2D(Collider2D other)
    {
    }

    void OnTriggerExit2D(Collider2D other)
    {
    }

    void OnCollisionEnter2D(Collision2D other)
    {
    }

    void OnCollisionStay2D(Collision2D other)
    {
    }

    void OnCollisionExit2D(Collision2D other)
    {
    }
}
