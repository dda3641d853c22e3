/// <summary>
/// Trophy i of a category is stored under the key categoryName + i.
/// </summary>
[System.Serializable]
public class TrophyCategory
{
    public string categoryName;
    public TrophyData[] trophies;
}
