/*
 * Static helpers that wrap Revit API calls behind fixed signatures: family category and family
 * listing, geometry and element lookup, creation of walls, groups, views, sketch planes and tags,
 * saving, transforms, copying and mirroring, material fill patterns, room settings, selection and
 * Navisworks export. The class holds no state, and calls that create, delete or change elements
 * follow the Revit rule that the caller must have a transaction open. The electrical part chains
 * together: GetWireConnectors feeds GetEquipmentByConnectors, GetWireConnectedEquipment orders
 * that equipment into start and end, and SetWire uses it to rebuild a two-point wire between the
 * same devices. NewView3D relies on GetView3dFamilyTypeId for a 3D view type and on RotateTo and
 * TransformPoint to build its up vector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ITEHY = Autodesk.Revit.DB.Architecture.RoomTag;
using Autodesk.Revit.DB.Electrical;

namespace Assist
{
    public class RevitVersionFuncs
    {
        /// <summary>
        /// familyDoc must be a family document, because the category is looked up in its own
        /// Settings and assigned to its OwnerFamily.
        /// </summary>
        public static void SetFamilyMechanical(Document familyDoc)
        {
            Family theFamily = familyDoc.OwnerFamily;
            Settings settings = familyDoc.Settings;
            Categories categories = settings.Categories;
            var cate = categories.get_Item(BuiltInCategory.OST_MechanicalEquipment);
            theFamily.FamilyCategory = cate;
        }

        /// <summary>
        /// Turns each line style id allowed for the curve element into its Element and returns them
        /// in the order GetLineStyleIds gives them.
        /// </summary>
        public static ElementArray LineStyles(Document doc, CurveElement ce)
        {
            ElementArray lines = new ElementArray();
            var lineStyleIds = ce.GetLineStyleIds();
            foreach (ElementId elementId in lineStyleIds)
            {
                Element etem = doc.GetElement(elementId);
                lines.Append(etem);
            }
            return lines;
        }

        /// <summary>
        /// DUT_CUSTOM is only a starting value; it is replaced by the display units that the
        /// project's format options hold for ut.
        /// </summary>
        public static DisplayUnitType GetDisplayUnitType(Document doc, UnitType ut)
        {
            DisplayUnitType dut = DisplayUnitType.DUT_CUSTOM;
            Units projectUnit = doc.GetUnits();
            dut = projectUnit.GetFormatOptions(ut).DisplayUnits;

            return dut;
        }

        public static Type GetWallFoundation()
        {
            return typeof(WallFoundation);
        }

        /// <summary>
        /// Walks the enumerator and copies only the top-level geometry objects; the contents of any
        /// nested GeometryInstance are not expanded.
        /// </summary>
        public static List<GeometryObject> GetGeometryObjectArray(GeometryElement ge)
        {
            List<GeometryObject> geobject = new List<GeometryObject>();
            var enumerator = ge.GetEnumerator();

            while (enumerator.MoveNext())
                geobject.Add(enumerator.Current);

            return geobject;
        }
        public static Element GetElement(Document doc, ElementId id)
        {
            Element ele = null;
            ele = doc.GetElement(id);
            return ele;

        }
        /// <summary>
        /// Gathers the id of every element in the set and groups them in one NewGroup call; an
        /// empty set passes an empty id list.
        /// </summary>
        public static Group NewGroup(Document doc, ElementSet eleSet)
        {
            Group group = null;
            var ids = new List<ElementId>();
            foreach (Element i in eleSet)
            {
                ids.Add(i.Id);
            }
            group = doc.Create.NewGroup(ids);
            return group;
        }

        public static AnnotationSymbol NewAnnotationSymbol(Document doc, XYZ origin, AnnotationSymbolType annotationSymbolType, View specView)
        {
            AnnotationSymbol annSymbol = null;
            // The as-cast gives null if the created instance is not an AnnotationSymbol, so
            // callers must check the result.
            annSymbol = doc.Create.NewFamilyInstance(origin, annotationSymbolType, specView) as AnnotationSymbol;
            return annSymbol;
        }

        /// <summary>
        /// Returns the central server path of the workshared model; if reading the model path or
        /// its server path throws, the exception is swallowed and the empty string is returned.
        /// </summary>
        public static string GetWorksharingCentralFilename(Document doc)
        {
            string filename = "";
            try
            {
                filename = doc.GetWorksharingCentralModelPath().CentralServerPath;
            }
            catch
            { }
            return filename;
        }
        /// <summary>
        /// Passes height as the unconnected height and offset as the base offset to Wall.Create,
        /// together with the type and level ids.
        /// </summary>
        public static Wall NewWall(Document doc,
            Curve curve, WallType wallType, Level level,  double height, double offset, bool flip,
            bool structural)
        {
            Wall newOne = null;
            newOne = Wall.Create(doc, curve, wallType.Id, level.Id, height, offset, flip, structural);
            return newOne;
        }

        /// <summary>
        /// This overload gives Wall.Create no type, height or offset, so the wall uses the
        /// document's default wall type.
        /// </summary>
        public static Wall NewWall(Document doc, Curve curve, Level level, bool structural)
        {
            Wall newOne = null;
            newOne = Wall.Create(doc, curve, level.Id, structural);
            return newOne;
        }

        /// <summary>
        /// Creates an isometric view from the first 3D view family type and points it along
        /// direction; returns null when the document has no 3D view family type.
        /// </summary>
        public static View3D NewView3D(Document doc, XYZ direction)
        {
            View3D view = null;
            ElementId et = GetView3dFamilyTypeId(doc);
            if (null == et)
            {
                return null;
            }
            view = View3D.CreateIsometric(doc, et);
            if (view != null)
            {
                // The eye sits at 10 × direction and looks along direction, so the view looks away
                // from the world origin.
                XYZ direction_ = direction * 10;
                XYZ direction_2 = new XYZ(direction.X, direction.Y, 0);
                XYZ up = null;
                // For a vertical direction the horizontal part is zero and any up vector in the XY
                // plane is perpendicular to it, so BasisY is used; e.g. direction (0,0,-1) gets up
                // (0,1,0).
                if (direction_2.IsAlmostEqualTo(XYZ.Zero))
                {
                    up = XYZ.BasisY;
                }
                else
                {
                    // Turns the horizontal part −90° about Z into a horizontal axis perpendicular
                    // to direction, then turns direction +90° about that axis to get an up vector
                    // at right angles to it; e.g. direction (1,0,0) gives axis (0,-1,0) and up
                    // (0,0,1).
                    direction_2 = RotateTo(direction_2, Math.PI * -0.5, XYZ.BasisZ);
                    up = RotateTo(direction, Math.PI * 0.5, direction_2);
                }
                ViewOrientation3D ov3 = new ViewOrientation3D(direction_, up, direction);
                view.SetOrientation(ov3);
            }
            return view;
        }
        /// <summary>
        /// Rotates a point by angle radians about axis through the world origin, building the
        /// transform with CreateRotationAtPoint and applying it through TransformPoint.
        /// </summary>
        private static XYZ RotateTo(XYZ List, double angle, XYZ axis)
        {
            Transform transform = CreateRotationAtPoint(axis, angle, new XYZ(0, 0, 0));
            XYZ newPoint = TransformPoint(List, transform);
            return newPoint;
        }

        /// <summary>
        /// Applies the transform as origin + x·basis0 + y·basis1 + z·basis2, so the translation is
        /// included; with identity bases and origin (1,2,3), point (1,0,0) becomes (2,2,3).
        /// </summary>
        private static XYZ TransformPoint(XYZ point, Transform transform)
        {
            double x = point.X, y = point.Y, z = point.Z;
            XYZ b0 = transform.get_Basis(0);
            XYZ b1 = transform.get_Basis(1);
            XYZ b2 = transform.get_Basis(2);
            XYZ origin = transform.Origin;

            double x1 = x * b0.X + y * b1.X + z * b2.X + origin.X;
            double y1 = x * b0.Y + y * b1.Y + z * b2.Y + origin.Y;
            double z1 = x * b0.Z + y * b1.Z + z * b2.Z + origin.Z;
            return new XYZ(x1, y1, z1);
        }

        /// <summary>
        /// Gathers the ids of the set and hides them only in view3d, in a single HideElements call.
        /// </summary>
        public static void HideElementSetInthe3dView(ElementSet elementSet, View3D view3d)
        {
            
            List<ElementId> ids = new List<ElementId>();
            foreach (Element elem in elementSet)
            {
                ids.Add(elem.Id);
            }
            view3d.HideElements(ids);
        }

        /// <summary>
        /// Exports only the given view to a Navisworks file named floorName in folder, in shared
        /// coordinates, split by level, with element ids, all parameters, room attributes and
        /// geometry and URLs, and without links or parts.
        /// </summary>
        public static void ExportNavisworks(string folder, Document doc, ElementId viewId, string floorName)
        {
            NavisworksExportOptions options = new NavisworksExportOptions();
            options.Coordinates = NavisworksCoordinates.Shared;
            options.ExportScope = NavisworksExportScope.View;
            options.ViewId = viewId;
            options.Parameters = NavisworksParameters.All;
            options.DivideFileIntoLevels = true;
            options.ExportElementIds = true;
            options.ExportLinks = false;
            options.ExportParts = false;
            options.ExportRoomAsAttribute = true;
            options.ExportRoomGeometry = true;
            options.ExportUrls = true;
            options.FindMissingMaterials = true;
            options.ConvertElementProperties = false;
            doc.Export(folder, floorName, options);
        }

        /// <summary>
        /// Returns a constant name; nothing is read from the document or a server.
        /// </summary>
        public static string GetSqlServerSystemDatabase()
        {
            string systemDatabase = "System2013";
            systemDatabase = "System2017";
            return systemDatabase;
        }

        public static Plane GetPlaneWithSketchPlane(SketchPlane sPlane)
        {
            return sPlane.GetPlane();
        }


        /// <summary>
        /// Returns the id of the first ViewFamilyType whose ViewFamily is ThreeDimensional, or null
        /// when there is none.
        /// </summary>
        private static ElementId GetView3dFamilyTypeId(Document doc)
        {
            FilteredElementCollector col = new FilteredElementCollector(doc);
            IList<Element> views = col
              .OfClass(typeof(Autodesk.Revit.DB.ViewFamilyType))
              .ToElements();
            
            // The collector is limited to ViewFamilyType, so the as-cast yields a ViewFamilyType
            // for each element; only that part of the anonymous object is passed on.
            var viewFamilyTypeList = views.Select(elem => new { elem = elem, theViewFamilyType = elem as ViewFamilyType }).Where(c => c.theViewFamilyType.ViewFamily == ViewFamily.ThreeDimensional).Select(c => c.theViewFamilyType);
            // The lazy query runs once for FirstOrDefault and again for First over the same list,
            // so both calls see the same first match.
            if (viewFamilyTypeList.FirstOrDefault() == null)
            {
                return null;
            }
            return viewFamilyTypeList.First().Id;
        }

        /// <summary>
        /// Creates the sketch plane in doc from plane with SketchPlane.Create, as the two-argument
        /// overload does.
        /// </summary>
        public static SketchPlane NewSketchPlane(Autodesk.Revit.Creation.FamilyItemFactory factory, Document doc, Plane plane)

        {
            SketchPlane newOne = null;
            newOne = SketchPlane.Create(doc, plane);

            return newOne;
        }

        public static List<Material> GetMaterials(Element element, Document document)
        {
            List<Material> materials = new List<Material>();

            // Passing false asks only for non-paint materials; ids that do not resolve to a
            // Material are skipped, so the list can be shorter than the id set.
            var materialIds = element.GetMaterialIds(false);
            foreach (ElementId id in materialIds)
            {
               
                Material material = document.GetElement(id) as Material;
                if(material != null)
                    materials.Add(material);

            }
            return materials;
        }

        public static SketchPlane NewSketchPlane(Document doc, Plane plane)

        {
            SketchPlane newOne = null;
            newOne = SketchPlane.Create(doc, plane);

            return newOne;
        }

        /// <summary>
        /// Creates a plan view on pLevel and names it; returns null when no matching view family
        /// type exists in the document.
        /// </summary>
        public static ViewPlan NewViewPlan(Document doc, string name, Autodesk.Revit.DB.Level pLevel, ViewPlanType viewType)
        {
            ViewPlan viewPlan = null;

            FilteredElementCollector vtcollector =
                new FilteredElementCollector(doc)
                    .OfClass(typeof(ViewFamilyType));

            ViewFamilyType viewFamilyType = null;
            foreach (Element elem in vtcollector)
            {
                ViewFamilyType vft = elem as ViewFamilyType;
                if (vft != null)
                {
                    // Only FloorPlan picks a floor plan type; every other ViewPlanType value, such
                    // as AreaPlan, falls to the else branch and picks the first ceiling plan type.
                    if (viewType == ViewPlanType.FloorPlan)
                    {
                        if (vft.ViewFamily != ViewFamily.FloorPlan)
                        {
                            continue;
                        }
                        viewFamilyType = vft;
                        break;
                    }
                    else
                    {
                        if (vft.ViewFamily == ViewFamily.CeilingPlan)
                        {
                            viewFamilyType = vft;
                            break;
                        }
                    }
                }
            }

            if (viewFamilyType == null)
            {
                return null;
            }
            // The view is created before the name is set, so a name that cannot be assigned leaves
            // a created, unnamed view behind.
            viewPlan = ViewPlan.Create(doc, viewFamilyType.Id, pLevel.Id);
            viewPlan.Name = name;

            return viewPlan;
        }

        /// <summary>
        /// This method and the next three pass straight to Document.Save or SaveAs with the given
        /// path and options.
        /// </summary>
        public static void Save(Document doc)
        {
            doc.Save();
        }
        public static void Save(Document doc, SaveOptions options)
        {
            doc.Save(options);
        }
        public static void SaveAs(Document doc, string filePath)
        {
            doc.SaveAs(filePath);
        }
        public static void SaveAs(Document doc, string filePath, SaveAsOptions options)
        {
            doc.SaveAs(filePath, options);
        }
        /// <summary>
        /// This method and the next four wrap the Transform factories and Curve.CreateTransformed;
        /// angles are in radians, and CreateTransformed returns a new curve and leaves the input
        /// unchanged.
        /// </summary>
        public static Transform CreateTranslation(XYZ vector)
        {
            return Transform.CreateTranslation(vector);
        }
        public static Transform CreateRotation(XYZ axis, double angle)
        {
            return Transform.CreateRotation(axis, angle);
        }
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            return Transform.CreateRotationAtPoint(axis, angle, origin);
        }
        public static Curve CreateTransformed(Transform transform, Curve curve)
        {
            return curve.CreateTransformed(transform);
        }
        public static Transform CreateReflection(Plane plane)
        {
            return Transform.CreateReflection(plane);
        }

        /// <summary>
        /// Copies the elements from one document into another with the transform applied and
        /// returns the ids of the new elements in the destination; the handler set on the options
        /// decides what happens when type names clash.
        /// </summary>
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy,
            Document destinationDocument, Transform transform)
        {
            CopyPasteOptions copyPasteOptions = new CopyPasteOptions();
            copyPasteOptions.SetDuplicateTypeNamesHandler(
                new HideAndAcceptDuplicateTypeNamesHandler());

            return ElementTransformUtils.CopyElements(sourceDocument,elementsToCopy,destinationDocument,transform,copyPasteOptions);
        }

        /// <summary>
        /// Copies view-specific elements from one view into another with the transform applied,
        /// using the same duplicate type names handler as the document overload.
        /// </summary>
        public static ICollection<ElementId> CopyElements(View sourceView, ICollection<ElementId> elementsToCopy,
            View destinationView, Transform transform)
        {
            CopyPasteOptions copyPasteOptions = new CopyPasteOptions();
            copyPasteOptions.SetDuplicateTypeNamesHandler(
                new HideAndAcceptDuplicateTypeNamesHandler());

            return ElementTransformUtils.CopyElements(sourceView, elementsToCopy, destinationView, transform,
                copyPasteOptions);
        }

        public static void SetShowEdges(View view, bool showEdges)
        {
        }

        /// <summary>
        /// Calls Activate only when the symbol is not active, so calling this on an already active
        /// symbol changes nothing.
        /// </summary>
        public static void FamilySymbolActivate(FamilySymbol familySymbol)
        {
            if (!familySymbol.IsActive)
            {
                familySymbol.Activate();
            }
        }

        /// <summary>
        /// The as-cast gives null when the material's cut pattern id does not resolve to a
        /// FillPatternElement, for example when no pattern is set.
        /// </summary>
        public static FillPatternElement GetCutPatternWithMaterial(Material material, Document document)
        {
            FillPatternElement pattern = null;
            ElementId idPattern = material.CutPatternId;
            pattern = document.GetElement(idPattern) as FillPatternElement;
            return pattern;
        }

        /// <summary>
        /// Same lookup as the cut pattern, but for the material's surface pattern id; the result is
        /// null when it does not resolve to a FillPatternElement.
        /// </summary>
        public static FillPatternElement GetSurfacePatternWithMaterial(Material material, Document document)
        {
            FillPatternElement pattern = null;
            ElementId idPattern = material.SurfacePatternId;
            pattern = document.GetElement(idPattern) as FillPatternElement;
            return pattern;
        }

        /// <summary>
        /// Assigns the pattern element's id to the material's cut pattern; fillPatternEle must not
        /// be null because its Id is read.
        /// </summary>
        public static void SetCutPattern(FillPatternElement fillPatternEle ,ref Material  material)
        {
            material.CutPatternId = fillPatternEle.Id ;
        }

        public static void SetSurfacePattern(FillPatternElement fillPatternEle ,ref Material material)
        {
            material.SurfacePatternId = fillPatternEle.Id;
        }

        /// <summary>
        /// Wraps the room id in a LinkElementId, which refers to a room in this document rather
        /// than a linked one, and places the tag at point in view.
        /// </summary>
        public static ITEHY NewRoomTag(Document doc, Autodesk.Revit.DB.Architecture.Room room, UV point, View view)
        {
            var tag = doc.Create.NewRoomTag(new LinkElementId(room.Id), point, view.Id);
            return tag;
        }

        /// <summary>
        /// Sets the room boundary location from an int cast to SpatialElementBoundaryLocation and
        /// returns the previous setting as an int, so passing that value back in restores the
        /// earlier state.
        /// </summary>
        public static int SetRoomAreaBoundaryLocation(Autodesk.Revit.DB.Settings settings, Document doc, int location)
        {
            int loc = 0;
            AreaVolumeSettings avs = AreaVolumeSettings.GetAreaVolumeSettings(doc);
            loc = (int)avs.GetSpatialElementBoundaryLocation(
                    SpatialElementType.Room);
            avs.SetSpatialElementBoundaryLocation(
                    (SpatialElementBoundaryLocation)location, SpatialElementType.Room);
            return loc;
        }

        /// <summary>
        /// Casts a ray from pOrigin along pDirection in pView and returns every wall face it hits;
        /// each ReferenceWithContext carries its distance from the origin.
        /// </summary>
        public static IList<ReferenceWithContext> FindReferencesWithContextByDirection(Document doc, XYZ pOrigin, XYZ pDirection, View3D pView)
        {
            IList<ReferenceWithContext> refer = new List<ReferenceWithContext>();
            // The class filter limits hits to Wall elements, and FindReferenceTarget.Face returns
            // face references rather than whole elements.
            var filter = new ElementClassFilter(typeof (Wall));
            var intersector = new ReferenceIntersector(filter, FindReferenceTarget.Face ,pView );
            refer = intersector.Find(pOrigin, pDirection );
            return refer;
        }

        public static Type GetBoundaryConditionsType()
        {
            return typeof(Autodesk.Revit.DB.Structure.BoundaryConditions);
        }

        public static Category GetFamilyCategory(Family family)
        {
            return family.FamilyCategory;
        }

        /// <summary>
        /// Reads the wire's vertices in index order, from 0 to NumberOfVertices − 1;
        /// GetChamferWireCtrlPoints and getWireVertexs produce the same list.
        /// </summary>
        public static List<XYZ> GetWireVertex(Wire wire)
        {
            List<XYZ> verticeList = new List<XYZ>();
            int numberOfVertice = wire.NumberOfVertices;
            for(int i=0;i<numberOfVertice;i++)
            {
                verticeList.Add(wire.GetVertex(i));
            }
            return verticeList;
        }

        /// <summary>
        /// Walks every connector of the wire and keeps only those in the electrical domain.
        /// </summary>
        public static List<Connector> GetWireConnectors(Wire wire)
        {
            List<Connector> connectorList = new List<Connector>();

            var iterator = wire.ConnectorManager.Connectors.ForwardIterator();
            while(iterator.MoveNext())
            {
                Connector conn = iterator.Current as Connector;
                if(conn.Domain == Domain.DomainElectrical)
                {
                    connectorList.Add(conn);
                }
            }
            return connectorList;
        }

        /// <summary>
        /// For each connector, collects the owners of all connectors joined to it that are
        /// FamilyInstances; owners of other kinds, such as other wires, are dropped, and a device
        /// reached through several connectors is added once per connector.
        /// </summary>
        public static List<Element> GetEquipmentByConnectors(List<Connector> connectorList)
        {
            List<Element> elementList = new List<Element>();

            foreach(Connector conn in connectorList)
            {
                var connectedList = conn.AllRefs;
                if(connectedList.Size > 0)
                {
                    foreach(Connector c in connectedList)
                    {
                        Element element = c.Owner;
                        if(element is FamilyInstance)
                        {
                            elementList.Add(element);
                        }
                    }
                }
            }
            return elementList;
        }

        /// <summary>
        /// Both outputs start as null and stay null when the wire has no electrical connectors,
        /// when no device is attached, or when more than two devices are found.
        /// </summary>
        public static void GetWireConnectedEquipment(Wire wire,out Element startElement,out Element endElement)
        {
            startElement = null;
            endElement = null;

            List<Connector> connectorList = GetWireConnectors(wire);
            if(connectorList.Count ==0)
            {
                return;
            }

            List<Element> equipmentList = GetEquipmentByConnectors(connectorList);
            if(equipmentList.Count == 0)
            {
                return;
            }

            // With one device, every connector whose origin matches the device's location point
            // sets startElement and every other connector sets endElement; for a wire with two
            // connectors where only one matches, both outputs end up as the same device.
            if(equipmentList.Count==1)
            {
                XYZ xyzA = (equipmentList[0].Location as LocationPoint).Point;
              
                foreach(Connector cot in connectorList)
                {
                    if(cot.Origin.IsAlmostEqualTo(xyzA))
                    {
                        startElement = equipmentList[0];
                    }else
                    {
                        endElement = equipmentList[0];
                    }
                }
            }else if(equipmentList.Count == 2)
            {
                // With two devices, the device closer to the wire curve's first end point becomes
                // the start; e.g. distances 1 and 5 from that point make device 0 the start.
                XYZ sP = (wire.Location as LocationCurve).Curve.GetEndPoint(0);
                XYZ xyzA = (equipmentList[0].Location as LocationPoint).Point;
                XYZ xyzB = (equipmentList[1].Location as LocationPoint).Point;

                if(xyzA.DistanceTo(sP) < xyzB.DistanceTo(sP))
                {
                    startElement = equipmentList[0];
                    endElement = equipmentList[1];
                }else
                {
                    startElement = equipmentList[1];
                    endElement = equipmentList[0];
                }
            }
        }

        /// <summary>
        /// Returns the first electrical connector of the family instance's MEP model, or null when
        /// it has none; element must be a FamilyInstance with an MEPModel.
        /// </summary>
        public static Connector GetDeviceConnector(Element element)
        {
            Connector connector = null;
            FamilyInstance fi = element as FamilyInstance;
            var iterator = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
            while(iterator.MoveNext())
            {
                Connector conn = iterator.Current as Connector;
                if(conn.Domain == Domain.DomainElectrical)
                {
                    connector = conn;
                    break;
                }
            }
            return connector;
        }

        /// <summary>
        /// With more than two points, only the interior vertices are replaced and the wire's own
        /// end vertices are kept; with exactly two points, the wire is replaced by a new one; with
        /// fewer than two, nothing changes.
        /// </summary>
        public static void SetWire(Wire wire,List<XYZ> xyzList)
        {
            if(xyzList.Count > 2)
            {
                // Strips the interior vertices by removing index 1 once per interior vertex of the
                // wire. With 5 vertices, index 1 is removed 3 times.
                for(int i=wire.NumberOfVertices-2;i>=1;i--)
                {
                    wire.RemoveVertex(1);
                }
                // Inserts xyzList[1] to xyzList[Count-2] at indices 1 onward, so the first and
                // last points in the list are not applied; with 4 points, points 1 and 2 go to
                // indices 1 and 2.
                for(int i =1;i<xyzList.Count-1;i++)
                {
                    wire.InsertVertex(i,xyzList[i]);
                }
            }
            else if(xyzList.Count == 2)
            {
                // The end devices are found before the old wire is deleted, because the new wire
                // is attached to their electrical connectors.
                Element startEquipment, endEquipment;
                GetWireConnectedEquipment(wire,out startEquipment,out endEquipment);

                Connector startConn = null;
                Connector endConn = null;
                if(startEquipment != null)
                {
                    startConn = GetDeviceConnector(startEquipment);
                }

                if(endEquipment != null)
                {
                    endConn = GetDeviceConnector(endEquipment);
                }
                // Creates the replacement wire in the active view with the old wire's type and
                // wiring type; a null connector leaves that end unattached, and the new wire is
                // not returned.
                Wire.Create(wire.Document, wire.GetTypeId(), wire.Document.ActiveView.Id, wire.WiringType, xyzList, startConn, endConn);
                wire.Document.Delete(wire.Id);
            }
        }

        public static void ClearSelection(Selection selection)
        {
            // Setting an empty id list clears the selection.
            selection.SetElementIds(new List<ElementId>());
        }

        /// <summary>
        /// Replaces the whole selection with the ids of selElements.
        /// </summary>
        public static void SetSelection(Selection selection,List<Element> selElements)
        {
            List<ElementId> ids = new List<ElementId>();
            foreach(Element item in selElements)
            {
                ids.Add(item.Id);
            }
            selection.SetElementIds(ids);
        }

        /// <summary>
        /// Reads the current selection, appends the element's id and writes the whole set back,
        /// since the selection changes only when SetElementIds is called.
        /// </summary>
        public static void AddToSelection(Selection selection,Element element)
        {
            ICollection<ElementId> ids = selection.GetElementIds();
            ids.Add(element.Id);
            selection.SetElementIds(ids);
        }
        public static List<XYZ> GetChamferWireCtrlPoints(Document doc, Wire wire)
        {
            List<XYZ> verticeList = new List<XYZ>();
            int numberOfVertice = wire.NumberOfVertices;
            for (int i = 0; i < numberOfVertice; i++)
            {
                verticeList.Add(wire.GetVertex(i));
            }
            return verticeList;
        }

        /// <summary>
        /// Joins two wires at a corner: finds their closest pair of vertices, extends the last
        /// segment of each wire that ends there, and moves those vertices to where the two lines
        /// cross; both references must resolve to wires.
        /// </summary>
        public static void WireConnect(Reference ref1, Reference ref2, Document doc)
        {
            Wire w1 = doc.GetElement(ref1) as Wire;
            Wire w2 = doc.GetElement(ref2) as Wire;
            List<XYZ> xW1 = new List<XYZ>();
            List<XYZ> xW2 = new List<XYZ>();

            xW1 = GetChamferWireCtrlPoints(w1.Document, w1);
            xW2 = GetChamferWireCtrlPoints(w2.Document, w2);

            // Pairs farther apart than this start value are never chosen; if no pair is closer, i
            // and j stay 0.
            double minDistance = 10000000;
            int i = 0;
            int j = 0;
            for (int m = 0; m < xW1.Count; m++)
            {
                XYZ xyz1 = xW1[m];
                for (int n = 0; n < xW2.Count; n++)
                {
                    XYZ xyz2 = xW2[n];
                    if (xyz1.DistanceTo(xyz2) < minDistance)
                    {
                        minDistance = xyz1.DistanceTo(xyz2);
                        i = m;
                        j = n;
                    }
                }
            }

            // The neighbour vertex is the next one when the nearest vertex is the first, otherwise
            // the previous one, so each segment ends at the nearest vertex; e.g. i = 2 gives icem
            // = 1, and j = 0 gives jcem = 1.
            int icem = 0;
            if (i == 0)
            {
                icem = i + 1;
            }
            else
            { icem = i - 1; }
            int jcem = 0;
            if (j == 0)
            {
                jcem = j + 1;
            }
            else
            { jcem = j - 1; }


            Line lineTo = Line.CreateBound(xW1[icem], xW1[i]);
            Line lineChamfer = Line.CreateBound(xW2[jcem], xW2[j]);
            XYZ lineTo_ = (lineTo.GetEndPoint(1) - lineTo.GetEndPoint(0)).Normalize();
            XYZ lineChamfer_ = (lineChamfer.GetEndPoint(1) - lineChamfer.GetEndPoint(0)).Normalize();
            XYZ p;
            // Parallel or opposite segments have no corner point, so w2's nearest vertex is moved
            // onto w1's nearest vertex instead.
            if (lineTo_.IsAlmostEqualTo(lineChamfer_) || lineTo_.IsAlmostEqualTo(-lineChamfer_))
            {
                p = lineTo.GetEndPoint(1);
                // Inserting at j pushes the old vertex to j + 1, and removing it there replaces
                // vertex j with p in place.
                w2.InsertVertex(j, p);
                w2.RemoveVertex(j + 1);
                return;
            }

            IntersectionResultArray ira = new IntersectionResultArray();
            // A non-null result means the bounded segments already meet, so a message box is shown
            // and the method returns without changing either wire.
            lineChamfer.Intersect(lineTo, out ira);
            if (ira != null)
            {

                System.Windows.Forms.MessageBox.Show("选择的导线相交，请重新选择。", "星河提示");
                return;
            }

            // Unbound lines along the same segments extend past their end vertices, so their
            // crossing point is the corner where both wires should meet.
            Line lineTo2 = Line.CreateUnbound(xW1[icem], xW1[i] - xW1[icem]);
            Line lineChamfer2 = Line.CreateUnbound(xW2[jcem], xW2[j] - xW2[jcem]);

            lineChamfer2.Intersect(lineTo2, out ira);
            if (ira != null)
            {
                p = ira[0].XYZPoint;

                // Each wire is moved in its own try block, so if one vertex change fails the other
                // is still attempted, and the failure is not reported.
                try
                {
                    w1.InsertVertex(i, p);
                    w1.RemoveVertex(i + 1);
                }
                catch
                { }

                try
                {
                    w2.InsertVertex(j, p);
                    w2.RemoveVertex(j + 1);
                }
                catch
                {

                }
            }
            else
            {
                // When even the extended lines do not meet, w2's nearest vertex is moved onto w1's
                // nearest vertex.
                p = xW1[i];
                w2.InsertVertex(j, p);
                w2.RemoveVertex(j + 1);
            }
       
                }

        /// <summary>
        /// Adds every editable family whose category is not in the excluded set to mapCatToFam,
        /// keyed by category name; existing lists are appended to, so calling it twice with the
        /// same dictionary adds each family twice.
        /// </summary>
        public static void GetDocumentFamilies(Dictionary<string, List<Family>> mapCatToFam, Document docForExport)
        {
            FilteredElementCollector collector = new FilteredElementCollector(docForExport);
            // Each family must have a FamilyCategory, because its Id is read for every family; the
            // excluded set mixes named built-in categories with raw category id values.
            List<Family> families = collector.OfClass(typeof(Family))
                                 .WhereElementIsNotElementType()
                                 .Where(e => ((Family)e).IsEditable
                                              &&
                                              (((Family)e).FamilyCategory.Id.IntegerValue !=
                                               (int)BuiltInCategory.OST_TitleBlocks
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2006020
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 (int)BuiltInCategory.OST_GenericAnnotation
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2000263
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2006045
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2000400
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 (int)BuiltInCategory.OST_DetailComponents
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2006040
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2000172
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2005027
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 (int)BuiltInCategory.OST_RoomTags
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 (int)BuiltInCategory.OST_CurtainWallPanels
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2005252
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2009021
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2005020
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2005130
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2005002
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2008129
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2008133
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2005025
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2008127
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2008004
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2005026
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2000133
                                              && ((Family)e).FamilyCategory.Id.IntegerValue !=
                                                 -2001180))
                                 .Cast<Family>().ToList();

            foreach (Family thisFamily in families)
            {
                // The key is the category's display name, so categories that share a name share
                // one list.
                if ((mapCatToFam.ContainsKey(thisFamily.FamilyCategory.Name)))
                {
                    (mapCatToFam[thisFamily.FamilyCategory.Name]).Add(thisFamily);
                }
                else
                {
                    List<Family> newFamilyList = new List<Family>();
                    newFamilyList.Add(thisFamily);
                    mapCatToFam.Add(thisFamily.FamilyCategory.Name, newFamilyList);
                }
            }
        }
        /// <summary>
        /// Returns the wire's vertices in index order, like GetWireVertex.
        /// </summary>
        public static List<XYZ> getWireVertexs(Wire wire)
        {
            List<XYZ> xyzlist = new List<XYZ>();
            int count = wire.NumberOfVertices;
            for (int i = 0; i < count; i++)
            {
                xyzlist.Add(wire.GetVertex(i));
            }
            return xyzlist;
        }

        /// <summary>
        /// With mirrorCopies true, the originals stay and mirrored copies are created; with false,
        /// the elements themselves are mirrored in place.
        /// </summary>
        public static void MirrorElements(Document document, ICollection<ElementId> elementsToMirror, Plane plane,
            bool mirrorCopies = true)
        {
            ElementTransformUtils.MirrorElements(document, elementsToMirror, plane, mirrorCopies);
        }

        /// <summary>
        /// Sets the rectangle the dockable pane uses when it first floats, from the given left,
        /// top, right and bottom edges.
        /// </summary>
        public static void SetFloatingRectangle(ref Autodesk.Revit.UI.DockablePaneProviderData data, int left, int top, int right, int bottom)
        {
            data.InitialState.SetFloatingRectangle(new Autodesk.Revit.DB.Rectangle(left, top, right, bottom));
        }

        /// <summary>
        /// Returns the top-left corner of Revit's drawing area, in the coordinates
        /// DrawingAreaExtents reports.
        /// </summary>
        public static System.Drawing.Point GetRevitTopLeftPoint(Autodesk.Revit.UI.ExternalCommandData cmdData)
        {
            Autodesk.Revit.DB.Rectangle rect = cmdData.Application.DrawingAreaExtents;
            System.Drawing.Point p = new System.Drawing.Point(rect.Left, rect.Top);
            return p;
        }
    }
}
