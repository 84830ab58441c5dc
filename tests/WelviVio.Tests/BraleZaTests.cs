/*
 * Runs BraleZa's external commands end to end on Revit projects built as XML, with dialog buttons
 * and user picks scripted in advance. Project writes the shared levels, plans and wall plus any
 * extra markup, and Run creates a command by name and executes it while a dialog driver plays the
 * script. Afterwards Run stops the driver and clears the pick queue, so nothing carries into the
 * next test. The model browser tests instead go through a RevitHost.Host and pump its idle loop,
 * because their dialog is still open after the command returns.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BraleZa;
using Xunit;

namespace WelviVio.Tests
{
    public class BraleZaTests
    {
        /// <summary>Levels 1F, 2F, 3F at 0, 10, 20 ft with floor plans 9, 8, 7 (7 active), a ceiling plan 10 on 2F, a wall along X on 1F, and what the test adds.</summary>
        static UIApplication Project(string more = "")
        {
            var file = TestEnv.TempFile(".rvt");
            // The ids are fixed: view family types are 1 to 3, levels 4 to 6, and floor plans 9
            // down to 7, so the top floor's plan is the active view 7.
            var xml = "<RevitDocument kind='Project' activeView='7'>"
                + "<Element class='Autodesk.Revit.DB.ViewFamilyType' id='1' name='楼层平面'><Data key='ViewFamily' t='i' v='10' /></Element>"
                + "<Element class='Autodesk.Revit.DB.ViewFamilyType' id='2' name='天花板平面'><Data key='ViewFamily' t='i' v='11' /></Element>"
                + "<Element class='Autodesk.Revit.DB.ViewFamilyType' id='3' name='三维视图'><Data key='ViewFamily' t='i' v='1' /></Element>";
            // For example, i = 2 yields level 6, named 3F, at 20 ft, and plan 7 of family type 1
            // on it.
            for (int i = 0; i < 3; i++)
                xml += "<Element class='Autodesk.Revit.DB.Level' id='" + (4 + i) + "' name='" + (i + 1) + "F' category='OST_Levels'><Data key='Elevation' t='d' v='" + 10 * i + "' /></Element>"
                    + "<Element class='Autodesk.Revit.DB.ViewPlan' id='" + (9 - i) + "' name='" + (i + 1) + "F' category='OST_Views' type='1' level='" + (4 + i) + "'><Data key='ViewType' t='i' v='1' /></Element>";
            // View type 4 with family type 2 makes view 10 a ceiling plan on level 5; any extra
            // markup follows wall 11.
            xml += "<Element class='Autodesk.Revit.DB.ViewPlan' id='10' name='2F' category='OST_Views' type='2' level='5'><Data key='ViewType' t='i' v='4' /></Element>"
                + Wall(11, 0, 0, 20, 0) + more + "</RevitDocument>";
            File.WriteAllText(file, xml);
            // The document is opened through a second Application instance, separate from the one
            // the UIApplication wraps.
            return new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(new Application().OpenDocumentFile(file)) };
        }

        static string Wall(int id, double x0, double y0, double x1, double y1)
        {
            // InvariantCulture keeps the decimal point a dot under any locale, so computed
            // coordinates such as 20 cos 30° are written in a form the reader accepts; every wall
            // is placed on level 4 (1F).
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "<Element class='Autodesk.Revit.DB.Wall' id='{0}' category='OST_Walls' level='4'><LocationCurve><Curve kind='Line'>"
                + "<start x='{1}' y='{2}' z='0' /><end x='{3}' y='{4}' z='0' /></Curve></LocationCurve></Element>", id, x0, y0, x1, y1);
        }

        static Result Run(UIApplication ui, string command, params string[] dialogs)
        {
            // The type is looked up by name in the assembly that holds ShowDlgApp, so a misspelled
            // name yields null and CreateInstance throws.
            var cmd = (IExternalCommand)Activator.CreateInstance(typeof(ShowDlgApp).Assembly.GetType("BraleZa." + command));
            var driver = TestEnv.Dialogs(dialogs);
            // The message and the element set are discarded, and only the Result reaches the
            // caller.
            try { string message = ""; return cmd.Execute(new ExternalCommandData(ui), ref message, new ElementSet()); }
            finally { driver.Stop(); PickQueue.Clear(); }
        }

        [Fact]
        public void Family3DViewKeepsOnlyTheShownFamilyOpen()
        {
            var doc = TestEnv.Project(10, null, "F:OST_GenericModel:A");
            FamilyInstance fi;
            using (var t = new Transaction(doc, "place"))
            {
                t.Start();
                // Single() fails the test unless the project holds exactly one family symbol.
                fi = doc.Create.NewFamilyInstance(new XYZ(1, 1, 10), new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Single(), Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                t.Commit();
            }
            // The documents open before the command are counted, so the family document it opens
            // can be measured against this number.
            int open = doc.Application.Documents.Size;
            // Two picks of the same instance are queued for the command to consume.
            for (int i = 0; i < 2; i++) PickQueue.Enqueue(new QueuedPick { Ids = new System.Collections.Generic.List<ElementId> { fi.Id } });
            Run(new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) }, "CmdFamily3DView", "FormFamily3DView: btnPick", "FormFamily3DView: btnClose");
            // After the dialog closes, exactly one document more than before remains open.
            Assert.Equal(open + 1, doc.Application.Documents.Size);
        }

        [Fact]
        public void BelowFloorViewGoesToTheFloorPlanOneLevelLower()
        {
            var ui = Project();
            // From the active 3F plan 7, one run moves to the 2F plan 8 and a second run to the 1F
            // plan 9; ceiling plan 10, also on 2F, is never chosen.
            Run(ui, "CmdBelowFloorView");
            Assert.Equal(8, ui.ActiveUIDocument.ActiveView.Id.IntegerValue);
            Run(ui, "CmdBelowFloorView");
            Assert.Equal(9, ui.ActiveUIDocument.ActiveView.Id.IntegerValue);
        }

        [Fact]
        public void ViewRotateTurnsTheScopeBoxToThePickedWall()
        {
            // A 20 x 10 ft scope box about (10, 5); a wall at 30 degrees.
            var a = Math.PI / 6;
            var ui = Project("<Element class='Autodesk.Revit.DB.ScopeBox' id='12' name='范围框 1' category='OST_VolumeOfInterest'><Data key='Corners' t='xyzs'>"
                + "<p x='0' y='0' z='0' /><p x='20' y='0' z='0' /><p x='20' y='10' z='0' /><p x='0' y='10' z='0' /></Data><Data key='Height' t='d' v='30' /></Element>"
                + Wall(13, 0, 0, 20 * Math.Cos(a), 20 * Math.Sin(a)));
            var doc = ui.ActiveUIDocument.Document;
            var box = doc.GetElement(new ElementId(12));
            // This returns the width, the depth and the centre X of the box's axis-aligned
            // bounding box.
            Func<double[]> size = () => { var b = box.get_BoundingBox(null); return new[] { b.Max.X - b.Min.X, b.Max.Y - b.Min.Y, (b.Max.X + b.Min.X) / 2 }; };
            double angle = 0;

            PickQueue.EnqueueElements(13);
            Run(ui, "CmdViewRotate", "DlgSetCorp: btnOk");
            // The active view must now be cropped by scope box 12.
            Assert.Equal(12, doc.ActiveView.get_Parameter(BuiltInParameter.VIEWER_VOLUME_OF_INTEREST_CROP).AsElementId().IntegerValue);
            // The angle is read back from the box's extensible storage; here it is pi + 30°, about
            // 3.665 rad.
            Assert.True(ExtensibleStorageManager.ReadRampExtensibleStorage(box, ref angle));
            Assert.Equal(Math.PI + a, angle, 9);
            // A 20 by 10 rectangle turned by 30° spans 20 cos a + 10 sin a ≈ 22.32 by 20 sin a +
            // 10 cos a ≈ 18.66 along the axes, and its centre X stays at 10.
            Assert.Equal(new[] { 20 * Math.Cos(a) + 10 * Math.Sin(a), 20 * Math.Sin(a) + 10 * Math.Cos(a), 10 }, size(), new Tolerance());

            // Along the wall 11 (X) the earlier turn is undone first: the box is square to the axes again.
            PickQueue.EnqueueElements(11);
            // This second run scripts no dialog at all.
            Run(ui, "CmdViewRotate");
            Assert.Equal(new[] { 20, 10, 10.0 }, size(), new Tolerance());
        }

        [Fact]
        public void Partial3dViewSpansTheChosenFloorsWithTheirOffsets()
        {
            var ui = Project();
            // The offsets are in millimetres: 300 above 3F and 600 below 2F.
            Run(ui, "Partial3dView", "Partial3DViewForm: rbSelectMultiFloors; cmbBoxSelFloor1=3F; cmbBoxSelFloor2=2F; tbTopOffset=300; tbBottomOffset=-600; btnOk");
            var view = Assert.IsType<View3D>(ui.ActiveUIDocument.ActiveView);
            var box = view.GetSectionBox();
            Assert.True(view.IsSectionBoxActive);
            // X spans wall 11 from 0 to 20, and Z runs from 10 − 0.6/0.3048 ≈ 8.031 up to 20 +
            // 0.3/0.3048 ≈ 20.984 ft.
            Assert.Equal(new[] { 0, 20, 10 - 0.6 / 0.3048, 20 + 0.3 / 0.3048 }, new[] { box.Min.X, box.Max.X, box.Min.Z, box.Max.Z }, new Tolerance());

            // A top floor below the bottom one is refused and the dialog stays open (then cancelled): no view.
            ui.ActiveUIDocument.ActiveView = (View)ui.ActiveUIDocument.Document.GetElement(new ElementId(7));
            // The first run left its 3D view active, which is why plan 7 is made active again
            // before this run.
            Run(ui, "Partial3dView", "Partial3DViewForm: rbSelectMultiFloors; cmbBoxSelFloor1=1F; cmbBoxSelFloor2=3F; btnOk");
            // Only the 3D view from the first run exists.
            Assert.Single(new FilteredElementCollector(ui.ActiveUIDocument.Document).OfClass(typeof(View3D)));
        }

        [Fact]
        public void HideBaselineClearsTheUnderlayOfTheChosenPlansOnly()
        {
            var ui = Project();
            var doc = ui.ActiveUIDocument.Document;
            // Reads a plan's underlay parameter, looked up by view id.
            Func<int, Parameter> underlay = id => doc.GetElement(new ElementId(id)).get_Parameter(BuiltInParameter.PLAN_VIEW_UNDERLAY_ID);
            using (var t = new Transaction(doc, "underlays"))
            {
                t.Start();
                // Plan 7 (3F) gets level 5 (2F) as its underlay, and plan 8 (2F) gets level 4
                // (1F).
                underlay(7).Set(new ElementId(5));
                underlay(8).Set(new ElementId(4));
                t.Commit();
            }
            // Listed from the lowest level up: 2F, then 3F.
            Assert.Equal(Result.Succeeded, Run(ui, "CmdHideBaseline", "HideBaselineForm: clbViews.check=#1; btnOk"));
            // The check index is zero-based, so #1 is 3F: plan 7 drops to −1, meaning no underlay,
            // while plan 8 keeps level 4.
            Assert.Equal(new[] { -1, 4 }, new[] { 7, 8 }.Select(id => underlay(id).AsElementId().IntegerValue));
        }

        [Fact]
        public void ViewScopeCreationCropsTheViewToTheDraggedBox()
        {
            var ui = Project();
            // The box is dragged from its top-right corner to its bottom-left one, yet the crop
            // box is still expected with min and max in order.
            PickQueue.EnqueueBox(new XYZ(25, 12, 0), new XYZ(-5, -3, 0));
            Run(ui, "CmdViewScopeCreation");
            var view = ui.ActiveUIDocument.ActiveView;
            Assert.True(view.CropBoxActive && view.CropBoxVisible);
            // The crop box runs from min (-5,-3) to max (25,12).
            Assert.Equal(new[] { -5, -3, 25, 12.0 }, new[] { view.CropBox.Min.X, view.CropBox.Min.Y, view.CropBox.Max.X, view.CropBox.Max.Y });
        }

        [Fact]
        public void ModelBrowserShowsTheCheckedElementAndHidesNothingWhileBuilding()
        {
            // Wall 12 is hidden in the plan: the tree opens with it and its parents unchecked.
            var host = new RevitHost.Host();
            var ui = host.UIApplication;
            // The host's UIApplication is pointed at a fresh project that has a second wall, 12,
            // at y = 5.
            ui.ActiveUIDocument = Project(Wall(12, 0, 5, 20, 5)).ActiveUIDocument;
            var doc = ui.ActiveUIDocument.Document;
            using (var t = new Transaction(doc, "hide"))
            {
                t.Start();
                doc.ActiveView.HideElements(new[] { new ElementId(12) });
                t.Commit();
            }
            // The script checks the wall 12 node, which is found by the path of document title,
            // category, level and element id.
            var driver = TestEnv.Dialogs("DlgModelView: tvByCategory.check=" + doc.Title + "/Walls/1F/(id:12)");
            // The command returns while the dialog stays open.
            Assert.Equal(Result.Succeeded, host.RunCommand(new ShowDlgApp()));
            // Idle is pumped up to 100 times at 20 ms each, about 2 s, until the driver has played
            // its whole script, and five more passes follow.
            for (int i = 0; i < 100 && driver.Remaining > 0; i++) { host.Idle(); System.Threading.Thread.Sleep(20); }
            for (int i = 0; i < 5; i++) host.Idle();
            driver.Stop();
            DlgModelView.GetInstance(ui).Close();
            // Neither wall may be hidden: checking showed wall 12, and building the tree did not
            // hide wall 11.
            Assert.DoesNotContain(new[] { 11, 12 }, id => doc.GetElement(new ElementId(id)).IsHidden(doc.ActiveView));
        }

        [Fact]
        public void ModelBrowserListsPipesAndConduitsUnderTheirLevel()
        {
            // Pipe 13 and conduit 14 on 1F: unchecking them in the level tree hides them.
            var host = new RevitHost.Host();
            var ui = host.UIApplication;
            // Builds pipe or conduit markup from the wall template by swapping the class and
            // category, so both run along y = 5 on level 4.
            Func<string, int, string, string> mep = (cls, id, cat) => Wall(id, 0, 5, 20, 5).Replace("Autodesk.Revit.DB.Wall", cls).Replace("OST_Walls", cat);
            ui.ActiveUIDocument = Project(mep("Autodesk.Revit.DB.Plumbing.Pipe", 13, "OST_PipeCurves") + mep("Autodesk.Revit.DB.Electrical.Conduit", 14, "OST_Conduit")).ActiveUIDocument;
            var doc = ui.ActiveUIDocument.Document;
            // tabControl1=#1 switches to the level tree, where the node path runs from document to
            // level, category and element.
            var driver = TestEnv.Dialogs("DlgModelView: tabControl1=#1; tvByLevel.uncheck=" + doc.Title + "/1F/PipeCurves/(id:13); tvByLevel.uncheck=" + doc.Title + "/1F/Conduit/(id:14)");
            Assert.Equal(Result.Succeeded, host.RunCommand(new ShowDlgApp()));
            for (int i = 0; i < 100 && driver.Remaining > 0; i++) { host.Idle(); System.Threading.Thread.Sleep(20); }
            for (int i = 0; i < 5; i++) host.Idle();
            driver.Stop();
            DlgModelView.GetInstance(ui).Close();
            Assert.All(new[] { 13, 14 }, id => Assert.True(doc.GetElement(new ElementId(id)).IsHidden(doc.ActiveView)));
            // Wall 11 was not unchecked, so it stays visible.
            Assert.False(doc.GetElement(new ElementId(11)).IsHidden(doc.ActiveView));
        }

        class Tolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            /// <summary>
            /// Values count as equal when they differ by less than 1e-6.
            /// </summary>
            public bool Equals(double x, double y) { return Math.Abs(x - y) < 1e-6; }
            /// <summary>
            /// A constant hash makes values that are equal within the tolerance hash alike; no hash
            /// computed from the value could do this, because tolerance equality is not transitive.
            /// </summary>
            public int GetHashCode(double d) { return 0; }
        }
    }
}
