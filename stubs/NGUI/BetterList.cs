// Stands in for NGUI's BetterList<T>: a small working replacement of the members src/ uses, written from its callers.
using System.Collections.Generic;

public class BetterList<T>
{
    public T[] buffer;
    public int size;

    public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

    public void Add(T item)
    {
        if (buffer == null) buffer = new T[32];
        else if (size == buffer.Length) System.Array.Resize(ref buffer, size * 2);
        buffer[size++] = item;
    }

    public int IndexOf(T item)
    {
        for (int i = 0; i < size; i++) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
        return -1;
    }

    public bool Contains(T item) { return IndexOf(item) >= 0; }

    public bool Remove(T item)
    {
        int i = IndexOf(item);
        if (i < 0) return false;
        RemoveAt(i);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (index < 0 || index >= size) return;
        size--;
        System.Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }

    public void Clear() { size = 0; if (buffer != null) System.Array.Clear(buffer, 0, buffer.Length); }

    /// <summary>
    /// Returns a fresh copy and leaves buffer as it is; NGUI's ToArray trims buffer in place and
    /// returns it, and gives null when the list is empty.
    /// </summary>
    public T[] ToArray()
    {
        T[] a = new T[size];
        if (size > 0) System.Array.Copy(buffer, a, size);
        return a;
    }
}
