// Stand-in for NGUI (BetterList, with the project's AddRange)
using System.Collections.Generic;

/// <summary>
/// A list over a public buffer whose first size slots hold items; Add doubles the buffer from 32
/// slots, and removals shift later items down.
/// </summary>
public class BetterList<T> {
	public T[] buffer;
	public int size = 0;

	public T this[int i] {
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public IEnumerator<T> GetEnumerator() {
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	public void Add(T item) {
		if (buffer == null || size == buffer.Length) {
			T[] grown = new T[buffer == null ? 32 : buffer.Length << 1];
			if (size > 0) System.Array.Copy(buffer, grown, size);
			buffer = grown;
		}
		buffer[size++] = item;
	}

	public void AddRange(BetterList<T> other) {
		for (int i = 0; i < other.size; ++i) Add(other.buffer[i]);
	}

	public void Clear() { size = 0; }

	public int IndexOf(T item) {
		EqualityComparer<T> comp = EqualityComparer<T>.Default;
		for (int i = 0; i < size; ++i)
			if (comp.Equals(buffer[i], item)) return i;
		return -1;
	}

	public bool Remove(T item) {
		int i = IndexOf(item);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index) {
		if (buffer == null || index < 0 || index >= size) return;
		--size;
		for (int b = index; b < size; ++b) buffer[b] = buffer[b + 1];
		buffer[size] = default(T);
	}

	public T Pop() {
		if (size == 0) return default(T);
		T val = buffer[--size];
		buffer[size] = default(T);
		return val;
	}
}
