using UnityEngine;

public static class NotificationText
{
	/// <summary>
	/// The array reference is readonly but its elements can still be replaced. The last entry holds
	/// the literal token $PlayerName, and nothing here substitutes it.
	/// </summary>
	public static readonly string[] pool = {
        "Are you there?",
        "Hey, you around?",
        "oh no...you're gone...",
        "Are you available right now?",
        "I need you ASAP",
        "Hey.. $PlayerName"
    };
}
