/// <summary>
/// Identifiers for achievements. By member name they cover puzzle solutions, story endings,
/// end-game bonding and trust, a time-away goal and collect-everything goals, with a trailing Test
/// member. Values run from 0 in declaration order, so inserting or reordering a member shifts the
/// value of every member after it.
/// </summary>
public enum Achievement
{
AchievementID_Ask_Quinn_Name,
AchievementID_Solve_Puzzle_Lights,
AchievementID_Clear_Time_Interval,
AchievementID_Solve_Puzzle_Plates,
AchievementID_Solve_Puzzle_Books,
AchievementID_Solve_Puzzle_Box,
AchievementID_See_Full_Moon,
AchievementID_Solve_Puzzle_Wall,
AchievementID_Solve_Puzzle_Shaturanga,
AchievementID_Solve_Puzzle_TV,
AchievementID_Solve_Puzzle_Spheres,
AchievementID_Solve_Puzzle_Map,
AchievementID_Solve_Puzzle_Maze,
AchievementID_Solve_Puzzle_Furnace,
AchievementID_Solve_Puzzle_Photo,
AchievementID_Solve_Puzzle_Battle,
AchievementID_Solve_Puzzle_Cryptex,
AchievementID_End_Game_Bonding,
AchievementID_End_Game_Trust,
AchievementID_Ending_1,
AchievementID_Ending_2,
AchievementID_Ending_3,
AchievementID_Ending_4,
AchievementID_Ending_5,
AchievementID_Ending_6,
AchievementID_Ending_7,
AchievementID_Time_Away_0,
AchievementID_Unlock_all_Endings,
AchievementID_Unlock_all_Objects,
AchievementID_Unlock_all_Rooms,
AchievementID_Collect_All_Achievements,
Test
}
