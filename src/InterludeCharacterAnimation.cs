	/// <summary>
	/// Character animation states for interludes, with Other as the zero default followed by idle,
	/// walk, run and crawl variants.
	/// </summary>
	public enum InterludeCharacterAnimation
	{
		Other,
		Idle,
		Walk,
		Run,
        WalkFast,
        WalkStealth,
		WalkHard,
        WalkWithBook,
        Crawl,
        SlowWalk_1,
        SlowWalk_2, //Slow Walk version #2
        WalkFreeze,
        RunFinal,
        WalkMirrors,
        WalkWithRemote,
        WalkLookAround
	}
