/*
 * Asset for one interlude action: its room node and room configuration, a free-text note, start
 * and end animation names, and the character's state afterwards.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "XX_ACTION_CONFIGURATION", menuName = "STAY - Interlude/Action Configuration", order = 1004)]
public class ScriptableActionConfiguration : ScriptableObject
{
    public RoomEnum roomNode;
    public int roomConfiguration;
    public string comment;
    public string startAnimation = "NoAnimation";
    public string endAnimation = "NoAnimation";
    public CharacterStateAfterAnim endState;
}
