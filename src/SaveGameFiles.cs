/// <summary>
/// Eight fixed .txt file names held as constants so every caller spells them alike; the baseline
/// save and script names carry a leading underscore, unlike their current counterparts.
/// </summary>
public static class SaveGameFiles
{
    public const string MASTER_SAVE_GAME_FILE = "master_save.txt";
    public const string NOTIFICATIONS_FILE = "NOTIFICATIONS.txt";
    public const string CURRENT_SAVE_FILE = "CURRENT_SAVE.txt";
    public const string BASELINE_SAVE_FILE = "_BASELINE_SAVE.txt";
    public const string GLOBAL_SAVE_FILE = "GLOBAL_SAVE.txt";
    public const string CURRENT_SCRIPT_FILE = "CURRENT_SCRIPT.txt";
    public const string BASELINE_SCRIPT_FILE = "_BASELINE_SCRIPT.txt";
    public const string RANDOMIZATION_FILE = "RANDOMIZATION.txt";
}
