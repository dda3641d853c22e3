using UnityEngine;

/// <summary>
/// Base setup for an interlude: house, character start, animator and cat.
/// </summary>
[CreateAssetMenu(fileName = "INTERLUDE_X_CONFIG", menuName = "STAY - Interlude/Interlude Configuration", order = 1000)]
public class InterludeConfiguration : ScriptableObject
{

    public ScriptableHouseConfiguration house;

    //Initial position and direction of the char
    public Vector3 initialCharLocalPosition;
    public MovementType charMovementType;
    
    //It must receive the InterludeModel
    public RuntimeAnimatorController interludeModel;

    /// <summary>
    /// Number of alternative openings this interlude offers.
    /// </summary>
    public int numberOfAlternativeStarts;

    //Cat Configuration
    [Header("[Cat]")]
    public ScriptableCatConfiguration cat;

    public RoomEnum catRoom;
}
