	/// <summary>
	/// Three enums: area boundary ids, bonding levels declared from LEVEL_10 down to LEVEL_1, and
	/// movement behaviors with inline notes.
	/// </summary>
	public enum BoundaryId
	{
        MAIN_ROOM,
        FIRST_FLOOR,
        BATH_MAIN_FLOOR,
        FIRST_AND_ATTIC,
        PLUS_WALL,
        PLUS_KITCHEN,
        PLUS_HALL,
        FLOOR_MINUS_3,
        FLOOR_MINUS_4,
        FLOOR_GARBAGE,
        FLOOR_MINUS_5,
        BASEMENT,
        FLOOR_MINUS_6,
        TOP_HOUSE,
        OFFICE_LAY_OUT,
        ALL,
        HOUSE,
        DUNES,
        LABYRINTH,
        TUNNEL,
        UPPER_PART,
        LABYRINTH_END
    }

	public enum BONDING_STATES
	{
		/// <summary>
		/// LEVEL_10 comes first, so it has value 0 and LEVEL_1 has value 9. The numeric value runs
		/// opposite to the level number.
		/// </summary>
		LEVEL_10,
		LEVEL_9,
		LEVEL_8,
		LEVEL_7,
		LEVEL_6,
		LEVEL_5,
		LEVEL_4,
		LEVEL_3,
		LEVEL_2,
		LEVEL_1,
	}

	public enum Behavior
	{
		SIMPLE_WANDER, //Quinn exploring
		FULL_WANDER, //Kidnapper searching
		FOLLOW_CHARACTER, //Rose following
		FOLLOW_SPOTS //Sequence of locations
	}
