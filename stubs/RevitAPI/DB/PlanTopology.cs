// Stand-in for Revit's API plan topology (Autodesk.Revit.DB.PlanTopology, PlanCircuit,
// PlanCircuitSet, Document.get_PlanTopology) and room placement in a circuit
// (Creation.Document.NewRoom). The circuits of a level are the regions that its straight walls
// close off in plan: the wall lines, split where they meet, make a planar graph whose bounded
// faces are the circuits. A circuit's boundary runs along the wall faces, half a wall's width
// inside each line; a room placed in a circuit keeps that boundary (see Spatial.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Architecture;

namespace Autodesk.Revit.DB
{
    public class PlanCircuit : APIObject
    {
        internal readonly Level m_level;
        internal readonly List<Curve> m_boundary;
        internal readonly List<ElementId> m_ids;

        internal PlanCircuit(Level level, List<Curve> boundary, List<ElementId> ids) { m_level = level; m_boundary = boundary; m_ids = ids; }

        List<XYZ> Polygon { get { return m_boundary.Select(c => c.GetEndPoint(0)).ToList(); } }

        public double Area { get { return Math.Abs(PlanTopology.SignedArea(Polygon)); } }

        /// <summary>Whether a room of the level stands inside the circuit.</summary>
        public bool IsRoomLocated
        {
            get { return m_level.Document.AllElements().OfType<Room>().Any(r => r.m_levelId == m_level.Id && r.m_location is LocationPoint lp && Contains(lp.Point)); }
        }

        internal bool Contains(XYZ p)
        {
            var poly = Polygon;
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                if ((poly[i].Y > p.Y) != (poly[j].Y > p.Y) && p.X < poly[j].X + (p.Y - poly[j].Y) * (poly[i].X - poly[j].X) / (poly[i].Y - poly[j].Y)) inside = !inside;
            return inside;
        }

        /// <summary>A point inside: the centroid, or else a point just inside the first boundary line.</summary>
        internal XYZ InsidePoint()
        {
            var poly = Polygon;
            double a = PlanTopology.SignedArea(poly), cx = 0, cy = 0;
            for (int i = 0; i < poly.Count; i++)
            {
                XYZ p = poly[i], q = poly[(i + 1) % poly.Count];
                double f = p.X * q.Y - q.X * p.Y;
                cx += (p.X + q.X) * f; cy += (p.Y + q.Y) * f;
            }
            var c = new XYZ(cx / (6 * a), cy / (6 * a), m_level.Elevation);
            if (Contains(c)) return c;
            XYZ s = m_boundary[0].GetEndPoint(0), e = m_boundary[0].GetEndPoint(1), d = (e - s).Normalize();
            return (s + e) / 2 + new XYZ(-d.Y, d.X, 0) * 0.01 + XYZ.BasisZ * m_level.Elevation;
        }
    }

    public class PlanCircuitSet : APIObjectSet<PlanCircuit> { }

    public class PlanTopology : APIObject
    {
        const double Tol = 1e-6;
        public PlanCircuitSet Circuits { get; } = new PlanCircuitSet();

        internal static double SignedArea(List<XYZ> poly)
        {
            double a = 0;
            for (int i = 0; i < poly.Count; i++) a += poly[i].X * poly[(i + 1) % poly.Count].Y - poly[(i + 1) % poly.Count].X * poly[i].Y;
            return a / 2;
        }

        static double Cross(XYZ a, XYZ b) { return a.X * b.Y - a.Y * b.X; }
        static XYZ Flat(XYZ p) { return new XYZ(p.X, p.Y, 0); }
        static XYZ Left(XYZ d) { return new XYZ(-d.Y, d.X, 0); }

