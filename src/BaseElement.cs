/*
 * Defines the on/off contract that rooms call to enable or disable their interactive triggers.
 */
using UnityEngine;

public abstract class BaseElement : MonoBehaviour
{
    public abstract void ActivateElement();
    public abstract void DeactivateElement();
}
