/*
 * Compares connectors by their origins within Revit's default tolerance. The hash code is
 * constant, so hash-based collections put every connector in one bucket and compare them in pairs
 * through Equals.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>按位置比较连接件：原点重合即相等</summary>
    public class ConnectorPositionEquality : IEqualityComparer<Connector>
    {
        public bool Equals(Connector x, Connector y)
        {
            if (x == null || y == null) return x == y;
            return x.Origin.IsAlmostEqualTo(y.Origin);
        }

        /// <summary>近似相等的点无法给出一致的散列，统一返回 0，由 Equals 判定</summary>
        public int GetHashCode(Connector obj) { return 0; }
    }
}
