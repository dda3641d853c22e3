/// <summary>
/// Holds one achievement id string constant, achievement_test.
/// </summary>
public static class GPGSIds {
    public const string achievement_test = "ACHIEVEMENT_ID_PLACEHOLDER";
}
