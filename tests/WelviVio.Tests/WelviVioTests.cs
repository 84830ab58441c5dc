/*
 * Tests that run the layout, renaming, numbering, filtering, search, format-painter and
 * family-replace commands against a project built by TestEnv, and that also call the point
 * generators directly. Each command test places instances with Place, queues the picks the command
 * will ask for in PickQueue, and then calls Run with a dialog script. Run clears the queue and the
 * pick hook afterwards, so no leftover pick reaches the next test. Revit positions are in feet, so
 * every mm value is divided by Mm on the way in and multiplied by it in Text on the way out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.EZu.Tools.Bll;
using WelviVio.EZu.Tools.SearchingComponents;
using Xunit;

namespace WelviVio.Tests
{
    public class WelviVioTests
    {
        /// <summary>
        /// Millimetres per foot, because Revit's internal length unit is the foot; for example 3000
        /// / Mm is about 9.843 ft.
        /// </summary>
        const double Mm = 304.8;

        /// <summary>Level 1F at 0 with its plan (active); the families 灯具 (T1), 椅子 (A, B), 桌子 (A, C) with the instance texts 编号 and 颜色.</summary>
        static Document Project()
        {
            return TestEnv.Project(0, new[] { "编号", "颜色" }, "灯具:OST_LightingFixtures:T1", "椅子:OST_Furniture:A:B", "桌子:OST_Furniture:A:C");
        }

        /// <summary>
        /// The match on "Family:Name" in Place and the listings in the assertions depend on these
        /// two collectors.
        /// </summary>
        static IEnumerable<FamilySymbol> Symbols(Document doc) { return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>(); }
        static IEnumerable<FamilyInstance> Instances(Document doc) { return new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>(); }

        /// <summary>Places an instance at X, Y in mm (first placed dx mm short of X and moved there), with its colour.</summary>
        static int Place(Document doc, string type, double x, double y, string color = null, double dx = 0)
        {
            using (var t = new Transaction(doc, "place"))
            {
                t.Start();
                // The symbol is matched on "Family:Type", for example "灯具:T1", and First throws if
                // no type has that name; the level is taken as the element with id 1.
                var fi = doc.Create.NewFamilyInstance(new XYZ((x - dx) / Mm, y / Mm, 0), Symbols(doc).First(s => s.Family.Name + ":" + s.Name == type), (Level)doc.GetElement(new ElementId(1)), StructuralType.NonStructural);
                // Moving by dx after placing at x - dx leaves the instance at x, but its
                // coordinate comes from a sum, so it can differ from x in the last bits; the
                // batch-number test relies on this.
                ElementTransformUtils.MoveElement(doc, fi.Id, new XYZ(dx / Mm, 0, 0));
                if (color != null) fi.LookupParameter("颜色").Set(color);
                t.Commit();
                // The test methods keep this integer id and compare the command's results against
                // it.
                return fi.Id.IntegerValue;
            }
        }

        /// <summary>Runs the command as the host does: the dialog entries act on modal forms, and at the i-th pick the first uiBeforePick[i] act on open modeless ones.</summary>
        static Result Run(UIApplication ui, IExternalCommand cmd, int[] uiBeforePick, params string[] dialogs)
        {
            var driver = TestEnv.Dialogs(dialogs);
            int pick = 0;
            // Each pick request consumes the next count from uiBeforePick, and once the array runs
            // out it applies 0 entries; for { 0, 1, 1 }, the first pick applies none, and the
            // second and third apply one each.
            PickQueue.Waiting = p => driver.ApplyBefore(pick < uiBeforePick.Length ? uiBeforePick[pick++] : 0);
            // The message filled in by the command is discarded, and only the Result is returned.
            try { string message = ""; return cmd.Execute(new ExternalCommandData(ui), ref message, new ElementSet()); }
            finally { driver.Stop(); PickQueue.Clear(); PickQueue.Waiting = null; }
        }

        /// <summary>
        /// The commands read the active document from the UIApplication, so the given document is
        /// made the active UIDocument here.
        /// </summary>
        static UIApplication Ui(Document doc) { return new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) }; }

        /// <summary>"x,y" in mm, in order.</summary>
        static string Text(IEnumerable<XYZ> points)
        {
            // Rounding to 3 places absorbs foot-conversion noise, and adding 0.0 turns -0 into 0;
            // the invariant culture keeps '.' as the decimal mark, so the expected strings compare
            // exactly.
            return string.Join(" ", points.Select(p => string.Format(CultureInfo.InvariantCulture, "{0},{1}", Math.Round(p.X * Mm, 3) + 0.0, Math.Round(p.Y * Mm, 3) + 0.0)));
        }

        [Fact]
        public void RectangleLayoutCopiesTurnedAndRaised()
        {
            var doc = Project();
            // The picks are, in order, the lamp to copy and then the two corners of a 3000 × 2000
            // mm rectangle.
            var source = Place(doc, "灯具:T1", 0, 0);
            PickQueue.EnqueueElements(source);
            PickQueue.EnqueuePoint(XYZ.Zero);
            PickQueue.EnqueuePoint(new XYZ(3000 / Mm, 2000 / Mm, 0));
            Run(Ui(doc), new WelviVio.SynoFen.Tools.Command.CmdLayoutRetangle(), new[] { 0, 1, 1 },
                "FormRetangleLayout: txtRowSpace=1000; txtColSpace=1000; txtRowMargin=500; txtColMargin=500; txtRowAngle=0; txtAngle=30; tblevel=1.2; radioNone=true");
            var copies = Instances(doc).Where(f => f.Id.IntegerValue != source).ToList();
            // With 1000 mm spacing and a 500 mm margin, columns fall at 500, 1500 and 2500 and
            // rows at 500 and 1500, giving six copies.
            Assert.Equal("500,500 1500,500 2500,500 500,1500 1500,1500 2500,1500", Text(copies.Select(f => ((LocationPoint)f.Location).Point)));
            Assert.All(copies, f => Assert.Equal(30, ((LocationPoint)f.Location).Rotation * 180 / Math.PI, 6));
            // tblevel=1.2 in the script shows up as an elevation of 1200 mm.
            Assert.All(copies, f => Assert.Equal(1200, ((LocationPoint)f.Location).Point.Z * Mm, 6));
        }

        [Fact]
        public void LinePointsStepAlongAndStopShortOfTheEnd()
        {
            var end = new XYZ(3000 / Mm, 0, 0);
            // Stepping 1000 mm from 0 toward 3000 gives 0, 1000 and 2000, so the end point itself
            // is never used.
            Assert.Equal("0,0 1000,0 2000,0", Text(new LayoutPointsLine { PointF = XYZ.Zero, PointS = end, Distance = 1000, Fdis = 0 }.GetInsertPoints()));
            // AlignWay = 1 shifts every point by half a step, to 500, 1500 and 2500.
            Assert.Equal("500,0 1500,0 2500,0", Text(new LayoutPointsLine { PointF = XYZ.Zero, PointS = end, Distance = 1000, AlignWay = 1 }.GetInsertPoints()));
            // Four equal parts of 750 mm each hold a point at Scale 0.5 of their length: 375, then
            // 375 + 750 = 1125, and so on.
            Assert.Equal("375,0 1125,0 1875,0 2625,0", Text(new LayoutPointsLineAverage { PointF = XYZ.Zero, PointS = end, Number = 4, Scale = 0.5 }.GetInsertPoints()));
        }

        [Fact]
        public void RectanglePointsStaggerAndKeepOffTheFarEdges()
        {
            var corner = new XYZ(3000 / Mm, 2000 / Mm, 0);
            Func<StaggerLocationWays, int, XYZ, string> spaced = (way, angle, s) => Text(new LayoutPointsRetangle { PointF = XYZ.Zero, PointS = s, RowDis = 1000, ColuDis = 1000, Slway = way, RowAngle = angle }.GetInsertPoints());
            Assert.Equal("0,0 1000,0 2000,0 0,1000 1000,1000 2000,1000", spaced(StaggerLocationWays.None, 0, corner));
            // A Row stagger shifts every second row by half the column spacing (500 mm), so its
            // last point reaches 2500.
            Assert.Equal("0,0 1000,0 2000,0 500,1000 1500,1000 2500,1000", spaced(StaggerLocationWays.Row, 0, corner));
            // A Column stagger moves the middle column up by half the row spacing, and the 2000
            // column fits only because 3000 is excluded.
            Assert.Equal("0,0 2000,0 1000,500 0,1000 2000,1000 1000,1500", spaced(StaggerLocationWays.Column, 0, corner));
            // the grid is laid along the row angle about the first point
            Assert.Equal("0,0 0,1000 0,2000 -1000,0 -1000,1000 -1000,2000", spaced(StaggerLocationWays.None, 90, new XYZ(-2000 / Mm, 3000 / Mm, 0)));
            // Turning (2,1) by 90° about (1,1) takes its offset (1,0) to (0,1), which gives the
            // point (1,2).
            Assert.Equal("1,2", Text(new[] { LayoutRetangleHelper.RotateTo(new XYZ(2 / Mm, 1 / Mm, 0), new XYZ(1 / Mm, 1 / Mm, 0), XYZ.BasisZ, Math.PI / 2) }));

            // A single column also forces a single row, which tests the one-cell case.
            Func<StaggerLocationWays, int, string> counted = (way, cols) => Text(new LayoutPointsRetangleAverage { PointF = XYZ.Zero, PointS = corner, RowCount = cols == 1 ? 1 : 2, ColCount = cols, Margin = 0.5, Slway = way }.GetInsertPoints());
            // The rectangle is cut into 3 × 2 cells of 1000 mm, and Margin 0.5 puts each point in
            // the middle of its cell.
            Assert.Equal("500,500 1500,500 2500,500 500,1500 1500,1500 2500,1500", counted(StaggerLocationWays.None, 3));
            // With a Row stagger, the second row moves half a cell and drops one point, so only
            // 1000 and 2000 remain.
            Assert.Equal("500,500 1500,500 2500,500 1000,1500 2000,1500", counted(StaggerLocationWays.Row, 3));
            // With a Column stagger, the middle column keeps a single point at half height, and it
            // comes last.
            Assert.Equal("500,500 2500,500 500,1500 2500,1500 1500,1000", counted(StaggerLocationWays.Column, 3));
            Assert.Equal("1500,1000", counted(StaggerLocationWays.None, 1));
        }

        [Fact]
        public void ArcAndSectorPointsTurnAboutTheCentre()
        {
            var doc = Project();
            XYZ start = new XYZ(10, 0, 0), middle = new XYZ(0, 10, 0), end = new XYZ(-10, 0, 0);
            Func<Dictionary<XYZ, double>, string> text = d => string.Join(" ", d.Select(p => Text(new[] { p.Key }) + "@" + (Math.Round(p.Value, 6) + 0.0).ToString(CultureInfo.InvariantCulture)));
            // The radius is 10 ft, which is 3048 mm; three points take in start, middle and end,
            // and the automatic angles of -90, 0 and 90 follow the arc.
            Assert.Equal("3048,0@-90 0,3048@0 -3048,0@90", text(new LayoutPointsArcs(doc) { PointF = start, PointS = middle, PointT = end, Number = 3, IsAutoAngle = true }.GetArcInsertPoints()));
            // Otherpoint at 20 ft (6096 mm) sets the outer ring, and each of the three angular
            // positions yields its outer point and then its inner one, all with the fixed 15°
            // angle.
            Assert.Equal("6096,0@15 3048,0@15 0,6096@15 0,3048@15 -6096,0@15 -3048,0@15",
                text(new LayoutPointsSector(doc) { PointF = start, PointS = middle, PointT = end, Otherpoint = new XYZ(0, 20, 0), RowCount = 2, ColCount = 3, Angle = 15, Slway = StaggerLocationWays.None }.GetSectorInsertPoints()));
        }

        [Fact]
        public void RenameRefusesForbiddenCharactersAndNamesTakenInTheFamily()
        {
            var doc = Project();
            // rows: 椅子 A, 椅子 B, 桌子 A, 桌子 C, 灯具 T1
            Run(Ui(doc), new WelviVio.SynoFen.Tools.Command.CmdBatchRenameSymbols(), new int[0],
                "FormBatchRenameSymbols: ckBoxAllSelected=true; dgvShowSymbols[1,ColNewName]=A; dgvShowSymbols[2,ColNewName]=A?; dgvShowSymbols[3,ColNewName]=B; dgvShowSymbols=4; txtPrefix=LED; btnAdd; btnSure");
            // Within 椅子, B → A is refused because A exists, and A? is refused for its '?'. 桌子 C →
            // B goes through, and row 4, the lamp, takes the prefix LED.
            Assert.Equal("灯具:LEDT1 椅子:A 椅子:B 桌子:A 桌子:B", string.Join(" ", Symbols(doc).Select(s => s.Family.Name + ":" + s.Name)));
        }

        [Fact]
        public void BatchNumbersFollowTheColumnsThenCreationOrder()
        {
            var doc = Project();
            // lamps lined up at X = 500 and 1500 mm, moved there from elsewhere, so their X differ in the last bits
            var ids = new[] { Place(doc, "灯具:T1", 500, 1500, null, -700), Place(doc, "灯具:T1", 1500, 500), Place(doc, "灯具:T1", 500, 500, null, -100),
                Place(doc, "灯具:T1", 500, 2500), Place(doc, "灯具:T1", 1500, 2500, null, -700), Place(doc, "灯具:T1", 1500, 1500, null, 300) };
            Func<string> numbers = () => string.Join(" ", ids.Select(id => doc.GetElement(new ElementId(id)).LookupParameter("编号").AsString()));
            var ui = Ui(doc);
            PickQueue.EnqueueElements(ids[0]);
            Assert.Equal(Result.Succeeded, Run(ui, new WelviVio.EZu.Tools.Command.CmdBatchNumber(), new int[0],
                "FormBatchNumber: 编号; rdoCreatPoint=true; cmbFirst=X; cmbSecond=Y; cmbLast=Z; txtPrefix=L; txtSuffix=X; txtStartNum=1; nudTotalNum=2; cmbJoin=#1; btnSure"));
            // Sorted by X and then Y, the lamp at (500,500) gets 01, (500,1500) gets 02 and
            // (500,2500) gets 03, and the X = 1500 column gets 04–06; the moved lamps still count
            // as lined up. cmbJoin #1 puts '_' between the parts and nudTotalNum gives two digits.
            Assert.Equal("L_02_X L_04_X L_01_X L_03_X L_06_X L_05_X", numbers());

            // by creation: a number wider than its digits is left out
            PickQueue.EnqueueElements(ids[0]);
            Run(ui, new WelviVio.EZu.Tools.Command.CmdBatchNumber(), new int[0], "FormBatchNumber: 编号; rdoCreatTime=true; txtPrefix=; txtSuffix=B; txtStartNum=98; nudTotalNum=2; cmbJoin=#0; btnSure");
            // Numbering in creation order gives 98 and 99, while 100 needs three digits, so the
            // other four lamps keep their earlier numbers. An empty prefix leaves no leading
            // separator, and #0 joins with '-'.
            Assert.Equal("98-B 99-B L_01_X L_03_X L_06_X L_05_X", numbers());
        }

        [Fact]
        public void BatchNumberLeavesOutInstancesWithoutTheParameter()
        {
            var doc = Project();
            // 筒灯: a lamp family of the same category without 编号
            var rfa = Path.Combine(Path.GetDirectoryName(TestEnv.TempFile(".rfa")), "筒灯.rfa");
            File.WriteAllText(rfa, "<RevitDocument kind='Family'><FamilyManager><FamilyParameter name='颜色' storage='String' instance='true' /><FamilyType name='D1' /></FamilyManager>"
                + "<Element class='Autodesk.Revit.DB.Family' id='1' name='筒灯' category='OST_LightingFixtures'><Data key='Owner' t='b' v='true' /></Element></RevitDocument>");
            using (var t = new Transaction(doc, "load"))
            {
                t.Start();
                Assert.True(doc.LoadFamily(rfa));
                // A family type has to be activated before instances of it are created.
                Symbols(doc).First(s => s.Family.Name == "筒灯").Activate();
                t.Commit();
            }
            var ids = new[] { Place(doc, "灯具:T1", 0, 0), Place(doc, "灯具:T1", 1000, 0), Place(doc, "筒灯:D1", 2000, 0) };
            PickQueue.EnqueueElements(ids[0]);
            Assert.Equal(Result.Succeeded, Run(Ui(doc), new WelviVio.EZu.Tools.Command.CmdBatchNumber(), new int[0],
                "FormBatchNumber: 编号; rdoCreatTime=true; txtPrefix=L; txtSuffix=; txtStartNum=1; nudTotalNum=2; cmbJoin=#0; btnSure"));
            Assert.Equal("L-01 L-02", string.Join(" ", ids.Take(2).Select(id => doc.GetElement(new ElementId(id)).LookupParameter("编号").AsString())));
            // The 筒灯 instance has no 编号 at all, and the command still reports success.
            Assert.Null(doc.GetElement(new ElementId(ids[2])).LookupParameter("编号"));
        }

        [Fact]
        public void RenameReplaceRefusesEmptyForbiddenAndTakenNames()
        {
            var doc = Project();
            // rows: 椅子 A, 椅子 B, 桌子 A, 桌子 C, 灯具 T1; only T1 -> D1 is a name Revit takes
            Run(Ui(doc), new WelviVio.SynoFen.Tools.Command.CmdBatchRenameSymbols(), new int[0],
                "FormBatchRenameSymbols: ckBoxAllSelected=true; dgvShowSymbols=1; txtForntReplace=B; txtBackReplace=A; btnReplace; dgvShowSymbols=2; txtForntReplace=A; txtBackReplace=; btnReplace; "
                + "dgvShowSymbols=3; txtForntReplace=C; txtBackReplace=C?; btnReplace; dgvShowSymbols=4; txtForntReplace=T; txtBackReplace=D; btnReplace; btnSure");
            // B → A is refused as taken, A → empty as empty, and C → C? for its '?'. Only T1 → D1
            // is applied.
            Assert.Equal("灯具:D1 椅子:A 椅子:B 桌子:A 桌子:C", string.Join(" ", Symbols(doc).Select(s => s.Family.Name + ":" + s.Name)));
        }

        [Fact]
        public void ExtendedFilterGroupsAFamilyByParameterValue()
        {
            var doc = Project();
            var ids = new[] { Place(doc, "椅子:A", 1000, 0, "红"), Place(doc, "椅子:A", 2000, 0, "蓝"), Place(doc, "椅子:B", 3000, 0, "红"), Place(doc, "桌子:C", 4000, 0, "红"), Place(doc, "灯具:T1", 9000, 0) };
            var ui = Ui(doc);
            // The box spans 500–5000 mm in X and ±1 ft in Y and Z, so the lamp at 9000 mm stays
            // outside it.
            PickQueue.EnqueueBox(new XYZ(500 / Mm, -1, -1), new XYZ(5000 / Mm, 1, 1));
            // properties of 椅子: 编号, 颜色, ...
            Run(ui, new WelviVio.EZu.Tools.ExtendedFilter.CmdExtendedFilter(), new int[0],
                "ExtendedFilterForm: rbFamilyProperty=true; treeListView=椅子; dbgPropertiesList[1,0]=true; btnUpdateList; treeListView.uncheck=颜色：红; btnOk");
            // Unchecking red under 椅子 drops the two red chairs. The red table is not in the 椅子
            // group, so it stays selected together with the blue chair.
            Assert.Equal(new[] { ids[1], ids[3] }, ui.ActiveUIDocument.Selection.GetElementIds().Select(id => id.IntegerValue));
        }

        [Fact]
        public void SearchMatchesKeywordsWithinCategoryAndType()
        {
            var doc = Project();
            var ids = new[] { Place(doc, "椅子:A", 0, 0), Place(doc, "椅子:B", 1000, 0), Place(doc, "桌子:C", 2000, 0), Place(doc, "灯具:T1", 3000, 0) };
            var searcher = new ComponentsSearcher(new ExternalCommandData(Ui(doc)));
            // Keywords are separated by '/', and all materials are always searched; the result is
            // the ids of the found elements joined by spaces.
            Func<string, string, string, string> found = (keys, category, type) => string.Join(" ", searcher.Search(keys.Split('/').ToList(), category, ComponentsSearcher.AllMaterialValue, type).Select(e => e.Id));
            // 椅 matches both chairs and C matches the table type, while the lamp matches neither.
            Assert.Equal(string.Join(" ", ids.Take(3)), found("椅/C", ComponentsSearcher.AllCategoryValue, ComponentsSearcher.AllFamilySymbolValue));
            // "".Split('/') yields one empty keyword, so only the category and the type B narrow
            // the search.
            Assert.Equal(ids[1].ToString(), found("", "Furniture", "B"));
            // The lamp has 灯 in its name but is a lighting fixture, so the Furniture filter
            // excludes it.
            Assert.Equal("", found("灯", "Furniture", ComponentsSearcher.AllFamilySymbolValue));
        }

        [Fact]
        public void FormatPainterCopiesTheCheckedValuesOfEachPick()
        {
            var doc = Project();
            var ids = new[] { Place(doc, "桌子:C", 0, 0, "红"), Place(doc, "椅子:A", 1000, 0, "蓝"), Place(doc, "椅子:B", 2000, 0, "蓝") };
            using (var t = new Transaction(doc, "number")) { t.Start(); doc.GetElement(new ElementId(ids[0])).LookupParameter("编号").Set("T-1"); t.Commit(); }
            // The first pick is the source and the next two are the targets, which are painted one
            // after the other.
            foreach (var id in ids) PickQueue.EnqueueElements(id);
            // rows: 编号, 颜色, 偏移; the first target takes the colour only, the second everything
            Run(Ui(doc), new WelviVio.SynoFen.Tools.FormatPainter.CmdFormatPainter(), new[] { 0, 1, 2 },
                "FormatPainterForm: btnSelNone; dbgPropertiesList[1,0]=true", "FormatPainterForm: btnSelAll");
            // The first target received only the colour, so its 编号 stays empty; the second
            // received both values of the table.
            Assert.Equal(new[] { "T-1 红", " 红", "T-1 红" }, ids.Select(id => doc.GetElement(new ElementId(id))).Select(e => e.LookupParameter("编号").AsString() + " " + e.LookupParameter("颜色").AsString()));
        }

        [Fact]
        public void FamilyReplaceTakesEveryInstanceOfThePickedType()
        {
            var doc = Project();
            var ids = new[] { Place(doc, "桌子:C", 0, 0), Place(doc, "椅子:A", 1000, 0), Place(doc, "椅子:B", 2000, 0), Place(doc, "椅子:A", 3000, 0) };
            // The first pick is the replacement type (桌子 C) and the second is the type to replace
            // (椅子 A).
            PickQueue.EnqueueElements(ids[0]);
            PickQueue.EnqueueElements(ids[1]);
            Run(Ui(doc), new WelviVio.EZu.Tools.Command.FamilyUpdate(), new int[0], "FormFamilyUpdate: btnAll");
            // btnAll swaps both 椅子 A instances, including the one never picked, while 椅子 B is left
            // alone.
            Assert.Equal("桌子:C 桌子:C 椅子:B 桌子:C", string.Join(" ", ids.Select(id => ((FamilyInstance)doc.GetElement(new ElementId(id))).Symbol).Select(s => s.Family.Name + ":" + s.Name)));
        }
    }
}
