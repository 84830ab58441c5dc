/*
 * Reads sanitary-fixture data stored in extensible-storage entities, turns fixture-local offsets
 * into world points, and collects the boundary curves or bounding elements of rooms and spaces.
 * GetSchema finds a registered schema by a name cleaned by CheckSchemaName. GetEntityData returns
 * an element's entity for that schema, or takes one from another plumbing-fixture instance of the
 * same family and swaps that instance into the caller's ref variable. GetSanitaryData then reads
 * single fields by SanitaryPara name. GetElemPoint combines BasisZ and Rotate, a Rodrigues
 * axis-angle rotation, to place a point around the instance at the active view's level height.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WelviVio.Revit
{
    /// <summary>
    /// 设备源数据块类
    /// </summary>
    public partial class HYRevitTools
    {
        public static string HYBathroomPre = "HYBathroom";
        /// <summary>
        /// 获取某个实体的属性块信息
        /// </summary>
        /// <param name="elem">当前执行转换的实体</param>
        /// <param name="sc">当前数据块架构</param>
        /// <param name="doc">当前文件</param>
        /// <returns></returns>
        private static Entity GetEntityData(ref Element elem, Schema sc, Document doc)
        {
            // Returns null straight away when either the element or the schema is missing.
            if (null == elem || null == sc) { return null; }
            Entity entity = null;
            // Entities are read directly only from elements of the host document; a linked element
            // goes straight to the same-family search.
            if (!elem.Document.IsLinked)
            {
                entity = elem.GetEntity(sc);
                // An entity whose Schema is null counts as no stored data, so the search
                // continues.
                if (null != entity && null != entity.Schema) { return entity; }
            }

            // Only family instances can borrow data from a sibling, because the match below is
            // made by family name.
            if (!(elem is FamilyInstance family))
            {
                return null;
            }

            FilteredElementCollector fil;

            try
            {
                // Scans plumbing-fixture instances in doc, not in elem.Document, and takes the
                // first whose family name equals elem's and which holds a valid entity. That
                // instance replaces elem through ref, so later reads on the caller's variable
                // target the instance that holds the data.
                fil = new FilteredElementCollector(doc);
                fil.OfCategory(BuiltInCategory.OST_PlumbingFixtures);
                fil.OfClass(typeof(FamilyInstance));
                foreach (var item in fil)
                {
                    if ((item as FamilyInstance).Symbol.Family.Name.Equals(family.Symbol.Family.Name))
                    {
                        entity = item.GetEntity(sc);
                        if (null != entity && null != entity.Schema)
                        {
                            elem = item;
                            return entity;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception during the scan is reported the same way as finding no match.
                return null;
            }


            return null;
        }

        /// <summary>
        /// 获取每个参数的值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="schema"></param>
        /// <param name="elem"></param>
        /// <param name="sanitaryPara"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static T GetSanitaryData<T>(Schema schema, Element elem, SanitaryPara sanitaryPara, object obj)
        {
            // Re-reads the entity from elem, so elem should be one that holds data for schema,
            // such as the element GetEntityData returned through ref.
            Entity entity = elem.GetEntity(schema);
            Field field = schema.GetField(sanitaryPara.ToString());
            if (null != field)
            {
                // The field is looked up by the enum member's name and read in meters.
                T t = entity.Get<T>(field, DisplayUnitType.DUT_METERS);
                return t;
            }

            // Used when the schema has no such field; obj is cast directly, so it must be a T (or
            // null for a reference T).
            return (T)obj;

        }

        /// <summary>
        /// 获取当前自定义数据块
        /// </summary>
        /// <returns></returns>
        private static Schema GetSchema(string szSchemaName = null)
        {
            string szName = "NewSanitaryPara";
            if (null != szSchemaName)
            {
                szName = szSchemaName;
            }
            // Names are normalized the same way here as stored names are expected to be, so a
            // default or given name with spaces or punctuation still matches. Returns the first
            // exact match among the session's schemas, or null.
            szName = CheckSchemaName(szName);
            IList<Schema> schemas = Schema.ListSchemas();
            foreach (Schema s in schemas)
            {
                if (s.SchemaName == szName)
                {
                    return s;
                }
            }
            return null;
        }

        public static string CheckSchemaName(string szScName)
        {
            // Keeps only letters and digits, for example "New_Sanitary Para" becomes
            // "NewSanitaryPara". An empty input gives an empty string.
            string retString = "";
            foreach (char ch in szScName)
            {
                if (char.IsLetter(ch) || char.IsNumber(ch))
                {
                    retString += ch.ToString();
                }
            }

            return retString;
        }

        /// <summary>
        /// 通过局部坐标类得到全局坐标
        /// </summary>
        /// <param name="setSanitaryData"></param>
        /// <param name="point"></param>
        /// <param name="angle"></param>
        /// <param name="elem"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private static XYZ GetElemPoint(SetSanitaryData setSanitaryData, XYZ point, double angle, Element elem, Document doc)
        {
            // Requires an element with a LocationPoint.
            LocationPoint lp = elem.Location as LocationPoint;
            XYZ p = lp.Point;

            if (elem.Document.IsLinked)
            {
                // For a linked element, the location is passed through the linked-document helper
                // so it is expressed for the host document.
                LinkedDocument linkedDoc = RevitUtility.GetLinkedDocument(doc, elem.Id);
                p = linkedDoc.GetPointInLinkDocument(p);
            }

            // The instance's facing direction is turned about world Z by -angle (radians) and
            // scaled by the local point's horizontal distance; point.Z is ignored. For example,
            // local (3,4) with angle 0 and instance rotation 0 gives p + (0,5,0).
            point = Rotate(BasisZ(elem), new XYZ(0, 0, 1), -angle) * Math.Sqrt(point.X * point.X + point.Y * point.Y) + p;
            // Height is the active view's level elevation plus PointOffset converted from meters
            // to feet (×1000/304.8); an offset of 0.5 adds about 1.64 ft.
            point = new XYZ(point.X, point.Y, doc.ActiveView.GenLevel.Elevation + setSanitaryData.PointOffset * 1000 / 304.8);
            return point;
        }

        /// <summary>
        /// 获取实体的Z轴
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static XYZ BasisZ(Element elem)
        {
            LocationPoint lp = elem.Location as LocationPoint;
            // The world Y axis is rotated by the instance's rotation about Z: rotation 0 gives
            // (0,1,0), and π/2 gives (-1,0,0).
            XYZ BasisZ = Rotate(new XYZ(0, 1, 0), new XYZ(0, 0, 1), lp.Rotation);
            return BasisZ;
        }

        /// <summary>
        /// 旋转轴
        /// </summary>
        /// <param name="vect"></param>
        /// <param name="axis"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static XYZ Rotate(XYZ vect, XYZ axis, double angle)
        {
            // Rodrigues' formula R = u·uᵀ + cos(a)(I − u·uᵀ) + sin(a)[u]×. The axis must be of
            // unit length for a pure rotation; a positive angle turns counterclockwise when
            // looking down the axis.
            double u = axis.X;
            double v = axis.Y;
            double w = axis.Z;
            // Outer product u·uᵀ is the part of the vector along the axis, which stays unchanged.
            double[,] arrayu = new double[3, 3] { { u * u, u * v, u * w }, { v * u, v * v, v * w }, { w * u, w * v, w * w } };
            // Cross-product matrix [u]×, which supplies the sin term.
            double[,] arrayv = new double[3, 3] { { 0, -w, v }, { w, 0, -u }, { -v, u, 0 } };
            // I − u·uᵀ projects onto the plane perpendicular to the axis, which the cos term
            // scales.
            double[,] arrayMinusu = new double[3, 3] { { 1 - arrayu[0, 0], -arrayu[0, 1], -arrayu[0, 2] }, { -arrayu[1, 0], 1 - arrayu[1, 1], -arrayu[1, 2] }, { -arrayu[2, 0], -arrayu[2, 1], 1 - arrayu[2, 2] } };

            double[,] arrayR = new double[3, 3] {
                    { arrayu[0, 0] + Math.Cos( angle) * arrayMinusu[0, 0] + Math.Sin( angle) * arrayv[0, 0],
                      arrayu[0, 1] + Math.Cos( angle) * arrayMinusu[0, 1] + Math.Sin( angle) * arrayv[0, 1],
                      arrayu[0, 2] + Math.Cos( angle) * arrayMinusu[0, 2] + Math.Sin( angle) * arrayv[0, 2]
                    },
                    { arrayu[1, 0] + Math.Cos( angle) * arrayMinusu[1, 0] + Math.Sin( angle) * arrayv[1, 0],
                      arrayu[1, 1] + Math.Cos( angle) * arrayMinusu[1, 1] + Math.Sin( angle) * arrayv[1, 1],
                      arrayu[1, 2] + Math.Cos( angle) * arrayMinusu[1, 2] + Math.Sin( angle) * arrayv[1, 2]
                    },
                    { arrayu[2, 0] + Math.Cos( angle) * arrayMinusu[2, 0] + Math.Sin( angle) * arrayv[2, 0],
                      arrayu[2, 1] + Math.Cos( angle) * arrayMinusu[2, 1] + Math.Sin( angle) * arrayv[2, 1],
                      arrayu[2, 2] + Math.Cos( angle) * arrayMinusu[2, 2] + Math.Sin( angle) * arrayv[2, 2]
                    }
            };

            XYZ result = new XYZ(
                arrayR[0, 0] * vect.X + arrayR[0, 1] * vect.Y + arrayR[0, 2] * vect.Z,
                arrayR[1, 0] * vect.X + arrayR[1, 1] * vect.Y + arrayR[1, 2] * vect.Z,
                arrayR[2, 0] * vect.X + arrayR[2, 1] * vect.Y + arrayR[2, 2] * vect.Z);

            return result;
        }

        /// <summary>
        /// 获取空间或房间的边界曲线
        /// </summary>
        /// <param name="spaceOrRoom">元素</param>
        /// <returns></returns>
        public static List<Curve> GetSpaceOrRoomBoundaryCurve(Element spaceOrRoom)
        {
            // Returns null for anything other than a Space or a Room. All boundary loops are
            // flattened into one list, so loop separation is not kept.
            List<Curve> curveElm = new List<Curve>();
            IList<IList<BoundarySegment>> boundaryLists = null;

            if (spaceOrRoom is Space)
            {
                boundaryLists = (spaceOrRoom as Space).GetBoundarySegments(new SpatialElementBoundaryOptions());
            }
            else if (spaceOrRoom is Room)
            {
                boundaryLists = (spaceOrRoom as Room).GetBoundarySegments(new SpatialElementBoundaryOptions());
            }
            else
            {
                return null;
            }

            foreach (IList<BoundarySegment> boundaryList in boundaryLists)
            {
                foreach (BoundarySegment boundarySegment in boundaryList)
                {
                    // Null segments in a loop are skipped rather than passed to the curve helper.
                    if (null == boundarySegment)
                    {
                        continue;
                    }

                    Curve curve = UnifiedModified.GetBoundarySegmentCurve(boundarySegment);
                    curveElm.Add(curve);
                }
            }
            return curveElm;
        }

        /// <summary>
        /// 获取空间或房间的边界墙
        /// </summary>
        /// <param name="spaceOrRoom">元素</param>
        /// <returns></returns>
        public static List<Element> GetSpaceOrRoomBoundaryWall(Element spaceOrRoom)
        {
            // Returns null for anything other than a Space or a Room. One entry is added per
            // segment, exactly as GetBoundarySegmentElement returns it, with no category filter
            // and no de-duplication.
            List<Element> boundaryWall = new List<Element>();
            IList<IList<BoundarySegment>> boundaryLists = null;

            if (spaceOrRoom is Space)
            {
                boundaryLists = (spaceOrRoom as Space).GetBoundarySegments(new SpatialElementBoundaryOptions());
            }
            else if (spaceOrRoom is Room)
            {
                boundaryLists = (spaceOrRoom as Room).GetBoundarySegments(new SpatialElementBoundaryOptions());
            }
            else
            {
                return null;
            }

            Document doc = spaceOrRoom.Document;

            foreach (IList<BoundarySegment> boundaryList in boundaryLists)
            {
                boundaryWall.AddRange(boundaryList.Select(segment => UnifiedModified.GetBoundarySegmentElement(doc, segment)));
            }
            return boundaryWall;
        }
    }
}
