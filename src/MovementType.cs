	public enum MovementType
	{
        //IMPORTANT: ACTIONS PREVIEWS must have MovementType + 3 value of each state.
		Walk,
		WalkStealth, //IMPORTANT: ACTION PREVIEW MOVE USES THIS IN ANIMABDIMATIONACTION
		WalkHard,
		Run,
		PreRun, //IMPORTANT: ACTION PREVIEW MOVE USES THIS IN ANIMABDIMATIONACTION
        PostRun,
        WalkFast,
        WalkWithBook,
        Crawl, //IMPORTANT: ACTION PREVIEW MOVE USES THIS IN ANIMABDIMATIONACTION
        SlowWalk_1, //IMPORTANT: ACTION PREVIEW MOVE USES THIS IN ANIMABDIMATIONACTION
        SlowWalk_2, //IMPORTANT: ACTION PREVIEW MOVE USES THIS IN ANIMABDIMATIONACTION
        /// <summary>
        /// None is 11, not 0, so a default-initialised field reads as Walk, not None.
        /// </summary>
        None, //IMPORTANT ANIMABDIMATIONACTION USES THIS
        WalkFreeze, //IMPORTANT: ACTION PREVIEW MOVE USES THIS IN ANIMABDIMATIONACTION
        /// <summary>
        /// Inserting a member above here shifts every later value, including the ones the marked
        /// members depend on.
        /// </summary>
        RunFinal,
        WalkMirrors,
        WalkWithRemote,
        WalkLookAround, //IMPORTANT: ACTION PREVIEW MOVE USES THIS IN ANIMABDIMATIONACTION
	}
