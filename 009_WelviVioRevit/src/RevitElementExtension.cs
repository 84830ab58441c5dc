/*
 * Extension methods that give Revit elements, connectors, vectors and a few annotation and datum
 * types shorter, null-tolerant access to common API queries. Connector work flows from an element
 * to its ConnectorManager (taken from a FamilyInstance's MEPModel or from an MEPCurve), then to a
 * Connector sequence, which the nearest, farthest, open-connector and system lookups scan.
 * Category predicates all go through IsCategory, and the duct and piping groupings combine those
 * predicates. The MEP parameter getters and setters share private helpers that read or write a
 * double and pass it through UnitConvert. The setters and type-changing wrappers change the model,
 * so Revit requires an open transaction when they run.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    /// <summary>
    /// Element类扩展
    /// </summary>
    public static class RevitElementExtension
    {
        /// <summary>
        /// Shared position tolerance: the value 0.05 is passed through UnitConvert.LengthToStd
        /// once, when the class is first used.
        /// </summary>
        public static double PointEqualTol = UnitConvert.LengthToStd(0.05);
        /// <summary>
        /// Shared angle tolerance of 2 degrees in radians, 2 * π / 180 ≈ 0.0349.
        /// </summary>
        public static double AngleEqualTol = 2 * Math.PI / 180;

        #region 参数
        public static Parameter GetParameter(this Element elem, BuiltInParameter parameterId)
        {
            return elem.get_Parameter(parameterId);
        }

        public static Parameter GetParameter(this Element elem, Definition definition)
        {
            return elem.get_Parameter(definition);
        }

        public static Parameter GetParameter(this Element elem, Guid guid)
        {
            return elem.get_Parameter(guid);
        }

        /// <summary>
        /// Reads the built-in mark parameter, and returns an empty string when the element has no
        /// such parameter.
        /// </summary>
        public static string GetMark(this Element elem)
        {
            var parameter = elem.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
            if (parameter == null)
            {
                return string.Empty;
            }

            return parameter.AsString();
        }

        public static Parameter GetParameter(this Element elem, string paramName)
        {
            return elem.LookupParameter(paramName);
        }
        #endregion

        /// <summary>
        /// 族的全部类型
        /// </summary>
        public static List<FamilySymbol> GetSymbols(this Family family)
        {
            // Resolves each symbol id in the family's own document and casts it directly, so an id
            // that does not resolve to a FamilySymbol throws an InvalidCastException instead of
            // being skipped.
            return family.GetFamilySymbolIds().Select(id => (FamilySymbol)family.Document.GetElement(id)).ToList();
        }

        /// <summary>
        /// 获取Element的“所在标高”属性值
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static Level GetHYLevel(this Element elem)
        {
            Level level = null;
            // The "as" cast yields null both when LevelId resolves to nothing and when it resolves
            // to a non-Level element.
            level = elem.Document.GetElementById(elem.LevelId) as Level;

            return level;
        }

        /// <summary>
        /// Moves pt, passed by reference, from a cell's origin to the text anchor for the given
        /// alignment. Vertically it adds the full cell height for top, half of cell height plus
        /// text height for middle, and the text height for bottom. Horizontally it adds a small
        /// inset for left, half the width for center, and the width less the inset for right.
        /// </summary>
        public static void GetTextNotePosition(ref XYZ pt,TextAlignFlags txtAlign, double dCellHeight, double dCellWidth
            , double txtHeight, double dpiY, double scale)
        {
            // Inset per unit of scale, derived from vertical DPI. With dpiY = 96 this gives 2 / 96
            // * 0.08333 ≈ 0.001736, and at scale 100 the inset is about 0.1736.
            double dCoeff = 2.0 / dpiY * 0.08333;//每俩个像素计算一下

            // The cases match exact flag combinations. Any other combination, including a single
            // flag, falls to default, which behaves like top-left.
            switch (txtAlign)
            {
                // Example: with pt at (0,0,0), cell height 10, dpiY 96 and scale 100, pt ends near
                // (0.1736, 9.8264, 0), inset right and down from the top-left corner.
                case (TextAlignFlags.TEF_ALIGN_TOP | TextAlignFlags.TEF_ALIGN_LEFT):
                    pt += XYZ.BasisY * dCellHeight;
                    pt += XYZ.BasisX * dCoeff * scale;
                    pt -= XYZ.BasisY * dCoeff * scale;
                    break;
                case (TextAlignFlags.TEF_ALIGN_MIDDLE | TextAlignFlags.TEF_ALIGN_LEFT):
                    // Middle rows use no vertical inset. The text is raised to halfway between the
                    // cell height and the text height.
                    pt += XYZ.BasisY * 0.5 * (dCellHeight + txtHeight); 
                    pt += XYZ.BasisX * dCoeff * scale;
                    break;
                case (TextAlignFlags.TEF_ALIGN_BOTTOM | TextAlignFlags.TEF_ALIGN_LEFT):
                    // Bottom alignment lifts the point by the text height and then adds the inset,
                    // so the text's top edge sits just above the cell bottom.
                    pt += XYZ.BasisY * txtHeight;
                    pt += XYZ.BasisX * dCoeff * scale;
                    pt += XYZ.BasisY * dCoeff * scale;           
                    break;
                case (TextAlignFlags.TEF_ALIGN_TOP | TextAlignFlags.TEF_ALIGN_CENTER):
                    pt += XYZ.BasisX * 0.5 * dCellWidth;
                    pt += XYZ.BasisY * dCellHeight;
                    pt -= XYZ.BasisY * dCoeff * scale;
                    break;
                case (TextAlignFlags.TEF_ALIGN_MIDDLE | TextAlignFlags.TEF_ALIGN_CENTER):
                    pt += XYZ.BasisX * 0.5 * dCellWidth;
                    pt += XYZ.BasisY * 0.5 * (dCellHeight + txtHeight);
                    break;
                case (TextAlignFlags.TEF_ALIGN_BOTTOM | TextAlignFlags.TEF_ALIGN_CENTER):
                    pt += XYZ.BasisY * txtHeight;
                    pt += XYZ.BasisX * 0.5 * dCellWidth;
                    pt += XYZ.BasisY * dCoeff * scale;
                    break;
                case (TextAlignFlags.TEF_ALIGN_TOP | TextAlignFlags.TEF_ALIGN_RIGHT):
                    pt += XYZ.BasisX * dCellWidth;
                    pt += XYZ.BasisY * dCellHeight;
                    pt -= XYZ.BasisX * dCoeff * scale;
                    pt -= XYZ.BasisY * dCoeff * scale;
                    break;
                case (TextAlignFlags.TEF_ALIGN_MIDDLE | TextAlignFlags.TEF_ALIGN_RIGHT):
                    pt += XYZ.BasisX * dCellWidth;
                    pt += XYZ.BasisY * 0.5 * (dCellHeight + txtHeight);
                    pt -= XYZ.BasisX * dCoeff * scale;                   
                    break;
                case (TextAlignFlags.TEF_ALIGN_BOTTOM | TextAlignFlags.TEF_ALIGN_RIGHT):
                    pt += XYZ.BasisX * dCellWidth;
                    pt += XYZ.BasisY * txtHeight;
                    pt -= XYZ.BasisX * dCoeff * scale;
                    pt += XYZ.BasisY * dCoeff * scale;
                    break;
                default:
                    pt += XYZ.BasisY * dCellHeight;
                    pt += XYZ.BasisX * dCoeff * scale;
                    pt -= XYZ.BasisY * dCoeff * scale;
                    break;
            }
        }

        /// <summary>
        /// Offsets a text point by quadrant code and view scale. Codes 1 and 4 shift along +X by 60
        /// / 304.8, and codes 3 and 4 drop by dH * scale. Every code, including 2 and unknown
        /// values, then rises by 0.8 * dH * scale.
        /// </summary>
        public static XYZ GetTextNotePosition(XYZ ptText, int quar, double dH, double dWidth,View view)
        {
            XYZ pt = ptText;
            XYZ pt1 = null;
            if (quar == 1)
            {
                pt += XYZ.BasisX * 60 / 304.8;
            }
            else if(quar==3)
            {
                pt1 = -XYZ.BasisY * dH * view.Scale;
                pt += pt1;
            }
            else if(quar==4)
            {
                pt1 = -XYZ.BasisY * dH * view.Scale;
                pt += XYZ.BasisX * 60 / 304.8;
                pt += pt1;
            }
            // Example: for quar 3 with dH 0.01 and scale 100, the point first drops by 1.0 and
            // then rises by 0.8, a net change of -0.2 in Y. For quar 2 the net change is only
            // +0.8.
            pt += XYZ.BasisY * dH * view.Scale * 0.8;
            
            return pt;
        }

        #region  Connector
        /// <summary>
        /// Null-tolerant view of a ConnectorSet. OfType keeps only the entries that are Connector
        /// instances, and a null set yields an empty sequence so callers can chain LINQ without
        /// checks.
        /// </summary>
        public static IEnumerable<Connector> AsEnumerable(this ConnectorSet connectorSet)
        {
            if (connectorSet != null)
            {
                return connectorSet.OfType<Connector>();
            }

            return Enumerable.Empty<Connector>();
        }

        public static IEnumerable<Connector> AsEnumerable(this ConnectorManager connectorManager)
        {
            if (connectorManager != null)
            {
                return connectorManager.Connectors.AsEnumerable();
            }

            return Enumerable.Empty<Connector>();
        }

        /// <summary>
        /// 计算连接件到指定点的距离
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static double GetDistanceTo(this Connector connector, XYZ point)
        {
            return connector.Origin.DistanceTo(point);
        }

        /// <summary>
        /// Membership test against the params list. An empty list always gives false.
        /// </summary>
        public static bool IsTypeMatch(this Connector connector, params ConnectorType[] connectorTypes)
        {
            return connectorTypes.Contains(connector.ConnectorType);
        }

        /// <summary>
        /// Predicate
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        public static bool IsEndOrCurveOrPhysical(this Connector connector)
        {
            return connector.IsTypeMatch(ConnectorType.End, ConnectorType.Curve, ConnectorType.Physical);
        }

        /// <summary>
        /// 忽略 ConnectorType.Logical
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="connectorOther"></param>
        /// <returns></returns>
        public static bool IsSamePositionTo(this Connector connector, Connector connectorOther)
        {
            // Connectors that are already joined count as the same position without any geometry
            // check.
            if (connector.IsConnectedTo(connectorOther))
            {
                return true;
            }

            // Otherwise both connectors must share a type, both must be End, Curve or Physical,
            // and their origins must match under XYZ.IsAlmostEqualTo. Failing any one of these
            // gives false.
            if (connector.ConnectorType != connectorOther.ConnectorType
                || !connector.IsEndOrCurveOrPhysical()
                || !connectorOther.IsEndOrCurveOrPhysical()
                || !connector.Origin.IsAlmostEqualTo(connectorOther.Origin))
            {
                return false;
            }

            // Only End, Curve and Physical references take part. Logical connectors are filtered
            // out of both reference lists.
            var allRefs1 = connector.AllRefs.AsEnumerable().Where(IsEndOrCurveOrPhysical);
            var allRefs2 = connectorOther.AllRefs.AsEnumerable().Where(IsEndOrCurveOrPhysical);

            // The final test needs at least one reference from each side that
            // ConnectorPositionEquality treats as equal.
            var allRefs = allRefs1.Intersect(allRefs2, new ConnectorPositionEquality());

            return allRefs.Any();
        }

        /// <summary>
        /// Compares the connectors' Z axes, their facing directions. The result is in radians, 0
        /// for aligned and π for opposed.
        /// </summary>
        public static double GetAngleTo(this Connector connector, Connector connectorOther)
        {
            XYZ v1 = connector.CoordinateSystem.BasisZ;
            XYZ v2 = connectorOther.CoordinateSystem.BasisZ;
            return v1.AngleTo(v2);
        }

        /// <summary>
        /// 获取与本连接件有关联的另一连接件
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        public static Connector GetConnectedConnector(this Connector connector)
        {
            // A null or unconnected connector gives null before AllRefs is touched.
            if (connector == null || !connector.IsConnected)
            {
                return null;
            }

            // Skips references owned by the same element, such as the element's own other
            // connectors, and Logical references. The first remaining match wins, and none gives
            // null.
            return connector.AllRefs.AsEnumerable()
                .FirstOrDefault(c => c.Owner.Id != connector.Owner.Id && c.IsEndOrCurveOrPhysical());
        }

        /// <summary>
        /// Picks the domain-specific system type and casts its numeric value to
        /// MEPSystemClassification. A null connector or any other domain gives the enum default.
        /// </summary>
        public static MEPSystemClassification GetSystemClass(this Connector connector)
        {
            if (connector == null)
            {
                return default(MEPSystemClassification);
            }
            switch (connector.Domain)
            {
                case Domain.DomainPiping:
                    return (MEPSystemClassification)connector.PipeSystemType;
                case Domain.DomainHvac:
                    return (MEPSystemClassification)connector.DuctSystemType;
                case Domain.DomainElectrical:
                    return (MEPSystemClassification)connector.ElectricalSystemType;
                default:
                    return default(MEPSystemClassification);
            }
        }

        public static string GetSystemName(this Connector connector)
        {
            if (connector != null)
            {
                // Gives an empty string, not null, when the connector is null or belongs to no MEP
                // system.
                return connector.MEPSystem != null ? connector.MEPSystem.Name : "";
            }
            return "";
        }

        /// <summary>
        /// Linear scan for the minimum origin distance. The sequence is enumerated several times
        /// (Any, Count, then foreach), so a lazily built sequence is re-evaluated each time.
        /// </summary>
        public static Connector GetNearestConnector(this IEnumerable<Connector> connectors, XYZ point)
        {
            if (connectors == null || !connectors.Any())
            {
                return null;
            }

            if (connectors.Count() == 1)
            {
                return connectors.First();
            }

            Connector connectorFound = null;
            double shortestDistance = double.MaxValue;

            foreach (var connector in connectors)
            {
                var distance = connector.GetDistanceTo(point);
                // The strict comparison keeps the earliest connector on ties. For distances 3, 1,
                // 1 the second connector is returned.
                if (distance < shortestDistance)
                {
                    connectorFound = connector;
                    shortestDistance = distance;
                }
            }

            return connectorFound;
        }

        public static Connector GetFarestConnector(this IEnumerable<Connector> connectors, XYZ point)
        {
            if (connectors == null || !connectors.Any())
            {
                return null;
            }

            if (connectors.Count() == 1)
            {
                return connectors.First();
            }

            Connector connectorFound = null;
            // Starting at MinValue means the first connector always replaces the null. As with the
            // nearest search, ties keep the earliest.
            double longestDistance = double.MinValue;

            foreach (var connector in connectors)
            {
                var distance = connector.GetDistanceTo(point);
                if (distance > longestDistance)
                {
                    connectorFound = connector;
                    longestDistance = distance;
                }
            }

            return connectorFound;
        }

        public static bool HasConnectors(this Element element)
        {
            // Same two shapes that GetConnectorManager resolves: any MEPCurve, or a FamilyInstance
            // carrying an MEPModel.
            return element is MEPCurve || (element is FamilyInstance && null != (element as FamilyInstance).MEPModel);
        }

        public static ConnectorManager GetConnectorManager(this Element element)
        {
            // A FamilyInstance without an MEPModel returns null here and never reaches the
            // MEPCurve check.
            if (element is FamilyInstance)
            {
                if ((element as FamilyInstance).MEPModel != null)
                {
                    return (element as FamilyInstance).MEPModel.ConnectorManager;
                }

                return null;
            }

            if (element is MEPCurve)
            {
                return (element as MEPCurve).ConnectorManager;
            }

            return null;
        }

        public static IEnumerable<Connector> GetConnectors(this Element element)
        {
            var connectorManager = element.GetConnectorManager();
            if (connectorManager != null)
            {
                return connectorManager.AsEnumerable();
            }

            return Enumerable.Empty<Connector>();
        }

        /// <summary>
        /// The predicate is applied lazily, so it runs each time the returned sequence is
        /// enumerated.
        /// </summary>
        public static IEnumerable<Connector> GetConnectors(this Element element, Func<Connector, bool> predicate)
        {
            var connectors = element.GetConnectors();
            if (connectors != null)
            {
                return connectors.Where(predicate);
            }

            return Enumerable.Empty<Connector>();
        }

        public static IEnumerable<Connector> GetConnectors(this Element element, ConnectorType connType)
        {
            return GetConnectors(element, con => con.ConnectorType == connType);
        }

        public static Connector GetNearestConnector(this Element elem,XYZ selectPoint)
        {
            try
            {
                // Any exception while reading connectors or measuring distances is caught below,
                // and null is returned.
                IEnumerable<Connector> connectors = elem.GetConnectors();
                if (connectors == null || !connectors.Any())
                {
                    return null;
                }
                return connectors.GetNearestConnector(selectPoint);
            }
            catch 
            {
                
            }
            return null;

        }

        /// <summary>
        /// Unlike the nearest lookup, this overload has no try/catch, so API exceptions reach the
        /// caller.
        /// </summary>
        public static Connector GetFarestConnector(this Element elem,XYZ selectPoint)
        {
            IEnumerable<Connector> connectors = elem.GetConnectors();
            if (connectors == null || !connectors.Any())
            {
                return null;
            }
            return connectors.GetFarestConnector(selectPoint);
            
        }
        /// <summary>
        /// 获取未连接的Connector
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static Connector GetFirstOpenConnector(this Element elem)
        {
            IEnumerable<Connector> connectors = elem.GetConnectors();
            if (connectors != null)
            {
                // Returns the first connector with no attachment in manager order. Null comes back
                // when every connector is connected or there are none.
                return connectors.FirstOrDefault(con => !con.IsConnected);
            }
            return null;
        }

        /// <summary>
        /// 获取族及类型名称
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        public static string GetFamilyInstanceName(this FamilyInstance fi)
        {
            if (fi == null)
                return string.Empty;

            string typeName = fi.Name;
            string familyName = fi.Symbol.Family.Name;
            // Joins names as family/type. For example, family "Elbow" with type "Standard" gives
            // "Elbow/Standard".
            return familyName + "/" + typeName;
        }
        #endregion

        #region 查找元素
        /// <summary>
        /// Element 所属大类
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="buildInCat"></param>
        /// <returns></returns>

        public static bool IsCategory(this Element elem, BuiltInCategory buildInCat)
        {
            if (elem == null)
            {
                return false;
            }

            // The category is resolved from the element's own document settings, so the check is
            // per document.
            Category cat = elem.Document.Settings.Categories.get_Item(buildInCat);

            // Matches by category name, not by id. A null lookup result gives false.
            return cat != null && elem.Category.Name == cat.Name;
        }

        /// <summary>
        /// 是否属于某种机电System
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static bool IsMEPSystemObject(this Element elem)
        {
            return elem.IsDuctSystemObject() || elem.IsPipingSystemObject();
        }

        public static bool IsMEPCurve(this Element elem)
        {
            return elem is MEPCurve;
        }

        public static bool IsDuctSystemObject(this Element elem)
        {
            // The duct grouping covers ducts, flex ducts, accessories, fittings and terminals,
            // while the piping grouping below has no terminal or fixture check.
            return elem.IsDuct() || elem.IsFlexDuct() || elem.IsDuctAccessory() || elem.IsDuctFitting() || elem.IsDuctTerminal();
        }

        public static bool IsPipingSystemObject(this Element elem)
        {
            return elem.IsPipe() || elem.IsPipeAccessory() || elem.IsPipeFitting() || elem.IsFlexPipe();
        }

        #region 风系统
        //风管
        public static bool IsDuct(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_DuctCurves);
        }
        //软风管
        public static bool IsFlexDuct(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_FlexDuctCurves);
        }
        //风管管件
        public static bool IsDuctFitting(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_DuctFitting);
        }
        //风管附件
        public static bool IsDuctAccessory(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_DuctAccessory);
        }
        //风道末端
        public static bool IsDuctTerminal(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_DuctTerminal);
        }

        #endregion

        #region 水系统

        //管
        public static bool IsPipe(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_PipeCurves);
        }

        //软管
        public static bool IsFlexPipe(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_FlexPipeCurves);
        }
        //管件
        public static bool IsPipeFitting(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_PipeFitting);
        }

        public static bool IsFixtures(this Element element)
        {
            return element.IsCategory((BuiltInCategory)(-2000140));
        }
        //管道附件
        public static bool IsPipeAccessory(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_PipeAccessory);
        }

        #endregion

        public static bool IsMechanicalEquipment(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_MechanicalEquipment);
        }
        public static MEPModel GetMEPModel(this Element element)
        {
            FamilyInstance famIns = element as FamilyInstance;
            return famIns?.MEPModel;
        }
        public static MEPSystemClassification GetSystemClass(this Element element)
        {
            // Only the first connector decides the classification. An element without connectors
            // gets the enum default.
            var connectors = element.GetConnectors();
            if (connectors == null || !connectors.Any())
            {
                return default(MEPSystemClassification);
            }
            return connectors.FirstOrDefault().GetSystemClass();
        }
        #endregion

        #region 与风水系统相关

        /// <summary>
        /// 计算与指定点较近的ConnectorElement距离
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static double GetConnectorMinDistanceTo(this Element elem, XYZ point)
        {
            // Goes through the exception-catching nearest lookup, so failures also end in the
            // MaxValue result.
            var connector = elem.GetNearestConnector(point);
            if (connector != null)
            {
                return connector.Origin.DistanceTo(point);
            }

            // MaxValue lets callers search for a minimum across elements without special-casing
            // those that have no connectors.
            return double.MaxValue;
        }

        public static bool ContainsSystemName(this Element elem, string systemName)
        {
            // Starts true, so a null system name counts as containing any search text. Otherwise
            // the check uses string.Contains, which is case-sensitive.
            bool is1 = true;
            string str = GetSystemName(elem);
            if (str != null)
                is1 = str.Contains(systemName);

            return is1;
        }

        public static bool HasParameter(this Element elem, BuiltInParameter parameterId)
        {
            return null != elem.get_Parameter(parameterId);
        }

        public static string GetSystemName(this Element elem)
        {
            var parameter = elem.get_Parameter(BuiltInParameter.RBS_SYSTEM_NAME_PARAM);
            if (parameter == null)
            {
                return "";
            }
            return parameter.AsString();
        }

        /// <summary>
        /// 是否回风管
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static bool IsDuctReturnSystem(this Element elem)
        {
            // Looks up the element the system-type parameter points to; false whenever it is
            // missing or not a MechanicalSystemType.
            var parameter = elem.get_Parameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM);
            if (parameter == null)
            {
                return false;
            }
            ElementId sysId = parameter.AsElementId();
            var system = elem.Document.GetElementById(sysId) as MechanicalSystemType;
            if (system == null)
            {
                return false;
            }
            // Only ReturnAir counts. Other classifications, including exhaust, give false.
            return system.SystemClassification == MEPSystemClassification.ReturnAir;
        }

        #endregion

        #region 机电参数

        /// <summary>
        /// A missing parameter reads as 0, so callers cannot tell an absent parameter from a stored
        /// zero.
        /// </summary>
        private static double GetParameterValue(this Element elem, BuiltInParameter builtInParam)
        {
            var parameter = elem.get_Parameter(builtInParam);
            if (parameter == null)
            {
                return 0;
            }

            return parameter.AsDouble();
        }

        /// <summary>
        /// Writes nothing and reports nothing when the parameter is missing. Parameter.Set needs an
        /// open transaction.
        /// </summary>
        private static void SetParameterValue(this Element elem, BuiltInParameter builtInParam, double valueImperial)
        {
            var parameter = elem.get_Parameter(builtInParam);
            if (parameter != null)
            {
                parameter.Set(valueImperial);
            }
        }
        /// <summary>
        /// 风管管道实例的属性值，浮点数，内部公制
        /// ducts, pipes, fabricationhangers
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="builtInParam"></param>
        /// <returns></returns>
        public static double GetDistance(this Element elem, BuiltInParameter builtInParam)
        {
            double value = GetParameterValue(elem, builtInParam);
            // Every length-style getter, including GetCurveLength, passes the raw double through
            // UnitConvert.LengthToInternal. The setters use the matching ToStd conversions in the
            // opposite direction.
            return UnitConvert.LengthToInternal(value);
        }

        public static string GetRevitNumber(this Element elem)
        {
            // Only these four curve types return a mark. All other elements, and curves whose mark
            // has no value, give an empty string.
            if (elem is Duct || elem is Pipe || elem is FlexDuct || elem is FlexPipe)
            {
                var parameter = elem.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);

                if (parameter != null && parameter.HasValue)
                {
                    return parameter.AsString();
                }
            }
            return "";
        }
        /// <summary>
        /// ducts, pipes, fabricationhangers, ductfittings, pipefittings
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="builtInParam"></param>
        /// <returns></returns>
        public static double GetCurveLength(this Element elem, BuiltInParameter builtInParam = BuiltInParameter.CURVE_ELEM_LENGTH)
        {
            return GetDistance(elem, builtInParam);
        }

        /// <summary>
        /// Duct、Pipe、 Conduit实例的属性值，浮点数，内部公制
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="builtInParam"></param>
        /// <returns></returns>
        public static double GetVelocity(this Element elem, BuiltInParameter builtInParam = BuiltInParameter.RBS_VELOCITY)
        {
            double value = GetParameterValue(elem, builtInParam);
            return UnitConvert.VelocityToInternal(value);

        }
        /// <summary>
        /// Duct 实例的属性值，浮点数，内部公制
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="builtInParam"></param>
        /// <returns></returns>
        public static double GetFlow(this Element elem, BuiltInParameter builtInParam = BuiltInParameter.RBS_DUCT_FLOW_PARAM)
        {
            double value = GetParameterValue(elem, builtInParam);
            return UnitConvert.FlowToInternal(value);
        }
        /// <summary>
        /// Duct 实例的属性值，浮点数，内部公制
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="builtInParam"></param>
        /// <returns></returns>
        public static double GetAdditionFlow(this Element elem, BuiltInParameter builtInParam = BuiltInParameter.RBS_DUCT_SAFETY_FLOW_PARAM)
        {
            double value = GetParameterValue(elem, builtInParam);
            return UnitConvert.FlowToInternal(value);
        }

        public static double GetPressure(this Element elem, BuiltInParameter builtInParam)
        {
            double value = GetParameterValue(elem, builtInParam);
            return UnitConvert.PressureToInternal(value);
        }

        public static void SetDistance(this Element elem, BuiltInParameter builtInParam, double value)
        {
            // The caller's value is converted with LengthToStd before the write, mirroring
            // GetDistance. Values read with GetDistance round-trip through this method.
            double valueImperial = UnitConvert.LengthToStd(value);
            elem.SetParameterValue(builtInParam, valueImperial);
        }

        public static void SetVelocity(this Element elem, BuiltInParameter builtInParam, double value)
        {
            double valueImperial = UnitConvert.VelocityToStd(value);
            elem.SetParameterValue(builtInParam, valueImperial);
        }

        public static void SetFlow(this Element elem, BuiltInParameter builtInParam, double value)
        {
            double valueImperial = UnitConvert.FlowToStd(value);
            elem.SetParameterValue(builtInParam, valueImperial);
        }

        #endregion
        #region 方向向量
        public static bool IsParallelTo(this XYZ vec1, XYZ vec2)
        {
            XYZ newVec1 = vec1.Normalize();
            XYZ newVec2 = vec2.Normalize();
            // Both vectors are normalized first, so only direction matters, and anti-parallel
            // vectors also count as parallel.
            return newVec1.IsAlmostEqualTo(newVec2) || newVec1.IsAlmostEqualTo(newVec2.Negate());
        }

        public static bool IsSameDirectionTo(this XYZ vec1, XYZ vec2)
        {
            return vec1.Normalize().IsAlmostEqualTo(vec2.Normalize());
        }

        public static bool IsPerpendicularTo(this XYZ vec1, XYZ vec2)
        {
            // The dot product is not normalized, so the 0.001 tolerance scales with vector length.
            // Unit vectors (1,0,0) and (0,1,0) give 0 and pass.
            return Math.Abs(vec1.DotProduct(vec2)) < 0.001;
        }

        public static bool IsPerpendicularTo(this XYZ vec, PlanarFace plane)
        {
            // A vector is perpendicular to a face exactly when it is parallel to the face normal,
            // in either direction.
            return vec.IsParallelTo(plane.FaceNormal);
        }

        public static bool IsParallelToXYPlane(this XYZ vec)
        {
            return Math.Abs(vec.Z) < 0.001;
        }

        public static XYZ Polar(this XYZ basePoint, XYZ vec)
        {
            return basePoint + vec;
        }

        public static XYZ Polar(this XYZ basePoint, double angle, double length)
        {
            // Uses sine for X and cosine for Y, so angle 0 points along +Y and angles turn
            // clockwise. For example, angle π/2 with length 2 from the origin gives about (2, 0,
            // 0).
            return basePoint + length * new XYZ(Math.Sin(angle), Math.Cos(angle), 0);
        }

        #endregion

        #region Curve

        /// <summary>
        /// 获取围合图添加的线
        /// </summary>
        /// <param name="segment">边界线</param>
        /// <returns></returns>
        public static Curve GetCurve(this BoundarySegment segment)
        {
            Curve curve = null;
            curve = segment.GetCurve();

            return curve;
        }

        public static Element GetElement(this BoundarySegment segment, Document doc)
        {
            if (doc == null)
                return null;

            Element elem = null;
            elem = doc.GetElement(segment.ElementId);

            return elem;
        }

        public static XYZ FaceNormal(this PlanarFace face)
        {
            XYZ faceNormal = null;
            faceNormal = face.FaceNormal;

            return faceNormal;
        }

        /// <summary>
        /// 获取文字标注的指引线
        /// </summary>
        /// <param name="textNote"></param>
        /// <returns></returns>
        public static LeaderArray HyGetLeaders(this TextNote textNote)
        {
            LeaderArray leaders = null;
            leaders = new LeaderArray();

            // Collects the leaders into a new LeaderArray in the order GetLeaders returns them.
            foreach (Leader leader in textNote.GetLeaders())
            {
                leaders.Append(leader);
            }

            return leaders;
        }

        /// <summary>
        /// 获取全局注释符号的指引线  CheckPass
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public static LeaderArray HyGetLeaders(this AnnotationSymbol symbol)
        {
            LeaderArray leaders = null;
            leaders = new LeaderArray();

            foreach (Leader leader in symbol.GetLeaders())
            {
                leaders.Append(leader);
            }

            return leaders;
        }

        /// <summary>
        /// 获取视图底图的参数
        /// </summary>
        /// <param name="viewplan"></param>
        /// <returns></returns>
        public static Parameter GetUnderLayParameter(this ViewPlan viewplan)
        {
            Parameter param = null;
            // Goes through this class's BuiltInParameter overload, so a view without the underlay
            // parameter gives null.
            param = viewplan.GetParameter(BuiltInParameter.PLAN_VIEW_UNDERLAY_ID);

            return param;
        }

        /// <summary>
        /// 获取轴线的类型
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        public static GridType GetGridType(this Grid grid)
        {
            GridType gridType = null;
            Document doc = grid.Document;
            gridType = doc.GetElement(grid.GetTypeId()) as GridType;

            return gridType;
        }

        /// <summary>
        /// 将轴线延伸到所有标高
        /// </summary>
        /// <param name="grid"></param>
        public static void HyExtendToAllLevels(this Grid grid)
        {
            // Wraps Grid.Maximize3DExtents, which changes the model and so requires an open
            // transaction.
            grid.Maximize3DExtents();
        }
        /// <summary>
        /// 获取参照平面的平面
        /// </summary>
        /// <param name="refPlane"></param>
        /// <returns></returns>
        public static Plane GetRefPlane(this ReferencePlane refPlane)
        {
            Plane plane = null;
            plane = refPlane.GetPlane();

            return plane;
        }

        /// <summary>
        /// 获取标高所在平面的参照
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static Reference PlaneReference(this Level level)
        {
            Reference reference = null;
            reference = level.GetPlaneReference();

            return reference;
        }

        /// <summary>
        /// 更改标高的类型
        /// </summary>
        /// <param name="level"></param>
        /// <param name="levelType"></param>
        public static void ChangeLevelType(this Level level, LevelType levelType)
        {
            // Changes the model like the setters above, and only accepts a type valid for levels.
            level.ChangeTypeId(levelType.Id);
        }

        /// <summary>
        /// 获取标高的类型
        /// </summary>
        /// <param name="level"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static LevelType GetLevelType(this Level level, Document doc)
        {
            // The type id is resolved in the passed document, so the caller must pass the level's
            // own document. Otherwise the result may be null or an unrelated element.
            LevelType levelType = null;
            levelType = doc.GetElement(level.GetTypeId()) as LevelType;

            return levelType;
        }
        #endregion


    }

}
