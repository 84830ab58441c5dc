/*
 * Reads and edits wall data: it gathers a wall's type, shape, levels, width and end points into a
 * WallDatum, finds the doors or windows a wall hosts, and replaces a straight wall's location
 * line. Most queries read the wall's LocationCurve, with endpoint 0 as the start and 1 as the end,
 * or built-in parameters resolved to elements through RevitVersionFuncs.GetElement. Widths and
 * thicknesses are converted from feet to millimetres, while points stay in Revit's internal feet.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Architecture;

using WelviVio.Revit;


namespace Assist
{
    /// <summary>
    /// Snapshot of one wall filled by GetWallDatum; ptStart and ptEnd are the location curve's ends
    /// in feet.
    /// </summary>
    public class WallDatum
    {
        public Autodesk.Revit.DB.WallType wallType;
        public WallCurveType curveType;
        public Autodesk.Revit.DB.Level level;
        public Autodesk.Revit.DB.ElementId idTopLevel;
        public double width;
        public XYZ ptStart;
        public XYZ ptEnd;
    }



    public class WallAssistFunc
    {
        private const double precision = 1e-5;

        // 获取墙全部基准数据
        public static WallDatum GetWallDatum(Document doc,Wall wall)
        {
            WallDatum datum = new WallDatum();

            Autodesk.Revit.DB.Parameter para = wall.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.ELEM_TYPE_PARAM);
            Autodesk.Revit.DB.WallType wallType = RevitVersionFuncs.GetElement(doc,para.AsElementId()) as Autodesk.Revit.DB.WallType;// 墙类型

            datum.wallType = wallType;
            datum.curveType = GetWallCurveType(wall);
            datum.level = GetWallBottomAssoLevel(doc,wall);
            // The top level is taken from the height-type parameter and kept as an id, not
            // resolved to a Level.
            datum.idTopLevel = wall.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId();
            // Width is read only for basic wall types; other kinds leave it at 0.
            if (wallType.Kind == Autodesk.Revit.DB.WallKind.Basic)
            {
                para = wallType.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
                double width = para.AsDouble();
                datum.width = AssistFunc.feetToMM(width); 
            }

            datum.ptStart = WallAssistFunc.GetStartPt(wall);
            datum.ptEnd = WallAssistFunc.GetEndPt(wall);
            return datum;
        }

        // 获取墙对应低层
        public static Level GetWallBottomAssoLevel(Document doc, Wall wall)
        {
            Level level = null;
            // The base constraint parameter holds the bottom level's id.
            ElementId levelId = wall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsElementId();
            level = RevitVersionFuncs.GetElement(doc,levelId) as Level;
            return level;
        }

        // 获取部件所有所对应的门窗
        public static IList<FamilyInstance> GetWallAssoDoorWins(Document doc, Wall wall,BuiltInCategory category)
        {
            Level level = null;
            // A null level switches off level filtering in the overload below.
            return GetWallAssoDoorWins(doc,wall, category,level);
        }
        public static IList<FamilyInstance> GetWallAssoDoorWins(Document doc, Wall wall,BuiltInCategory category,Level level)
        {
            // Stays null until a match is found, so callers get null, not an empty list, when the
            // wall hosts nothing of the category.
            IList<FamilyInstance> wallAssoDoorWinAry = null;

            ElementCategoryFilter filter = new ElementCategoryFilter(category);
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // Every family instance of the category in the document is scanned, so cost grows with
            // the model rather than with the wall.
            IList<Element> doorWinAry = collector.OfClass(typeof(FamilyInstance)).WherePasses(filter).ToElements();
            foreach (Element ele in doorWinAry)
            {
                FamilyInstance instance = ele as FamilyInstance;
                Element host = instance.Host;
                if (null != host)
                {
                    // Host and wall are matched by their id parameter values.
                    ElementId hostId = host.get_Parameter(BuiltInParameter.ID_PARAM).AsElementId();
                    ElementId wallId = wall.get_Parameter(BuiltInParameter.ID_PARAM).AsElementId();
                    if (wallId.Equals(hostId))
                    {
                        if (null == wallAssoDoorWinAry) wallAssoDoorWinAry = new List<FamilyInstance>();

                        if (null == level)
                        {
                            wallAssoDoorWinAry.Add(instance);
                        }
                        else
                        {
                            // With a level given, an instance is kept only when its level
                            // parameter names that same level.
                            ElementId instanceLevelId = instance.get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM).AsElementId();
                            ElementId levelId = level.get_Parameter(BuiltInParameter.ID_PARAM).AsElementId();
                            if (instanceLevelId.Equals(levelId))
                            {
                                wallAssoDoorWinAry.Add(instance);
                            }
                        }
                    }
                }
            }

            return wallAssoDoorWinAry;
        }

        public static XYZ GetStartPt(Wall wall)
        {
            LocationCurve locCurve = wall.Location as LocationCurve;
            XYZ start = locCurve.Curve.GetHYEndPoint(0);
            return start;
        }
       
        public static bool SetStartPt(Wall wall, XYZ pt)
        {
            Location loca = wall.Location;

            return true;
        }

        public static XYZ GetEndPt(Wall wall)
        {
            LocationCurve locCurve = wall.Location as LocationCurve;
            XYZ end = locCurve.Curve.GetHYEndPoint(1);
            return end;
        }

        /// <summary>
        /// Line is tested before Arc; a location curve of any other type leaves eError.
        /// </summary>
        public static WallCurveType GetWallCurveType(Wall wall)
        {
            WallCurveType curveType = WallCurveType.eError;

            LocationCurve lc = wall.Location as LocationCurve;
            Line line = lc.Curve as Line;
            if (null != line)
            {
                curveType = WallCurveType.eLineWall;
            }

            Arc arc = lc.Curve as Arc;
            if (null != arc)
            {
                curveType = WallCurveType.eArcWall;
            }
            return curveType;
        }

        public static Curve GetWallCurve(Wall wall)
        {
            LocationCurve lc = wall.Location as LocationCurve;
            return lc.Curve;
        }

        // 获取墙面厚度
        public static double GetWallThick(Document doc, Wall wall)
        {
            Autodesk.Revit.DB.Parameter para = wall.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.ELEM_TYPE_PARAM);
            Autodesk.Revit.DB.WallType wallType = RevitVersionFuncs.GetElement(doc, para.AsElementId()) as Autodesk.Revit.DB.WallType;// 墙类型

            para = wallType.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
            // A wall type without a width parameter gives 0 instead of failing.
            if (null == para) return 0;

            double width = para.AsDouble();
            return AssistFunc.feetToMM(width);
        }

        // 重置对象：线墙
        public static bool ResetLineWall(Autodesk.Revit.ApplicationServices.Application app,Document doc,Wall wall,XYZ ptStart,XYZ ptEnd)
        {
            // Assigning the new line to the location curve moves the wall, which Revit allows only
            // inside an open transaction; the method always returns true.
            Autodesk.Revit.DB.Line line = app.CreatHYLine(ptStart, ptEnd, true);
            LocationCurve locCurve = wall.Location as LocationCurve;
            locCurve.Curve = line;
            return true;
        }
    }
}
