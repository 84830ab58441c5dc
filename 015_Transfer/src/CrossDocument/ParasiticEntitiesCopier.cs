/*
 * Recreates one hosted family instance from the source document in the active document.
 * CopyParasiticEntity first makes sure the family exists in the active document, either finding it
 * by name or exporting it through EditFamily to a temporary .rfa file and loading it. It then
 * picks the type with the same name, and GreateNewEntity maps the location through the transform,
 * finds a matching host in the active view and places the instance in its own transaction. Wall
 * and ceiling hosted instances are placed on the host and mirrored as needed to match the source
 * facing. Surface hosted instances go on the nearest planar host face parallel to the transformed
 * normal.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using System.IO;
using Transfer.CommonUnit;
using Transfer.CrossDocument;
using Transfer.Utils;

namespace Transfer.CrossDocument
{

    /// <summary>
    /// 复制依附构件
    /// </summary>
    public class ParasiticEntitiesCopier
    {

        public enum BaseOnType
        {
            BASEON_WALL,
            BASEON_CEILING,
            BASEON_SURFACE
        }

        ExternalCommandData m_Revit = null;
        Document m_SourceDocument = null;
        Document m_CurrentDocument = null;
        double m_Tolerance;
        Transform m_Transform;
        bool m_IsMirrored;
        /// <summary>
        /// Height added to the active view's level elevation to form the band
        /// FilterHostObjectByView keeps; read once in the constructor.
        /// </summary>
        double m_CurrentViewHeight = -1;

        /// <summary>
        /// Shared by both geometry scans. ComputeReferences is required so that planar faces carry
        /// the Reference that surface-based placement needs.
        /// </summary>
        Options m_Options =null;


        public ParasiticEntitiesCopier(ExternalCommandData cmdData, Document sourceDoc, Transform transform, bool mirrored, double tolerance)
        {
            m_Revit = cmdData;
            m_CurrentDocument = m_Revit.Application.ActiveUIDocument.Document;
            m_SourceDocument = sourceDoc;
            m_CurrentViewHeight = Common.GetViewHeight(m_CurrentDocument, m_Revit.Application.ActiveUIDocument.ActiveView);
            m_Transform = transform;
            m_IsMirrored = mirrored;
            m_Tolerance = tolerance;

            m_Options = m_Revit.Application.Application.Create.NewGeometryOptions();
            m_Options.IncludeNonVisibleObjects = true;
            m_Options.ComputeReferences = true;
            m_Options.View = m_CurrentDocument.ActiveView;
        }



        /// <summary>
        /// 复制一个依附构件
        /// </summary>
        /// <param name="parEnt"></param>
        /// <param name="BaseOnType"></param>
        public void CopyParasiticEntity(FamilyInstance parEnt, BaseOnType BaseOnType)
        {
            //加载族和类型
            Family loadFamily = LoadEntityFamily(parEnt);
            // When the family cannot be found or loaded, the instance is skipped without an error.
            if (loadFamily == null)
                return;

            // The type is matched by name. A null result also skips the instance.
            FamilySymbol symbol = GetBaseOnType(parEnt, loadFamily);
            if (symbol == null)
                return;
            GreateNewEntity(parEnt, symbol, m_Transform, BaseOnType);
        }


        /// <summary>
        /// 根据族名，查找族图元
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="familyName"></param>
        /// <returns></returns>
        private Family FindFamily(Document doc, string familyName)
        {
            // Scans every Family in the document and returns the first whose name is exactly equal
            // to familyName, or null when none matches.
            FilteredElementCollector filterFamilies = new FilteredElementCollector(doc);
            filterFamilies.OfClass(typeof(Family));
            if (filterFamilies != null)
            {
                IList<Element> families = filterFamilies.ToElements();
                foreach (Element element in families)
                {
                    if (element.Name == familyName)
                        return element as Family;
                }
            }
            return null;
        }

        /// <summary>
        /// 加载图元对应的族
        /// </summary>
        /// <param name="parEnt"></param>
        /// <returns></returns>
        private Family LoadEntityFamily(FamilyInstance parEnt)
        {
            Family familyLoaded = null;

            // A family with the same name already in the active document is reused as it is, so
            // repeated copies load it only once.
            string familyName = parEnt.Symbol.Family.Name;
            familyLoaded = FindFamily(m_CurrentDocument, familyName);
            if (familyLoaded != null)
                return familyLoaded;

            // Otherwise the family is opened from the source document, saved to the temp folder
            // under its own name (overwriting any earlier file), and closed without saving. It is
            // then loaded into the active document inside its own transaction.
            string path = Path.GetTempPath();
            string filename = path + familyName + ".rfa";
            Document doc = m_SourceDocument.EditFamily(parEnt.Symbol.Family);
            SaveAsOptions op = new SaveAsOptions();
            op.OverwriteExistingFile = true;
            doc.SaveAs(filename, op);

            doc.Close(false);
            Transaction tran = null;
            try
            {
                tran = new Transaction(m_CurrentDocument);
                tran.Start("load families");
                m_CurrentDocument.LoadFamily(filename, out familyLoaded);//这里目标文档中加载族
                tran.Commit();
            }
            catch (Exception ex)
            {
                string s = ex.ToString();
                // On failure the transaction is rolled back only if it is still open. The temp
                // file is deleted on both paths, and familyLoaded may be null, which the caller
                // treats as a skip.
                if (tran != null && tran.HasStarted() && !tran.HasEnded())
                {
                    tran.RollBack();
                }
                File.Delete(filename);
                return familyLoaded;
            }
            File.Delete(filename);
            return familyLoaded;
        }

        /// <summary>
        /// 依附构件的类型通常是单一类型构件，只有1个类型
        /// </summary>
        /// <param name="parEnt"></param>
        /// <param name="family"></param>
        /// <returns></returns>
        private FamilySymbol GetBaseOnType(FamilyInstance parEnt, Family family)
        {
            // Returns the first type whose name compares equal (String.CompareTo,
            // culture-sensitive) to the source instance's type name, or null when the family has
            // no such type.
            FamilySymbol symbol = null;
            var symbols = family.GetSymbols();
            foreach (FamilySymbol symb in symbols)
            {
                if (parEnt.Symbol.Name.CompareTo(symb.Name) == 0)
                {
                    symbol = symb;
                    break;
                }
            }

            return symbol;
        }

        private void GreateNewEntity(FamilyInstance parEnt, FamilySymbol symbol, Transform transform, BaseOnType BaseOnType)
        {
            // The source instance must be point-located. Its point is mapped into active document
            // coordinates before the host search.
            LocationPoint location = parEnt.Location as LocationPoint;
            XYZ oldPoint = Geometry.TransformPoint(location.Point, transform);
            //新位置，这里可不要进行平移
            XYZ newPoint = new XYZ(oldPoint.X, oldPoint.Y, oldPoint.Z);
            // FindHostEntity may move newPoint by the offset between the expected and the matched
            // host location. Without a host, nothing is created.
            Element hostOldObject = FindHostEntity(parEnt, transform, BaseOnType, ref newPoint);
            if (hostOldObject == null)
                return;

            // Only the snapped X and Y are kept; Z stays at the transformed height. Example:
            // transformed (10, 5, 3) snapped to (10.2, 5, 3.4) gives an insertion point of (10.2,
            // 5, 3).
            oldPoint = new XYZ(newPoint.X, newPoint.Y, oldPoint.Z);
            Transaction trans = new Transaction(m_CurrentDocument);
            FamilyInstance newInstance = null;
            trans.Start("CreateFamilyInstance");
            try
            {
                // Host-based placement with the source structural type. Parameters are copied and
                // the view is updated before SetInsertDirectionWithParasiticElement reads the new
                // instance's rotation and facing, then mirrors it.
                if (BaseOnType == ParasiticEntitiesCopier.BaseOnType.BASEON_WALL || BaseOnType == ParasiticEntitiesCopier.BaseOnType.BASEON_CEILING)
                {
                    //将旋转角从源位置变换 > 目标位置
                    Geometry.RotateTo(XYZ.BasisY, location.Rotation, XYZ.BasisZ);
                    UnifiedModified.ActivateFamilySymbol(symbol);
                    FamilyInstance tempInstance = m_CurrentDocument.Create.NewFamilyInstance(oldPoint, symbol, hostOldObject, parEnt.StructuralType);
                    ParameterCopier.CopyParameters(parEnt, ref tempInstance);
                    //更新新的文档的视图
                    Common.UpdateModel(m_Revit.Application.ActiveUIDocument, false);
                    newInstance = SetInsertDirectionWithParasiticElement(tempInstance, parEnt);
                }
                else
                {
                    // Hand × Facing gives the source's face normal. After mapping through the
                    // transform, it selects the parallel host face, and the mapped HandOrientation
                    // gives the reference direction for placement on that face.
                    XYZ normDirection = parEnt.HandOrientation.CrossProduct(parEnt.FacingOrientation);
                    //构件镜像变换后的坐标系
                    normDirection = Locator.GetNewDirection(normDirection, transform);
                    Reference refer = GetReferenceFaceOfHost(hostOldObject, newPoint, normDirection);
                    XYZ faceDirection = parEnt.HandOrientation;
                    faceDirection = Locator.GetNewDirection(faceDirection, transform);
                    UnifiedModified.ActivateFamilySymbol(symbol);
                    newInstance = m_Revit.Application.ActiveUIDocument.Document.Create.NewFamilyInstance(refer, oldPoint, faceDirection, symbol);
                    ParameterCopier.CopyParameters(parEnt, ref newInstance);
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                // Any exception rolls back the placement and is not passed to the caller, so the
                // manager's own catch never sees it.
                if (trans != null && trans.HasStarted() && !trans.HasEnded())
                {
                    trans.RollBack();
                }
                return;
            }
            // A null result is also rolled back. The transaction commits only when an instance was
            // actually created.
            if (newInstance == null)
            {
                if (trans != null && trans.HasStarted() && !trans.HasEnded())
                {
                    trans.RollBack();
                }
                return;
            }
            trans.Commit();
        }

       

        /// <summary>
        /// 获取所插入族对应的基于面的参考信息
        /// </summary>
        /// <param name="host">所插入的族对象的宿主构件</param>
        /// <param name="pos">位置</param>
        /// <param name="dir">方向</param>
        /// <returns>所插入的族对象的参考面</returns>
        private Reference GetReferenceFaceOfHost(Element host, XYZ pos, XYZ dir)
        {
            // Only solids at the top level of the host geometry are scanned. Each planar face must
            // have a Reference, must receive a projection of pos, and must have a normal equal to
            // dir or -dir, so either side of the host can match.
            GeometryElement geomElem = host.get_Geometry(m_Options);
            IEnumerator<GeometryObject> enumer = geomElem.GetEnumerator();
            List<GeometryObject> geomObjList = new List<GeometryObject>();
            while (enumer.MoveNext())
            {
                geomObjList.Add(enumer.Current);
            }
            double dis = m_Tolerance;
            Reference refer = null;
            foreach (GeometryObject geomObj in geomObjList)
            {
                Solid solid = geomObj as Solid;
                if (solid == null)
                    continue;
                FaceArray faceArray = solid.Faces;
                foreach (Autodesk.Revit.DB.Face face in faceArray)
                {
                    if (face.GetType() != typeof(PlanarFace))
                        continue;
                    PlanarFace planarFace = face as PlanarFace;
                    IntersectionResult result = planarFace.Project(pos);
                    if (result == null || planarFace.Reference == null)
                        continue;
                    if (!(planarFace.FaceNormal().IsAlmostEqualTo(dir) || planarFace.FaceNormal().IsAlmostEqualTo(-dir)))
                        continue;
                    // A face at zero distance is returned at once. Otherwise the closest face not
                    // beyond m_Tolerance wins. Example: faces at 0.3 and 1.2, both within
                    // tolerance, give the 0.3 face. The result is null when none is in range.
                    if (Geometry.IsEqual(result.Distance, 0))
                        return planarFace.Reference;
                    if (!Geometry.Lessthan_Or_Equal(result.Distance, dis))
                        continue;
                    dis = result.Distance;
                    refer = planarFace.Reference;
                }
            }
            return refer;
        }

        private FamilyInstance SetInsertDirectionWithParasiticElement(FamilyInstance insertInstance, FamilyInstance oldInstance)
        {
            LocationPoint insertLocation = insertInstance.Location as LocationPoint;
            LocationPoint oldLocation = oldInstance.Location as LocationPoint;

            //将插入的族对象的面朝向变化如源族对象的面朝向的方向
            XYZ oldfacingDir = Locator.GetNewDirection(oldInstance.FacingOrientation, m_Transform).Normalize();
            double insertRotation = insertLocation.Rotation;
            double oldRotation = oldLocation.Rotation;
            bool ismirrorL = false;
            bool ismirrorS = false;
            // For a mirrored transform the mapped facing is first turned by π about Z, and a
            // mirror about the facing plane (L) is flagged.
            if (m_IsMirrored)
            {
                XYZ faceDirectionAfterRotate = Geometry.RotateTo(oldfacingDir, Math.PI, XYZ.BasisZ);//先旋转
                double angleR = Geometry.getAngle(XYZ.Zero, faceDirectionAfterRotate);
                double angleO = Geometry.getAngle(XYZ.Zero, oldInstance.FacingOrientation);
                double oper = Geometry.BetweenTheAngles(angleO, angleR, true);

                oldRotation = Geometry.formatAngle(oldRotation + oper);
                ismirrorL = !ismirrorL;
            }
            else
            {
                double angleR = Geometry.getAngle(XYZ.Zero, oldfacingDir);
                double angleO = Geometry.getAngle(XYZ.Zero, oldInstance.FacingOrientation);
                double oper = Geometry.BetweenTheAngles(angleO, angleR, true);
                oldRotation = Geometry.formatAngle(oldRotation + oper);
            }
            // If the new rotation already matches within 0.0001, only the source's own Mirrored
            // flag toggles L. Otherwise S toggles, and L toggles as well unless the source was
            // mirrored. Example: unmirrored transform, unmirrored source, rotations differ: both L
            // and S are set.
            if (Geometry.Lessthan_Or_Equal(Math.Abs(insertRotation - oldRotation), 0.0001))
            {
                if (oldInstance.Mirrored)
                    ismirrorL = !ismirrorL;
            }
            else
            {
                if (oldInstance.Mirrored)
                    ismirrorS = !ismirrorS;
                else
                {
                    ismirrorL = !ismirrorL;
                    ismirrorS = !ismirrorS;
                }
            }
            FamilyInstance instance = insertInstance;
            // Every mirror returns a new instance. When both flags are set, the plane normal to
            // the facing is applied first, then the perpendicular plane to that result. The last
            // instance is returned in place of insertInstance.
            if (ismirrorL && ismirrorS)
            {
                FamilyInstance tmpInstance = this.MirrorFamilyInstanceSelf(insertInstance, true);
                instance = this.MirrorFamilyInstanceSelf(tmpInstance, false);
            }
            else if (ismirrorL)
                instance = this.MirrorFamilyInstanceSelf(insertInstance, true);
            else if (ismirrorS)
                instance = this.MirrorFamilyInstanceSelf(insertInstance, false);
            return instance;
        }

        private FamilyInstance MirrorFamilyInstanceSelf(FamilyInstance instance, bool isHorizontal)
        {
            //记住参考面
            Plane mirrorPlane = null;
            // true gives a plane whose normal is the facing; false turns that normal by π/2 about
            // Z. Both planes pass through the instance's location point.
            if (isHorizontal)
            {
                mirrorPlane = GetReferencePlaneWithParasiticElement(instance, 0);
            }
            else
            {
                mirrorPlane = GetReferencePlaneWithParasiticElement(instance, Math.PI / 2);
            }
            FamilyInstance newInstance = MirrorOperater.MirrorParasiticElement(m_CurrentDocument, instance, mirrorPlane, false);
            return newInstance;
        }
        /// <summary>
        /// 获取依附构件的参考平面
        /// </summary>
        /// <param name="instance">依附构件</param>
        /// <param name="rotateAngle">面朝向旋转角度</param>
        /// <returns></returns>
        private Plane GetReferencePlaneWithParasiticElement(FamilyInstance instance, double rotateAngle)
        {
            // Returns null when the instance has no facing or is not point-located.
            Plane plane = null;
            XYZ facingOri = instance.FacingOrientation;//依附构件的朝向相当于墙体的法向，经过平整的构件法向和朝向是是朝上的，要是朝下则朝向有问题
            if (facingOri == null)
                return plane;
            LocationPoint location = instance.Location as LocationPoint;
            if (location == null)
                return plane;
            XYZ origin = location.Point;
            XYZ normal = Geometry.RotateTo(facingOri, rotateAngle, XYZ.BasisZ);
            plane = new Plane(normal, origin);
            return plane;
        }

        /// <summary>
        /// 获取族对应的宿主构件
        /// </summary>
        /// <param name="element"></param>
        /// <param name="hostObject"></param>
        /// <returns></returns>
        private Boolean GetHostObject(Element element, ref Element hostObject)
        {
            // Returns true and sets hostObject only for a FamilyInstance that has a Host;
            // otherwise hostObject is left unchanged.
            Element host = null;
            FamilyInstance familyInst = element as FamilyInstance;
            if (familyInst != null)
                host = familyInst.Host;
            if (host == null)
                return false;
            hostObject = host;
            return true;
        }

        private Element FindHostEntity(FamilyInstance parEnt, Transform transform, BaseOnType BaseOnType, ref XYZ newPosition)
        {
            Element hostNewObject = null;
            Element oldHostObjec = null;
            // The boolean result is not needed: the null check on oldHostObjec covers the no-host
            // case.
            GetHostObject(parEnt, ref oldHostObjec);
            if (oldHostObjec == null)
                return hostNewObject;

            Element tmpNewHostObject = FindNewHostObject(m_CurrentDocument, oldHostObjec, parEnt, transform, BaseOnType, ref newPosition);

            if (tmpNewHostObject != null)
                hostNewObject = tmpNewHostObject;

            return hostNewObject;
        }


        private Element FindNewHostObject(Document doc, Element hostObj, Element subElement, Transform transform, BaseOnType BaseOnType, ref XYZ newPosition)
        {
            Element newHostObject = null;
            Location location = hostObj.Location;
            // The exact runtime type of the host's Location chooses the search. Curve-located
            // hosts match by their transformed curve, point-located hosts by their transformed
            // point, and any other host by a vertical line through newPosition. Only the first two
            // can move newPosition.
            if (location.GetType() == typeof(LocationCurve))
            {
                LocationCurve curve = location as LocationCurve;
                FindCurveInfo oldInfo = Locator.GetNewPosition(curve.Curve, transform, m_IsMirrored);
                newHostObject = FindNewHostObjectByCurve(doc, hostObj.GetType(), oldInfo, ref newPosition);
            }
            else if (location.GetType() == typeof(LocationPoint))
            {
                LocationPoint point = location as LocationPoint;
                XYZ orginLocaltion = Locator.GetNewPosition(point.Point, transform);
                newHostObject = FindNewHostObjectByPoint(doc, hostObj.GetType(), orginLocaltion, ref newPosition);
            }
            else
            {
                //垂直复制
                Autodesk.Revit.DB.Line line = newPosition.HYGetUnBound(XYZ.BasisZ);
                // The vertical-line search uses every matching element in the active view and
                // skips the elevation band filter.
                newHostObject = FindNewHostObjectByRay(doc, hostObj.GetType(), line);
            }
            return newHostObject;
        }

        private Element FindNewHostObjectByCurve(Document doc, Type hostObjectType, FindCurveInfo newLocation, ref XYZ position)
        {
            // Candidates are elements of the host's exact class in the active view. They are then
            // narrowed to the view's elevation band before the curve comparison.
            FilteredElementCollector viewCollector = new FilteredElementCollector(doc, m_Revit.Application.ActiveUIDocument.ActiveView.Id);
            FilteredElementCollector filtered = viewCollector.OfClass(hostObjectType);
            IList<Element> elements = filtered.ToElements();
            List<Element> filteredEles = new List<Element>();
            FilterHostObjectByView(elements, ref filteredEles);
            Element element = FindNewHostObjectByCurve(filteredEles, newLocation, ref position);
            if (element != null)
                return element;
            return element;
        }

        private Element FindNewHostObjectByPoint(Document doc, Type hostObjectType, XYZ newLocation, ref XYZ newPosition)
        {
            FilteredElementCollector viewCollector = new FilteredElementCollector(doc, m_Revit.Application.ActiveUIDocument.ActiveView.Id);
            FilteredElementCollector filtered = viewCollector.OfClass(hostObjectType);
            IList<Element> elements = filtered.ToElements();
            List<Element> filteredEles = new List<Element>();
            FilterHostObjectByView(elements, ref filteredEles);
            Element element = FindNewHostObjectByPoint(filteredEles, newLocation, ref newPosition);
            if (element != null)
                return element;
            return element;
        }

        private void FilterHostObjectByView(IList<Element> elements, ref List<Element> filteredEles)
        {
            // An element is dropped when its bounding box lies entirely at or below the level
            // elevation, or at or above elevation plus view height. Example: level 0 with height
            // 10 keeps a box spanning Z 9 to 12 but drops one spanning 10 to 13.
            double cameraElevation = (m_Revit.Application.ActiveUIDocument.ActiveView as View).GenLevel.Elevation;//基线
            double max = cameraElevation + m_CurrentViewHeight;
            foreach (Element ele in elements)
            {
                BoundingBoxXYZ box = ele.get_BoundingBox(m_Revit.Application.ActiveUIDocument.ActiveView);
                if (Geometry.Lessthan_Or_Equal(box.Max.Z, cameraElevation) || Geometry.Greaterthan_Or_Equal(box.Min.Z, max))
                    continue;
                filteredEles.Add(ele);
            }
        }


        private Element FindNewHostObjectByRay(Document doc, Type hostObjectType, Autodesk.Revit.DB.Line ray)
        {
            FilteredElementCollector viewCollector = new FilteredElementCollector(doc, m_Revit.Application.ActiveUIDocument.ActiveView.Id);
            FilteredElementCollector filtered = viewCollector.OfClass(hostObjectType);
            IList<Element> elements = filtered.ToElements();
            return FindNewHostObjectByRay(elements, ray);
        }

        /// <summary>
        /// Returns the first element, in collector order, that has a planar face with a +Z normal
        /// crossed by the ray. No distance is compared, so the first hit wins even when others are
        /// closer.
        /// </summary>
        private Element FindNewHostObjectByRay(IList<Element> elements, Autodesk.Revit.DB.Line ray)
        {
            foreach (Element ele in elements)
            {
                GeometryElement geomElem = ele.get_Geometry(m_Options);
                IEnumerator<GeometryObject> enumer = geomElem.GetEnumerator();
                List<GeometryObject> geomObjList = new List<GeometryObject>();
                while (enumer.MoveNext())
                {
                    geomObjList.Add(enumer.Current);
                }
                foreach (GeometryObject geomObj in geomObjList)
                {
                    Solid solid = geomObj as Solid;
                    if (solid == null)
                        continue;
                    FaceArray faceArray = solid.Faces;
                    foreach (Autodesk.Revit.DB.Face face in faceArray)
                    {
                        if (face.GetType() != typeof(PlanarFace))
                            continue;
                        PlanarFace planarFace = face as PlanarFace;
                        // A planar face has the same normal everywhere, so this keeps only
                        // upward-facing top faces.
                        XYZ nor = planarFace.ComputeNormal(new UV(planarFace.Origin.X, planarFace.Origin.Y));
                        if (nor.IsAlmostEqualTo(XYZ.BasisZ))
                        {
                            IntersectionResultArray resArray;
                            SetComparisonResult result = planarFace.Intersect(ray, out resArray);
                            if (result == SetComparisonResult.Overlap)
                                return ele;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// An overlapping curve returns its element at once and leaves position unchanged.
        /// Otherwise the closest parallel candidate within m_Tolerance is kept; on a tie the later
        /// element wins, because the test is less-than-or-equal.
        /// </summary>
        private Element FindNewHostObjectByCurve(IList<Element> elements, FindCurveInfo newLocation, ref XYZ position)
        {
            double dis = m_Tolerance;
            Element curElement = null;
            FindCurveInfo overlap = null;
            foreach (Element element in elements)
            {
                LocationCurve loCurve = element.Location as LocationCurve;
                if (loCurve != null)
                {

                    FindCurveInfo oldLocation = new FindCurveInfo(loCurve.Curve);
                    if (oldLocation.IsOverlap(newLocation, position))
                        return element;
                    double disOut = 0;
                    if (oldLocation.IsParallel2ndOverlap(newLocation, position, ref disOut) && Geometry.Lessthan_Or_Equal(disOut, dis))
                    {
                        dis = disOut;
                        overlap = oldLocation;
                        curElement = element;
                    }
                }
            }
            // After the scan, position is moved by the offset from the expected curve to the
            // chosen one, so the instance lands on the real host.
            if (curElement != null)
                position = position + newLocation.GetOffset(overlap, position);
            return curElement;
        }

        private Element FindNewHostObjectByPoint(IList<Element> elements, XYZ newLocation, ref XYZ position)
        {
            double dis = m_Tolerance;
            Element curElement = null;
            XYZ locationPoint = null;
            foreach (Element element in elements)
            {
                LocationPoint loPoint = element.Location as LocationPoint;
                if (loPoint != null)
                {

                    double curDis = loPoint.Point.DistanceTo(newLocation);
                    // An almost-equal location point returns at once without moving position.
                    // Otherwise the nearest host within m_Tolerance is kept.
                    if (loPoint.Point.IsAlmostEqualTo(newLocation))
                        return element;
                    if (Geometry.Lessthan_Or_Equal(curDis, dis))
                    {
                        dis = curDis;
                        locationPoint = loPoint.Point;
                        curElement = element;
                    }
                }
            }
            // Example: expected point (10, 5, 0) and nearest host at (10.3, 5, 0), within
            // tolerance. position moves by (0.3, 0, 0).
            if (curElement != null)
                position = position + (locationPoint - newLocation);
            return curElement;
        }
    }
}
