/*
 * House setup asset whose four fields match the argument types of HouseController.ConfigureHouse.
 */
using UnityEngine;

public class ScriptableHouseConfiguration : ScriptableObject
{
    public HouseId houseId;
    public bool usePathfinding;
    public int pathfindingConfiguration;
    public  RoomEnum onlyRoomIfNotPathfinding;

    /// <summary>
    /// Resets to the chapter 1 house with pathfinding on, configuration 0, and the main room as
    /// fallback.
    /// </summary>
    public void DefaultIinitialize() {
        houseId = HouseId.HOUSE_CHAPTER_1;
        usePathfinding = true;
        pathfindingConfiguration = 0;
        onlyRoomIfNotPathfinding = RoomEnum.MAIN_ROOM;
    }

}
