using System.Collections.Generic;
using UnityEngine;

public static class Allalio
{
    /// <summary>
    /// count distinct numbers from [min, max) in random order; fewer if the range is smaller.
    /// </summary>
    public static IEnumerable<int> GetUniqueRandomNumbers(int min, int max, int count)
    {
        List<int> numbers = new List<int>();
        for (int i = min; i < max; i++)
        {
            numbers.Add(i);
        }

        for (; count > 0 && numbers.Count > 0; count--)
        {
            int index = Random.Range(0, numbers.Count);
            yield return numbers[index];
            numbers.RemoveAt(index);
        }
    }
}
