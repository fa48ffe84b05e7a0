/*
 * Adds random-pick helpers for arrays, a null-skipping Contains, and a way to get a Transform's
 * direct children as an array. RandomArray builds on RandomItem, drawing repeatedly until it has
 * filled the requested count.
 */
using System;




using UnityEngine;
using System.Linq;
public static class ArrayExtensions
{
    /// <summary>
    /// Returns a random item from the array.
    /// </summary>
    /// <param name="array">The array this method extends.</param>
    /// <typeparam name="T">The type of items in the array.</typeparam>
    /// <returns>A random item as type T.</returns>
    public static T RandomItem<T>(this T[] array)
    {
        
        // Unity's integer Range excludes the upper bound, so the index runs from 0 to Length-1; an
        // empty array leaves no valid index and the access throws.
        return array[UnityEngine.Random.Range(0,array.Length)];
       

    }

    public static T[] RandomArray<T>(this T[] array, int count)
    {
        T[] newArray = new T[count];
        for (int i = 0; i < count; i++)
        {
            // Items are unique only when fewer are requested than exist: from 5 items, a count of
            // 3 gives 3 distinct picks, but a count of 5 may repeat.
            if (count < array.Length)
            {
                T item = array.RandomItem<T>();
                // Redraws until the item is not among the i slots already filled.
                while (newArray.Take(i).Contains(item))
                {
                    item = array.RandomItem<T>();
                }
                newArray[i] = item;
            }
            else
            {
                newArray[i] = array.RandomItem<T>();
            }
        }
        return newArray;
    }
    public static T[] RandomArray<T>(this T[] array,int count,bool canRepeat)
    {
        T[] newArray=new T[count];
        for (int i = 0; i < count; i++)
        {
            if (count < array.Length)
            {
                T item = array.RandomItem<T>();
                // Same as the overload above, except canRepeat true skips the uniqueness redraw.
                if (!canRepeat)
                {
                    while (newArray.Take(i).Contains(item))
                    {
                        item = array.RandomItem<T>();
                    }
                }
                newArray[i] = item;
            }
            else
            {
                newArray[i] = array.RandomItem<T>();
            }
        }
        return newArray;
    }

    public static bool Contains<T>(this T[] array,T obj)
    {
        for (int i = 0; i < array.Length; i++)
        {
            // Null entries never match.
            if (array[i] != null&&array[i].Equals(obj))
            {
                return true;
            }
        }
        return false;
    }

    public static Transform[] Childs(this Transform transform)
    {
        // Children come back in sibling order and only one level deep.
        Transform[] childs = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            childs[i] = transform.GetChild(i);
        }
        return childs;
    }
}
