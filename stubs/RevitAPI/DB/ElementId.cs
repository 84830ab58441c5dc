// Stand-in for Revit's API (Autodesk.Revit.DB.ElementId): an element's integer id.
using System;

namespace Autodesk.Revit.DB
{
    public class ElementId : IComparable<ElementId>
    {
        public ElementId(int id) { IntegerValue = id; }
        public ElementId(BuiltInCategory category) { IntegerValue = (int)category; }
        public ElementId(BuiltInParameter parameter) { IntegerValue = (int)parameter; }

        public int IntegerValue { get; private set; }

        public static ElementId InvalidElementId { get { return new ElementId(-1); } }

        public int Compare(ElementId other) { return CompareTo(other); }
        public int CompareTo(ElementId other) { return IntegerValue.CompareTo(other.IntegerValue); }

        public override bool Equals(object obj)
        {
            var other = obj as ElementId;
            return other != null && other.IntegerValue == IntegerValue;
        }

        public override int GetHashCode() { return IntegerValue; }
        public override string ToString() { return IntegerValue.ToString(); }

        public static bool operator ==(ElementId a, ElementId b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return a.IntegerValue == b.IntegerValue;
        }

        public static bool operator !=(ElementId a, ElementId b) { return !(a == b); }
    }
}
