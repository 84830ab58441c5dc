// Stand-in for Revit's API collections (Autodesk.Revit.DB): APIObject and the array/set
// classes (ElementSet, ElementArray, CurveArray, ReferenceArray, ...), plain lists here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The array and set classes wrap a List, so items come back in insertion order, and a set's
    /// uniqueness rests on List.Contains.
    /// </summary>
    public class APIObject : IDisposable
    {
        public virtual bool IsReadOnly { get { return false; } }
        /// <summary>
        /// Does nothing here, whereas Revit's Dispose frees the object's native memory.
        /// </summary>
        public void Dispose() { }
    }

    public class APIObjectList<T> : APIObject, IEnumerable<T>
    {
        protected readonly List<T> m_items = new List<T>();

        public int Size { get { return m_items.Count; } }
        public bool IsEmpty { get { return m_items.Count == 0; } }
        public T this[int index] { get { return m_items[index]; } set { m_items[index] = value; } }
        public void Append(T item) { m_items.Add(item); }
        public void Insert(T item, int index) { m_items.Insert(index, item); }
        public void Clear() { m_items.Clear(); }
        public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
        public APIObjectIterator<T> ForwardIterator() { return new APIObjectIterator<T>(m_items); }
        public APIObjectIterator<T> ReverseIterator() { var l = new List<T>(m_items); l.Reverse(); return new APIObjectIterator<T>(l); }
    }

    public class APIObjectSet<T> : APIObject, IEnumerable<T>
    {
        protected readonly List<T> m_items = new List<T>();

        public int Size { get { return m_items.Count; } }
        public bool IsEmpty { get { return m_items.Count == 0; } }
        public bool Insert(T item) { if (Contains(item)) return false; m_items.Add(item); return true; }
        public int Erase(T item) { return m_items.Remove(item) ? 1 : 0; }
        public bool Contains(T item) { return m_items.Contains(item); }
        public void Clear() { m_items.Clear(); }
        public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
        public APIObjectIterator<T> ForwardIterator() { return new APIObjectIterator<T>(m_items); }
    }

    public class APIObjectIterator<T> : IEnumerator
    {
        private readonly List<T> m_items;
        private int m_index = -1;
        public APIObjectIterator(List<T> items) { m_items = items; }
        public object Current { get { return m_items[m_index]; } }
        public bool MoveNext() { return ++m_index < m_items.Count; }
        public void Reset() { m_index = -1; }
    }

    public class ElementSet : APIObjectSet<Element> { }
    public class ElementArray : APIObjectList<Element> { }
    public class CurveArray : APIObjectList<Curve> { }
    public class CurveArrArray : APIObjectList<CurveArray> { }
    public class ReferenceArray : APIObjectList<Reference> { }
    public class ParameterSet : APIObjectSet<Parameter> { }
    public class XYZArray : APIObjectList<XYZ> { }
    public class DoubleArray : APIObjectList<double> { }
}
