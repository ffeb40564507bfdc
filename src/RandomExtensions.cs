/*
 * Extension methods that return a uniformly chosen element of an array or sequence; an empty input
 * throws, because index 0 is out of range.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class RandomExtensions
{
    public static T Rnd<T>(this T[] items)
    {
        return items[Random.Range(0, items.Length)];
    }

    public static T Rnd<T>(this IEnumerable<T> items)
    {
        return items.ToList()[Random.Range(0, items.Count())];
    }
}
