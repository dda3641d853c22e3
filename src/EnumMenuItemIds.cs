/// <summary>
/// Menu id enums: disconnect button side and choice, first-level items with NONE as the zero
/// default, and mobile menu entries.
/// </summary>
public enum DisconnectButtonDirection
{
	LEFT,
	RIGHT
}

public enum DisconnectID
{
	CONTINUE,
	DISCONNECT
}

public enum FirstLevelItemID
{
	NONE,
	STATS,
	EXIT,
	CONTROLS,
	SETTINGS,
	CLEAR_DATA
}

public enum MobileID
{
	LANGUAGES,
	TEXT_SPEED,
	STATS,
	BRIGHT,
	CLEAR,
	BACK,
	LOAD_NODE,
	LOAD_CHAPTER,
	EXIT_GAME,
	LOGIN,
	LOGOUT
}
