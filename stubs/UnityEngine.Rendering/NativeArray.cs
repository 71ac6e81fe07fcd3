// Stand-in for Unity.Collections.NativeArray<T> (and Allocator): here a plain managed array behind the same
// surface (Length, indexer, ToArray, Dispose), as AsyncGPUReadbackRequest.GetData hands it out.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Unity.Collections
{
    public enum Allocator { Invalid = 0, None = 1, Temp = 2, TempJob = 3, Persistent = 4 }

    public struct NativeArray<T> : IDisposable, IEnumerable<T> where T : struct
    {
        T[] m_Array;

        public NativeArray(int length, Allocator allocator) { m_Array = new T[length]; }
        public NativeArray(T[] array, Allocator allocator)
        {
            if (array == null) throw new ArgumentNullException(nameof(array));
            m_Array = (T[])array.Clone();
        }

        internal NativeArray(T[] array, bool wrap) { m_Array = array; }

        public int Length { get { return Array().Length; } }
        public bool IsCreated { get { return m_Array != null; } }
        public T this[int index] { get { return Array()[index]; } set { Array()[index] = value; } }
        public T[] ToArray() { return (T[])Array().Clone(); }
        public void CopyTo(T[] array) { System.Array.Copy(Array(), array, Length); }
        /// <summary>
        /// Dispose clears only this copy's field, so other copies of the struct can still read the
        /// array, whereas in Unity all copies share one buffer and all of them become invalid.
        /// </summary>
        public void Dispose() { m_Array = null; }

        T[] Array()
        {
            if (m_Array == null) throw new ObjectDisposedException("The NativeArray has been deallocated, it is not allowed to access it");
            return m_Array;
        }

        public IEnumerator<T> GetEnumerator() { return ((IEnumerable<T>)Array()).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
