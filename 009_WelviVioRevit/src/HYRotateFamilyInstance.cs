/*
 * Wraps ElementTransformUtils to rotate, move and mirror family instances, pipes and ducts.
 * Methods that return a string give an error text for a null instance and an empty string
 * otherwise. RotateElem(doc, degree) relies on the list given to the constructor: GetRotateFI
 * collects every id into the shared icElementId and picks a family instance whose vertical axis
 * becomes the pivot. The single-instance overloads replace icElementId with just their instance.
 * All methods modify the document, so they must run inside an open Revit transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using System;
using System.Collections.Generic;

namespace WelviVio.Revit
{
    public class HYRotateFamilyInstance
    {
        /// <summary>
        /// Set only by the list constructor; RotateElem(doc, degree) iterates it, so that overload
        /// needs an instance built with a list.
        /// </summary>
        private IList<Element> listElement;
        /// <summary>
        /// Shared id set: GetRotateFI appends to it without clearing, and the single-instance
        /// RotateElem overloads replace it.
        /// </summary>
        private ICollection<ElementId> icElementId = new List<ElementId>();
        public HYRotateFamilyInstance()
        {

        }

        public HYRotateFamilyInstance(IList<Element> IlistElem)
        {
            listElement = IlistElem;
        }

        private Element GetRotateFI()
        {
            Element ret = null;
            // Every element's id is collected whether or not it is a family instance; with several
            // instances, the last one found is returned.
            foreach (Element elem in listElement)
            {
                if (elem is FamilyInstance)
                {
                    ret = elem;
                }

                icElementId.Add(elem.Id);
            }
            return ret;
        }

        private Line GeElemettAxis(Document doc, Element elem)
        {
            Line line = null;
            // Returns null for non-instances; otherwise builds a vertical (+Z) line through the
            // instance's LocationPoint with CreatHYLine.
            if (elem is FamilyInstance)
            {
                Location loc = elem.Location;
                LocationPoint lPoint = loc as LocationPoint;
                XYZ pnt = lPoint.Point;
                line = doc.CreatHYLine(pnt, new XYZ(0, 0, 1), false);
            }

            return line;
        }

        public string RotateElem(Document doc, double degree)
        {
            string szReturn = "";
            Element rotateElem = null;
            rotateElem = GetRotateFI();

            if (null == rotateElem)
            {
                // Returned when the list holds no family instance; nothing is rotated.
                szReturn = "选择的旋转实体集合，\n其中必须包含一个族实例，\n且仅可有一个族实例！";
                return szReturn;
            }

            Line line = GeElemettAxis(doc, rotateElem);
            // Degrees to radians, for example 90 → π/2 ≈ 1.5708.
            double arc = degree / 180 * Math.PI;

            // All collected elements turn about the same instance axis, so the other elements in
            // the list swing around it.
            ElementTransformUtils.RotateElements(doc, icElementId, line, arc);

            return szReturn;
        }

        /// <summary>
        /// 旋转某族实例
        /// </summary>
        /// <param name="doc">文件名称</param>
        /// <param name="fi">族实例块</param>
        /// <param name="degree">角度</param>
        public string RotateElem(Document doc, FamilyInstance fi, double degree)
        {
            string szReturn = "";
            if (null == fi)
            {
                szReturn = "族实例不能为空！";
                return szReturn;
            }

            Line line = GeElemettAxis(doc, fi);
            double arc = degree / 180 * Math.PI;
            // Replaces the shared set so only fi rotates, dropping any ids from earlier calls.
            icElementId = new List<ElementId>();
            icElementId.Add(fi.Id);
            ElementTransformUtils.RotateElements(doc, icElementId, line, arc);

            return szReturn;
        }

        /// <summary>
        /// 旋转某族实例
        /// </summary>
        /// <param name="doc">文件名称</param>
        /// <param name="fi">旋转的族实例块</param>
        /// <param name="basePnt">基于点</param>
        /// <param name="vector">基于方向</param>
        /// <param name="degree">角度</param>
        public string RotateElem(FamilyInstance fi, XYZ basePnt, XYZ vector, double degree)
        {
            if (null == fi)
            {
                return "族实例不能为空！";
            }

            Document doc = fi.Document;

            // Here the axis runs through basePnt along vector, which does not have to be vertical.
            Line line = doc.CreatHYLine(basePnt, vector, false);

            double arc = degree / 180 * Math.PI;
            icElementId = new List<ElementId>();
            icElementId.Add(fi.Id);
            ElementTransformUtils.RotateElements(doc, icElementId, line, arc);

            return "";

        }

        public string RotatesElem(FamilyInstance fi, XYZ basePnt, XYZ vector, double degree)
        {
            if (null == fi)
            {
                return "族实例不能为空！";
            }

            // Unlike RotateElem, this rotates only fi's id and leaves icElementId untouched.
            Document doc = fi.Document;

            Line line = doc.CreatHYLine(basePnt, vector, false);

            // RotateElement takes radians, so degree is converted like in the overloads above.
            ElementTransformUtils.RotateElement(doc, fi.Id, line, degree / 180 * Math.PI);

            return "";
        }

        /// <summary>
        /// 移动某族实例
        /// </summary>
        /// <param name="fi">族实例块</param>
        /// <param name="moveToPoint">移动至的点</param>
        public string MoveElem(FamilyInstance fi, XYZ moveToPoint)
        {
            if (null == fi)
            {
                return "族实例不能为空！";
            }

            Document doc = fi.Document;
            Location l = fi.Location;
            LocationPoint lp = l as LocationPoint;
            XYZ oldXYZ = lp.Point;
            // MoveElement takes a translation, so the offset is target minus current location;
            // moving from (1,2,0) to (4,6,0) shifts by (3,4,0). fi must have a LocationPoint.
            XYZ moveXYZ = moveToPoint.Subtract(oldXYZ);
            ElementTransformUtils.MoveElement(doc, fi.Id, moveXYZ);

            return "";
        }


        /// <summary>
        /// moveVector is a relative offset, not a target point as in the other overload.
        /// </summary>
        public string MoveElem(XYZ moveVector, FamilyInstance fi)
        {
            if (null == fi)
            {
                return "族实例不能为空！";
            }

            Document doc = fi.Document;
            ElementTransformUtils.MoveElement(doc, fi.Id, moveVector);
            return "";
        }

        public string MoveFamilyInstance(FamilyInstance fi, XYZ moveToPoint)
        {
            if (null == fi)
            {
                return "族实例不能为空！";
            }

            Document doc = fi.Document;

            // Moves by the vector and straight back, so the instance ends where it started.
            ElementTransformUtils.MoveElement(doc, fi.Id, moveToPoint);
            ElementTransformUtils.MoveElement(doc, fi.Id, -1 * moveToPoint);

            return "";
        }
        /// <summary>
        /// 管道移位镜像获取坐标系
        /// </summary>
        /// <param name="pipe">管道对象</param>
        public void MovePiping(Pipe pipe)
        {
            Document doc = pipe.Document;

            HYPiping<Pipe> hyPpip = new HYPiping<Pipe>(pipe);
            // Direction comes from the end connector's coordinate-system Z axis, as exposed by
            // HYPiping.
            XYZ basisZ = hyPpip.EndConnector.Connector.CoordinateSystem.BasisZ;

            // A 0.001 ft move along that direction and back again, leaving no net displacement.
            ElementTransformUtils.MoveElement(doc, pipe.Id, 0.001 * basisZ);
            ElementTransformUtils.MoveElement(doc, pipe.Id, -0.001 * basisZ);
        }

        public void MovePiping(Pipe pipe, XYZ baseVector)
        {
            Document doc = pipe.Document;
            HYPiping<Pipe> hyPpip = new HYPiping<Pipe>(pipe);

            // The step is 0.001 × baseVector and then its negative, so the length depends on
            // baseVector's magnitude and the net move is zero.
            ElementTransformUtils.MoveElement(doc, pipe.Id, 0.001 * baseVector);
            ElementTransformUtils.MoveElement(doc, pipe.Id, -0.001 * baseVector);
        }

        /// <summary>
        /// 管道移位镜像获取坐标系
        /// </summary>
        /// <param name="duct">风管对象</param>
        public void MovePiping(Duct duct)
        {
            Document doc = duct.Document;
            HYPiping<Duct> hyPping = new HYPiping<Duct>(duct);
            XYZ basisZ = hyPping.EndConnector.Connector.CoordinateSystem.BasisZ;

            ElementTransformUtils.MoveElement(doc, duct.Id, 0.001 * basisZ);
            ElementTransformUtils.MoveElement(doc, duct.Id, -0.001 * basisZ);
        }

        /// <summary>
        ///镜像族实例
        /// </summary>
        /// <param name="fi">镜像族实例</param>
        /// <param name="xVec">镜像过程基于的X方向</param>
        /// <param name="yVec">镜像过程基于的Y方向</param>
        /// <param name="mirrorPnt">镜像过程基于的点</param>
        public void MirrorFamilyInstance(FamilyInstance fi, XYZ xVec, XYZ yVec, XYZ mirrorPnt)
        {
            Document doc = fi.Document;
            // The plane is spanned by xVec and yVec and passes through mirrorPnt.
            Plane mirrorPlane = new Plane(xVec, yVec, mirrorPnt);
            // MirrorElement creates a mirrored copy of fi about the plane; the original stays in
            // place.
            ElementTransformUtils.MirrorElement(doc, fi.Id, mirrorPlane);
        }
    }

}
