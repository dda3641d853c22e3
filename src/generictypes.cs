	/// <summary>
	/// Shared enums for language child types, depth layers, rotation direction and parallax
	/// distance, each starting at value 0.
	/// </summary>
	public enum ChildrenLanguageType
	{
		STATS,
		CLEAR_DATA,
		DEFAULT
	}

    public enum DepthLayer
    {
        BACKGROUND,
        FOREGROUND
    }


    public enum DIRECTION
    {
        CLOCKWISE,
        COUNTER_CLOCKWISE,
    }

    public enum PARALLAX_DISTANCE
    {
        FAR,
        NORMAL,
        CLOSE
    }
