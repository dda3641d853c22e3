using System;
using UnityEngine;

public class ArrayUtils : MonoBehaviour
{
    /// <summary>
    /// Fisher-Yates Shuffle Algorithm
    /// </summary>
    public static void Shuffle<T>(T[] array)
    {
        // The last element is skipped because its only possible partner is itself.
        for (int i = 0; i < array.Length - 1; i++)
        {
            // Random between "i" and array length
            int j = UnityEngine.Random.Range(i, array.Length);

            // Swap "i" and "j"
            T c = array[i];
            array[i] = array[j];
            array[j] = c;
        }
    }
}
