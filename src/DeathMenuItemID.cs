	/// <summary>
	/// Death menu item ids, including the exit confirmation pair and restart.
	/// </summary>
	public enum DeathMenuItemID
	{
		EXIT,
		EXIT_YES,
		EXIT_NO,
		RESTART,
		CONTINUE,
		BACK
	}
