/*
 * Sorts the picked elements into per-kind lists, then copies them to other levels. Classify sends
 * plain family instances down a route chosen by their host, and every other element into a list
 * chosen by its class. CopyToLevels moves each connected group up or down by the elevation
 * difference and sets the copies' level. It then re-creates hosted instances on matching hosts
 * found on the target level. CmdCrossFloorCopy calls Classify before CopyToLevels.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Transfer.CommonUnit;
using Transfer.Utils;
using WelviVio.Revit.RevitExtension;

namespace Transfer.CrossFloor
{
    public partial class ClassificationBatchConverterData
    {
        /// <summary>
        /// 把要复制的构件分到各列表；宿主也在其中的依附构件随宿主一起复制，不另列
        /// </summary>
        public void Classify(List<Element> elements)
        {
            // Ids of the whole picked set, so a hosted instance can tell whether its host is
            // picked too.
            List<ElementId> ids = elements.ConvertAll(element => element.Id);
            foreach (Element element in elements)
            {
                // Exact type test: only plain FamilyInstance objects take the host route, and
                // subclasses go to the type switch instead.
                if (element.GetType() == typeof(FamilyInstance))
                {
                    ClassifyFamilyInstance(element as FamilyInstance, ids);
                    continue;
                }
                List<ElementId> list = GetElementsIdList(element);
                // Elements whose class the switch does not list are not added to any list.
                if (list != null)
                    list.Add(element.Id);
            }
        }

        private void ClassifyFamilyInstance(FamilyInstance instance, List<ElementId> ids)
        {
            Element host = instance.Host;
            // An unhosted instance joins the general instances. Wall-hosted and ceiling-hosted
            // instances are kept as objects because they are re-placed on a host later, and any
            // other host counts as a surface.
            if (host == null)
                m_GeneralFamilyInstancesId.Add(instance.Id);
            else if (ids.Contains(host.Id))
                return;
            else if (host is Wall)
                m_AttachedToWallOfFamilyInstances.Add(instance);
            else if (host is Ceiling)
                m_AttachedToCeilingOfFamilyInstances.Add(instance);
            else
                m_AttachedToSurfaceOfFamilyInstances.Add(instance);
        }

        private List<ElementId> GetElementsIdList(Element element)
        {
            switch (element)
            {
                case Railing _: return m_RailingGeneralElementsIdList;
                case Stairs _: return m_StairsGeneralElementsIdList;
                case Group _: return m_GroupGeneralElementsIdList;
                case RevitLinkInstance _: return m_RevitLinkInstanceGeneralElementsIdList;
                case Opening _: return m_OpeningGeneralElementsIdList;
                case TextNote _: return m_TextNoteGeneralElementsIdList;
                case Wall _: return m_WallGeneralElementsIdList;
                case Ceiling _: return m_CeilingGeneralElementsIdList;
                case Floor _: return m_FloorGeneralElementsIdList;
                case Pipe _: return m_PipeGeneralElementsIdList;
                case FlexPipe _: return m_FlexPipeGeneralElementsIdList;
                case Duct _: return m_DuctGeneralElementsIdList;
                case FlexDuct _: return m_FlexDuctGeneralElementsIdList;
                case CableTray _: return m_CableTrayGeneralElementsIdList;
                case Conduit _: return m_ConduitGeneralElementsIdList;
                case Wire _: return m_WiresList;
                // SpatialElement covers rooms, spaces and areas; zones share the same list.
                case SpatialElement _:
                case Zone _: return m_RoomsSpacesZonesAreasId;
                case IndependentTag _:
                case RoomTag _:
                case SpaceTag _:
                case AreaTag _: return m_TagId;
                case Dimension _: return m_DimensionsId;
            }
            return null;
        }

        /// <summary>
        /// 水管、风管按连接关系分组，与桥架、线管的分组相同
        /// </summary>
        private void MepSystemGrouping(List<ElementId> MEPCurveIdList, ref List<List<ElementId>> generalElementsIdList, ref List<ElementId> instanceIdList)
        {
            MepGrouping.Group(m_Doc, MEPCurveIdList, generalElementsIdList, instanceIdList);
        }

        /// <summary>
        /// 复制到各楼层：各组按楼层高差向上（下）复制，复制件改到目标楼层；依附构件放到目标楼层上对应的宿主上
        /// </summary>
        public void CopyToLevels(Level baseLevel, List<Level> levels, double tolerance)
        {
            List<List<ElementId>> groups = new List<List<ElementId>>();
            GetGeneralElementsIdList(ref groups);
            // The three hosted lists are merged because each kind is re-placed the same way.
            List<FamilyInstance> attached = m_AttachedToWallOfFamilyInstances.Concat(m_AttachedToCeilingOfFamilyInstances).Concat(m_AttachedToSurfaceOfFamilyInstances).ToList();
            foreach (Level level in levels)
            {
                // The offset is vertical only; e.g. a base at 0 and a target at 3.6 give
                // (0,0,3.6), and a lower target gives a negative Z.
                XYZ offset = new XYZ(0, 0, level.Elevation - baseLevel.Elevation);
                foreach (List<ElementId> group in groups)
                {
                    if (group.Count == 0)
                        continue;
                    // Distinct keeps a repeated id from being passed twice. Each returned copy is
                    // then moved onto the target level.
                    foreach (ElementId id in ElementTransformUtils.CopyElements(m_Doc, group.Distinct().ToList(), offset))
                        SetLevel(m_Doc.GetElement(id), level);
                }
                foreach (FamilyInstance instance in attached)
                    CopyAttached(instance, level, Transform.CreateTranslation(offset), tolerance);
            }
        }

        private static void SetLevel(Element element, Level level)
        {
            // Only the first of these parameters that exists and is writable gets the level; an
            // element with none of them keeps its old level.
            BuiltInParameter[] levelParameters = { BuiltInParameter.WALL_BASE_CONSTRAINT, BuiltInParameter.FAMILY_LEVEL_PARAM, BuiltInParameter.LEVEL_PARAM, BuiltInParameter.RBS_START_LEVEL_PARAM };
            foreach (BuiltInParameter levelParameter in levelParameters)
            {
                Parameter parameter = element.get_Parameter(levelParameter);
                if (parameter != null && !parameter.IsReadOnly)
                {
                    parameter.Set(level.Id);
                    return;
                }
            }
        }

        /// <summary>
        /// 依附构件按变换放到目标楼层的宿主上，朝向与参数同原构件；找不到宿主时不复制
        /// </summary>
        private void CopyAttached(FamilyInstance instance, Level level, Transform transform, double tolerance)
        {
            LocationPoint location = instance.Location as LocationPoint;
            XYZ point = Locator.GetNewPosition(location.Point, transform);
            Element host = FindHost(instance.Host, level, transform, tolerance, ref point);
            if (host == null)
                return;
            // Placed at the point FindHost may have moved onto the found host's line.
            FamilyInstance newInstance = m_Doc.Create.NewFamilyInstance(point, instance.Symbol, host, instance.StructuralType);
            ParameterCopier.CopyParameters(instance, ref newInstance);
            // The rotation difference is applied about a vertical axis built from point; e.g. a
            // source at 1.57 and a new instance at 0 get a 1.57-radian turn.
            double angle = location.Rotation - (newInstance.Location as LocationPoint).Rotation;
            if (!Geometry.IsEqual(angle, 0))
                ElementTransformUtils.RotateElement(m_Doc, newInstance.Id, point.HYGetUnBound(XYZ.BasisZ), angle);
        }

        /// <summary>
        /// 目标楼层上与原宿主同类的宿主：定位线与原宿主变换后的定位线平行、间距不超过容差的最近者（point 随之移到其上），
        /// 没有定位线的宿主取平面范围含 point 者
        /// </summary>
        private Element FindHost(Element oldHost, Level level, Transform transform, double tolerance, ref XYZ point)
        {
            LocationCurve oldCurve = oldHost.Location as LocationCurve;
            // The old host's location curve moved by the level offset; it is null when the host
            // has no location curve.
            FindCurveInfo newLocation = oldCurve == null ? null : Locator.GetNewPosition(oldCurve.Curve, transform, false);
            Element found = null;
            FindCurveInfo foundLocation = null;
            // The limit starts at the tolerance and shrinks with each match, so the host kept is
            // the nearest within tolerance. Because the test is less-or-equal, a tie goes to the
            // later element.
            double distance = tolerance;
            foreach (Element element in new FilteredElementCollector(m_Doc).OfClass(oldHost.GetType()))
            {
                // Only candidates on the target level are considered; copied hosts qualify because
                // SetLevel moved them there.
                if (element.LevelId != level.Id)
                    continue;
                LocationCurve curve = element.Location as LocationCurve;
                if (newLocation == null || curve == null)
                {
                    BoundingBoxXYZ box = element.get_BoundingBox(null);
                    // For hosts without a location line, the first element whose plan bounding box
                    // contains point is taken, and later box matches do not replace it.
                    if (found == null && box != null && box.Min.X <= point.X && point.X <= box.Max.X && box.Min.Y <= point.Y && point.Y <= box.Max.Y)
                        found = element;
                    continue;
                }
                FindCurveInfo location = new FindCurveInfo(curve.Curve);
                double dis = 0;
                // A host copied straight up has spacing 0. A parallel wall 0.1 away is accepted
                // only when the remaining limit is at least 0.1.
                if (location.IsParallel2ndOverlap(newLocation, point, ref dis) && Geometry.Lessthan_Or_Equal(dis, distance))
                {
                    distance = dis;
                    found = element;
                    foundLocation = location;
                }
            }
            if (foundLocation != null)
                point = point + newLocation.GetOffset(foundLocation, point);
            return found;
        }
    }
}
