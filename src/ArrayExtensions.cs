/// <summary>
/// array.Shuffle(): shuffles in place (Fisher-Yates).
/// </summary>
public static class ArrayExtensions
{
	public static void Shuffle<T>(this T[] array)
	{
		for (int i = array.Length - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T value = array[i];
			array[i] = array[j];
			array[j] = value;
		}
	}
}
