/*
 * Copies the given Revit elements and places the copies by applying a transform's mirror, rotation
 * and move as separate steps. The constructor turns the transform into a TransformOperate once.
 * TrasformGeneralElements then copies the elements far along X, optionally swaps the copies for
 * mirrored ones, rotates them, and moves them back by the opposite offset plus the transform's
 * origin. After that it deletes windows, doors or openings hosted by copied walls when the
 * matching flag was cleared, and refreshes the view. Set the three flags before calling
 * TrasformGeneralElements, because it reads them when it runs.
 */
using System;


using System.Collections.Generic;


using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using WelviVio.Revit.RevitExtension;
using Assist;

using Transfer.CommonUnit;


namespace Transfer.SingleFloor
{
    public class GeneralElementsTransfer
    {
        ExternalCommandData m_Revit = null;
        Document m_Doc = null;

        TransformOperate m_TransformOperate = null;
        List<Element> m_SelectElements = new List<Element>();

        /// <summary>
        /// The copy offset is 1000 along X, in Revit's internal units. Step ④ subtracts it again,
        /// so the net shift is only the transform's move; e.g. an origin of (5,2,0) gives a final
        /// move of (-995,2,0).
        /// </summary>
        XYZ m_FarawayMoveVector = XYZ.BasisX * 1000;

        /// <summary>
        /// Each copy flag starts true. Setting one to false makes the hosted elements of that kind
        /// on copied walls be deleted after the transfer.
        /// </summary>
        bool m_CoypWindows = true;

        public bool CoypWindows
        {
            set { m_CoypWindows = value; }
        }

        bool m_CopyDoors = true;

        public bool CopyDoors
        {
            set { m_CopyDoors = value; }
        }
        bool m_CopyOpenings = true;

        public bool CopyOpenings
        {
            set { m_CopyOpenings = value; }
        }

        /// <summary>
        /// The transform is read only here, so a later change to it does not affect this instance.
        /// </summary>
        public GeneralElementsTransfer(ExternalCommandData cmdData, Transform transformMatrix)
        {
            m_Revit = cmdData;
            m_Doc = m_Revit.Application.ActiveUIDocument.Document;

            InitTransformOperateInfo(transformMatrix);
        }

