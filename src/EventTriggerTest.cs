/*
 * A component whose Awake hook is empty, so it adds no behaviour.
 */
using UnityEngine;

public class EventTriggerTest : MonoBehaviour
{
    void Awake()
    {

    }
}
