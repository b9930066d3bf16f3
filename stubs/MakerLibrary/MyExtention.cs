// Stand-in for the maker's shared library, Transform helper (MyExtention): a small working replacement written from its callers.
using System.Collections.Generic;
using UnityEngine;

public static class MyExtention
{
    /// <summary>The direct children of <paramref name="parent"/> (not grandchildren), in hierarchy order.</summary>
    public static List<T> GetChildrenWithoutGrandchildren<T>(Transform parent) where T : Transform
    {
        List<T> result = new List<T>();
        for (int i = 0; i < parent.childCount; i++)
            result.Add(parent.GetChild(i) as T);
        return result;
    }
}
