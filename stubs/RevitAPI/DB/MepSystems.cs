// Stand-in for Revit's API MEP systems (Autodesk.Revit.DB.MEPSystem, MEPSystemType and the
// piping, mechanical and electrical kinds). A system type keeps its classification and
// abbreviation in its data; a system is an element of a type that groups the network of
// elements joined through connectors to the curves put into it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class MEPSystemType
    {
        public MEPSystemClassification SystemClassification
        {
            get { return (MEPSystemClassification)GetData("Classification", 0); }
        }

        internal string Abbreviation { get { return GetData("Abbreviation", ""); } set { SetData("Abbreviation", value); } }

        internal override IEnumerable<BuiltInParameter> ComputedParameters()
        {
            return base.ComputedParameters().Concat(new[] { BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM, BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM });
        }

        internal override Parameter GetComputedParameter(BuiltInParameter bip)
        {
            switch (bip)
            {
                case BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM: return Parameter.Computed(this, bip, "系统分类", () => SystemClassification.ToString());
                case BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM:
                case BuiltInParameter.RBS_DUCT_SYSTEM_ABBREVIATION_PARAM:
                    return Parameter.Computed(this, bip, "缩写", () => Abbreviation, v => Abbreviation = (string)v);
            }
            return base.GetComputedParameter(bip);
        }
    }

    public partial class MEPSystem
    {
        internal MEPSystemClassification MepClassification { get { var t = m_document.GetElement(m_typeId) as MEPSystemType; return t == null ? MEPSystemClassification.UndefinedSystemClassification : t.SystemClassification; } }

        /// <summary>The networks of the elements put into the system.</summary>
        private List<Element> Members()
        {
            var list = new List<Element>();
            foreach (var e in m_document.AllElements().Where(x => x.GetData<ElementId>("MepSystemId", null) == Id))
                foreach (var n in e.MepNetwork()) if (!list.Contains(n) && n.MepFindSystem() == this) list.Add(n);
            return list;
        }

        private static bool InNetwork(Element e)
        {
            return e is MEPCurve || e.m_category == BuiltInCategory.OST_PipeFitting || e.m_category == BuiltInCategory.OST_DuctFitting
                || e.m_category == BuiltInCategory.OST_PipeAccessory || e.m_category == BuiltInCategory.OST_DuctAccessory;
        }

        internal ElementSet MepSet(bool network)
        {
            var set = new ElementSet();
            foreach (var e in Members()) if (InNetwork(e) == network) set.Insert(e);
            return set;
        }

        /// <summary>The terminals and equipment of the system (not its curves and fittings).</summary>
        public ElementSet Elements { get { return MepSet(false); } }
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public partial class PipingSystem
    {
        public PipeSystemType SystemType { get { return (PipeSystemType)MepClassification; } }
        public ElementSet PipingNetwork { get { return MepSet(true); } }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public partial class MechanicalSystem
    {
        public DuctSystemType SystemType { get { return (DuctSystemType)MepClassification; } }
        public ElementSet DuctNetwork { get { return MepSet(true); } }
    }
}
