/*
 * Gives callers a single way to write Revit calls for family symbol activation, room boundary
 * segments, shared parameter definitions, duct geometry and the default fittings of a duct type.
 * Fitting helpers come in pairs for each fitting kind. A Check method compares the name of the
 * type stored in one parameter of a duct's type, and a Set method writes a family symbol id into
 * that same parameter.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;

namespace WelviVio.Revit
{
    /// <summary>各 Revit 版本间有差异的接口的统一写法</summary>
    public static class UnifiedModified
    {
        public static void ActivateFamilySymbol(this FamilySymbol familySymbol)
        {
            Assist.RevitVersionFuncs.FamilySymbolActivate(familySymbol);
        }

        public static Curve GetBoundarySegmentCurve(BoundarySegment segment) { return segment.GetCurve(); }

        public static Element GetBoundarySegmentElement(Document doc, BoundarySegment segment) { return segment.GetElement(doc); }

        /// <summary>组中已有同名参数定义则返回它，否则新建</summary>
        public static Definition GetDefinition(DefinitionGroup group, string name, ParameterType type, bool visible)
        {
            // get_Item returns null for a missing name, which triggers creation; an existing
            // definition is returned whatever its ParameterType or visibility.
            return group.Definitions.get_Item(name) ?? group.Definitions.Create(new ExternalDefinitionCreationOptions(name, type) { Visible = visible });
        }

        /// <summary>风管实体的全部边</summary>
        public static IList<Edge> GetDuctEdges(this Duct duct)
        {
            List<Edge> edges = new List<Edge>();
            // Uses default Options and reads only top-level Solid objects, so edges inside a
            // nested geometry instance are not collected.
            foreach (GeometryObject obj in duct.get_Geometry(new Options()))
            {
                Solid solid = obj as Solid;
                if (solid == null) continue;
                foreach (Edge edge in solid.Edges) edges.Add(edge);
            }
            return edges;
        }

        /// <summary>管段类别；本版本 Revit 没有时为 INVALID（-1）</summary>
        public static BuiltInCategory GetPipeSegments() { return BuiltInCategory.INVALID; }

        /// <summary>
        /// The as cast gives null when LevelId resolves to nothing or to an element that is not a
        /// Level.
        /// </summary>
        public static Level GetLevel(this Room room) { return room.Document.GetElement(room.LevelId) as Level; }

        private static bool CheckDuctSetFitting(Duct duct, BuiltInParameter fitting, string fsName)
        {
            Parameter para = duct.DuctType.get_Parameter(fitting);
            Element symbol = para == null ? null : duct.Document.GetElement(para.AsElementId());
            // A missing parameter or an unresolved id compares as an empty name, so fsName ""
            // matches a duct type with no fitting set; the comparison is case-sensitive.
            return (symbol == null ? "" : symbol.Name) == fsName;
        }

        private static bool DuctSetFitting(DuctType ductType, BuiltInParameter fitting, FamilySymbol fs)
        {
            Parameter para = ductType.get_Parameter(fitting);
            // Returns false when the type lacks the parameter or Parameter.Set fails; the write
            // needs an open transaction.
            return para != null && para.Set(fs.Id);
        }

        /// <summary>
        /// Check methods read the duct's current DuctType, and each selects one default-fitting
        /// parameter; the TYDF pair uses the multishape transition parameter.
        /// </summary>
        public static bool CheckDuctSetFittingElbow(this Duct duct, string fsName) { return CheckDuctSetFitting(duct, BuiltInParameter.RBS_CURVETYPE_DEFAULT_ELBOW_PARAM, fsName); }
        public static bool CheckDuctSetFittingTee(this Duct duct, string fsName) { return CheckDuctSetFitting(duct, BuiltInParameter.RBS_CURVETYPE_DEFAULT_TEE_PARAM, fsName); }
        public static bool CheckDuctSetFittingCross(this Duct duct, string fsName) { return CheckDuctSetFitting(duct, BuiltInParameter.RBS_CURVETYPE_DEFAULT_CROSS_PARAM, fsName); }
        public static bool CheckDuctSetFittingTrans(this Duct duct, string fsName) { return CheckDuctSetFitting(duct, BuiltInParameter.RBS_CURVETYPE_DEFAULT_TRANSITION_PARAM, fsName); }
        public static bool CheckDuctSetFittingTakeOff(this Duct duct, string fsName) { return CheckDuctSetFitting(duct, BuiltInParameter.RBS_CURVETYPE_DEFAULT_TAKEOFF_PARAM, fsName); }
        public static bool CheckDuctSetFittingTYDF(this Duct duct, string fsName) { return CheckDuctSetFitting(duct, BuiltInParameter.RBS_CURVETYPE_MULTISHAPE_TRANSITION_PARAM, fsName); }

        /// <summary>
        /// The Set methods write to the DuctType itself, so the change applies to every duct of
        /// that type.
        /// </summary>
        public static bool DuctSetFittingElbow(this DuctType ductType, FamilySymbol fs) { return DuctSetFitting(ductType, BuiltInParameter.RBS_CURVETYPE_DEFAULT_ELBOW_PARAM, fs); }
        public static bool DuctSetFittingTee(this DuctType ductType, FamilySymbol fs) { return DuctSetFitting(ductType, BuiltInParameter.RBS_CURVETYPE_DEFAULT_TEE_PARAM, fs); }
        public static bool DuctSetFittingCross(this DuctType ductType, FamilySymbol fs) { return DuctSetFitting(ductType, BuiltInParameter.RBS_CURVETYPE_DEFAULT_CROSS_PARAM, fs); }
        public static bool DuctSetFittingTrans(this DuctType ductType, FamilySymbol fs) { return DuctSetFitting(ductType, BuiltInParameter.RBS_CURVETYPE_DEFAULT_TRANSITION_PARAM, fs); }
        public static bool DuctSetFittingTakeOff(this DuctType ductType, FamilySymbol fs) { return DuctSetFitting(ductType, BuiltInParameter.RBS_CURVETYPE_DEFAULT_TAKEOFF_PARAM, fs); }
        public static bool DuctSetFittingTYDF(this DuctType ductType, FamilySymbol fs) { return DuctSetFitting(ductType, BuiltInParameter.RBS_CURVETYPE_MULTISHAPE_TRANSITION_PARAM, fs); }
    }
}
