/*
 * A list-backed last-in-first-out stack that also allows indexed reads and writes and removal from
 * any position. Push appends to the end of the list, and Pop and Peek work on the last element.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// To jest takie troche Stack, ale niedokonca xD dlatego AlmostStack
/// </summary>
public class AlmostStack<T>
{
    private List<T> items = new List<T>();

    public void Push(T item)
    {
        items.Add(item);
    }

    public int Count
    {
        get { return items.Count; }
    }

    public T this[int index]
    {
        get { return items[index]; }
        set { items[index] = value; }
    }

    public T Pop()
    {
        // On an empty stack Pop and Peek return default(T) instead of throwing, so a null or zero
        // result can mean either "empty" or a stored default value.
        if (items.Count > 0)
        {
            T item = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            return item;
        }
        return default(T);
    }

    public T Peek()
    {
        if (items.Count > 0)
        {
            return items[items.Count - 1];
        }
        return default(T);
    }

    public void RemoveAt(int itemAtPosition)
    {
        items.RemoveAt(itemAtPosition);
    }

    public void Remove(T item)
    {
        items.Remove(item);
    }

    public void Clear()
    {
        items.Clear();
    }
}
