/// <summary>
/// One preset variable: value is parsed as the given type.
/// </summary>
[System.Serializable]
public class YarnVariableValue
{
    public string name;
    public Yarn.Value.Type type;
    public string value;
}
