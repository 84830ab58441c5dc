/*
 * Splits pipes and ducts into connected groups by walking their connectors, so that each run is
 * copied together with the fittings between its pieces. The caller's lists are changed in place:
 * anything reached through a connector is removed from the curve and instance lists, so it is
 * neither grouped again nor copied twice.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Transfer.CommonUnit
{
    /// <summary>
    /// 水管、风管按连接关系分组
    /// </summary>
    public static class MepGrouping
    {
        /// <summary>
        /// 每根尚未分组的管道与经连接件连到的管件、管道为一组；连到的管道从 curveIds、管件从 instanceIds 中去掉
        /// </summary>
        public static void Group(Document doc, List<ElementId> curveIds, List<List<ElementId>> groups, List<ElementId> instanceIds)
        {
            for (int i = 0; i < curveIds.Count; i++)
            {
                List<ElementId> group = new List<ElementId> { curveIds[i] };
                // The group grows while it is being iterated, so connectors of newly added pipes
                // and fittings are walked too. This gives a breadth-first walk.
                for (int j = 0; j < group.Count; j++)
                {
                    foreach (Connector connector in Connectors(doc.GetElement(group[j])))
                    {
                        foreach (Connector other in connector.AllRefs)
                        {
                            Element owner = other.Owner;
                            // Owners that are neither MEP curves nor family instances, and owners
                            // already in the group, are passed over; this also keeps a two-way
                            // link from adding an element twice.
                            if (!(owner is MEPCurve || owner is FamilyInstance) || group.Contains(owner.Id))
                                continue;
                            group.Add(owner.Id);
                            // Removing the id from curveIds keeps a connected curve from starting
                            // a group of its own later.
                            curveIds.Remove(owner.Id);
                            instanceIds.Remove(owner.Id);
                        }
                    }
                }
                groups.Add(group);
            }
        }

        private static ConnectorSet Connectors(Element element)
        {
            MEPCurve curve = element as MEPCurve;
            if (curve != null)
                return curve.ConnectorManager.Connectors;
            FamilyInstance instance = element as FamilyInstance;
            // Instances without an MEP model or connector manager give an empty set, which ends
            // the walk at them.
            if (instance.MEPModel == null || instance.MEPModel.ConnectorManager == null)
                return new ConnectorSet();
            return instance.MEPModel.ConnectorManager.Connectors;
        }
    }
}
