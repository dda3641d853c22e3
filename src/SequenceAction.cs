/// <summary>
/// One step of an ActionSequence: the action, how long it lasts and whether it starts at once.
/// </summary>
[System.Serializable]
public class SequenceAction
{
    public ScriptableActionConfiguration actionConfiguration;
    public float duration;
    public bool playInmediately;
}
