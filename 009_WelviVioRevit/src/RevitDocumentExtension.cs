/*
 * Wraps common Revit API calls as extension methods and static helpers on Document, Application,
 * View, View3D, Curve, Wall, UIDocument and XYZ. The wrapped calls cover creating elements (arcs,
 * lines, model and detail curves, walls, pipes, grids, levels, groups, text notes, 3D views,
 * energy models), setting per-element graphic overrides and category visibility, and resolving
 * elements through linked documents. Most methods pass their arguments straight to one API call.
 * The methods that create or edit elements expect the caller to have a transaction open on the
 * document. CreateModelLineBox is the one method that opens and commits its own transaction,
 * through repeated calls to CreateModelLine. Reference lookup works in layers: GetElementByRef
 * falls back to GetLinkDocument, which uses GetLinkDocuments and Contains, and these rest on
 * GetElements<T> and GetElementById.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;

namespace WelviVio.Revit
{
    /// <summary>
    /// Revit文档类的一些扩展方法类。
    /// </summary>
    public static partial class RevitDocumentExtension
    {
        /// <summary>
        /// 按元素Id获取Revit元素
        /// </summary>
        /// <param name="revitDocument">Revit文档对象</param>
        /// <param name="elementId">Revit元素Id</param>
        /// <returns>返回Revit元素对象</returns>
        public static Element GetElementById(this Document revitDocument, ElementId elementId)
        {
            Element element = null;
            // Document.GetElement returns null when the id names no element in this document, so
            // callers such as Contains treat a null result as "not present".
            element = revitDocument.GetElement(elementId);
            return element;
        }

        /// <summary>
        ///创建群组
        /// </summary>
        /// <param name="revitDocument">Revit文档对象</param>
        /// <param name="elemSet">群组成员</param>
        /// <returns>返回群组对象</returns>
        public static Group CreatHYGroup(this Document revitDocument, ElementSet elemSet)
        {
            Group group = null;
            // Only the ids are needed, because the group API takes an id collection and not the
            // ElementSet itself; an empty set gives an empty id list to NewGroup.
            ICollection<ElementId> menberIds = new List<ElementId>();
            foreach (Element elem in elemSet)
            {
                menberIds.Add(elem.Id);
            }
            // The members must belong to this document and must be able to form a group, or
            // NewGroup throws; this overload does not catch.
            group = revitDocument.Create.NewGroup(menberIds);
            return group;
        }

        /// <summary>
        /// 创建圆弧
        /// </summary>
        /// <param name="revitDocument">Revit文档对象</param>
        /// <param name="center">圆心点</param>
        /// <param name="radius">半径</param>
        /// <param name="startAngle">起始角度</param>
        /// <param name="endAngle">终止角度</param>
        /// <param name="xAxis">X轴向量</param>
        /// <param name="yAxis">Y轴向量</param>
        /// <returns>返回圆弧对象</returns>
        public static Arc CreatHYArc(this Document revitDocument, XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            Arc curve = null;
            // Any exception from Arc.Create, for example from a non-positive radius or from angles
            // the API rejects, is swallowed, so a null return is the only sign of failure. Angles
            // are in radians and are measured from xAxis towards yAxis.
            try
            {
                curve = Arc.Create(center, radius, startAngle, endAngle, xAxis, yAxis);
            }
            catch
            {
            }
            return curve;
        }

        /// <summary>
        /// 创建圆弧
        /// </summary>
        /// <param name="revitDocument">Revit文档对象</param>
        /// <param name="plane">平面对象</param>
        /// <param name="radius">半径</param>
        /// <param name="startAngle">起始角度</param>
        /// <param name="endAngle">终止角度</param>
        /// <returns>返回圆弧对象</returns>
        public static Arc CreatHYArc(this Document revitDocument, Plane plane, double radius, double startAngle, double endAngle)
        {
            Arc curve = null;
            try
            {
                // This overload has the same swallow-and-return-null behaviour, with the arc's
                // centre and axes taken from the plane.
                curve = Arc.Create(plane, radius, startAngle, endAngle);
            }
            catch
            {
            }
            return curve;
        }

        /// <summary>
        /// 通过三点创建圆弧
        /// </summary>
        /// <param name="revitDocument">Revit文档对象</param>
        /// <param name="startPnt">起始点</param>
        /// <param name="endPnt">终止点</param>
        /// <param name="radianPnt">半径点</param>
        /// <returns>返回圆弧对象</returns>
        public static Arc CreatHYArc(this Document revitDocument, XYZ startPnt, XYZ endPnt, XYZ radianPnt)
        {
            Arc ar = null;
            // The third point must lie on the arc between the two ends, because Arc.Create uses it
            // to fix both the curvature and which way round the arc runs. Collinear points make
            // Arc.Create throw, and this overload does not catch the exception.
            ar = Arc.Create(startPnt, endPnt, radianPnt);
            return ar;
        }
        /// <summary>
        /// 通过三点创建圆弧
        /// </summary>
        /// <param name="revitApp">Revit应用程序对象</param>
        /// <param name="startPnt">起始三维点</param>
        /// <param name="endPnt">终止三维点</param>
        /// <param name="radianPnt">半径点</param>
        /// <returns>返回创建好的圆弧</returns>
        public static Arc CreatHYArc(this Application revitApp, XYZ startPnt, XYZ endPnt, XYZ radianPnt)
        {
            Arc ar = null;
            // The Application overload repeats the Document one exactly; neither one uses its
            // receiver, since Arc.Create is static and needs no document.
            ar = Arc.Create(startPnt, endPnt, radianPnt);
            return ar;
        }

        /// <summary>
        /// 创建图线的扩展方法
        /// </summary>
        /// <param name="revDoc">Revit文档对象</param>
        /// <param name="curve">线对象</param>
        /// <returns>返回Detail</returns>
        public static DetailCurve CreatHYDetailCurve(this Autodesk.Revit.DB.Document revDoc, Curve curve)
        {
            DetailCurve detailCurve = null;
            // The curve is placed in whatever view is active when this runs, so the result depends
            // on the UI state and not only on the arguments.
            detailCurve = revDoc.Create.NewDetailCurve(revDoc.ActiveView, curve);
            return detailCurve;
        }

        /// <summary>
        /// 创建模型线的扩展方法
        /// </summary>
        /// <param name="revDoc">Revit文档对象</param>
        /// <param name="curve">线对象</param>
        /// <returns>返回模型曲线</returns>
        public static ModelCurve CreatHYModelCurve(this Document revDoc, Curve curve)
        {
            ModelCurve modeLine = null;
            // The curve must lie in the active view's sketch plane, because NewModelCurve checks
            // the curve against the plane it is given.
            modeLine = revDoc.Create.NewModelCurve(curve, revDoc.ActiveView.SketchPlane);
            return modeLine;
        }

        /// <summary>
        /// 创建模型线的扩展方法
        /// </summary>
        /// <param name="revDoc">Revit文档对象</param>
        /// <param name="sPnt">起始点</param>
        /// <param name="ePnt">终止点</param>
        /// <returns>返回模型线对象</returns>
        public static ModelLine CreatHYModelLine(this Document revDoc, XYZ sPnt, XYZ ePnt)
        {
            ModelLine modeLine = null;
            // Line.CreateBound throws when the two points are closer together than the API's
            // short-curve tolerance, so coincident points fail here, before any sketch plane is
            // made.
            Line line = CreatHYLine(revDoc, sPnt, ePnt, true);
            // The sketch plane passes through sPnt and contains the line. Its normal is horizontal
            // and at right angles to the line, or the X axis when the line is vertical.
            XYZ normal = (ePnt - sPnt).CrossProduct(XYZ.BasisZ);
            normal = normal.IsZeroLength() ? new XYZ(1, 0, 0) : normal.Normalize();
            Plane plane = new Plane(normal, sPnt);
             // Each call makes a new SketchPlane element in the document, even when an identical
             // plane already exists.
             SketchPlane sketch = SketchPlane.Create(revDoc, plane);

            // The cast gives null rather than throwing if the created curve is not a ModelLine,
            // although a bound Line input normally produces one.
            modeLine = revDoc.Create.NewModelCurve(line, sketch) as ModelLine;

            return modeLine;
        }

        /// <summary>
        /// 删除元素的扩展方法
        /// </summary>
        /// <param name="revitDocument">Revit文档对象</param>
        /// <param name="elem">元素对象</param>
        /// <returns>返回被删除的ID</returns>
        public static ICollection<ElementId> DeleteElement(this Document revitDocument, Element elem)
        {
            ICollection<ElementId> eids = new List<ElementId>();
            // Document.Delete returns the ids of every element it removed, which includes
            // dependent elements deleted along with elem, so the collection can hold more than one
            // id.
            eids = revitDocument.Delete(elem.Id);
            return eids;
        }

        /// <summary>
        /// 创建墙的扩展方法
        /// </summary>
        /// <param name="revitDocument">Revit文档对象</param>
        /// <param name="curve">曲线对象</param>
        /// <param name="wallType">墙类型</param>
        /// <param name="level">所在楼层</param>
        /// <param name="height">高度值</param>
        /// <param name="offset">偏移值</param>
        /// <param name="flip">翻转</param>
        /// <param name="structural">是否是结构墙</param>
        /// <returns>返回新建的墙</returns>
        public static Wall CreatHYWall(this Autodesk.Revit.DB.Document revitDocument, Curve curve, WallType wallType, Level level, double height, double offset, bool flip, bool structural)
        {
            Wall wall = null;
            // The wall type and level are passed by id. Height and offset are in Revit internal
            // units (feet), unlike the millimetre diameters the pipe helpers take.
            wall = Wall.Create(revitDocument, curve, wallType.Id, level.Id, height, offset, flip, structural);
            return wall;
        }

        /// <summary>
        /// 创建管道的扩展方法
        /// </summary>
        /// <param name="revitDocument">Revit文档对象</param>
        /// <param name="pipingSystemType">管段系统</param>
        /// <param name="pipeType">管道类型</param>
        /// <param name="level">所在楼层</param>
        /// <param name="start">起始点</param>
        /// <param name="end">终止点</param>
        /// <param name="diameter">直径</param>
        /// <returns>返回管道对象</returns>
        public static Autodesk.Revit.DB.Plumbing.Pipe CreatHYPipe(this Document revitDocument, Autodesk.Revit.DB.Plumbing.PipingSystemType pipingSystemType, Autodesk.Revit.DB.Plumbing.PipeType pipeType, Level level, XYZ start, XYZ end, double diameter)
        {
            Autodesk.Revit.DB.Plumbing.Pipe pipe = null;
            // The pipe is created between two free points with the given system and pipe type; at
            // this point its diameter is whatever the pipe type supplies.
            pipe = Autodesk.Revit.DB.Plumbing.Pipe.Create(revitDocument, pipingSystemType.Id, pipeType.Id, level.Id, start, end);
            Parameter param = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            // Diameter is taken in millimetres and divided by 304.8 mm per foot, because the
            // parameter stores internal feet; for example, 100 mm becomes 100 / 304.8 ≈ 0.328 ft.
            param.Set(diameter / 304.8);
            // Regenerating makes the new diameter show up in the pipe's geometry and connectors
            // before the pipe is returned to the caller.
            revitDocument.Regenerate();
            return pipe;
        }
        
        /// <summary>
        /// 创建管道的扩展方法
        /// </summary>
        /// <param name="revitDocument">Revit文档对象</param>
        /// <param name="pipeType">管道类型</param>
        /// <param name="level">所在楼层</param>
        /// <param name="conn">连接件</param>
        /// <param name="end">终止点</param>
        /// <param name="diameter">管道直径值</param>
        /// <returns>返回管道对象</returns>
        public static Autodesk.Revit.DB.Plumbing.Pipe CreatHYPipe(this Document revitDocument, Autodesk.Revit.DB.Plumbing.PipeType pipeType, Level level, Connector conn, XYZ end, double diameter)
        {
            Autodesk.Revit.DB.Plumbing.Pipe pipe = null;

            // This overload starts the pipe at an existing connector and takes its system from
            // there, so no system type is passed; only the end point is free.
            pipe = Autodesk.Revit.DB.Plumbing.Pipe.Create(revitDocument, pipeType.Id, level.Id, conn, end);
            Parameter param = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            param.Set(diameter / 304.8);
            revitDocument.Regenerate();
            return pipe;
        }

        /// <summary>
        /// Scans every pipe returned by HYElementFilter and returns the first one that passes both
        /// tests; nothing is copied. The result depends on collector order, and the method returns
        /// null when no pipe matches.
        /// </summary>
        public static Autodesk.Revit.DB.Plumbing.Pipe CopyPipe(Autodesk.Revit.DB.Document document)
        {
            ICollection<Element> allPipe = HYElementFilter.GetElementByClass(typeof(Autodesk.Revit.DB.Plumbing.Pipe), document);
            Autodesk.Revit.DB.Plumbing.Pipe pipe = null;
            foreach (Element pipeElement in allPipe)
            {
                if (pipeElement != null && pipeElement is Autodesk.Revit.DB.Plumbing.Pipe)
                {
                    // A pipe passes when its slope, formatted as text, is exactly "0" and its
                    // system classification display text is anything other than "未定义".
                    if (((Autodesk.Revit.DB.Plumbing.Pipe)pipeElement).get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE).AsDouble().ToString() == "0"
                        && ((Autodesk.Revit.DB.Plumbing.Pipe)pipeElement).get_Parameter(BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM).AsValueString() != "未定义")
                    {
                        pipe = (Autodesk.Revit.DB.Plumbing.Pipe)pipeElement;
                        break;
                    }
                }
            }
            return pipe;
        }
        /// <summary>
        /// 创建3D视图正视图
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="viewDirection">视图方向</param>
        /// <returns>返回新建的3D视图</returns>
        public static View3D CreatBraleZa3D(this Document doc, XYZ viewDirection)
        {
            View3D threeDView = doc.ActiveView as View3D;

            var origin = new XYZ(0, 0, 0);
            // Collects every ViewFamilyType whose family is ThreeDimensional; the query is lazy
            // and is evaluated again by both Count and First below.
            var viewFamilyTypes = from elem in
                                      new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType))
                                  let type = elem as ViewFamilyType
                                  where type.ViewFamily == ViewFamily.ThreeDimensional
                                  select type;

            ElementId TypeID = null;
            // If no 3D view type exists, TypeID stays null and is passed on to CreateIsometric as
            // it is.
            if (viewFamilyTypes.Count() > 0)
            {
                TypeID = viewFamilyTypes.First().Id;
            }

            // A new isometric view is always created, so the active view read above is replaced
            // and never returned.
            threeDView = View3D.CreateIsometric(doc, TypeID);
            if (threeDView != null)
            {
                // Up (0,1,1) and forward (0,1,-1) have a dot product of 0 + 1 - 1 = 0, so they are
                // perpendicular as the orientation needs; the camera looks along +Y and down at
                // 45°. The variable named right is passed as the forward direction.
                var up = new XYZ(0, 1, 1);
                var right = new XYZ(0, 1, -1);

                // The eye is fixed at the model origin here, unlike the two methods below, which
                // take it as an argument.
                var m_3DOrientation = new ViewOrientation3D(origin, up, right);
                threeDView.SetOrientation(m_3DOrientation);
            }
            return threeDView;
        }

        /// <summary>
        /// 创建3D视图侧视图
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="viewDirection">视图方向</param>
        /// <param name="eye">眼位</param>
        /// <returns>返回新建的3D视图</returns>
        public static View3D CreatHYSubView3D(this Document doc, XYZ viewDirection, XYZ eye)
        {
            View3D threeDView = doc.ActiveView as View3D;

            var viewFamilyTypes = from elem in
                                      new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType))
                                  let type = elem as ViewFamilyType
                                  where type.ViewFamily == ViewFamily.ThreeDimensional
                                  select type;

            ElementId TypeID = null;
            if (viewFamilyTypes.Count() > 0)
            {
                TypeID = viewFamilyTypes.First().Id;
            }

            threeDView = View3D.CreateIsometric(doc, TypeID);
            if (threeDView != null)
            {
                // Up (-1,1,√2) and forward (-1,1,-√2) give a dot product of 1 + 1 - 2 = 0. The
                // forward vector's horizontal part (-1,1) has length √2, which matches its drop of
                // √2, so the view looks towards -X/+Y and down at 45°.
                var up = new XYZ(-1, 1, Math.Sqrt(2));
                var right = new XYZ(-1, 1, -Math.Sqrt(2));

                // The eye position comes from the caller, and the second argument is again used as
                // the forward direction.
                var m_3DOrientation = new ViewOrientation3D(eye, up, right);
                threeDView.SetOrientation(m_3DOrientation);
            }
            return threeDView;
        }

        /// <summary>
        /// 统一3D视图
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="viewDirection">视图方向</param>
        /// <param name="eye">眼位</param>
        /// <returns>返回新建的3D视图</returns>
        public static View3D CreatBraleZa3DSystem(this Document doc, XYZ viewDirection, XYZ eye)
        {
            View3D threeDView = doc.ActiveView as View3D;

            var viewFamilyTypes = from elem in
                                      new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType))
                                  let type = elem as ViewFamilyType
                                  where type.ViewFamily == ViewFamily.ThreeDimensional
                                  select type;

            ElementId TypeID = null;
            if (viewFamilyTypes.Count() > 0)
            {
                TypeID = viewFamilyTypes.First().Id;
            }

            threeDView = View3D.CreateIsometric(doc, TypeID);
            if (threeDView != null)
            {
                // Up (-1,1,2) and forward (-1,1,-1) give a dot product of 1 + 1 - 2 = 0. The
                // forward vector drops 1 over a horizontal length of √2, a downward angle of
                // atan(1/√2) ≈ 35.26°, which is the standard isometric view angle.
                var up = new XYZ(-1, 1, 2);
                var right = new XYZ(-1, 1, -1);

                // Same eye handling as the side view: only the up and forward vectors differ
                // between these three view builders.
                var m_3DOrientation = new ViewOrientation3D(eye, up, right);
                threeDView.SetOrientation(m_3DOrientation);
            }
            return threeDView;
        }

        /// <summary>
        /// 保存3D视图方向并锁定
        /// </summary>
        /// <param name="view3D">3D视图对象</param>
        public static void HYSaveOrientationAndLock(this View3D view3D)
        {
            // SaveOrientationAndLock is the View3D instance method and is unrelated by name to
            // this wrapper, so no recursion occurs.
            view3D.SaveOrientationAndLock();
        }

        /// <summary>
        /// 设置3D视图剪切框
        /// </summary>
        /// <param name="view3D">Revit的3D视图对象</param>
        /// <param name="boundingBox">盒子对象</param>
        public static void SetHYSectionBox(this View3D view3D, BoundingBoxXYZ boundingBox)
        {
            // The box's transform and extents are interpreted in model coordinates by
            // SetSectionBox.
            view3D.SetSectionBox(boundingBox);
        }

        #region 创建线段
        /// <summary>
        /// 创建线段
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="point">起始点坐标值</param>
        /// <param name="endOrDirection">终止点或方向向量</param>
        /// <param name="bound">是否创建有界线段</param>
        /// <returns>返回创建好的线段</returns>
        public static Line CreatHYLine(this Document doc, XYZ point, XYZ endOrDirection, bool bound = true)
        {

            Line line = null;
            // When bound is true, endOrDirection is the end point: (0,0,0) and (1,0,0) give a
            // segment of length 1 ft.
            if (bound)
            {
                line = Line.CreateBound(point, endOrDirection);
            }
            else
            {
                // When bound is false, endOrDirection is a direction: (0,0,0) with (1,0,0) gives
                // the infinite X axis, and the vector's length does not matter.
                line = Line.CreateUnbound(point, endOrDirection);
            }
            return line;
        }
        /// <summary>
        /// 得到线的一个端点
        /// </summary>
        /// <param name="curve">Revit中线类对象</param>
        /// <param name="index">端点索引值</param>
        /// <returns>三维点</returns>
        public static XYZ GetHYEndPoint(this Curve curve, int index)
        {
            XYZ point = new XYZ(0d, 0d, 0d);
            // Index 0 is the start and 1 the end; any other index makes GetEndPoint throw. The
            // zero point set above is always overwritten.
            point = curve.GetEndPoint(index);
            return point;
        }
        /// <summary>
        /// 得到曲线端点的参数值
        /// </summary>
        /// <param name="curve">Revit中Curve类的对象</param>
        /// <param name="index">端点索引值</param>
        /// <returns>端点参数值</returns>
        public static double GetHYEndParameter(this Curve curve, int index)
        {
            double parameter = 0d;
            // End parameters are in the curve's own parameter space; for an arc they are angles in
            // radians, not lengths along the curve.
            parameter = curve.GetEndParameter(index);
            return parameter;
        }
        /// <summary>
        /// 得到曲线端点参考
        /// </summary>
        /// <param name="curve">Revit中Cure类的对象</param>
        /// <param name="index">索引值</param>
        /// <returns>端点参考</returns>
        public static Reference GetHYEndPointReference(this Curve curve, int index)
        {
            Reference reference = null;
            // The reference is only usable for dimensions or constraints when the curve came from
            // element geometry; a newly built curve may have no reference.
            reference = curve.GetEndPointReference(index);
            return reference;
        }
        /// <summary>
        /// 创建工作平面
        /// </summary>
        /// <param name="doc">Revit中Document类的对象</param>
        /// <param name="plane">平面参数</param>
        /// <returns>返回工作平面</returns>
        public static SketchPlane CreatHYSketchPlane(this Document doc, Plane plane)
        {
            SketchPlane sketch = null;
            // Like CreatHYModelLine, this adds a new SketchPlane element on each call.
            sketch = SketchPlane.Create(doc, plane);
            return sketch;
        }

        /// <summary>
        /// 得到创建的线段
        /// </summary>
        /// <param name="revitApp">Revit应用程序对象</param>
        /// <param name="point">线段起始三维点</param>
        /// <param name="endOrDirection">线段终止三维点或则是方向向量</param>
        /// <param name="bound">是否创建有界线段</param>
        /// <returns>返回创建好的Revit中的线段对象</returns>
        public static Line CreatHYLine(this Application revitApp, XYZ point, XYZ endOrDirection, bool bound = true)
        {

            Line line = null;
            // The Application overload mirrors the Document CreatHYLine, so both give the same
            // line for the same input.
            if (bound)
            {
                line = Line.CreateBound(point, endOrDirection);
            }
            else
            {
                line = Line.CreateUnbound(point, endOrDirection);
            }
            return line;
        }
        #endregion

        /// <summary>
        /// 设置元素的Revit视图特性显示颜色
        /// </summary>
        /// <param name="view">Revit的视图类的对象</param>
        /// <param name="ids">编号集合</param>
        /// <param name="color">颜色</param>
        public static void SetHYProjColorOverrideByElement(this View view, ICollection<ElementId> ids, Autodesk.Revit.DB.Color color)
        {
            // One settings object is shared by all ids. SetElementOverrides replaces an element's
            // whole override with it, so this colour call clears any line weight or pattern set
            // earlier by the two helpers below, and the reverse also holds.
            OverrideGraphicSettings setting = new OverrideGraphicSettings();
            setting.SetProjectionFillColor(color);
            setting.SetProjectionLineColor(color);
            foreach (ElementId eid in ids)
            {
                // An empty id collection does nothing. Ids the view cannot override make
                // SetElementOverrides throw, and ids handled before that keep their new overrides.
                view.SetElementOverrides(eid, setting);
            }
        }
        /// <summary>
        /// 旋转元素
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="elementsToRotate">一个编号的集合</param>
        /// <param name="axis">旋转轴</param>
        /// <param name="angle">角度</param>
        public static void HYRotateElements(this Document doc, ICollection<ElementId> elementsToRotate, Line axis, double angle)
        {
            // The angle is in radians about the given axis line, with a positive angle turning
            // counter-clockwise when seen looking down the axis direction.
            ElementTransformUtils.RotateElements(doc, elementsToRotate, axis, angle);
        }
        /// <summary>
        /// 设置当前视图中类别的可见性
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="cate">类别</param>
        /// <param name="bVisible">是否可见</param>
        public static void SetHYVisibility(this Document doc, Category cate, bool bVisible)
        {
            // This acts on whichever view is active, unlike the View overload below, which takes
            // an explicit view.
            doc.ActiveView.SetVisibility(cate, bVisible);
        }
        /// <summary>
        /// 设置元素的Revit视图特性显示线宽
        /// </summary>
        /// <param name="view">Revit视图对象</param>
        /// <param name="ids">编号集合</param>
        /// <param name="weight">线宽</param>
        public static void SetHYProjLineWeightOverrideByElement(this View view, ICollection<ElementId> ids, int weight)
        {
            OverrideGraphicSettings setting = new OverrideGraphicSettings();
            // Only the projection line weight is set, and the rest of the override resets to
            // defaults; valid weights run from 1 to 16.
            setting.SetProjectionLineWeight(weight);
            foreach (ElementId eid in ids)
            {
                view.SetElementOverrides(eid, setting);
            }
        }
        /// <summary>
        /// 设置元素的Revit视图特性显示线样式
        /// </summary>
        /// <param name="view">Revit视图对象</param>
        /// <param name="ids">编号集合</param>
        /// <param name="linePattern">线样式对象</param>
        public static void SetHYProjLinePatternOverrideByElement(this View view, ICollection<ElementId> ids, LinePatternElement linePattern)
        {
            OverrideGraphicSettings setting = new OverrideGraphicSettings();
            // The pattern is applied by element id, so the LinePatternElement must belong to the
            // same document as the view.
            setting.SetProjectionLinePatternId(linePattern.Id);
            foreach (ElementId eid in ids)
            {
                view.SetElementOverrides(eid, setting);
            }
        }
        /// <summary>
        /// 设置可见性
        /// </summary>
        /// <param name="view">Revit视图对象</param>
        /// <param name="category">类别</param>
        /// <param name="visible">可见性的真假</param>
        public static void SetHYVisibility(this View view, Category category, bool visible)
        {
            view.SetVisibility(category, visible);
        }
        /// <summary>
        /// 获取可见性
        /// </summary>
        /// <param name="view">Revit视图对象</param>
        /// <param name="category">类别</param>
        /// <returns>可见性的真假</returns>
        public static bool GetHYVisibility(this View view, Category category)
        {
            bool bVisiable = false;
            bVisiable = view.GetVisibility(category);
            return bVisiable;
        }
        /// <summary>
        /// 能耗分析
        /// </summary>
        /// <param name="doc">文档对象</param>
        /// <returns>是否创建了能耗分析模型</returns>
        public static bool EnergyAnalysis(this Document doc)
        {
            // HYElementFilter supplies the document's MEP space elements. With none found, nothing
            // is created and the method returns false.
            List<Element> spaceElemList = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_MEPSpaces);
            if (spaceElemList.Count != 0)
            {
                EnergyAnalysisDetailModelOptions option = new EnergyAnalysisDetailModelOptions();
                // The Final tier is requested for the analytical model.
                option.Tier = EnergyAnalysisDetailModelTier.Final;
                EnergyAnalysisDetailModel.Create(doc, option);
                // True means only that a space was found and Create was called; the created model
                // is not kept or checked.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 创建文本注释
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="view">视图对象</param>
        /// <param name="origin">注释原点</param>
        /// <param name="baseVec">文字方向向量</param>
        /// <param name="upVec">文字垂直方向</param>
        /// <param name="lineWidth">线宽</param>
        /// <param name="textAlign">文字对齐方式</param>
        /// <param name="strText">文字</param>
        /// <returns>返回文本注释</returns>
        public static TextNote GetTextNode(this Autodesk.Revit.DB.Document doc, View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, string strText)
        {
            TextNote node = null;
            TextNoteType nodeType = null;
            // The first TextNoteType found by the collector is used, so the text style depends on
            // document collector order and not on any name.
            FilteredElementCollector nodeTypeCollector = new FilteredElementCollector(doc);
            nodeTypeCollector.OfClass(typeof(TextNoteType));
            FilteredElementIterator nodeTypeItor = nodeTypeCollector.GetElementIterator();
            nodeTypeItor.Reset();
            while (nodeTypeItor.MoveNext())
            {
                TextNoteType type = nodeTypeItor.Current as TextNoteType;
                if (type != null)
                {
                    nodeType = type;
                    break;
                }
            }
            // AngleOnPlaneTo measures counter-clockwise about +Z from the X axis, in the range 0
            // to 2π; for example, baseVec (0,1,0) gives π/2, which turns the text to run up the
            // view. Any Z part of baseVec is ignored in effect.
            double angleFromPlane = (XYZ.BasisX.AngleOnPlaneTo(baseVec, XYZ.BasisZ));
            TextNoteOptions options = new TextNoteOptions();
            options.Rotation = angleFromPlane;
            // Flags are tested left first, so a value with both left and right bits set aligns
            // left, and a value with neither bit centres the text.
            if ((textAlign & TextAlignFlags.TEF_ALIGN_LEFT) == TextAlignFlags.TEF_ALIGN_LEFT)
            {
                options.HorizontalAlignment = HorizontalTextAlignment.Left;
            }
            else if ((textAlign & TextAlignFlags.TEF_ALIGN_RIGHT) == TextAlignFlags.TEF_ALIGN_RIGHT)
            {
                options.HorizontalAlignment = HorizontalTextAlignment.Right;
            }
            else
            {
                options.HorizontalAlignment = HorizontalTextAlignment.Center;
            }
            // This line assumes the loop above found a type; nodeType is null when the document
            // has no TextNoteType.
            options.TypeId = nodeType.Id;
            // lineWidth is passed as TextNote.Create's width argument, which sets the wrapping
            // width of the note in paper-space feet.
            node = TextNote.Create(doc, view.Id, origin, lineWidth, strText, options);
            return node;

        }
        /// <summary>
        /// 创建文本注释
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="view">视图对象</param>
        /// <param name="origin">注释原点</param>
        /// <param name="baseVec">文字方向向量</param>
        /// <param name="upVec">文字垂直方向</param>
        /// <param name="lineWidth">线宽</param>
        /// <param name="textAlign">文字对齐方式</param>
        /// <param name="strText">文字</param>
        /// <param name="tnt">文本注释类型</param>
        /// <returns>返回文本注释</returns>
        public static TextNote GetTextNode(this Autodesk.Revit.DB.Document doc, View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, string strText, TextNoteType tnt)
        {
            TextNote node = null;
            // The rotation and alignment rules match the first GetTextNode; this overload differs
            // only in using the text type the caller passes.
            double angleFromPlane = (XYZ.BasisX.AngleOnPlaneTo(baseVec, XYZ.BasisZ));
            TextNoteOptions options = new TextNoteOptions();
            options.Rotation = angleFromPlane;
            if ((textAlign & TextAlignFlags.TEF_ALIGN_LEFT) == TextAlignFlags.TEF_ALIGN_LEFT)
            {
                options.HorizontalAlignment = HorizontalTextAlignment.Left;
            }
            else if ((textAlign & TextAlignFlags.TEF_ALIGN_RIGHT) == TextAlignFlags.TEF_ALIGN_RIGHT)
            {
                options.HorizontalAlignment = HorizontalTextAlignment.Right;
            }
            else
            {
                options.HorizontalAlignment = HorizontalTextAlignment.Center;
            }
            // The caller's TextNoteType is used directly, so the collector search in the other
            // overloads is skipped.
            options.TypeId = tnt.Id;
            node = TextNote.Create(doc, view.Id, origin, lineWidth, strText, options);
            return node;

        }
        /// <summary>
        /// 得到楼层平面图典型的管道长度标高尺寸
        /// </summary>
        /// <returns>尺寸列表</returns>
        public static List<double> GetFloorPipeMarkSizes()
        {
            // A new list is built on each call, so callers may change the returned list without
            // affecting later calls.
            List<double> sizes = new List<double>() { 1000, 180, 920, 500, 25 };

            return sizes;
        }
        /// <summary>
        /// 创建文本注释
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="view">视图对象</param>
        /// <param name="origin">注释原点</param>
        /// <param name="baseVec">文字方向向量</param>
        /// <param name="upVec">文字垂直方向</param>
        /// <param name="lineWidth">线宽</param>
        /// <param name="textAlign">文字对齐方式</param>
        /// <param name="strText">文字</param>
        /// <param name="width">宽度</param>
        /// <returns>返回文本注释</returns>
        public static TextNote GetTextNode(this Autodesk.Revit.DB.Document doc, View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, string strText, double width)
        {
            TextNote node = null;
            TextNoteType nodeType = null;
            FilteredElementCollector nodeTypeCollector = new FilteredElementCollector(doc);
            nodeTypeCollector.OfClass(typeof(TextNoteType));
            FilteredElementIterator nodeTypeItor = nodeTypeCollector.GetElementIterator();
            nodeTypeItor.Reset();
            while (nodeTypeItor.MoveNext())
            {
                TextNoteType type = nodeTypeItor.Current as TextNoteType;
                if (type != null)
                {
                    nodeType = type;
                    break;
                }
            }
            double angleFromPlane = (XYZ.BasisX.AngleOnPlaneTo(baseVec, XYZ.BasisZ));
            TextNoteOptions options = new TextNoteOptions();
            options.Rotation = angleFromPlane;
            if ((textAlign & TextAlignFlags.TEF_ALIGN_LEFT) == TextAlignFlags.TEF_ALIGN_LEFT)
            {
                options.HorizontalAlignment = HorizontalTextAlignment.Left;
            }
            else if ((textAlign & TextAlignFlags.TEF_ALIGN_RIGHT) == TextAlignFlags.TEF_ALIGN_RIGHT)
            {
                options.HorizontalAlignment = HorizontalTextAlignment.Right;
            }
            else
            {
                options.HorizontalAlignment = HorizontalTextAlignment.Center;
            }
            options.TypeId = nodeType.Id;
            // The note is first created with lineWidth as its width and then resized below.
            node = TextNote.Create(doc, view.Id, origin, lineWidth, strText, options);
            // width is in millimetres and is converted at 304.8 mm per foot; for example, 50 mm
            // gives about 0.164 ft. It overrides the lineWidth just used in Create.
            node.Width = width / 304.8;
            return node;

        }
        /// <summary>
        /// 创建文本注释
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="view">视图对象</param>
        /// <param name="origin">注释原点</param>
        /// <param name="baseVec">文字方向向量</param>
        /// <param name="upVec">文字垂直方向</param>
        /// <param name="lineWidth">线宽</param>
        /// <param name="textAlign">文字对齐方式</param>
        /// <param name="leaderType">文本的端点类型</param>
        /// <param name="leaderStyle">前导线样式</param>
        /// <param name="leaderEnd">文本的末端位置</param>
        /// <param name="leaderElbow">前导线的拐点</param>
        /// <param name="strText">文字</param>
        /// <returns>返回文本注释</returns>
        public static TextNote GetTextNode(this Autodesk.Revit.DB.Document doc, View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, TextNoteLeaderTypes leaderType, TextNoteLeaderStyles leaderStyle, XYZ leaderEnd, XYZ leaderElbow, string strText)
        {
            TextNote node = null;
            TextNoteType nodeType = null;
            FilteredElementCollector nodeTypeCollector = new FilteredElementCollector(doc);
            nodeTypeCollector.OfClass(typeof(TextNoteType));
            FilteredElementIterator nodeTypeItor = nodeTypeCollector.GetElementIterator();
            nodeTypeItor.Reset();
            while (nodeTypeItor.MoveNext())
            {
                TextNoteType type = nodeTypeItor.Current as TextNoteType;
                if (type != null)
                {
                    nodeType = type;
                    break;
                }
            }
            double angleFromPlane = (XYZ.BasisX.AngleOnPlaneTo(baseVec, XYZ.BasisZ));
            TextNoteOptions options = new TextNoteOptions();
            options.Rotation = angleFromPlane;
            if ((textAlign & TextAlignFlags.TEF_ALIGN_LEFT) == TextAlignFlags.TEF_ALIGN_LEFT)
            {
                options.HorizontalAlignment = HorizontalTextAlignment.Left;
            }
            else if ((textAlign & TextAlignFlags.TEF_ALIGN_RIGHT) == TextAlignFlags.TEF_ALIGN_RIGHT)
            {
                options.HorizontalAlignment = HorizontalTextAlignment.Right;
            }
            else
            {
                options.HorizontalAlignment = HorizontalTextAlignment.Center;
            }
            options.TypeId = nodeType.Id;
            node = TextNote.Create(doc, view.Id, origin, lineWidth, strText, options);
            // The leader is added after the note exists, because AddLeader is an instance method
            // of TextNote. leaderStyle is not passed on to it.
            Leader leader = node.AddLeader(leaderType);
            // The elbow is set before the end, so the leader bends at leaderElbow and then reaches
            // leaderEnd.
            leader.Elbow = leaderElbow;
            leader.End = leaderEnd;
            return node;

        }
        /// <summary>
        /// 从REVIT中的ImageType图元类型上获取图片
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="elemImg">ImageType图元类型</param>
        /// <returns>返回Bitmap类的对象</returns>
        public static Bitmap GetImageFromRevit(Document doc, Element elemImg)
        {
            if (elemImg == null || doc == null)
            {
                return null;
            }

            Bitmap img = null;
            // The element is either an ImageType itself or an element whose type is an ImageType.
            // Anything else returns null.
            ImageType type = elemImg as ImageType ?? GetElementById(doc, elemImg.GetTypeId()) as ImageType;
            // GetImage returns the bitmap stored on the image type, and the method returns null
            // for elements that have no image type.
            img = type != null ? type.GetImage() : null;
            return img;
        }

        /// <summary>
        /// 得到分层墙所有嵌入式墙的Id号
        /// </summary>
        /// <param name="wall">分层墙对象</param>
        /// <returns>成员墙的Id集合</returns>
        public static IList<ElementId> GetStackedWallMemberIds(this Wall wall)
        {
            IList<ElementId> elementIds = null;
            if (wall == null)
            {
                return null;
            }
            // Inside this method, wall.GetStackedWallMemberIds() resolves to Wall's own instance
            // method, because C# prefers instance methods over extensions, so the call does not
            // recurse. For the same reason, callers who write wall.GetStackedWallMemberIds() also
            // reach the instance method and skip this null check.
            elementIds = wall.GetStackedWallMemberIds();
            return elementIds;
        }
        /// <summary>
        ///通过参照值获取元素
        /// </summary>
        /// <param name="uiDoc">UIDocument对象</param>
        /// <param name="reference">参照值</param>
        /// <returns>返回元素</returns>
        public static Element GetElementByRef(this Autodesk.Revit.UI.UIDocument uiDoc, Reference reference)
        {
            // A null UI document, or one without a Document, gives null instead of an exception,
            // which matches the Document overload's null handling.
            if (uiDoc == null || uiDoc.Document == null)
            {
                return null;
            }
            // The call resolves to the Document overload, so linked-element references are handled
            // the same way for both entry points.
            return GetElementByRef(uiDoc.Document, reference);
        }
        /// <summary>
        /// 通过元素Id获取Revit元素
        /// </summary>
        /// <param name="uiDoc">UIDocument对象</param>
        /// <param name="id">ElementId</param>
        /// <returns>返回元素</returns>
        public static Element GetElementById(this Autodesk.Revit.UI.UIDocument uiDoc, ElementId id)
        {
            // Unlike GetElementByRef, this overload does not guard against a null uiDoc.
            return GetElementById(uiDoc.Document, id);
        }
        /// <summary>
        /// 创建模型线
        /// </summary>
        /// <param name="document">Revit文档对象</param>
        /// <param name="p1">起始点</param>
        /// <param name="p2">终止点</param>
        /// <returns>返回新建的模型线</returns>
        public static ModelLine CreateModelLine(this Document document, XYZ p1, XYZ p2)
        {
            // If the end points differ in height by more than 0.01 ft, the sketch plane is
            // vertical and contains the line, with an X normal for a vertical line. Otherwise it
            // is horizontal with a Z normal.
            XYZ normal = new XYZ(0, 0, 1);
            // The 0.01 ft tolerance decides the plane. Points (0,0,0) to (3,4,5) differ by 5 in Z,
            // so normal = (3,4,5) × (0,0,1) = (4,-3,0), normalised to (0.8,-0.6,0). Points (0,0,0)
            // to (0,0,5) give a zero cross product, so X is used instead.
            if (Math.Abs(p1.Z - p2.Z) > 0.01)
            {
                normal = (p2 - p1).CrossProduct(XYZ.BasisZ);
                normal = normal.IsZeroLength() ? new XYZ(1, 0, 0) : normal.Normalize();
            }

            // The plane passes through p1 and is created through Application.Create.NewPlane
            // rather than the Plane constructor used in CreatHYModelLine.
            Autodesk.Revit.DB.Plane plane = document.Application.Create.NewPlane(normal, p1);
            SketchPlane sketch = SketchPlane.Create(document, plane);
            // Points closer together than Revit's short-curve tolerance make CreateBound throw,
            // for example the zero-length edges of a box that is flat in one axis.
            Line line = Line.CreateBound(p1, p2);

            // A new sketch plane is added to the document for each line, so a twelve-edge box
            // leaves twelve sketch planes behind.
            return document.Create.NewModelCurve(line, sketch) as ModelLine;
        }
        /// <summary>
        /// 通过简单AABB盒子创建模型线盒子
        /// </summary>
        /// <param name="document">Revit文档对象</param>
        /// <param name="outLine">AABB盒子</param>
        public static void CreateModelLineBox(this Document document, Outline outLine)
        {
            //上下两个面的对角线点
            XYZ bottomLeft = outLine.MinimumPoint;
            // Any Outline works here, since its minimum and maximum corners are by construction
            // the opposite corners of the box.
            XYZ topRight = outLine.MaximumPoint;

            CreateModelLineBox(document, bottomLeft, topRight);
        }
        /// <summary>
        /// 按照两个点在Revit中创建模型线盒子
        /// </summary>
        /// <param name="document">Revit文档对象</param>
        /// <param name="bottomLeft">对角线的某个点</param>
        /// <param name="topRight">对角线另一个点</param>
        public static void CreateModelLineBox(this Document document, XYZ bottomLeft, XYZ topRight)
        {
            //上下两个面的对角线点

            XYZ[] boxPoints = GetBoxPoints(bottomLeft, topRight);

            // GetBoxPoints orders the corners as 0-3 for the bottom face and 4-7 for the top face,
            // each running (minX,minY), (minX,maxY), (maxX,maxY), (maxX,minY). Because this opens
            // its own transaction, it must be called when no other transaction is open on the
            // document.
            using (Transaction trans = new Transaction(document, "CreateModelLineBox"))
            {
                trans.Start();
                // These four calls draw the bottom loop. For the corners (0,0,0) and (2,3,1) they
                // go (0,0,0)→(0,3,0)→(2,3,0)→(2,0,0) and back to the start, all on horizontal
                // sketch planes.
                CreateModelLine(document, boxPoints[0], boxPoints[1]);
                CreateModelLine(document, boxPoints[1], boxPoints[2]);
                CreateModelLine(document, boxPoints[2], boxPoints[3]);
                CreateModelLine(document, boxPoints[3], boxPoints[0]);

                // The same loop is drawn on the top face, at topRight.Z.
                CreateModelLine(document, boxPoints[4], boxPoints[5]);
                CreateModelLine(document, boxPoints[5], boxPoints[6]);
                CreateModelLine(document, boxPoints[6], boxPoints[7]);
                CreateModelLine(document, boxPoints[7], boxPoints[4]);

                // These four vertical edges join corner i to corner i+4. Each is a vertical line,
                // so CreateModelLine falls back to an X-normal sketch plane.
                CreateModelLine(document, boxPoints[0], boxPoints[4]);
                CreateModelLine(document, boxPoints[1], boxPoints[5]);
                CreateModelLine(document, boxPoints[2], boxPoints[6]);
                CreateModelLine(document, boxPoints[3], boxPoints[7]);
                // If any CreateModelLine throws, Commit is never reached and disposing the
                // transaction rolls back every line drawn so far.
                trans.Commit();
            }
        }
        /// <summary>
        /// 通过类型获取元素
        /// </summary>
        /// <typeparam name="T">Revit中元素类型</typeparam>
        /// <param name="document">Revit文档对象</param>
        /// <returns>元素集合</returns>
        public static IEnumerable<T> GetElements<T>(this Document document) where T : Element
        {
            var type = typeof(T);
            // OfClass filters by the exact API class, and Cast<T> then only retypes the result;
            // the collector includes both element types and instances of that class.
            return new FilteredElementCollector(document).OfClass(type).ToElements().Cast<T>();
        }
        /// <summary>
        /// 通过类型和搜索点周围的盒子区域获取元素
        /// </summary>
        /// <typeparam name="T">Revit中元素类型</typeparam>
        /// <param name="document">Revit文档对象</param>
        /// <param name="searchPoint">搜索点</param>
        /// <param name="searchBoxLength">搜索区域</param>
        /// <returns>元素集合</returns>
        public static IEnumerable<Element> GetElements<T>(this Document document, XYZ searchPoint, double searchBoxLength) where T : Element
        {
            // searchBoxLength is the full edge of a cube centred on the point. The point (10,0,0)
            // with a length of 4 gives the outline (8,-2,-2) to (12,2,2).
            double length = searchBoxLength / 2;
            XYZ p1 = new XYZ(searchPoint.X - length, searchPoint.Y - length, searchPoint.Z - length);
            XYZ p2 = new XYZ(searchPoint.X + length, searchPoint.Y + length, searchPoint.Z + length);

            Outline outLine = new Outline(p1, p2);
            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outLine);

            var typeT = typeof(T);

            // An element passes when its bounding box overlaps the cube, not when the element's
            // geometry touches the search point. The result is typed as Element, not T.
            return new FilteredElementCollector(document).OfClass(typeT).WherePasses(filter).ToElements();
        }       
        /// <summary>
        /// 判断是否有连接Revit文档对象
        /// </summary>
        /// <param name="document">Revit文档对象</param>
        /// <returns>是否</returns>
        public static bool HasLinkDocuments(this Document document)
        {
            IEnumerable<RevitLinkInstance> instances = document.GetElements<RevitLinkInstance>();

            // Any link instance counts, whether or not its linked file is loaded.
            return instances != null && instances.Any();
        }
        /// <summary>
        /// 得到文档对象的连接的Revit文档对象
        /// </summary>
        /// <param name="document">Revit文档对象</param>
        /// <returns>若存在返回Revit文档对象，若不存在则返回null值</returns>
        public static IEnumerable<Document> GetLinkDocuments(this Document document)
        {
            IEnumerable<RevitLinkInstance> instances = document.GetElements<RevitLinkInstance>();

            // No link instances yields null rather than an empty sequence, so callers must check
            // for null.
            if (instances == null || !instances.Any())
                return null;

            // Every loaded link instance yields a document, so a file placed several times appears
            // several times. Unloaded links are skipped.
            return instances.Select(ins => ins.GetLinkDocument()).Where(linkDoc => linkDoc != null);
        }
        /// <summary>
        /// 得到文档对象的连接Revit文档对象
        /// </summary>
        /// <param name="document">Revit文档对象</param>
        /// <param name="elementIdInLinkDocument">元素Id</param>
        /// <returns>包含该元素的连接文档</returns>
        public static Document GetLinkDocument(this Document document, ElementId elementIdInLinkDocument)
        {
            IEnumerable<Document> linkDocuments = document.GetLinkDocuments();

            if (linkDocuments != null)
            {
                // Element ids are unique only within one document, so the first linked document
                // holding an element with this id wins, even if another link holds a different
                // element with the same id.
                return linkDocuments.FirstOrDefault(doc => doc.Contains(elementIdInLinkDocument));
            }

            return null;
        }
        /// <summary>
        /// 判断文档对象中是否包括了某个元素
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="elementId">元素Id</param>
        /// <returns>是否包含</returns>
        public static bool Contains(this Document doc, ElementId elementId)
        {
            // Presence means GetElement finds something for the id in this document.
            return null != doc.GetElementById(elementId);
        }
        /// <summary>
        /// 通过参照值获取元素
        /// </summary>
        /// <param name="document">Revit文档对象</param>
        /// <param name="reference">参照值</param>
        /// <returns>返回元素</returns>
        public static Element GetElementByRef(this Document document, Reference reference)
        {
            if (document == null || reference == null)
            {
                return null;
            }

            // A reference to an element in the host document has LinkedElementId equal to
            // InvalidElementId.
            var linkId = reference.LinkedElementId;
            if (linkId == ElementId.InvalidElementId)
            {
                // In that case the reference's ElementId names the host element directly.
                return document.GetElementById(reference.ElementId);
            }

            // The linked document is taken from the link instance named by the reference, and
            // found by the element id only when that instance is not available.
            var linkInstance = document.GetElementById(reference.ElementId) as RevitLinkInstance;
            // For a linked reference, ElementId names the link instance in the host. When that
            // instance cannot be read, the fallback searches every loaded link for an element with
            // the linked id.
            var linkDocument = linkInstance != null ? linkInstance.GetLinkDocument() : document.GetLinkDocument(linkId);

            if (linkDocument != null)
            {
                // The element is read from the link document, so it belongs to that document, and
                // its coordinates are in the link's space rather than the host's.
                return linkDocument.GetElementById(linkId);
            }

            return null;
        }
        /// <summary>
        /// 获取按照两点创建的AABB盒子的八个顶点
        /// </summary>
        /// <param name="bottomLeft">对角线的某个点</param>
        /// <param name="topRight">对角线另一个点</param>
        /// <returns>八个顶点</returns>
        public static XYZ[] GetBoxPoints(this XYZ bottomLeft, XYZ topRight)
        {
            //上下两个面的对角线点

            //正方形的1，2，3，4；5，6，7，8点对应
            return new XYZ[] { bottomLeft, new XYZ(bottomLeft.X, topRight.Y, bottomLeft.Z), new XYZ(topRight.X, topRight.Y, bottomLeft.Z), new XYZ(topRight.X, bottomLeft.Y, bottomLeft.Z), new XYZ(bottomLeft.X, bottomLeft.Y, topRight.Z), new XYZ(bottomLeft.X, topRight.Y, topRight.Z), topRight, new XYZ(topRight.X, bottomLeft.Y, topRight.Z) };
        }
        /// <summary>
        /// 通过一个曲线集合创建轴网并返回ElementSet集合
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="curves">曲线集合</param>
        /// <returns>返回创建好的ElementSet</returns>
        public static ElementSet GetNewGrids(this Document doc, CurveArray curves)
        {
            ElementSet elements = new ElementSet();
            // Straight curves produce line grids. Every other curve is passed to the arc overload
            // of Grid.Create through an as-cast.
            foreach (Curve curve in curves)
            {
                if (curve is Line)
                {
                    Grid grid = Grid.Create(doc, curve as Line);
                    elements.Insert(grid);
                }
                else
                {
                    Grid grid = Grid.Create(doc, curve as Arc);
                    elements.Insert(grid);
                }
            }
            return elements;
        }
        /// <summary>
        /// 获取创建好的轴网对象
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="arc">圆弧对象</param>
        /// <returns>返回轴网</returns>
        public static Grid HyNewGrid(this Document doc, Arc arc)
        {
            Grid grid = null;
            // Grid.Create adds the grid to the document, and each call adds a new grid even when
            // the same curve has been used before.
            grid = Grid.Create(doc, arc);
            return grid;
        }
        /// <summary>
        /// 获取创建好的轴网对象
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="line">线对象</param>
        /// <returns>返回轴网</returns>
        public static Grid HyNewGrid(this Document doc, Line line)
        {
            Grid grid = null;
            grid = Grid.Create(doc, line);
            return grid;
        }
        /// <summary>
        /// 创建标高
        /// </summary>
        /// <param name="doc">Revit文档对象</param>
        /// <param name="dElevation">标高值</param>
        /// <returns>返回标高</returns>
        public static Level HyNewLevel(this Document doc, double dElevation)
        {
            Level level = null;
            // The elevation is in internal feet measured from the project's elevation base, so a
            // value of 3 gives a level about 914 mm up.
            level = Level.Create(doc, dElevation);
            return level;
        }

    }
}
