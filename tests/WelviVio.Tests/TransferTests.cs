/*
 * Exercises the Transfer commands that copy sets of elements: saved selection sets, copies within
 * a floor by a point pair or a wall pair, copies to other levels, and insertion of another
 * document's elements at a point. Each test builds a small project from XML through Project and
 * its Family, Wall and Instance builders. It then queues the element and point picks the command
 * asks for in PickQueue and runs the command with scripted dialog answers through Run. Placed
 * checks the result by turning every located element of a category into sorted text giving
 * position, host and level. Ids written in the XML are used directly by picks and expectations;
 * ids of elements the commands create are looked up by start point through WallFrom.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Transfer.CommonUnit;
using Transfer.CrossDocument;
using Transfer.CrossFloor;
using Transfer.SingleFloor;
using Xunit;

namespace WelviVio.Tests
{
    public class TransferTests
    {
        /// <summary>
        /// Invariant formatting keeps the numbers in the XML and in Placed's strings independent of
        /// the machine's culture.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Levels 1F, 2F, 3F (4, 5, 6) at 0, 10, 20 ft with plans 7, 8, 9 (7 active), a wall type, the families door (31), bed (33) and wall lamp (35);
        /// with the room: walls 20 (0,0)-(20,0) and 21 (20,0)-(20,15), door 40 at (5,0) in wall 20, bed 41 at (8,6).</summary>
        static UIApplication Project(string more, bool room = true)
        {
            // View family type 1 is the plan type that the level plans below refer to with
            // type='1'.
            var xml = "<RevitDocument kind='Project' activeView='7'><Element class='Autodesk.Revit.DB.ViewFamilyType' id='1' name='楼层平面'><Data key='ViewFamily' t='i' v='10' /></Element>";
            for (int i = 0; i < 3; i++)
                xml += "<Element class='Autodesk.Revit.DB.Level' id='" + (4 + i) + "' name='" + (i + 1) + "F' category='OST_Levels'><Data key='Elevation' t='d' v='" + 10 * i + "' /></Element>"
                    + "<Element class='Autodesk.Revit.DB.ViewPlan' id='" + (7 + i) + "' name='" + (i + 1) + "F' category='OST_Views' type='1' level='" + (4 + i) + "'><Data key='ViewType' t='i' v='1' /></Element>";
            // The last argument of each Family call is the family's hosting flag: 1 for the door
            // and the lamp, 0 for the bed.
            xml += "<Element class='Autodesk.Revit.DB.WallType' id='12' name='200' category='OST_Walls'><Data key='LayerWidths' t='ds' v='0.656' /></Element>"
                + Family(30, "单扇门", "OST_Doors", 1) + Family(32, "床", "OST_Furniture", 0) + Family(34, "壁灯", "OST_LightingFixtures", 1)
                + (room ? Wall(20, 0, 0, 20, 0) + Wall(21, 20, 0, 20, 15) + Instance(40, 31, "OST_Doors", 5, 0, 20) + Instance(41, 33, "OST_Furniture", 8, 6) : "")
                + more + "</RevitDocument>";
            var file = TestEnv.TempFile(".rvt");
            File.WriteAllText(file, xml);
            // With room false, only the levels, plans, types and any extra XML are written, giving
            // an empty target for the insert tests.
            return new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(new Application().OpenDocumentFile(file)) };
        }

        static string Family(int id, string name, string category, int hosting)
        {
            return "<Element class='Autodesk.Revit.DB.Family' id='" + id + "' name='" + name + "' category='" + category + "'><Data key='HostingBehavior' t='i' v='" + hosting + "' /></Element>"
                + "<Element class='Autodesk.Revit.DB.FamilySymbol' id='" + (id + 1) + "' name='" + name + "1' category='" + category + "'><Data key='FamilyId' t='id' v='" + id + "' /></Element>";
        }

        /// <summary>
        /// Every wall uses type 12 with a height value of 9, and sits on level 4 (1F) unless
        /// another level is given.
        /// </summary>
        static string Wall(int id, double x0, double y0, double x1, double y1, int level = 4)
        {
            return string.Format(Inv, "<Element class='Autodesk.Revit.DB.Wall' id='{0}' category='OST_Walls' type='12' level='{5}'><LocationCurve><Curve kind='Line'><start x='{1}' y='{2}' z='0' /><end x='{3}' y='{4}' z='0' /></Curve></LocationCurve>"
                + "<Parameter name='高度' bip='WALL_USER_HEIGHT_PARAM' storage='Double'><Value t='d' v='9' /></Parameter></Element>", id, x0, y0, x1, y1, level);
        }

        /// <summary>
        /// The HostId entry is written only for a non-zero host, so host 0 gives a free-standing
        /// instance; the rotation is stored on the location point.
        /// </summary>
        static string Instance(int id, int type, string category, double x, double y, int host = 0, double rotation = 0)
        {
            return string.Format(Inv, "<Element class='Autodesk.Revit.DB.FamilyInstance' id='{0}' category='{2}' type='{1}' level='4'><LocationPoint rotation='{5}'><point x='{3}' y='{4}' z='0' /></LocationPoint>{6}</Element>",
                id, type, category, x, y, rotation, host == 0 ? "" : "<Data key='HostId' t='id' v='" + host + "' />");
        }

        /// <summary>Where the elements of the category stand: "x,y,z" (with "@host" when hosted) or "x,y,z>x,y,z", and level id.</summary>
        static List<string> Placed(Document doc, BuiltInCategory category)
        {
            // Rounds to three decimals, so a copy at 10.2999999 still prints as 10.3 and matches
            // the expected text.
            Func<XYZ, string> p = v => string.Format(Inv, "{0:0.###},{1:0.###},{2:0.###}", v.X, v.Y, v.Z);
            // Element types and elements without a location are skipped, and the list is sorted so
            // asserts don't depend on the order in which elements were made.
            return new FilteredElementCollector(doc).OfCategory(category).WhereElementIsNotElementType().Where(e => e.Location != null).Select(e =>
            {
                var fi = e as FamilyInstance;
                var where = e.Location is LocationPoint lp ? p(lp.Point) + (fi != null && fi.Host != null ? "@" + fi.Host.Id.IntegerValue : "")
                    : p(((LocationCurve)e.Location).Curve.GetEndPoint(0)) + ">" + p(((LocationCurve)e.Location).Curve.GetEndPoint(1));
                return where + " L" + e.LevelId.IntegerValue;
            }).OrderBy(s => s).ToList();
        }

        /// <summary>
        /// Finds a created wall by its start point within IsAlmostEqualTo's tolerance; First throws
        /// if no wall starts there.
        /// </summary>
        static int WallFrom(Document doc, double x, double y, double z)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(Wall)).First(w => ((LocationCurve)w.Location).Curve.GetEndPoint(0).IsAlmostEqualTo(new XYZ(x, y, z))).Id.IntegerValue;
        }

        /// <summary>
        /// The PickQueue is cleared even when the command throws, so picks left unused by one run
        /// never reach the next.
        /// </summary>
        static Result Run(UIApplication ui, IExternalCommand command, params string[] dialogs)
        {
            var driver = TestEnv.Dialogs(dialogs);
            try { string message = ""; return command.Execute(new ExternalCommandData(ui), ref message, new ElementSet()); }
            finally { driver.Stop(); PickQueue.Clear(); }
        }

        [Fact]
        public void SelectionSetsAreSavedAndReadBackPerView()
        {
            var doc = Project("").ActiveUIDocument.Document;
            var walls = new ComponentType("Wall", "Walls");
            // Each manager is tied to a document path and a view id, view 7 here.
            var plan1 = new SelectionSetManager(doc.PathName, new ElementId(7));
            plan1.AddSelectionSet(new SelectionSet("A", new List<ElementId> { new ElementId(20), new ElementId(41) }, new List<ComponentType> { walls, new ComponentType("FamilyInstance", "Furniture") }));
            // The second type is unchecked so that a False state can be read back.
            plan1.SelectionSetList[0].TypeSelectedStateList[1].TheChecked = false;
            plan1.WriteInfoToFile();
            var plan2 = new SelectionSetManager(doc.PathName, new ElementId(8));
            // Six sets are added. B0 to B4 hold wall 21 and the absent id 998; B5 holds only
            // absent ids.
            for (int i = 0; i < 6; i++)
                plan2.AddSelectionSet(new SelectionSet("B" + i, new List<ElementId> { new ElementId(i < 5 ? 21 : 999), new ElementId(998) }, new List<ComponentType> { walls }));
            // After the sixth add the first set is B1: the manager keeps five sets and drops the
            // oldest.
            Assert.Equal("B1", plan2.SelectionSetList[0].SetName);
            plan2.WriteInfoToFile();
            // Both views write to one file beside the model, named after it with _HY.xml.
            Assert.True(File.Exists(Path.ChangeExtension(doc.PathName, null) + "_HY.xml"));

            // Reading view 7 after view 8's write still finds set A, so the file keeps each view's
            // sets apart.
            var again = new SelectionSetManager(doc.PathName, new ElementId(7));
            Assert.True(again.ReadInfoFromFile(doc));
            var a = Assert.Single(again.SelectionSetList);
            Assert.Equal(new[] { 20, 41 }, a.SelectedElementIdList.Select(id => id.IntegerValue));
            Assert.Equal(new[] { "Walls:True", "Furniture:False" }, a.TypeSelectedStateList.Select(s => s.TheType.m_Category + ":" + s.TheChecked));
            // Ids no longer in the document are dropped; a set left with none is not read.
            var other = new SelectionSetManager(doc.PathName, new ElementId(8));
            Assert.True(other.ReadInfoFromFile(doc));
            // B5 is dropped because 999 and 998 are both absent, and B1 to B4 keep only 21.
            Assert.Equal(new[] { "B1", "B2", "B3", "B4" }, other.SelectionSetList.Select(s => s.SetName));
            Assert.Equal(new[] { 21 }, other.SelectionSetList[0].SelectedElementIdList.Select(id => id.IntegerValue));
            // View 9 never saved a set, so reading returns false.
            Assert.False(new SelectionSetManager(doc.PathName, new ElementId(9)).ReadInfoFromFile(doc));
        }

        [Fact]
        public void BatchCopyByAPointPairMovesTheSetAndDropsTheDoorsWhenUnchecked()
        {
            var ui = Project("");
            var doc = ui.ActiveUIDocument.Document;
            // The picks: first the set's elements, then a base point and its target, a move of 30
            // ft in Y.
            PickQueue.EnqueueElements(20, 21, 40, 41);
            PickQueue.EnqueuePoint(XYZ.Zero);
            PickQueue.EnqueuePoint(new XYZ(0, 30, 0));
            // btnAddSet builds the set from the picked elements. The second entry chooses mapping
            // type index 1, used here for the point pair, and unchecks Doors so that door 40 stays
            // behind.
            Assert.Equal(Result.Succeeded, Run(ui, new CmdSingleFloorCopy(), "TransformTypeForm: btnAddSet", "TransformTypeForm: cmbMappingType=#1; chblFilter.uncheck=Doors; btnOk"));
            Assert.Equal(new[] { "0,0,0>20,0,0 L4", "0,30,0>20,30,0 L4", "20,0,0>20,15,0 L4", "20,30,0>20,45,0 L4" }, Placed(doc, BuiltInCategory.OST_Walls));
            // The walls and the bed now appear twice, with the copies shifted by (0,30,0); the
            // door appears only at its original place.
            Assert.Equal(new[] { "8,36,0 L4", "8,6,0 L4" }, Placed(doc, BuiltInCategory.OST_Furniture));
            Assert.Equal(new[] { "5,0,0@20 L4" }, Placed(doc, BuiltInCategory.OST_Doors));

            // The saved set again, its doors checked: the door goes with its wall.
            PickQueue.EnqueuePoint(XYZ.Zero);
            PickQueue.EnqueuePoint(new XYZ(40, 0, 0));
            // No element picks are queued, so the saved set is used again, this time copied 40 ft
            // along X.
            Run(ui, new CmdSingleFloorCopy(), "TransformTypeForm: cmbMappingType=#1; chblFilter.check=Doors; btnOk");
            // The new door at 45,0,0 is hosted by the copy of wall 20, which is found as the wall
            // starting at (40,0,0).
            Assert.Equal(new[] { "45,0,0@" + WallFrom(doc, 40, 0, 0) + " L4", "5,0,0@20 L4" }, Placed(doc, BuiltInCategory.OST_Doors));
        }

        [Fact]
        public void BatchCopyByAWallPairTurnsTheSetOntoTheTargetWall()
        {
            var ui = Project(Wall(22, 40, 10, 40, 30) + Wall(23, 50, 0, 50, 25));
            var doc = ui.ActiveUIDocument.Document;
            // Wall 23 is 5 ft longer than wall 20: more than the 300 mm the walls may differ, refused.
            PickQueue.EnqueueElements(21, 41);
            // After the set (wall 21 and bed 41) come the source wall 20 and the target wall 23.
            PickQueue.EnqueueElements(20);
            PickQueue.EnqueueElements(23);
            Assert.Equal(Result.Cancelled, Run(ui, new CmdSingleFloorCopy(), "TransformTypeForm: btnAddSet", "TransformTypeForm: cmbMappingType=#0; btnOk"));
            // Cancelled before any copy, so only walls 20 to 23 exist.
            Assert.Equal(4, Placed(doc, BuiltInCategory.OST_Walls).Count);

            // Wall 20 along X onto wall 22 along Y: a quarter turn about their middles, (10,0) onto (40,20).
            PickQueue.EnqueueElements(20);
            PickQueue.EnqueueElements(22);
            // Worked through for wall 21: its ends (20,0) and (20,15) lie at (10,0) and (10,15)
            // from wall 20's middle. Turned a quarter to the left they become (0,10) and (-15,10),
            // and moved to wall 22's middle (40,20) they land at (40,30) and (25,30).
            Assert.Equal(Result.Succeeded, Run(ui, new CmdSingleFloorCopy(), "TransformTypeForm: cmbMappingType=#0; btnOk"));
            Assert.Contains("40,30,0>25,30,0 L4", Placed(doc, BuiltInCategory.OST_Walls));
            // Bed 41 at (8,6) lies at (-2,6) from (10,0); the turn takes that to (-6,-2), so the
            // bed lands at (34,18) and takes the same quarter turn as its rotation.
            Assert.Equal(new[] { "34,18,0 L4", "8,6,0 L4" }, Placed(doc, BuiltInCategory.OST_Furniture));
            var bed = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Furniture).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Last();
            Assert.Equal(Math.PI / 2, ((LocationPoint)bed.Location).Rotation, 9);
        }

        [Fact]
        public void FloorCopyPutsTheSetOnTheChosenLevelsAndALoneDoorOnTheNearestWall()
        {
            // Door 42 is chosen without its wall 23; on 2F wall 24 runs 0.3 ft (91 mm) beside where 23 would be, 3F has none.
            var ui = Project(Wall(23, 0, 10, 10, 10) + Wall(24, 0, 10.3, 10, 10.3, 5) + Instance(42, 31, "OST_Doors", 4, 10, 23));
            var doc = ui.ActiveUIDocument.Document;
            // Door 42 is picked but its wall 23 is not, so the copy must find it another host on
            // each level.
            PickQueue.EnqueueElements(20, 21, 40, 41, 42);
            Assert.Equal(Result.Succeeded, Run(ui, new CmdCrossFloorCopy(), "TransformTypeForm: btnAddSet", "TransformTypeForm: btnOk", "LevelSelectForm: clbLevels.check=2F|3F; btnOk"));

            // Copies keep their plan position and take the target level's elevation as Z.
            Assert.Equal(new[] { "8,6,0 L4", "8,6,10 L5", "8,6,20 L6" }, Placed(doc, BuiltInCategory.OST_Furniture));
            Assert.Equal(new[] { "0,0,10>20,0,10 L5", "0,0,20>20,0,20 L6" }, Placed(doc, BuiltInCategory.OST_Walls).Where(w => w.StartsWith("0,0,") && !w.EndsWith("L4")));
            // On 2F, door 42 moves 0.3 ft in Y onto wall 24's line; 3F has no wall near it, so no
            // copy of door 42 appears there. Door 40 follows its copied wall 20 onto both levels.
            Assert.Equal(new[] { "4,10,0@23 L4", "4,10.3,10@24 L5", "5,0,0@20 L4", "5,0,10@" + WallFrom(doc, 0, 0, 10) + " L5", "5,0,20@" + WallFrom(doc, 0, 0, 20) + " L6" }, Placed(doc, BuiltInCategory.OST_Doors));
            var wall = (Wall)doc.GetElement(new ElementId(WallFrom(doc, 20, 0, 20)));
            // The copy of wall 21 on 3F has its base at that level's 20 ft.
            Assert.Equal(20, wall.get_BoundingBox(null).Min.Z, 9);
        }

        [Fact]
        public void InsertCopiesTheCheckedCategoriesAndRehostsOnTheNearestWallWithinTolerance()
        {
            // The room's origin (10,0) marked on model line 44 goes to the insertion point (110,50). Its lamp on wall 21 (x = 20)
            // lands at x = 120: walls 0.3 ft and 0.5 ft beside that line, the nearer one takes it.
            var source = Project(Instance(43, 35, "OST_LightingFixtures", 20, 7, 21, Math.PI / 2)
                + "<Element class='Autodesk.Revit.DB.ModelLine' id='44' category='OST_Lines'><LocationCurve><Curve kind='Line'><start x='10' y='0' z='0' /><end x='11' y='0' z='0' /></Curve></LocationCurve></Element>").ActiveUIDocument.Document;
            using (var t = new Transaction(source, "mark"))
            {
                t.Start();
                // The origin is written onto curve 44 through a helper reached by reflection on
                // the Transfer assembly, inside a transaction because the call changes the
                // document.
                typeof(ElementSelector).Assembly.GetType("Transfer.CrossDocument.ExtensibleStorageManager").GetMethod("WriteOriginExtensibleStorageToCurve").Invoke(null, new object[] { source.GetElement(new ElementId(44)), new XYZ(10, 0, 0) });
                t.Commit();
            }
            // The target, without the room, has its own wall 20 along the line where the door
            // lands, and two walls at x 119.5 and 120.3.
            var ui = Project(Wall(20, 100, 50, 120, 50) + Wall(22, 119.5, 50, 119.5, 65) + Wall(23, 120.3, 50, 120.3, 65), false);
            var doc = ui.ActiveUIDocument.Document;
            // Walls are not among the checked categories, so only the door, bed and lamp are
            // copied and the wall count stays at 3.
            var selector = new ElementSelector(new ExternalCommandData(ui)) { CheckedCategoryNames = new List<string> { "Doors", "Furniture", "LightingFixtures" } };
            // Everything moves by the insertion point minus the marked origin, (110,50) − (10,0) =
            // (100,50): the bed goes from (8,6) to (108,56), the door from (5,0) to (105,50) and
            // the lamp from (20,7) to (120,57).
            CmdCrossDocCopy.Copy(new ExternalCommandData(ui), source, selector, new XYZ(110, 50, 0), 0, false);

            Assert.Equal(3, Placed(doc, BuiltInCategory.OST_Walls).Count);
            Assert.Equal(new[] { "108,56,0 L4" }, Placed(doc, BuiltInCategory.OST_Furniture));
            Assert.Equal(new[] { "105,50,0@20 L4" }, Placed(doc, BuiltInCategory.OST_Doors));
            // The lamp takes wall 23's x of 120.3 and keeps its y of 57.
            Assert.Equal(new[] { "120.3,57,0@23 L4" }, Placed(doc, BuiltInCategory.OST_LightingFixtures));

            // A wall 2 ft (610 mm) away is beyond the 500 mm searched: no lamp.
            ui = Project(Wall(22, 122, 50, 122, 65), false);
            // 500 mm is about 1.64 ft, short of the 2 ft gap.
            CmdCrossDocCopy.Copy(new ExternalCommandData(ui), source, new ElementSelector(new ExternalCommandData(ui)) { CheckedCategoryNames = new List<string> { "LightingFixtures" } }, new XYZ(110, 50, 0), 0, false);
            Assert.Empty(Placed(ui.ActiveUIDocument.Document, BuiltInCategory.OST_LightingFixtures));
        }

        /// <summary>Cable trays 50 (0,20)-(10,20), 51 (10,20)-(10,30) and 52 (10,30)-(0,20), joined end to end in a ring.</summary>
        static string TrayRing()
        {
            // Each tray lists what its two ends join to as "id:end". The three trays form a closed
            // loop with no free end.
            Func<int, double, double, double, double, string, string, string> tray = (id, x0, y0, x1, y1, l0, l1) => string.Format(Inv,
                "<Element class='Autodesk.Revit.DB.Electrical.CableTray' id='{0}' category='OST_CableTray' type='13' level='4'><LocationCurve><Curve kind='Line'><start x='{1}' y='{2}' z='0' /><end x='{3}' y='{4}' z='0' /></Curve></LocationCurve>"
                + "<Data key='MepLinks' t='strs'><s>{5}</s><s>{6}</s></Data></Element>", id, x0, y0, x1, y1, l0, l1);
            return "<Element class='Autodesk.Revit.DB.MEPCurveType' id='13' name='桥架' category='OST_CableTray' />"
                + tray(50, 0, 20, 10, 20, "52:1", "51:0") + tray(51, 10, 20, 10, 30, "50:1", "52:0") + tray(52, 10, 30, 0, 20, "51:1", "50:0");
        }

        [Fact]
        public void ARingOfCableTraysIsCopiedOnceToOtherLevelsAndIntoAnotherDocument()
        {
            var ui = Project(TrayRing(), false);
            var doc = ui.ActiveUIDocument.Document;
            PickQueue.EnqueueElements(50, 51, 52);
            Assert.Equal(Result.Succeeded, Run(ui, new CmdCrossFloorCopy(), "TransformTypeForm: btnAddSet", "TransformTypeForm: btnOk", "LevelSelectForm: clbLevels.check=2F; btnOk"));
            // Each tray appears exactly twice, at z 0 and z 10, so the ring is copied only once
            // even though its links lead back to the start.
            Assert.Equal(new[] { "0,20,0>10,20,0", "0,20,10>10,20,10", "10,20,0>10,30,0", "10,20,10>10,30,10", "10,30,0>0,20,0", "10,30,10>0,20,10" },
                Placed(doc, BuiltInCategory.OST_CableTray).Select(s => s.Split(' ')[0]));

            var source = Project(TrayRing(), false).ActiveUIDocument.Document;
            ui = Project("", false);
            CmdCrossDocCopy.Copy(new ExternalCommandData(ui), source, new ElementSelector(new ExternalCommandData(ui)) { CheckedCategoryNames = new List<string> { "CableTray" } }, new XYZ(100, 0, 0), 0, false);
            // The copies land shifted by exactly the insertion point's 100 ft in X, one per tray.
            Assert.Equal(new[] { "100,20,0>110,20,0", "110,20,0>110,30,0", "110,30,0>100,20,0" }, Placed(ui.ActiveUIDocument.Document, BuiltInCategory.OST_CableTray).Select(s => s.Split(' ')[0]));
        }
    }
}
