/*
 * Runs the Assist and out-wall helpers against a Revit document that is written as XML to a
 * temporary .rvt file, with hand-worked coordinates for each check. Walls are created inside a
 * transaction before the search runs. The point compression, curve loop ordering and chain
 * division tests then check their results point by point. The tests share only the Plan markup,
 * and each one opens its own document, so none of them depends on another's state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assist;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZallaNo.OutWallSearch;

namespace WelviVio.Tests
{
    public class AssistTests
    {
        // A level, its floor plan and a 200 mm wall type.
        const string Plan = "<RevitDocument kind='Project'>"
            + "<Element class='Autodesk.Revit.DB.Level' id='1' name='1F' category='OST_Levels'><Data key='Elevation' t='d' v='0' /></Element>"
            + "<Element class='Autodesk.Revit.DB.ViewPlan' id='2' name='1F' category='OST_Views' level='1'><Data key='ViewType' t='i' v='1' /></Element>"
            + "<Element class='Autodesk.Revit.DB.WallType' id='3' name='200' category='OST_Walls'><Data key='LayerWidths' t='ds' v='0.656' /></Element>"
            + "</RevitDocument>";

        /// <summary>
        /// Every point lies on z = 0, so all curves in these tests stay flat in the plan.
        /// </summary>
        static XYZ P(double x, double y) { return new XYZ(x, y, 0); }

        [Fact]
        public void OutWallSearchFindsTheRingNotThePartition()
        {
            var path = TestEnv.TempFile(".rvt");
            File.WriteAllText(path, Plan);
            var doc = new Application().OpenDocumentFile(path);
            // A clockwise ring, its last wall drawn the other way (facing in), and a partition across it.
            XYZ[] c = { P(0, 0), P(0, 20), P(30, 20), P(30, 0), P(0, 0) };
            var ring = new List<Wall>();
            using (var t = new Transaction(doc, "walls"))
            {
                t.Start();
                // Walls 0 to 2 follow c forward, while wall 3 runs c[4] to c[3], that is (0,0) to
                // (30,0), against the ring's direction; the arguments give a height of 10 and a
                // base offset of 0.
                for (int i = 0; i < 4; i++)
                    ring.Add(Wall.Create(doc, i < 3 ? Line.CreateBound(c[i], c[i + 1]) : Line.CreateBound(c[4], c[3]), new ElementId(3), new ElementId(1), 10, 0, false, false));
                // This partition at x = 12 ends on the ring but must not appear in the result.
                Wall.Create(doc, Line.CreateBound(P(12, 0), P(12, 20)), new ElementId(3), new ElementId(1), 10, 0, false, false);
                t.Commit();
            }

            var found = new List<Wall>();
            var right = new List<bool>();
            // Search fills both lists through ref and returns whether it succeeded; view 2 is the
            // 1F plan.
            Assert.True(OutWallFilter.Search(doc, new ElementId(2), ref found, ref right));
            Assert.Equal(ring.Select(w => w.Id), found.Select(w => w.Id));
            // There is one flag per found wall in the same order, and only the reversed fourth
            // wall reads false.
            Assert.Equal(new[] { true, true, true, false }, right);
            // The search must leave no rooms or other spatial elements behind in the document.
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(SpatialElement)));
        }

        [Fact]
        public void CompressPtsKeepsTheEndsOfEachRunAndALonePoint()
        {
            var pts = new List<XYZ> { P(0, 0), P(10, 0), P(5, 0), P(5, 5) };
            // The list is changed in place: the three points on the X axis reduce to (0,0) and
            // (10,0), so (5,0) is dropped, while (5,5), off that line, stays.
            GeoUtil.CompressPtsByDirect(new UIApplication(new Application()), pts);
            // Points are compared through ToString, so the match is on their printed form.
            Assert.Equal(new[] { P(0, 0), P(10, 0), P(5, 5) }.Select(p => p.ToString()), pts.Select(p => p.ToString()));
        }

        [Fact]
        public void ConCurvesLoopTurnsACurveJoinedByItsEnd()
        {
            // The clockwise arc meets the first line with its end, so the loop runs it backwards
            // through the same midpoint.
            var curves = new List<Curve> { Line.CreateBound(P(0, 0), P(30, 0)), Arc.Create(P(30, 20), P(30, 0), P(40, 10)), Line.CreateBound(P(30, 20), P(0, 20)) };
            // Arc.Create takes both ends and then a point on the arc, so this arc runs from
            // (30,20) to (30,0) through (40,10).
            var loop = AxisAssistFunc.GetConCurvesLoop(new UIApplication(new Application()), curves).ToList();

            Assert.Equal(3, loop.Count);
            Assert.True(loop[1].GetEndPoint(0).IsAlmostEqualTo(P(30, 0), 1e-9));
            Assert.True(loop[1].GetEndPoint(1).IsAlmostEqualTo(P(30, 20), 1e-9));
            // Evaluate with true takes a normalized parameter, so 0.5 is the midpoint, and
            // reversing the arc must keep that midpoint at (40,10).
            Assert.True(loop[1].Evaluate(0.5, true).IsAlmostEqualTo(P(40, 10), 1e-9));
        }

        [Fact]
        public void LinkCurveDivideCarriesAShortArcAndEndsOnAChainWithAGap()
        {
            var path = TestEnv.TempFile(".rvt");
            File.WriteAllText(path, Plan);
            var app = new Application();
            var ui = new UIApplication(app) { ActiveUIDocument = new UIDocument(app.OpenDocumentFile(path)) };

            // A 5 ft line, a 1 ft arc (radius 1) and a 24 ft line: the quarter points lie 7.5, 15
            // and 22.5 ft along, so 1.5, 9 and 16.5 ft down the last line.
            XYZ s = P(6 - System.Math.Cos(1), -System.Math.Sin(1));
            // The arc is centred on (6,0) with radius 1 and runs from angle pi at (5,0) to pi + 1
            // at s, so it is 1 ft long and the chain totals 5 + 1 + 24 = 30 ft.
            var chain = new LinkCurve(new List<Curve> { Line.CreateBound(P(0, 0), P(5, 0)), Arc.Create(P(5, 0), s, P(6 - System.Math.Cos(0.5), -System.Math.Sin(0.5))), Line.CreateBound(s, s - 24 * XYZ.BasisY) });
            // Dividing into 4 parts yields the 3 inner points, and all of them land on the last
            // line.
            var points = chain.Divide(4, ui);
            Assert.Equal(new[] { 1.5, 9, 16.5 }, points.Select(p => System.Math.Round(s.Y - p.Point.Y, 6)));
            Assert.All(points, p => Assert.Equal(s.X, p.Point.X, 6));

            // Two lines that do not meet: sorting gives up and keeps their order.
            var apart = new LinkCurve(new List<Curve> { Line.CreateBound(P(0, 0), P(5, 0)), Line.CreateBound(P(0, 10), P(5, 10)) });
            // Running on another thread with a 10 second bound makes a Divide that never returns
            // fail the test instead of hanging it; its result is not checked.
            Assert.True(System.Threading.Tasks.Task.Run(() => apart.Divide(2, ui)).Wait(10000));
        }
    }
}
