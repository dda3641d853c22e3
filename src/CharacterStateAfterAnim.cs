	/// <summary>
	/// Pose a character ends in after an animation: standing, or at the desk.
	/// </summary>
	public enum CharacterStateAfterAnim
	{
		STANDING,
		AT_DESK
	}
