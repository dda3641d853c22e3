	/// <summary>
	/// Small puzzle enums: button colors, rotator ids, brick and circle interaction kinds, and
	/// cryptex column content types.
	/// </summary>
	public enum BUTTON_COLOR
	{
		RED,
		GREEN,
		YELLOW,
		BLUE
	}

    public enum ROTATOR_ID
    {
        RULE,
        CIRCLE
    }

	public enum BrickInteractionType
	{
		PRESS, RELEASE, MOVE
	}

    public enum CircleInteractionType
    {
        ROTATE_LEFT,
        ROTATE_RIGHT,
        MIRROR
    }

    public enum CryptexColumnType
    {
        NUMBERS,
        LETTERS
    }
