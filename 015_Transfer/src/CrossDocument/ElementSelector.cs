/*
 * Sorts the non-type elements of a source document into per-kind lists that a cross-document copy
 * can use. A collection run (GetAllTypeNames or the public GetTransformElementsIdList) clears
 * every list and walks all elements. It drops those lacking a category, location, geometry or
 * type, and FilterTransformElement routes each remaining one into a field list by its exact
 * runtime type or, for family instances, by host and hosting behavior. GetGeneralElementsIdList
 * then hands the ordered id lists to the caller, first grouping connected cable trays and conduits
 * with their fittings, while GetManualCopyEntitiesList hands out hosted instances and wires. A
 * collection run must come before both, since it also sets the source document they read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Transfer.CrossDocument
{
    public partial class ElementSelector
    {
        /// <summary>
        /// Command data whose application object creates the geometry options used to test each
        /// scanned element.
        /// </summary>
        ExternalCommandData m_Revit = null;
        /// <summary>
        /// Set by each collection run and read by the electric grouping, so it stays null until a
        /// run has happened.
        /// </summary>
        Document m_SourceDocument = null;
        /// <summary>
        /// Category names chosen for copying; filtered runs keep only elements whose category name
        /// equals one entry, and the wall flag is derived from it.
        /// </summary>
        List<string> m_CheckedCategoryNames = new List<string>();
        public List<string> CheckedCategoryNames
        {
            // Write-only and stores the caller's list object itself, so the two are shared.
            // GetAllTypeNames clears whatever list is held here, which empties the caller's list
            // too, so set it after GetAllTypeNames and before a filtered run.
            set { m_CheckedCategoryNames = value; }
        }

        /// <summary>
        /// Ids of family instances needing no host handling. Electric grouping removes fittings
        /// reached from trays or conduits, and GetGeneralElementsIdList appends this list last so
        /// it holds only what is left.
        /// </summary>
        List<ElementId> m_InstanceGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_RailingGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_StairsGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_DimensionGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_GroupGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_RevitLinkInstanceGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_OpeningGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_TextNoteGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_WallGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_CeilingGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_FloorGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_RoomGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_RoomTagGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_SpaceGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_SpaceTagGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_ZoneGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_IndependentTagGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_AreaGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_AreaTagGeneralElementsIdList = new List<ElementId>();
        /// <summary>
        /// Pipe, flex pipe, duct, flex duct, cable tray and conduit ids are never handed out as
        /// they stand; GetGeneralElementsIdList passes them through the grouping methods first.
        /// </summary>
        List<ElementId> m_PipeGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_FlexPipeGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_DuctGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_FlexDuctGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_CableTrayGeneralElementsIdList = new List<ElementId>();
        List<ElementId> m_ConduitGeneralElementsIdList = new List<ElementId>();
        /// <summary>
        /// Hosted family instances kept as objects rather than ids and split by hosting behavior;
        /// they reach callers through GetManualCopyEntitiesList, not the general id lists.
        /// </summary>
        List<FamilyInstance> m_BaseOnWallParasticElements = new List<FamilyInstance>();
        List<FamilyInstance> m_BaseOnCeilingParasticElements = new List<FamilyInstance>();
        List<FamilyInstance> m_BaseOnSurfaceParasticElements = new List<FamilyInstance>();
        /// <summary>
        /// Wires are kept as elements, not ids, and go out with the hosted instances.
        /// </summary>
        List<Element> m_WiresList = new List<Element>();

        public ElementSelector(ExternalCommandData cmdData)
        {
            m_Revit = cmdData;
        }

        // Collect all the types under the source document.
        public List<string> GetAllTypeNames(Document sourceDocument)
        {
            // Clearing the checked names makes the wall flag false for this run. Because getAll
            // skips category filtering, every element is still sorted. The returned list holds
            // each distinct category name of an accepted element in first-seen order, and every
            // internal list is filled as a side effect.
            m_SourceDocument = sourceDocument;
            m_CheckedCategoryNames.Clear();
            List<string> typeNameList = new List<string>();
            GetTransformElementsIdList(sourceDocument, true, ref typeNameList);
            return typeNameList;
        }

        // Collect all the elements under the source document.
        public void GetTransformElementsIdList(Document sourceDocument, bool getAll)
        {
            // The name list is only filled when getAll is true and is discarded here, so this
            // overload is called for its effect on the internal lists.
            List<string> typeNameList = new List<string>();
            GetTransformElementsIdList(sourceDocument, getAll, ref typeNameList);
        }

        public bool FindCopyTypeByName(string findName)
        {
            // Exact match through string.CompareTo, a culture-sensitive comparison; an empty
            // checked list gives false for any name.
            int index = m_CheckedCategoryNames.FindIndex(
                (name) => name.CompareTo(findName) == 0);

            if (-1 == index)
            {
                return false;
            }
            return true;
        }

        private void GetTransformElementsIdList(Document sourceDocument, bool getAll,
                                        ref List<string> typeNameList)
        {
            m_SourceDocument = sourceDocument;
            // Lists are emptied at the start of every run, so results never accumulate across
            // runs, and field lists already handed out by either getter are emptied too because
            // they are the same objects.
            ClearElementsList();

            bool copyWall = true;
            // Walls count as copied when either of the two names is checked. When they are not,
            // wall-hosted windows, doors and Generic Models are queued for manual placement
            // instead of being dropped.
            if (false == (FindCopyTypeByName("Walls") || FindCopyTypeByName("墙")))
            {
                copyWall = false;
            }

            // Default geometry options; an element that yields no geometry under them is skipped.
            Options geomOptions = m_Revit.Application.Application.Create.NewGeometryOptions();
            FilteredElementCollector collector = new FilteredElementCollector(m_SourceDocument);
            // Only instances, not element types, are scanned, and family symbols and levels are
            // then excluded explicitly.
            collector.WhereElementIsNotElementType();
            IList<Element> elements = collector.ToElements();
            foreach (Element e in elements)
            {
                if (e is FamilySymbol) continue;
                if (e is Level) continue;
                // The category is needed for the name match; location, geometry and a valid type
                // id are further requirements, and an element missing any of them goes into no
                // list.
                if (null == e.Category || null == e.Location || null == e.get_Geometry(geomOptions) ||
                    null == e.GetTypeId() || e.GetTypeId() == ElementId.InvalidElementId)
                {
                    continue;
                }
                string categoryName = e.Category.Name;
                int index = -1;
                // With getAll false the element's category must be in the checked list; with
                // getAll true every category is considered.
                if (!getAll)
                {
                    index = m_CheckedCategoryNames.FindIndex(
                        (name) => name.CompareTo(categoryName) == 0);
                    if (-1 == index)
                    {
                        //not need to copy
                        continue;
                    }
                }
                // Sorting happens in both modes. A name is recorded only for accepted elements, so
                // a category whose elements were all rejected never appears in the returned list.
                if (FilterTransformElement(copyWall, e))
                {
                    if (getAll)
                    {
                        // Linear search keeps each category name once; e.g. three walls add the
                        // wall category a single time.
                        index = typeNameList.FindIndex(
                            (name) => name.CompareTo(categoryName) == 0);
                        if (-1 == index)//do not find 
                        {
                            typeNameList.Add(categoryName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends to whatever the caller's list already holds. The field lists go in themselves,
        /// not copies, in a fixed order: walls, ceilings and floors first, then other building
        /// elements, rooms, spaces and zones, tags and dimensions, then one list per connected MEP
        /// group, and the remaining instances last.
        /// </summary>
        public void GetGeneralElementsIdList(ref List<List<ElementId>> generalElementsIdList)
        {
            generalElementsIdList.Add(m_WallGeneralElementsIdList);
            generalElementsIdList.Add(m_CeilingGeneralElementsIdList);
            generalElementsIdList.Add(m_FloorGeneralElementsIdList);

            generalElementsIdList.Add(m_RailingGeneralElementsIdList);
            generalElementsIdList.Add(m_StairsGeneralElementsIdList);
            generalElementsIdList.Add(m_GroupGeneralElementsIdList);
            generalElementsIdList.Add(m_RevitLinkInstanceGeneralElementsIdList);
            generalElementsIdList.Add(m_OpeningGeneralElementsIdList);
            generalElementsIdList.Add(m_TextNoteGeneralElementsIdList);

            generalElementsIdList.Add(m_RoomGeneralElementsIdList);
            generalElementsIdList.Add(m_RoomTagGeneralElementsIdList);
            generalElementsIdList.Add(m_SpaceGeneralElementsIdList);
            generalElementsIdList.Add(m_SpaceTagGeneralElementsIdList);
            generalElementsIdList.Add(m_ZoneGeneralElementsIdList);

            generalElementsIdList.Add(m_IndependentTagGeneralElementsIdList);
            generalElementsIdList.Add(m_AreaGeneralElementsIdList);
            generalElementsIdList.Add(m_AreaTagGeneralElementsIdList);
            generalElementsIdList.Add(m_DimensionGeneralElementsIdList);

            // Every grouping call receives the instance list by ref, and the electric grouping
            // removes grouped fittings from it, so that list is appended only after all of them.
            MepSystemGrouping(m_PipeGeneralElementsIdList, ref generalElementsIdList, ref m_InstanceGeneralElementsIdList);
            MepSystemGrouping(m_FlexPipeGeneralElementsIdList, ref generalElementsIdList, ref m_InstanceGeneralElementsIdList);
            MepSystemGrouping(m_DuctGeneralElementsIdList, ref generalElementsIdList, ref m_InstanceGeneralElementsIdList);
            MepSystemGrouping(m_FlexDuctGeneralElementsIdList, ref generalElementsIdList, ref m_InstanceGeneralElementsIdList);

            ElectricSystemGrouping(m_CableTrayGeneralElementsIdList, ref generalElementsIdList, ref m_InstanceGeneralElementsIdList);
            ElectricSystemGrouping(m_ConduitGeneralElementsIdList, ref generalElementsIdList, ref m_InstanceGeneralElementsIdList);

            generalElementsIdList.Add(m_InstanceGeneralElementsIdList);
        }

        /// <summary>
        /// Builds one id list per connected network of cable trays or conduits. Each pending curve
        /// starts a group with itself, and curves reached by the walk are removed from
        /// MEPCurveIdList so they never start groups of their own. Example: trays T1 and T2 joined
        /// by elbow E give pending [T1, T2]; T1 starts the group, the walk adds E (removed from the
        /// instance list) and then T2 (removed from pending), leaving one group [T1, E, T2] and
        /// nothing pending.
        /// </summary>
        private void ElectricSystemGrouping(List<ElementId> MEPCurveIdList,
            ref List<List<ElementId>> generalElementsIdList,
            ref List<ElementId> instanceIdList)
        {
            Document document = m_SourceDocument;
            // Count is re-read on every pass because the walk below shrinks this list.
            for (int i = 0; i < MEPCurveIdList.Count; i++)
            {
                ElementId MEPCurveId = MEPCurveIdList.ElementAt(i);
                // The id came from the cable tray or conduit list, so the cast targets their
                // common base class.
                CableTrayConduitBase CableTrayConduit = document.GetElement(MEPCurveId) as CableTrayConduitBase;

                List<ElementId> CableTrayConduitIdList = new List<ElementId>();
                CableTrayConduitIdList.Add(MEPCurveId);
                // Each connector of the starting curve is passed as the one arrived from, so the
                // walk follows the other ends; for a two-ended curve, starting at one end explores
                // the other, and then the reverse.
                ConnectorSetIterator cableTrayConduitConnectors = CableTrayConduit.ConnectorManager.Connectors.ForwardIterator();
                while (cableTrayConduitConnectors.MoveNext())
                {
                    Connector cableTrayConduitConnector = cableTrayConduitConnectors.Current as Connector;
                    GetCableTrayConduitConnectElements(CableTrayConduit, cableTrayConduitConnector, ref MEPCurveIdList, ref instanceIdList, ref CableTrayConduitIdList);
                }
                generalElementsIdList.Add(CableTrayConduitIdList);
            }
        }


        /// <summary>
        /// Walks away from otherConnector. Every other connector, matched by origin, is followed to
        /// the elements linked to it. Each one not already in group is added to it and removed from
        /// its pending list, then walked from the connector it was reached by.
        /// </summary>
        private void GetCableTrayConduitConnectElements(CableTrayConduitBase cableTrayConduit, Connector otherConnector,
          ref List<ElementId> cableTrayConduitIdList, ref List<ElementId> instanceIdList, ref List<ElementId> group)
        {
            ConnectorSetIterator setIterator = cableTrayConduit.ConnectorManager.Connectors.ForwardIterator();
            while (setIterator.MoveNext())
            {
                Connector connector = setIterator.Current as Connector;
                // Utils.Geometry.IsEqual compares origins; skipping the connector at the arrival
                // point keeps the walk from stepping straight back toward where it came from.
                if (!Utils.Geometry.IsEqual(connector.Origin, otherConnector.Origin))
                {
                    // AllRefs lists the connectors joined to this one, and their owners are the
                    // neighbouring elements.
                    ConnectorSetIterator internalSetIterator = connector.AllRefs.ForwardIterator();
                    while (internalSetIterator.MoveNext())
                    {
                        Connector internalConnector = internalSetIterator.Current as Connector;
                        Element element = internalConnector.Owner;
                        // The group holds every id visited, including the starting curve, so this
                        // test is what ends the recursion on loops and on elements reached twice.
                        if (element.Id.IntegerValue != cableTrayConduit.Id.IntegerValue &&
                            !group.Exists((value) => value.IntegerValue == element.Id.IntegerValue))
                        {
                            group.Add(element.Id);
                            // Exact type test: family instances such as fittings leave the
                            // instance list, and anything else is treated as a tray or conduit and
                            // leaves the pending curve list.
                            if (element.GetType() == typeof(FamilyInstance))
                            {
                                FindAndDeleteElement(element.Id, ref instanceIdList);
                                GetFamilyInstanceConnectElements(element as FamilyInstance, internalConnector,
                                                               ref cableTrayConduitIdList, ref instanceIdList, ref group);
                            }
                            else
                            {
                                FindAndDeleteElement(element.Id, ref cableTrayConduitIdList);
                                GetCableTrayConduitConnectElements(element as CableTrayConduitBase, internalConnector,
                                                      ref cableTrayConduitIdList, ref instanceIdList, ref group);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as GetCableTrayConduitConnectElements but reading connectors through the
        /// instance's MEPModel, so a fitting relays the walk on to further curves and instances.
        /// </summary>
        private void GetFamilyInstanceConnectElements(FamilyInstance instance, Connector otherConnector,
            ref List<ElementId> cableTrayConduitIdList, ref List<ElementId> instanceIdList, ref List<ElementId> group)
        {
            ConnectorSetIterator setIterator = instance.MEPModel.ConnectorManager.Connectors.ForwardIterator();
            while (setIterator.MoveNext())
            {
                Connector connector = setIterator.Current as Connector;
                if (!Utils.Geometry.IsEqual(connector.Origin, otherConnector.Origin))
                {
                    ConnectorSetIterator internalSetIterator = connector.AllRefs.ForwardIterator();
                    while (internalSetIterator.MoveNext())
                    {
                        Connector internalConnector = internalSetIterator.Current as Connector;
                        Element element = internalConnector.Owner;
                        // As in the curve walk, the group check stops recursion when a network
                        // closes a loop.
                        if (element.Id.IntegerValue != instance.Id.IntegerValue &&
                            !group.Exists((value) => value.IntegerValue == element.Id.IntegerValue))
                        {
                            group.Add(element.Id);
                            if (element.GetType() == typeof(FamilyInstance))
                            {
                                FindAndDeleteElement(element.Id, ref instanceIdList);
                                GetFamilyInstanceConnectElements(element as FamilyInstance, internalConnector,
                                                               ref cableTrayConduitIdList, ref instanceIdList, ref group);
                            }
                            else
                            {
                                FindAndDeleteElement(element.Id, ref cableTrayConduitIdList);
                                GetCableTrayConduitConnectElements(element as CableTrayConduitBase, internalConnector,
                                                                 ref cableTrayConduitIdList, ref instanceIdList, ref group);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Matches by integer id, not by object, since different ElementId objects can name one
        /// element. Only the first match is removed, and an absent id is a no-op.
        /// </summary>
        private void FindAndDeleteElement(ElementId id, ref List<ElementId> elementIdList)
        {
            int index = elementIdList.FindIndex(
                (value) => value.IntegerValue == id.IntegerValue);

            if (-1 != index)
            {
                elementIdList.RemoveAt(index);
            }
        }

        /// <summary>
        /// The ref parameters receive the field lists themselves, not copies, so the caller sees
        /// every later change, including the clearing done by the next collection run.
        /// </summary>
        public void GetManualCopyEntitiesList(ref List<FamilyInstance> baseOnWallParasticElements,
            ref List<FamilyInstance> baseOnCeilingParasticElements,
            ref List<FamilyInstance> baseOnSurfaceParasticElements,
            ref List<Element> wiresList)
        {
            baseOnWallParasticElements = m_BaseOnWallParasticElements;
            baseOnCeilingParasticElements = m_BaseOnCeilingParasticElements;
            baseOnSurfaceParasticElements = m_BaseOnSurfaceParasticElements;
            wiresList = m_WiresList;
        }

        // Resort all the collected elements.
        bool FilterTransformElement(bool copyWall, Element currentElement)
        {
            // Only objects whose runtime type is exactly FamilyInstance take the family path; all
            // others are matched against the known non-instance kinds. False means the element
            // landed in no list.
            if (currentElement.GetType() == typeof(FamilyInstance))
            {
                if (!FilterFamilyInstance(copyWall, currentElement as FamilyInstance))
                {
                    return false;
                }
            }
            else
            {
                if (!FilterNonFamilyInstance(currentElement))
                {
                    return false;
                }
            }
            return true;
        }

        bool FilterFamilyInstance(bool copyWall, FamilyInstance familyInstance)
        {
            // An unhosted instance is treated as an ordinary instance whatever its family's
            // hosting behavior says.
            if (null == familyInstance.Host)
            {
                m_InstanceGeneralElementsIdList.Add(familyInstance.Id);
                return true;
            }

            // Hosted windows, doors and instances in a category named Generic Models follow the
            // wall decision. With walls not copied they are queued as wall-hosted; with walls
            // copied they are rejected here, landing in no list and adding no category name.
            if (familyInstance.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows ||
                familyInstance.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors ||
                familyInstance.Category.Name.CompareTo("Generic Models") == 0)
            {
                if (!copyWall)
                {
                    m_BaseOnWallParasticElements.Add(familyInstance);
                    return true;
                }
                return false;               
            }

            // Judge according to the "Host Dependent Type" parameter.
            Parameter parameter = familyInstance.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
            // A family without the hosting-behavior parameter is rejected outright, even though
            // the instance has a host.
            if (null == parameter)
                return false;
            int paramIntegerValue = parameter.AsInteger();

            if (0 == paramIntegerValue)//Independent
            {
                m_InstanceGeneralElementsIdList.Add(familyInstance.Id);
            }
            else if (1 == paramIntegerValue)//On wall
            {
                m_BaseOnWallParasticElements.Add(familyInstance);
            }
            else if (3 == paramIntegerValue)//Ceiling
            {
                m_BaseOnCeilingParasticElements.Add(familyInstance);
            }
            else if (5 == paramIntegerValue)//On face
            {
                m_BaseOnSurfaceParasticElements.Add(familyInstance);
            }
            else
            {
                // Hosting behavior values not handled above fall back to the general instance
                // list, as independent ones do.
                m_InstanceGeneralElementsIdList.Add(familyInstance.Id);
            }
            return true;
        }

        /// <summary>
        /// Routes by exact runtime type, so an object of a class derived from one listed here falls
        /// through to false.
        /// </summary>
        bool FilterNonFamilyInstance(Element currentElement)
        {
            if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Architecture.Railing))
            {
                m_RailingGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Architecture.Stairs))
            {
                m_StairsGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Dimension))
            {
                m_DimensionGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Group))
            {
                m_GroupGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(RevitLinkInstance))
            {
                m_RevitLinkInstanceGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Opening))
            {
                m_OpeningGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(TextNote))
            {
                m_TextNoteGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Wall))
            {
                m_WallGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Ceiling))
            {
                m_CeilingGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Floor))
            {
                m_FloorGeneralElementsIdList.Add(currentElement.Id);

            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Architecture.Room))
            {
                m_RoomGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Architecture.RoomTag))
            {
                m_RoomTagGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Mechanical.Space))
            {
                m_SpaceGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Mechanical.SpaceTag))
            {
                m_SpaceTagGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Mechanical.Zone))
            {
                m_ZoneGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(IndependentTag))
            {
                m_IndependentTagGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Area))
            {
                m_AreaGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(AreaTag))
            {
                m_AreaTagGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Plumbing.Pipe))
            {
                m_PipeGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Plumbing.FlexPipe))
            {
                m_FlexPipeGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Mechanical.Duct))
            {
                m_DuctGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Mechanical.FlexDuct))
            {
                m_FlexDuctGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Electrical.CableTray))
            {
                m_CableTrayGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Electrical.Conduit))
            {
                m_ConduitGeneralElementsIdList.Add(currentElement.Id);
            }
            else if (currentElement.GetType() == typeof(Autodesk.Revit.DB.Electrical.Wire))
            {
                m_WiresList.Add(currentElement);
            }
            else
            {
                // Unlisted types are rejected, which also keeps their category out of the names
                // GetAllTypeNames returns.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Empties every per-kind list but not the checked category names, which only the setter
        /// and GetAllTypeNames change.
        /// </summary>
        private void ClearElementsList()
        {
            m_WallGeneralElementsIdList.Clear();
            m_CeilingGeneralElementsIdList.Clear();
            m_FloorGeneralElementsIdList.Clear();
            m_InstanceGeneralElementsIdList.Clear();
            m_RailingGeneralElementsIdList.Clear();
            m_StairsGeneralElementsIdList.Clear();
            m_GroupGeneralElementsIdList.Clear();
            m_RevitLinkInstanceGeneralElementsIdList.Clear();
            m_OpeningGeneralElementsIdList.Clear();
            m_TextNoteGeneralElementsIdList.Clear();
            m_RoomGeneralElementsIdList.Clear();
            m_RoomTagGeneralElementsIdList.Clear();
            m_SpaceGeneralElementsIdList.Clear();
            m_SpaceTagGeneralElementsIdList.Clear();
            m_ZoneGeneralElementsIdList.Clear();
            m_IndependentTagGeneralElementsIdList.Clear();
            m_AreaGeneralElementsIdList.Clear();
            m_AreaTagGeneralElementsIdList.Clear();
            m_PipeGeneralElementsIdList.Clear();
            m_FlexPipeGeneralElementsIdList.Clear();
            m_DuctGeneralElementsIdList.Clear();
            m_FlexDuctGeneralElementsIdList.Clear();
            m_CableTrayGeneralElementsIdList.Clear();
            m_ConduitGeneralElementsIdList.Clear();
            m_DimensionGeneralElementsIdList.Clear();
            m_BaseOnWallParasticElements.Clear();
            m_BaseOnCeilingParasticElements.Clear();
            m_BaseOnSurfaceParasticElements.Clear();
            m_WiresList.Clear();
        }
    }
}