        internal PlanTopology(Level level)
        {
            var walls = level.Document.AllElements().OfType<Wall>().Where(w => w.m_levelId == level.Id && w.m_location is LocationCurve lc && lc.Curve is Line).ToList();
            var lines = walls.Select(w => { var c = ((LocationCurve)w.m_location).Curve; return new[] { Flat(c.GetEndPoint(0)), Flat(c.GetEndPoint(1)) }; }).ToList();

            // The graph: nodes where walls end or meet, edges along the walls between them.
            var nodes = new List<XYZ>();
            Func<XYZ, int> node = p => { int k = nodes.FindIndex(q => q.DistanceTo(p) < Tol); if (k < 0) { nodes.Add(p); k = nodes.Count - 1; } return k; };
            var edges = new List<Tuple<int, int, Wall>>();
            for (int i = 0; i < walls.Count; i++)
            {
                XYZ a = lines[i][0], d = lines[i][1] - a;
                var cuts = new List<XYZ> { a, lines[i][1] };
                for (int j = 0; j < walls.Count; j++)
                {
                    XYZ b = lines[j][0], e = lines[j][1] - b;
                    double den = Cross(d, e);
                    if (j == i || Math.Abs(den) < 1e-12) continue;
                    double t = Cross(b - a, e) / den, s = Cross(b - a, d) / den;
                    if (t > -Tol / d.GetLength() && t < 1 + Tol / d.GetLength() && s > -Tol / e.GetLength() && s < 1 + Tol / e.GetLength()) cuts.Add(a + d * t);
                }
                var ids = cuts.OrderBy(p => p.DistanceTo(a)).Select(node).Distinct().ToList();
                for (int k = 1; k < ids.Count; k++) edges.Add(Tuple.Create(ids[k - 1], ids[k], walls[i]));
            }

            // The faces: each side of each edge is walked once, turning at each node onto the next
            // edge clockwise from the way back, so that the face lies on the left.
            var walked = new HashSet<int>();
            Func<int, int> from = h => h % 2 == 0 ? edges[h / 2].Item1 : edges[h / 2].Item2;
            Func<int, int> to = h => from(h ^ 1);
            Func<int, double> angle = h => { var v = nodes[to(h)] - nodes[from(h)]; return Math.Atan2(v.Y, v.X); };
            for (int h0 = 0; h0 < edges.Count * 2; h0++)
            {
                if (walked.Contains(h0)) continue;
                var face = new List<int>();
                for (int h = h0; walked.Add(h);)
                {
                    face.Add(h);
                    double back = angle(h ^ 1);
                    h = Enumerable.Range(0, edges.Count * 2).Where(g => from(g) == to(h))
                        .OrderBy(g => { double turn = (back - angle(g)) % (2 * Math.PI); if (turn < 0) turn += 2 * Math.PI; return turn < 1e-9 ? 2 * Math.PI : turn; }).First();
                }
                if (SignedArea(face.Select(h => nodes[from(h)]).ToList()) > Tol) Circuits.Insert(Boundary(level, face.Select(h => Tuple.Create(nodes[from(h)], nodes[to(h)], edges[h / 2].Item3)).ToList()));
            }
        }

        /// <summary>The face's boundary along the wall faces: each edge's line moved left by half its wall's width, cut where the next one meets it.</summary>
        static PlanCircuit Boundary(Level level, List<Tuple<XYZ, XYZ, Wall>> face)
        {
            // Straight runs of one wall through a node are one edge.
            for (int i = face.Count - 1; i > 0 && face.Count > 2; i--)
                if (face[i].Item3 == face[i - 1].Item3 && Math.Abs(Cross((face[i].Item2 - face[i].Item1).Normalize(), (face[i - 1].Item2 - face[i - 1].Item1).Normalize())) < 1e-9)
                { face[i - 1] = Tuple.Create(face[i - 1].Item1, face[i].Item2, face[i].Item3); face.RemoveAt(i); }
            int n = face.Count;
            Func<int, XYZ> dir = i => (face[i].Item2 - face[i].Item1).Normalize();
            Func<int, XYZ> shift = i => Left(dir(i)) * (face[i].Item3.Width / 2);
            var starts = new XYZ[n]; var ends = new XYZ[n];
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                XYZ p = face[i].Item1 + shift(i), q = face[j].Item1 + shift(j);
                double den = Cross(dir(i), dir(j));
                if (Math.Abs(den) < 1e-9) { ends[i] = face[j].Item1 + shift(i); starts[j] = q; }
                else ends[i] = starts[j] = p + dir(i) * (Cross(q - p, dir(j)) / den);
            }
            var curves = new List<Curve>(); var ids = new List<ElementId>();
            Action<XYZ, XYZ, Wall> add = (a, b, w) => { if (a.DistanceTo(b) > Tol) { curves.Add(Line.CreateBound(a + XYZ.BasisZ * level.Elevation, b + XYZ.BasisZ * level.Elevation)); ids.Add(w.Id); } };
            for (int i = 0; i < n; i++)
            {
                add(starts[i], ends[i], face[i].Item3);
                add(ends[i], starts[(i + 1) % n], face[i].Item3);
            }
            return new PlanCircuit(level, curves, ids);
        }
    }

    public partial class Document
    {
        public PlanTopology get_PlanTopology(Level level) { return new PlanTopology(level); }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>A room in the circuit, with the circuit's boundary.</summary>
        public Room NewRoom(Phase phase, PlanCircuit circuit)
        {
            if (circuit.IsRoomLocated) throw new Exceptions.InvalidOperationException("The circuit already has a room.");
            var room = m_doc.AddElement(new Room());
            room.m_category = BuiltInCategory.OST_Rooms;
            room.m_levelId = circuit.m_level.Id;
            room.m_name = "房间";
            room.m_location = new LocationPoint(room, circuit.InsidePoint(), 0);
            room.Data["Number"] = m_doc.AllElements().OfType<Room>().Count().ToString();
            room.Data["Boundary"] = circuit.m_boundary.ToList();
            room.Data["BoundaryIds"] = circuit.m_ids.ToList();
            return room;
        }
    }
}
