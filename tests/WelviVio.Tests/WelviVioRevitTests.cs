/*
 * Tests of the WelviVio.Revit helpers against the Revit test environment: laying and rotating
 * family instances, the transaction wrapper of HYExternalCommand, swapping a family instance's
 * type, and picking a pipe through a rotated link. Each test builds its own document, either
 * through TestEnv.Project or from XML written to a temporary .rvt file, and compares points with
 * IsAlmostEqualTo. Picks are served from the static PickQueue, so any test that picks clears it
 * first; a pick on an empty queue behaves like Esc.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using Xunit;

namespace WelviVio.Tests
{
    public class WelviVioRevitTests
    {
        /// <summary>A project with level 1 at 10 ft and its floor plan (active), and the generic families F (type A) and H (type B) and the equipment family G (type C), each with an instance parameter named as the family, loaded from .rfa files.</summary>
        static Document Project()
        {
            return TestEnv.Project(10, null, "F:OST_GenericModel:A", "H:OST_GenericModel:B", "G:OST_MechanicalEquipment:C");
        }

        /// <summary>
        /// Single throws when no symbol, or more than one, carries the name, so the type names A, B
        /// and C must stay unique in the project.
        /// </summary>
        static FamilySymbol Symbol(Document doc, string name) { return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Single(s => s.Name == name); }
        /// <summary>
        /// The cast throws for elements whose Location is not a LocationPoint, so this suits only
        /// point-placed elements.
        /// </summary>
        static XYZ At(Element e) { return ((LocationPoint)e.Location).Point; }

        [Fact]
        public void LaidInstancesRotateAboutTheirAxis()
        {
            var doc = Project();
            // Expects the level of Project to be element 1.
            var level = (Level)doc.GetElement(new ElementId(1));
            using (var t = new Transaction(doc, "lay"))
            {
                t.Start();
                // Both points sit at z = 10, the level's elevation, and the instances come back in
                // the order of the points.
                var fis = new ConnectHelper().LayFamilyInstance(new List<XYZ> { new XYZ(1, 2, 10), new XYZ(5, 2, 10) }, Symbol(doc, "A"), level, StructuralType.NonStructural, doc).Cast<FamilyInstance>().ToList();
                Assert.Equal(new[] { "A", "A" }, fis.Select(f => f.Symbol.Name));
                Assert.All(fis, f => Assert.Equal(level.Id, f.LevelId));
                Assert.True(At(fis[1]).IsAlmostEqualTo(new XYZ(5, 2, 10)));

                var rotate = new HYRotateFamilyInstance();
                // Turning about its own axis leaves the point in place; after 90 degrees the hand
                // orientation lies along +Y.
                rotate.RotateElem(doc, fis[0], 90);
                Assert.True(At(fis[0]).IsAlmostEqualTo(new XYZ(1, 2, 10)));
                Assert.True(fis[0].HandOrientation.IsAlmostEqualTo(XYZ.BasisY));
                // Counter-clockwise 90 degrees about the origin maps (x, y) to (-y, x): (5, 2)
                // becomes (-2, 5).
                rotate.RotateElem(fis[1], XYZ.Zero, XYZ.BasisZ, 90);
                Assert.True(At(fis[1]).IsAlmostEqualTo(new XYZ(-2, 5, 10)));
                // a group turns about the last family instance of the list
                Assert.Equal("", new HYRotateFamilyInstance(new List<Element> { fis[1], fis[0] }).RotateElem(doc, 180));
                Assert.True(At(fis[1]).IsAlmostEqualTo(new XYZ(4, -1, 10)));
                // (4, −1) turned 90 degrees about the origin becomes (1, 4).
                rotate.RotatesElem(fis[1], XYZ.Zero, XYZ.BasisZ, 90);
                Assert.True(At(fis[1]).IsAlmostEqualTo(new XYZ(1, 4, 10)));
                Assert.True(fis[0].HandOrientation.IsAlmostEqualTo(-XYZ.BasisY));
                // A level is not a family instance, so the group rotation returns a non-empty
                // message.
                Assert.NotEqual("", new HYRotateFamilyInstance(new List<Element> { level }).RotateElem(doc, 90));
            }
        }

        /// <summary>
        /// Makes a change before Body runs, so the level count shows whether the wrapper kept or
        /// undid its transaction, and sets message so the result shows whether the wrapper
        /// overwrote it.
        /// </summary>
        class Command : HYExternalCommand
        {
            public Func<Selection, Result> Body;
            public override Result HYExecute(ref string TranName)
            {
                Level.Create(Doc, 20);
                message = "done";
                return Body(Sel);
            }
        }

        [Fact]
        public void CommandKeepsItsTransactionOnlyOnSuccess()
        {
            var doc = Project();
            var ui = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            // Returns "result, change in level count, message", e.g. "Succeeded 1 done" when the
            // new level at 20 ft survives.
            Func<Func<Selection, Result>, string> run = body =>
            {
                string message = "";
                PickQueue.Clear();
                var before = new FilteredElementCollector(doc).OfClass(typeof(Level)).GetElementCount();
                var result = new Command { Body = body }.Execute(new ExternalCommandData(ui), ref message, new ElementSet());
                // Whatever the outcome, Execute must leave no transaction open.
                Assert.False(doc.IsModifiable);
                return result + " " + (new FilteredElementCollector(doc).OfClass(typeof(Level)).GetElementCount() - before) + " " + message;
            };
            Assert.Equal("Succeeded 1 done", run(s => Result.Succeeded));
            Assert.Equal("Cancelled 0 done", run(s => Result.Cancelled));
            Assert.Equal("Failed 0 done", run(s => Result.Failed));
            // A thrown exception ends as Failed, with the exception's message replacing "done".
            Assert.Equal("Failed 0 broken", run(s => { throw new InvalidOperationException("broken"); }));
            // Esc at a pick: the changes made before it stay
            Assert.Equal("Succeeded 1 ", run(s => { s.PickObject(ObjectType.Element); return Result.Failed; }));
        }

        [Fact]
        public void FamilyInstanceReplaceSwapsTheType()
        {
            var doc = Project();
            using (var t = new Transaction(doc, "replace"))
            {
                t.Start();
                Func<string, XYZ, FamilyInstance> place = (n, p) => doc.Create.NewFamilyInstance(p, Symbol(doc, n), StructuralType.NonStructural);
                var old = place("A", new XYZ(1, 1, 10));
                // The second instance serves only as the source of the new type; it is placed away
                // from the old one at (9, 9, 10).
                HYRevitTools.FamilyInstanceReplace(doc, old, place("B", new XYZ(9, 9, 10)));
                // Within one category the same element is kept: the type changes, the point stays,
                // and the instance parameter of the old family gives way to that of the new one.
                Assert.Same(old, doc.GetElement(old.Id));
                Assert.Equal("H:B", old.Symbol.FamilyName + ":" + old.Symbol.Name);
                Assert.True(At(old).IsAlmostEqualTo(new XYZ(1, 1, 10)));
                Assert.Null(old.LookupParameter("F"));
                Assert.NotNull(old.LookupParameter("H"));

                // another category: the old instance gives way to a new one at its point
                HYRevitTools.FamilyInstanceReplace(doc, old, place("C", new XYZ(9, 9, 10)));
                // Type C is mechanical equipment rather than a generic model, so the old id no
                // longer resolves.
                Assert.Null(doc.GetElement(old.Id));
                var cs = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(f => f.Symbol.Name == "C");
                Assert.Contains(cs, f => At(f).IsAlmostEqualTo(new XYZ(1, 1, 10)));
            }
        }

        [Fact]
        public void PicksInARotatedLinkFindTheLinkedPipe()
        {
            // the link holds a pipe along X from (0,3,0) to (4,3,0); it is placed at (10,0,0), turned by 90 degrees
            var link = TestEnv.TempFile(".rvt");
            File.WriteAllText(link, "<RevitDocument kind='Project'><Element class='Autodesk.Revit.DB.Plumbing.Pipe' id='7' name='P' category='OST_PipeCurves'>"
                + "<LocationCurve><Curve kind='Line'><start x='0' y='3' z='0' /><end x='4' y='3' z='0' /></Curve></LocationCurve></Element></RevitDocument>");
            var file = TestEnv.TempFile(".rvt");
            File.WriteAllText(file, "<RevitDocument kind='Project' activeView='2'><Element class='Autodesk.Revit.DB.Level' id='1' name='1F' category='OST_Levels'><Data key='Elevation' t='d' v='0' /></Element>"
                + "<Element class='Autodesk.Revit.DB.ViewPlan' id='2' name='1F' category='OST_Views' level='1'><Data key='ViewType' t='i' v='1' /></Element>"
                + "<Element class='Autodesk.Revit.DB.RevitLinkType' id='3' name='L' category='OST_RvtLinks'><Data key='PathName' t='s' v='" + link + "' /></Element>"
                + "<Element class='Autodesk.Revit.DB.RevitLinkInstance' id='4' name='L' category='OST_RvtLinks' type='3'><LocationPoint rotation='" + (Math.PI / 2).ToString("R", System.Globalization.CultureInfo.InvariantCulture) + "'><point x='10' y='0' z='0' /></LocationPoint></Element></RevitDocument>");
            var doc = new Application().OpenDocumentFile(file);
            var uidoc = new UIDocument(doc);
            var linked = RevitUtility.GetLinkedDocument(doc, new ElementId(7));
            // a point of the link lands in the host through the whole transform, and back
            Assert.True(linked.GetPointInLinkDocument(new XYZ(2, 3, 0)).IsAlmostEqualTo(new XYZ(7, 2, 0)));
            Assert.True(linked.GetPointInDocument(new XYZ(7, 2, 0)).IsAlmostEqualTo(new XYZ(2, 3, 0)));
            // a section box around the whole link meets it
            RevitUtility.CurrentUIDocument = uidoc;
            Assert.True(linked.IsIntersectWithBox(new XYZ(-100, -100, -100), new XYZ(100, 100, 100)));

            PickQueue.Clear();
            // a pick on the link beside the pipe asks again; the pick on the pipe (host (7,2,0)) finds it
            PickQueue.Enqueue(new QueuedPick { Ids = new List<ElementId> { new ElementId(4) }, Point = new XYZ(9, 2, 0) });
            PickQueue.Enqueue(new QueuedPick { Ids = new List<ElementId> { new ElementId(4) }, Point = new XYZ(7, 2, 0) });
            var picked = uidoc.PickMEPCurve("pipe");
            Assert.Equal(7, picked.Element.Id.IntegerValue);
            // The selected point is given in link coordinates, (2, 3, 0), not in host ones.
            Assert.True(picked.SelectedPoint.IsAlmostEqualTo(new XYZ(2, 3, 0)));
            // Both queued picks were consumed, the rejected one included.
            Assert.Equal(0, PickQueue.Count);
            // Esc gives no pick
            Assert.Null(uidoc.PickElementsByPoint<Autodesk.Revit.DB.Plumbing.Pipe>("pipe"));
            Assert.Null(uidoc.PickMEPCurve("pipe"));
        }
    }
}
