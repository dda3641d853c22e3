/*
 * Sets up a house for an interlude. ConfigureHouse records the pathfinding options and builds the
 * list of available rooms: it asks the pathfinding controller for the rooms enabled in the chosen
 * configuration, or uses the single given room when pathfinding is off. It then configures lights
 * and elements for the house id. Marked to run in edit mode as well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HouseController : MonoBehaviour
{
    // editor
    [Header("Attention: This array should keep its order!")]
    [SerializeField]
    public BaseRoom[] allRooms;
    public PathfindingController pathController;
    public LightsController lightsController;
    public ElementsController elementsController;
    //~editor

    private RoomEnum[] availableRooms = null;
    HouseId lastId;

    [Header("Debug")]
    public HouseId currentId;

    private bool usePathfinding;
    private int pathfindingConfiguration = 0;
    private RoomEnum onlyRoomIfNotPathfinding;

    public void ConfigureHouse(HouseId houseId, bool usePathfinding, int pathfindingConfiguration, RoomEnum onlyRoomId) {
        this.usePathfinding = usePathfinding;
        this.pathfindingConfiguration = pathfindingConfiguration;
        this.onlyRoomIfNotPathfinding = onlyRoomId;

        currentId = houseId;

        if (usePathfinding) {
            // The returned rooms are those whose graph nodes are enabled for this configuration,
            // in node order.
            availableRooms = pathController.ConfigurePathForHouseConfiguration(pathfindingConfiguration);
        } else {
            // Without pathfinding the list holds exactly one room.
            availableRooms = new RoomEnum[1];
            availableRooms[0] = onlyRoomId;
        }

        lightsController.ConfigureLightsForHouseConfiguration(currentId);
        elementsController.ConfigureElementsForHouseConfiguration(currentId);
    }

    /// <summary>
    /// Resets every room in allRooms and leaves availableRooms unchanged.
    /// </summary>
    public void ResetAvailableRooms() {
        for (int i = 0; i < allRooms.Length; i++) {
            allRooms[i].ResetRoom();
        }
    }
}
