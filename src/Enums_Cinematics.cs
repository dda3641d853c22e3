    /// <summary>
    /// Enums for cinematic ids, action types (move, or play an animation and continue) and cat
    /// animations.
    /// </summary>
    public enum CinematicId
    {
        OFFICE_AND_BACK
    }

    public enum ActionType
    {
        Move,
        PlayAnimationAndContinue
    }

    public enum InterludeCatAnimation
    {
        Other, Idle1, Idle2, Walk, Run
    }
