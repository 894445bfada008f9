/*
 * Picks integers and array elements with UnityEngine.Random's int Range, whose upper bound is
 * exclusive, so each index stays in range.
 */
using UnityEngine;

public static class MathUtility
{
    /// <summary>
    /// Max is exclusive.
    /// </summary>
    public static int GetRandom(int min, int max)
    {
        return Random.Range(min, max);
    }

    public static T SelectRandomValue<T>(params T[] values)
    {
        return values[Random.Range(0, values.Length)];
    }
}
