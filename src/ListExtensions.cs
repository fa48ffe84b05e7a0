/*
 * Adds list helpers: a random element (the type's default when the list is empty), in-place
 * removal of nulls that returns their count, and the last element, which throws on an empty list.
 */
using System.Collections.Generic;
using UnityEngine;


public static class ListExtensions {
	
	public static T RandomItem<T>(this List<T> list) 
	{
		if (list.Count == 0) return default(T);
		return list[Random.Range(0, list.Count)];
	}

	public static int CheckEmptyItems<T>(this List<T> list)
    {
        int emptyItems = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                list.RemoveAt(i);
                // Step back so the item that shifted into slot i is checked too.
                i--;
                emptyItems++;
            }
        }
        return emptyItems;
    }

    public static T LastItem<T>(this List<T> list)
    {
        return list[list.Count - 1];
    }

}
