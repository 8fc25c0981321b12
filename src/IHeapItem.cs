/*
 * Heap items compare with others of their type and expose a read-write index.
 */
using System;

public interface IHeapItem<T> : IComparable<T>
{
    int IHeapIndex { get; set; }
}
