using System;
using UnityEngine;

//////////////////////////////////
// This describes a single action, all props are editable in the inspector
/////////////////////////////////

[System.Serializable] // This means inspector shows fields (if public)
public class ActionTask
{
    /// <summary>
    /// The type tag tells ExecuteActionTaskFromList which subclass to cast to, so each constructor
    /// must set it.
    /// </summary>
    public ActionType type;
}

[System.Serializable]
public class MovementTask : ActionTask
{
    public Vector3 endPosition;

    public MovementTask(Vector3 endPosition)
    {
        this.type = ActionType.Move;
        this.endPosition = endPosition;
    }
}

[System.Serializable]
public class AnimationTask : ActionTask
{
    public String animationName;

    public AnimationTask(String animationName)
    {
        this.type = ActionType.PlayAnimationAndContinue;
        this.animationName = animationName;
    }
}
