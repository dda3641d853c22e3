/// <summary>
/// Twelve serializable language options, with ENGLISH first at value 0.
/// </summary>
[System.Serializable]
public enum LANG
{
	ENGLISH,
	JAPANESE,
	SPANISH,
	CATALAN,
	PORTUGUESE,
	SOUTH_KOREAN,
	RUSSIAN,
	CHINESE,
	FRENCH,
	GERMAN,
	CHINESE_TRADITIONAL,
	ITALIAN
}
