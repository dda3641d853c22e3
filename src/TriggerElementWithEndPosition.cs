/*
 * Adds an end transform to a trigger. The rooms here pass it on as a plain TriggerElement and do
 * not read endTransform.
 */
using UnityEngine;

public class TriggerElementWithEndPosition : TriggerElement
{
    public Transform endTransform;
}
