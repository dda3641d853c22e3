/// <summary>
/// A room's value is its index in HouseController.allRooms and PathfindingController.graphNodes,
/// and the roomIndex a room's traversal receives. NO_ROOM is no room; CORE is the room NO_ROOM
/// actions leave the character in.
/// </summary>
public enum RoomEnum
{
    MAIN_ROOM,
    OFFICE,
    BATHROOM,
    ATTIC,
    KITCHEN,
    HALL,
    DUNES,
    FOUNTAIN,
    GYM,
    SAUNA,
    GARBAGE,
    CELLAR,
    LIVING_ROOM,
    MIRRORS,
    GREENHOUSE,
    WALL,
    BASEMENT,
    TUNNEL,
    NO_ROOM,
    CORE = MAIN_ROOM
}
