/*
 * Ring-style stepping over LinkedList nodes: moving past either end wraps to the opposite end of
 * the node's list.
 */
using System.Collections.Generic;

public static class CircularLinkedList
{
    public static LinkedListNode<T> NextOrFirst<T>(this LinkedListNode<T> current)
    {
        return current.Next ?? current.List.First;
    }

    public static LinkedListNode<T> PreviousOrLast<T>(this LinkedListNode<T> current)
    {
        return current.Previous ?? current.List.Last;
    }
}
