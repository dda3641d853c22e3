/*
 * Asset describing a scripted sequence: the house configuration, the character's starting local
 * position, orientation and movement type, an ordered array of sequence actions, and the cat and
 * firefly setup.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RS_X_X_ACTION_SEQUENCE", menuName = "STAY - Interlude/Action Sequence", order = 1006)]
public class ActionSequence : ScriptableObject
{
    public ScriptableHouseConfiguration house;

    [Header("[Character Orientation]")]
    public Vector3 initialCharLocalPosition;
    public int initialCharacterOrientation = 1;
    public MovementType charMovementType;

    public SequenceAction[] sequence;

    [Header("[Cat]")]
    public ScriptableCatConfiguration cat;
    public RoomEnum catRoom;

    [Header("[Firefly]")]
    public FIREFLY_BEHAVIOURS fireflyBehaviour;
}
