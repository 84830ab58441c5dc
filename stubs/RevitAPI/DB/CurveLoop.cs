// Stand-in for Revit's API curve loops (Autodesk.Revit.DB.CurveLoop): curves joined end to start.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> m_curves = new List<Curve>();

        /// <summary>Adds a curve that starts where the loop ends (within the vertex tolerance).</summary>
        public void Append(Curve curve)
        {
            if (m_curves.Count > 0 && !m_curves[m_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0), 5e-4))
                throw new Exceptions.ArgumentException("The curve is not contiguous with the loop.");
            m_curves.Add(curve.Clone());
        }

        public IEnumerator<Curve> GetEnumerator() { return m_curves.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
