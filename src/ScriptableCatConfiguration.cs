/*
 * Asset holding the cat's starting local position and the name of the animation it runs.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CAT_X_ACTION_SEQUENCE", menuName = "STAY - Interlude/Cat Action Sequence", order = 1007)]
public class ScriptableCatConfiguration : ScriptableObject
{
    public Vector3 initialCatLocalPosition;

    public string animationToRun;
}
