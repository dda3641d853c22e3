/*
 * Xbox achievement platform: it counts the signed-in user's unlocked achievements and sends
 * achievement progress. Initialize fetches the title's achievement list. Each result recounts the
 * Achieved entries into totalAchievements and reports the count through AchievementsWrapper.
 * UpdateAchievement maps the game's Achievement enum to an id string and sends the progress. Its
 * callback fetches the list again, so the total refreshes after every update, whatever the
 * update's status. Both paths need PlatformsWrapper's current user to wrap a Users.User.
 */
using ConsoleUtils;
using Storage;
using UnityEngine;
using UnityPlugin;
using Users;
using DataPlatform;
using NotificationCenter;

public class XboxAchievements : AchievementsWrapper.IAchievementPlatform
{
    /// <summary>
    /// This is the count of Achieved entries from the latest fetch. It stays 0 until the first
    /// result arrives, and UpdateAchievement changes it only through that refetch.
    /// </summary>
    int totalAchievements;

    public void Initialize()
    {
        DoGetAllAchievements();
    }

    void DoGetAllAchievements()
    {
        User currentUser = PlatformsWrapper.instance.platform.GetCurrentUser();
        Users.User user = currentUser.platformUser as Users.User;
        Debug.LogError("XboxAchievements Initialize");
        uint titleId = 688529719;
        // Asks for every achievement type for titleId in default order. The result arrives in
        // onGetAllAchievements.
        DataPlatform.AchievementsManager.GetAchievementsForTitleIdAsync(user.Id, user.UID, titleId, DataPlatform.AchievementType.All, false, UnityPlugin.AchievementOrderBy.Default, 0, 31, onGetAllAchievements);
    }

    void onGetAllAchievements(DataPlatform.AchievementsResult achievementsResult, UnityAOT.GetObjectAsyncOp<DataPlatform.AchievementsResult> op)
    {
        Debug.LogError("onGetAllAchievements!");

        DataPlatform.AchievementList list = achievementsResult.Items;

        // The count is reset before each pass, so a result replaces the previous total instead of
        // adding to it. Example: a list with 3 Achieved entries and 2 in progress gives 3.
        totalAchievements = 0;
        foreach (DataPlatform.Achievement item in list)
        {
            DataPlatform.AchievementProgressState percent = item.ProgressState;
            string id = item.ProductId;

            if (percent == DataPlatform.AchievementProgressState.Achieved)
            {
                totalAchievements++;
            }
        }
        Debug.LogError("totalAchievements " + totalAchievements);

        // The total is reported on every fetch, even when it has not changed.
        AchievementsWrapper.Instance.OnTotalAchievementsUpdateEvent(new TotalAchievementsUpdateEvent(totalAchievements));
    }

    public int GetAchievementsCompleted()
    {
        return totalAchievements;
    }

    /// <summary>
    /// Maps each achievement to the string id sent to the service. Numbering jumps from "10" to
    /// "12" at Solve_Puzzle_Spheres, and any value not listed gives "0".
    /// </summary>
    public string GetAchievementId(Achievement achievement)
    {
        switch (achievement)
        {
            case Achievement.AchievementID_Ask_Quinn_Name:
                return "1";
            case Achievement.AchievementID_Solve_Puzzle_Lights:
                return "2";
            case Achievement.AchievementID_Clear_Time_Interval:
                return "3";
            case Achievement.AchievementID_Solve_Puzzle_Plates:
                return "4";
            case Achievement.AchievementID_Solve_Puzzle_Books:
                return "5";
            case Achievement.AchievementID_Solve_Puzzle_Box:
                return "6";
            case Achievement.AchievementID_See_Full_Moon:
                return "7";
            case Achievement.AchievementID_Solve_Puzzle_Wall:
                return "8";
            case Achievement.AchievementID_Solve_Puzzle_Shaturanga:
                return "9";
            case Achievement.AchievementID_Solve_Puzzle_TV:
                return "10";
            case Achievement.AchievementID_Solve_Puzzle_Spheres:
                return "12";
            case Achievement.AchievementID_Solve_Puzzle_Map:
                return "13";
            case Achievement.AchievementID_Solve_Puzzle_Maze:
                return "14";
            case Achievement.AchievementID_Solve_Puzzle_Furnace:
                return "15";
            case Achievement.AchievementID_Solve_Puzzle_Photo:
                return "16";
            case Achievement.AchievementID_Solve_Puzzle_Battle:
                return "17";
            case Achievement.AchievementID_Solve_Puzzle_Cryptex:
                return "18";
            case Achievement.AchievementID_End_Game_Bonding:
                return "19";
            case Achievement.AchievementID_End_Game_Trust:
                return "20";
            case Achievement.AchievementID_Ending_1:
                return "21";
            case Achievement.AchievementID_Ending_2:
                return "22";
            case Achievement.AchievementID_Ending_3:
                return "23";
            case Achievement.AchievementID_Ending_4:
                return "24";
            case Achievement.AchievementID_Ending_5:
                return "25";
            case Achievement.AchievementID_Ending_6:
                return "26";
            case Achievement.AchievementID_Ending_7:
                return "27";
            case Achievement.AchievementID_Time_Away_0:
                return "28";
            case Achievement.AchievementID_Unlock_all_Endings:
                return "29";
            case Achievement.AchievementID_Unlock_all_Objects:
                return "30";
            case Achievement.AchievementID_Unlock_all_Rooms:
                return "31";
            case Achievement.AchievementID_Collect_All_Achievements:
                return "32";
            default:
                return "0";
        }
    }

    public void UpdateAchievement(Achievement achievement, uint percent)
    {
        User currentUser = PlatformsWrapper.instance.platform.GetCurrentUser();
        Users.User user = currentUser.platformUser as Users.User;
        string achievementId = GetAchievementId(achievement);
        // percent is sent as given; this method applies no range check.
        DataPlatform.AchievementsManager.UpdateAchievementAsync(user.Id, user.UID, achievementId, percent, UpdateAchievementCallback);
    }

    /// <summary>
    /// status is not checked: success and failure both trigger a fresh fetch, which recounts the
    /// total from the service.
    /// </summary>
    void UpdateAchievementCallback(UnityPlugin.AsyncStatus status, UnityAOT.ActionAsyncOp op)
    {
        DoGetAllAchievements();
    }
}