        public bool TrasformGeneralElements(ICollection<ElementId> elementsIdList)
        {
            Document doc = m_Revit.Application.ActiveUIDocument.Document;
            // An empty input counts as success and changes nothing.
            if (elementsIdList.Count < 1)
            {
                return true;
            }

            try
            {
                //①:复制,将源元素远程移
                ICollection<ElementId> newElements = ElementTransformUtils.CopyElements(doc, elementsIdList, m_FarawayMoveVector);
                //②:镜像
                if (m_TransformOperate.IsMirrored())
                {
                    // The mirrored results are found by comparing element counts before and after
                    // the mirror, so this count must be taken right before the mirror call.
                    int orgElmtCount = MirrorOperater.GetElementCount(doc);
                    RevitVersionFuncs.MirrorElements(doc, newElements, m_TransformOperate.MirrorPlane, false);
                    
                    List<ElementId> mirroredElements = MirrorOperater.GetElementsIdAfter(orgElmtCount, doc);
                    // If the mirror produced nothing, the method returns false before deleting the
                    // unmirrored copies.
                    if (mirroredElements.Count < 1)
                    {
                        return false;
                    }
                    // The mirror leaves the copies in place, so they are deleted and the
                    // collection is refilled with the mirrored ids. The steps after this then work
                    // only on the mirrored set.
                    foreach (ElementId id in newElements)
                    {
                        doc.Delete(id);
                    }
                    newElements.Clear();

                    foreach (ElementId id in mirroredElements)
                    {
                        newElements.Add(id);
                    }
                }
                //③:旋转
                if (m_TransformOperate.IsRotated())
                {
                    ElementTransformUtils.RotateElements(doc, newElements, m_TransformOperate.RotateAxis, m_TransformOperate.RotatedAngle);
                }
                //④:平移，与远程平移的距离等大但方向相反
                XYZ totalMoveVector = -(m_FarawayMoveVector);
                if (m_TransformOperate.IsMoved())
                {
                    totalMoveVector += m_TransformOperate.MoveVector;
                }
                // The move back always runs, even with no transform move, because it also cancels
                // the far-away offset from step ①.
                ElementTransformUtils.MoveElements(doc, newElements, totalMoveVector);

                // Hosted elements are removed only after all geometry steps, working on the final
                // copy ids.
                DeleteBaseWallElements(newElements, m_CoypWindows, m_CopyDoors, m_CopyOpenings);

                Transfer.Utils.Common.UpdateModel(m_Revit.Application.ActiveUIDocument, false);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void InitTransformOperateInfo(Transform transformMatrix)
        {
            //栋号间通过镜像的方式得到转换
            Plane mirrorPlane = null;
            XYZ tempOrigin = transformMatrix.Origin;
            // A transform whose Z basis points down is treated as a mirror. The plane has normal Y
            // and passes through the far-away offset point, where the copies sit at that moment.
            if (transformMatrix.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ))
            {
                mirrorPlane = new Plane(XYZ.BasisY, m_FarawayMoveVector);
            }

            //栋号通过相对于栋号同一侧的一个点进行旋转的方式得到转换
            Double rotatedAngle = Transfer.Utils.Geometry.getAngle(XYZ.Zero, transformMatrix.BasisX);
            Line rotateAxis = m_FarawayMoveVector.HYGetUnBound(XYZ.BasisZ);

            //栋号通过差的方式得到转换
            XYZ moveVector = tempOrigin;

            m_TransformOperate = new TransformOperate(mirrorPlane, rotatedAngle, rotateAxis, moveVector);
        }

        private void DeleteBaseWallElements(ICollection<ElementId> newElementIds, Boolean copyWindows, Boolean copyDoors, Boolean copyOpenings)
        {
            // With no copies there is nothing to check and no collector runs.
            if (newElementIds.Count == 0)
            {
                return;
            }
            Document doc = m_Revit.Application.ActiveUIDocument.Document;
            List<ElementId> eleIdList = new List<ElementId>();
            // For every copied wall, one full-document scan runs per cleared category. With
            // windows and openings both cleared, that is three scans per wall, because openings
            // check two categories.
            foreach (ElementId id in newElementIds)
            {
                Element ele = doc.GetElement(id);
                // This is an exact type comparison, so only elements whose runtime type is Wall
                // itself are examined.
                if (ele.GetType() == typeof(Wall))
                {
                    Wall wall = ele as Wall;
                    if (!copyWindows)
                    {
                        eleIdList.AddRange(GetBaseWallElements(doc, wall, typeof(FamilyInstance), BuiltInCategory.OST_Windows));
                    }

                    if (!copyDoors)
                    {
                        eleIdList.AddRange(GetBaseWallElements(doc, wall, typeof(FamilyInstance), BuiltInCategory.OST_Doors));
                    }

                    if (!copyOpenings)
                    {
                        eleIdList.AddRange(GetBaseWallElements(doc, wall, typeof(Opening), BuiltInCategory.OST_SWallRectOpening));
                        eleIdList.AddRange(GetBaseWallElements(doc, wall, typeof(Opening), BuiltInCategory.OST_ArcWallRectOpening));
                    }
                }
            }
            DeleteElements(doc, eleIdList);
        }

        /// <summary>
        /// Ids are deleted one at a time, and each failure is skipped, so one bad id does not stop
        /// the rest from being removed.
        /// </summary>
        private void DeleteElements(Document doc, List<ElementId> elements)
        {
            if (elements.Count == 0)
            {
                return;
            }

            foreach (ElementId id in elements)
            {
                try
                {
                    doc.Delete(id);
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// This scans every element of the given class and category in the document and keeps those
        /// whose host matches the wall, compared by element id.
        /// </summary>
        private List<ElementId> GetBaseWallElements(Document doc, Wall wall, Type type, BuiltInCategory category)
        {
            List<ElementId> eleIdList = new List<ElementId>();

            ElementCategoryFilter filter = new ElementCategoryFilter(category);
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // OfClass narrows by API class and the category filter narrows further. For example,
            // FamilyInstance with OST_Doors yields door instances only.
            IList<Element> liEles = collector.OfClass(type).WherePasses(filter).ToElements();
            ElementId hostId = wall.Id;
            foreach (Element ele in liEles)
            {
                ElementId tempId = null;
                // The exact type decides how the host is read. Any other type is skipped without
                // being compared.
                if (ele.GetType() == typeof(FamilyInstance))
                {
                    FamilyInstance fi = ele as FamilyInstance;
                    Element hostEle = fi.Host;
                    tempId = hostEle.Id;
                }
                else if (ele.GetType() == typeof(Opening))
                {
                    Opening opening = ele as Opening;
                    tempId = opening.Host.Id;
                }
                else
                {
                    continue;
                }
                // Matching is by host element id, so only elements hosted by this particular wall
                // are collected.
                if (hostId.Equals(tempId))
                {
                    eleIdList.Add(ele.Id);
                }
            }
            return eleIdList;
        }

        /// <summary>
        /// Holds the separated parts of the transform. Each Is… check tells TrasformGeneralElements
        /// whether to run that step.
        /// </summary>
        class TransformOperate
        {
            Plane m_MirrorPlane = null;
            public Plane MirrorPlane
            {
                get { return m_MirrorPlane; }
            }

            Double m_RotatedAngle = 0;
            public Double RotatedAngle
            {
                get { return m_RotatedAngle; }
            }

            Line m_RotateAxis = null;
            public Line RotateAxis
            {
                get { return m_RotateAxis; }
            }

            XYZ m_MoveVector = null;
            public XYZ MoveVector
            {
                get { return m_MoveVector; }
            }

            public TransformOperate(Plane mirrorPlane, Double rotatedAngle, Line rotateAxis, XYZ moveVector)
            {
                m_MirrorPlane = mirrorPlane;
                m_RotatedAngle = rotatedAngle;
                m_RotateAxis = rotateAxis;
                m_MoveVector = moveVector;
            }

            /// <summary>
            /// A null plane means no mirror, and that is the case unless the constructor detected a
            /// downward Z basis.
            /// </summary>
            public Boolean IsMirrored()
            {
                if (m_MirrorPlane == null)
                {
                    return false;
                }
                return true;
            }

            public Boolean IsRotated()
            {
                // A zero angle, compared through the geometry helper, skips the rotation call.
                if (Transfer.Utils.Geometry.IsEqual(m_RotatedAngle, 0))
                {
                    return false;
                }
                return true;
            }

            public Boolean IsMoved()
            {
                // An origin of zero length means only the far-away offset is undone in step ④.
                if (Transfer.Utils.Geometry.IsEqual(m_MoveVector.GetLength(), 0))
                {
                    return false;
                }
                return true;
            }
        }
    }
}
