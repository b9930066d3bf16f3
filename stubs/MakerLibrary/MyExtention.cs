// Stand-in for the maker's shared library, Transform helper (MyExtention): a small working replacement written from its callers.
using System.Collections.Generic;
using UnityEngine;

public static class MyExtention
{
    /// <summary>The T components of the direct children of <paramref name="parent"/> (not grandchildren), in hierarchy order.</summary>
    public static List<T> GetChildrenWithoutGrandchildren<T>(Transform parent) where T : Component
    {
        List<T> result = new List<T>();
        if (parent == null)
            return result;
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            T direct = child as T;
            if (direct != null)
            {
                result.Add(direct);
                continue;
            }
            T component = child.GetComponent<T>();
            if (component != null)
                result.Add(component);
        }
        return result;
    }
}
