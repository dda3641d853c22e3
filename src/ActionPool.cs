/*
 * Serializable data for interlude actions. An ActionPool asset holds an array of action
 * configurations, and each one is paired with settings for its walking cycle, base duration and a
 * random time range.
 */
using UnityEngine;


[System.Serializable]
public class ActionSettings {
    public MovementType walkingCycle = MovementType.None;
    public float baseDuration;
    public float minRandomTime;
    public float maxRandomTime;
}

[System.Serializable]
public class ActionInInterlude {
    public ScriptableActionConfiguration actionConfig;
    public ActionSettings settings;
}


[CreateAssetMenu(fileName = "INTERLUDE_X_ACTION_POOL", menuName = "STAY - Interlude/Action Pool", order = 1005)]
public class ActionPool : ScriptableObject
{
    public ActionInInterlude[] pool;
    public bool isPoolRandom = true;

}
