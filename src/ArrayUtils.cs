/*
 * Extension helpers that pick a random element from an array or list, clamp an index into an
 * array's bounds, and find the first GameObject or Component whose object name matches, ignoring
 * case.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public static class ArrayUtils
{
    /// <summary>
    /// A null or empty array yields default(T) rather than throwing; with int bounds Random.Range
    /// excludes the maximum, so every index can be picked.
    /// </summary>
    public static T RandomItem<T>(this T[] items)
    {
        if (items != null && items.Length > 0)
            return items[UnityEngine.Random.Range(0, items.Length)];
        return default(T);
    }
    
    public static int Clamp<T>(this T[] items, int index)
    {
        // The upper bound is the last index.
        return Mathf.Clamp(index, 0, items.Length - 1);
    }
    
    public static T RandomItem<T>(this List<T> items)
    {
        return items[UnityEngine.Random.Range(0, items.Count)];
    }
    
    public static GameObject FindByName(this IEnumerable<GameObject> e, string name)
    {
        foreach (var v in e) {
            // Unity's bool conversion is false for destroyed objects as well as null, so both are
            // skipped.
            if (v && string.Compare(v.name, name, true) == 0) {
                return v;
            }
        }
        return null;
    }
    
    public static T FindByName<T>(this IEnumerable<T> e, string name) where T : Component
    {
        foreach (var v in e) {
            if (v && string.Compare(v.gameObject.name, name, true) == 0) {
                return v;
            }
        }
        return null;
    }
}
