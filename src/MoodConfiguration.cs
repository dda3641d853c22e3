/// <summary>
/// A serializable named mood made of four integer color levels: red, yellow, black and blue.
/// </summary>
[System.Serializable]
public struct MoodConfiguration
{
	public string moodName;
	public int redLevel;
	public int yellowLevel;
	public int blackLevel;
	public int blueLevel;
}
