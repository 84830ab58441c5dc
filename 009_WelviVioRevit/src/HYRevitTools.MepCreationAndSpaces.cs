/*
 * Static helpers for Revit MEP models that resize ducts, set a pipe system's abbreviation, delete
 * tags, create ducts, flex ducts and pipes, create spaces from rooms, look up family symbols, list
 * connectors and do plane and 3D line geometry. Ducts, flex ducts and pipes are made by copying a
 * source element in place and then replacing its location curve, so the copy keeps the source's
 * type and parameters. Spaces made from rooms store the room's id in the shared parameter
 * "基础房间ID", and isExsitSpace reads that parameter back to detect a room that already has a space.
 * GetPipeSystemTypeCH turns a system-type enum name into a Chinese label, and SetSystemSimple
 * switches on exactly those labels to pick an abbreviation. Any caller that edits the model
 * through these helpers needs an open transaction, as the Revit API requires.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Architecture;
using System.Windows.Forms;
using System.Collections.Generic;
using WelviVio;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
namespace WelviVio.Revit
{
    public partial class HYRevitTools
    {
        #region  风管改变尺寸实验2015.11.09
        /// <summary>
        /// 修改风管高宽
        /// </summary>
        /// <param name="duct">要修改的风管</param>
        /// <param name="width">调整到的宽度</param>
        /// <param name="height">调整到的高度</param>
        /// <returns></returns>
        public static bool ModifyDuctWidthHeight(Duct duct, int width, int height)
        {
            // The int sizes are read as millimetres and divided by 304.8 to give Revit's internal
            // feet; the double divisor avoids integer division, so 500 becomes about 1.6404 ft.
            // Every connector of the duct is visited, so the same parameters may be written more
            // than once. The returned flag is the result of the last Set call, and it stays false
            // when no connector is oval, rectangular or round.
            Parameter para = null;
            bool isOK = false;
            try
            {
                foreach (Connector con in duct.ConnectorManager.Connectors)
                {
                    if (con.Shape == ConnectorProfileType.Oval || con.Shape == ConnectorProfileType.Rectangular)
                    {
                        // 获取风管宽度参数
                        para = duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                        // 按输入数值修改参数
                        isOK = para.Set(width / 304.8);
                        // A failed width write returns at once, so the height is not touched after
                        // a rejected width.
                        if (!isOK)
                        {
                            return false;
                        }
                        // 修改风管高度
                        para = duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                        isOK = para.Set(height / 304.8);
                    }
                    else if (con.Shape == ConnectorProfileType.Round)
                    {
                        // Round ducts have only a diameter, so the width argument is used as the
                        // diameter and the height argument is ignored.
                        para = duct.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
                        isOK = para.Set(width / 304.8);

                    }
                }



            }
            catch (System.Exception)
            {
                // The exception is rethrown unchanged, so callers see the original Revit error and
                // no parameter written so far is undone here.
                throw;
            }
            return isOK;



        }
        #endregion

        #region 根据传来共享参数是否存在

        /// <summary>
        /// Returns true on the first parameter that is shared and whose definition name equals
        /// pName exactly, with case counted. A project or family parameter with the same name is
        /// not counted, and an element with no parameters gives false.
        /// </summary>
        public static bool ShareParaBeExist(Element element, string pName)
        {
            bool paraExist = false;
            foreach (Parameter para in element.Parameters)
            {
                if (para.IsShared == true)
                {
                    if (para.Definition.Name == pName)
                    {
                        paraExist = true;
                        break;

                    }

                }
            }
            return paraExist;

        }
        #endregion

        #region 调整风管的高宽
   /// <summary>
   /// 调整风管的高宽
   /// </summary>
   /// <param name="doc">使用的文档</param>
   /// <param name="elemId">对应的风管Id</param>
   /// <param name="width">调整的宽度</param>
   /// <param name="height">调整的高度</param>
        public static  void ModifyDuctWidthHeight(Document doc, ElementId elemId, int width, int height)
        {
     
             // Every duct in the document is collected and compared by id. An id that is not a
             // duct, or is not found, changes nothing, and the bool from the resizing overload is
             // discarded, so failure is silent.
             List < Element> listEle = HYElementFilter.GetElementByClass(typeof(Duct),doc);

            foreach (Element ele in listEle)
            {

                if (ele.Id == elemId)
                {
                    Duct duct = ele as Duct;
                    HYRevitTools.ModifyDuctWidthHeight(duct, width, height);
                }
            }      
        }
        #endregion

        #region 根据立管是否有系统分类来判断，要是有系统分类则标记，要是无系统分类，则让其随便给一个标记
        
        /// <summary>
        /// 根据立管是否有系统分类来判断，要是有系统分类则标记，要是无系统分类，则让其随便给一个标记
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="pipe">立管</param>
        public static void SetSystemSimple(Document doc, Pipe pipe)
        {
            // A pipe with no MEP system gets only a message box and no change. The abbreviation is
            // written on the PipingSystemType, not the pipe, so every system of that type shares
            // it.
            if (pipe.MEPSystem != null)
            {
                // The enum name is first turned into its Chinese label, and the cases below must
                // match those labels character for character. For example SupplyHydronic becomes
                // "循环供水", which gives "XHGS".
                string  systemType = HYRevitTools.GetPipeSystemTypeCH((pipe.MEPSystem  as PipingSystem).SystemType.ToString());
                string sysAbb = "";
                switch (systemType)
                {
                    case "循环供水":
                        sysAbb = "XHGS";
                        break;
                    case "循环回水":
                        sysAbb = "XHHS";
                        break;
                    case "家用冷水":
                        sysAbb = "JYLS";
                        break;
                    case "家用热水":
                        sysAbb = "JYRS";
                        break;
                    case "湿式消防系统":
                        sysAbb = "SSXF";
                        break;
                    case "干式消防系统":
                        sysAbb = "GSXF";
                        break;
                    case "卫生设备":
                        sysAbb = "WSSB";
                        break;
                    case "通风孔":
                        sysAbb = "TFK";
                        break;
                    // Labels without a case of their own, such as "其他消防系统", "预作用消防系统", "其他" and
                    // "未定义", all get "SG".
                    default:
                        sysAbb = "SG";
                        break;
                }

                PipingSystemType pipingSystemType = RevitDocumentExtension.GetElementById(doc, pipe.MEPSystem.GetTypeId()) as PipingSystemType;

                Parameter para = pipingSystemType.get_Parameter(BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM);

                // An abbreviation that is already set is kept. If AsString returns null, the
                // comparison is false and nothing is written.
                if (para.AsString() == "")
                {
                    para.Set(sysAbb);
                }
            }
            else
            {
                MessageBox.Show("该立管没有系统分类。请先让它与其他存在系统分类的管道连接后再标记。或在绘制立管前请先手动画一条管道再用绘制立管功能。");
            }
        }
        #endregion

        #region 删除指定族的标记
        /// <summary>
        /// Every IndependentTag of the given category owned by the active view that points at elem
        /// is removed, so duplicate tags on one element all go. Tags in other views are kept.
        /// </summary>
        public static void DeleteTagOfElement(Document doc, BuiltInCategory builtInCategory, Element elem)
        {
            ICollection<Element> collection = GetAllTag(doc, builtInCategory);

            foreach (Element ele in collection)
            {
                IndependentTag tag = ele as IndependentTag;

                // Ids are compared by IntegerValue. The collection is a list built before the loop
                // starts, so deleting tags does not change what is being iterated.
                if (tag != null && tag.TaggedLocalElementId.IntegerValue == elem.Id.IntegerValue)
                {
                    doc.DeleteElement(tag);
                }

            }

        }

        /// <summary>
        ///  获取当前视图中所有标记元素
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="builtInCategory"></param>
        /// <returns></returns>
        public static ICollection<Element> GetAllTag(Document doc, BuiltInCategory builtInCategory)
        {
            FilteredElementCollector colletor = new FilteredElementCollector(doc);
            // ElementOwnerViewFilter keeps only view-specific elements owned by the active view,
            // so model elements never match.
            ElementOwnerViewFilter filter = new ElementOwnerViewFilter(doc.ActiveView.Id);


            // A tag's category is its tag category, so builtInCategory must be a tag category such
            // as a duct tag or pipe tag category, not the category of the tagged elements.
            ICollection<Element> collection = colletor.WherePasses(filter).OfCategory(builtInCategory).OfClass(typeof(IndependentTag)).ToList();

            return collection;

        }


        #endregion

        #region 实验性 用复制的方式模拟新建风管
        /// <summary>
        /// Null inputs give null. The copy is placed on top of the source with a zero offset and
        /// then gets a new axis, so it keeps the source's type, system and size.
        /// </summary>
        public static Duct NewDuct(Duct sourceDuct, XYZ startXYZ, XYZ endXYZ)
        {
            Duct exitDuct = null;
            if (sourceDuct == null || startXYZ == null || endXYZ == null)
            {
                return null;
            }
            Document doc = sourceDuct.Document;
            HYDocument hyDoc = new HYDocument(doc);

            // CopyElement returns a collection. The loop keeps the last id that resolves to a
            // Duct, or null if none does.
            ICollection<ElementId> copyId = ElementTransformUtils.CopyElement(doc, sourceDuct.Id, new XYZ(0, 0, 0));
            foreach (ElementId eleId in copyId)
            {
                exitDuct = hyDoc.GetElement(eleId) as Duct;

            }
            // The model is regenerated before the location is edited and again after, so the
            // copied element is up to date before the curve is changed and the caller reads the
            // new geometry afterwards.
            doc.Regenerate();


            if (exitDuct != null)
            {
                // HYGetBound builds the line from startXYZ to endXYZ, and assigning it to
                // LocationCurve.Curve moves and resizes the copy.
                Line ductAxis = startXYZ.HYGetBound(endXYZ);
                LocationCurve lc = exitDuct.Location as LocationCurve;
                lc.Curve = ductAxis;
            }
            doc.Regenerate();

            return exitDuct;

        }
        #endregion

        #region 实验性 用复制的方式模拟新建软风管
        /// <summary>
        /// Follows the same copy-then-relocate steps as NewDuct, for a flex duct; null inputs give
        /// null.
        /// </summary>
        public static FlexDuct NewFlexDuct(FlexDuct sourceFlexDuct, XYZ startXYZ, XYZ endXYZ)
        {
            FlexDuct exitFlexDuct = null;
            if (sourceFlexDuct == null || startXYZ == null || endXYZ == null)
            {
                return null;
            }
            Document doc = sourceFlexDuct.Document;
            HYDocument hyDoc = new HYDocument(doc);

            ICollection<ElementId> copyId = ElementTransformUtils.CopyElement(doc, sourceFlexDuct.Id, new XYZ(0, 0, 0));
            foreach (ElementId eleId in copyId)
            {
                exitFlexDuct = hyDoc.GetElement(eleId) as FlexDuct;

            }
            doc.Regenerate();


            if (exitFlexDuct != null)
            {
                Line ductAxis = startXYZ.HYGetBound(endXYZ);
                LocationCurve lc = exitFlexDuct.Location as LocationCurve;
                lc.Curve = ductAxis;
            }
            doc.Regenerate();

            return exitFlexDuct;

        }

        /// <summary>
        /// 新建软风管
        /// </summary>
        /// <param name="startXYZ"></param>
        /// <param name="endXYZ"></param>
        /// <param name="flexDuctType"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static FlexDuct NewFlexDuct(XYZ startXYZ, XYZ endXYZ, FlexDuctType flexDuctType, Document doc)
        {
            // Creates a flex duct from a two-point polyline of the given type, without copying a
            // source element. Only the points are checked for null.
            FlexDuct exitFlexDuct = null;


            if (startXYZ == null || endXYZ == null)
            {
                return null;
            }

            IList<XYZ> polyLineXYZ = new List<XYZ>();

            polyLineXYZ.Add(startXYZ);
            polyLineXYZ.Add(endXYZ);
            exitFlexDuct = doc.Create.NewFlexDuct(polyLineXYZ, flexDuctType);
            doc.Regenerate();
            return exitFlexDuct;

        }
        #endregion

        #region  创建Space实验  创建Space

        /// <summary>
        /// 通过own的方式创建空间
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static Space CreatSpace(Document doc, Room room)
        {
            // A space is created only when the room has a location point, a level and an upper
            // limit; otherwise the result is null.
            Space newSpace = null;

            LocationPoint lp = room.Location as LocationPoint;

            Level level = room.GetLevel();

            if (level != null && lp != null && room.UpperLimit != null)
            {
                // The space is placed at the room's point projected to plan XY on the room's own
                // level, so this overload fits rooms in the same document.
                Space space = doc.Create.NewSpace(level, new UV(lp.Point.X, lp.Point.Y));
                // Only the text before the first blank becomes the name, so "101 Office" gives
                // "101". A name without a blank is kept whole.
                space.Name = room.Name.Split(' ')[0];

                space.UpperLimit = room.UpperLimit;//设置空间上限标高

                space.LimitOffset = room.LimitOffset;//设置空间上限偏移

                space.BaseOffset = room.BaseOffset;//设置空间基准偏移

                // The room id is stored as text so that isExsitSpace can later match this space to
                // the room. If the parameter is not bound to spaces, the step is skipped.
                Parameter para = space.GetParameter("基础房间ID");//设置基础房间ID

                if (para != null)
                {
                    para.Set(room.Id.ToString());
                }


                newSpace = space;
            }
            return newSpace;

        }


        /// <summary>
        /// 通过own的方式创建空间,用链接转换矩阵的方式
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static Space CreatSpace(Document doc, Room room, Transform tsForm, ref IList<Level> listLevel)
        {

            // Overload for rooms from a linked model. listLevel is shared across calls and
            // collects the names of linked levels that have no host level, so each is reported
            // once. Unlike the other overload, this one does not copy the room's limits and
            // offsets.
            Space newSpace = null;

            LocationPoint lp = room.Location as LocationPoint;

            UV uv = new UV();


            // The full link transform is applied, so the room point is shifted and rotated into
            // the host model.
            XYZ xyzPos = lp != null ? tsForm.OfPoint(lp.Point) : XYZ.Zero;

            // Only X and Y of the moved point are used. When the room has no location point,
            // XYZ.Zero is used here, but no space is created further down.
            uv = new UV(xyzPos.X, xyzPos.Y);


            Level level = room.GetLevel();

            #region 经常会有链接标高没部分房间的标高被忽略，故用以下方式部分解决
            // The room's level belongs to the linked document, so a host level with the same
            // elevation is looked up instead. The match allows 0.001 ft, so a linked level at
            // 9.8425 ft matches a host level at 9.8430 ft.
            FilteredElementCollector collectorLevel = new FilteredElementCollector(doc);
            collectorLevel.OfClass(typeof(Level)).OfCategory(BuiltInCategory.OST_Levels);
            bool dataLevelExist = false;
            foreach (Element ele in collectorLevel)
            {
                Level dataLevel = ele as Level;

                // The elevations are compared untransformed, so any vertical offset in tsForm is
                // not applied to the level match.
                if (Math.Abs(dataLevel.Elevation - level.Elevation) < 0.001)
                {
                    dataLevelExist = true;
                    level = dataLevel;
                    break;
                }
            }
            #endregion


            // With no host level, no space is made. The level name is added to listLevel and shown
            // only if it is not already there, so repeated calls for rooms on the same level stay
            // quiet.
            if (!dataLevelExist)
            {
                bool levelExist = false;
                foreach (Level tLevel in listLevel)
                {
                    if (tLevel.Name == level.Name)
                    {
                        levelExist = true;
                    }
                }
                if (!levelExist)
                {
                    listLevel.Add(level);
                    WelviVio.Controls.HYMessageBox.Show("链接模型中" + level.Name + "标高没有对应的标高\n将不会根据房间创建该标高的空间");
                }
                return null;
            }

            if (level != null && lp != null)
            {

                // The space uses the matched host level and the transformed XY point.
                Space space = doc.Create.NewSpace(level, uv);

                space.Name = room.Name.Split(' ')[0];

                Parameter para = space.GetParameter("基础房间ID");//设置基础房间ID

                if (para != null)
                {
                    para.Set(room.Id.ToString());
                }


                newSpace = space;
            }

            return newSpace;

        }
        #endregion

        #region 获取family族类型
        /// <summary>
        /// 获取族类型,按照族名称
        /// </summary>
        /// <param name="familyName">如，给水立管标注.rfa</param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static FamilySymbol GetFamilySymbol(string familyName, Document doc)
        {
            // Returns the first FamilySymbol whose Family.Name equals familyName exactly, or null
            // when the document has none or none matches. When several symbols share the family,
            // which one is returned depends on collector order.
            List<Element> eleList = HYElementFilter.GetElementByClass(typeof(FamilySymbol), doc);
            if (eleList.Count <= 0) return null;
            FamilySymbol fs = null;
            foreach (Element e in eleList)
            {
                FamilySymbol f = e as FamilySymbol;
                if (f != null)
                {
                    if (f.Family.Name == familyName)
                    {
                        fs = f; break;
                    }
                }
            }
            return fs;
        }
        /// <summary>
        /// 获取族类型,按照族名称和族类型的名称
        /// </summary>
        /// <param name="familyName"></param>
        /// <param name="fsName"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static FamilySymbol GetFamilySymbol(string familyName, string fsName, Document doc, BuiltInCategory builtInCategory)
        {
            // Only symbols of builtInCategory are searched.
            List<Element> eleList = HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), builtInCategory);
            if (eleList.Count <= 0) return null;
            FamilySymbol fs = null;
            foreach (Element e in eleList)
            {
                FamilySymbol f = e as FamilySymbol;
                if (f != null)
                {
                    // ".rfa" is appended to the family name before comparing, so familyName must
                    // include the extension. For example, family "Tag" with symbol "A" matches
                    // ("Tag.rfa", "A").
                    if ((f.Family.Name + ".rfa") == familyName && f.Name == fsName)
                    {
                        fs = f; break;
                    }
                }
            }
            return fs;
        }


        #endregion

        #region 判断是否在文档中已经存在某个房间的Space了
        /// <summary>
        /// 判断是否在文档中已经存在某个房间的Space了
        /// </summary>
        /// <param name="room"></param>
        /// <param name="listSpace"></param>
        /// <returns></returns>
        public static bool isExsitSpace(Room room, IList<Space> listSpace)
        {
            // There are two tests per space: the space's Room property, and the stored "基础房间ID"
            // text written by CreatSpace. An empty listSpace gives false.
            bool exitSpace = false;

            foreach (Space space in listSpace)
            {
                // Space.Room can be null, for example when the space is not inside a room, so the
                // id test is guarded.
                if (space.Room != null)
                {
                    if (space.Room.Id == room.Id)
                    {
                        exitSpace = true;
                        break;
                    }
                }


                // The stored id is checked only for spaces with boundary segments, so spaces
                // without a boundary are not matched by the parameter. The match compares room.Id
                // as text, as CreatSpace stored it.
                if (space.GetBoundarySegments(new SpatialElementBoundaryOptions()).Count > 0)
                {

                    Parameter findRoomIdPara = space.GetParameter("基础房间ID");
                    if (findRoomIdPara != null && findRoomIdPara.AsString() == room.Id.ToString())
                    {
                        exitSpace = true;
                        break;
                    }
                }


            }
            return exitSpace;
        }
        #endregion

        #region 实验性质 用复制的方式模拟新建管道
        /// <summary>
        /// Follows the same copy-then-relocate steps as NewDuct, for a pipe. The pipe keeps the
        /// source's type, system and diameter.
        /// </summary>
        public static Pipe NewPipe(Pipe sourcePipe, XYZ startXYZ, XYZ endXYZ)
        {
            Pipe exitPipe = null;
            if (sourcePipe == null || startXYZ == null || endXYZ == null)
            {
                return null;
            }
            Document doc = sourcePipe.Document;
            HYDocument hyDoc = new HYDocument(doc);

            ICollection<ElementId> copyId = ElementTransformUtils.CopyElement(doc, sourcePipe.Id, new XYZ(0, 0, 0));
            foreach (ElementId eleId in copyId)
            {
                exitPipe = hyDoc.GetElement(eleId) as Pipe;
            }
            doc.Regenerate();


            if (exitPipe != null)
            {
                Line pipeAxis = startXYZ.HYGetBound(endXYZ);
                LocationCurve lc = exitPipe.Location as LocationCurve;
                lc.Curve = pipeAxis;
            }
            doc.Regenerate();
            //这里执行下面两部是因为,水管无法在界面上呈现出来,这种办法或者只移动很小一点距离的方式执行都可以
            ElementTransformUtils.MoveElement(exitPipe.Document, exitPipe.Id, new XYZ(0.001, 0.001, 0.001));
            // The second move undoes the first exactly, so the net displacement is zero and the
            // final axis is still startXYZ to endXYZ.
            ElementTransformUtils.MoveElement(exitPipe.Document, exitPipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
            return exitPipe;
        }
        #endregion

        #region 实验性质 用复制的方式模拟新建管道,设定复制出来的管道为起点连接件的直径
        public static Pipe NewPipe(Pipe sourcePipe, Connector startConnetor, XYZ endXYZ)
        {
            Pipe exitPipe = null;
            if (sourcePipe == null || startConnetor == null || endXYZ == null)
            {
                return null;
            }

            // The pipe starts at the connector's origin, and its diameter is then set to twice the
            // connector radius. Both values are in internal feet, so a radius of 0.05 gives a
            // diameter of 0.1.
            exitPipe = NewPipe(sourcePipe, startConnetor.Origin, endXYZ);

            Parameter pipeDiameterParameter = exitPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            pipeDiameterParameter.Set(startConnetor.Radius * 2);

            return exitPipe;
        }

        public static Pipe NewPipe(Pipe sourcePipe, Connector startConnetor, Connector endConnetor)
        {
            Pipe exitPipe = null;
            if (sourcePipe == null || startConnetor == null || endConnetor == null)
            {
                return null;
            }

            // Radii are compared exactly. When they differ, the copy keeps the source pipe's
            // diameter. When they are equal, it takes the start connector's diameter through the
            // overload above.
            if (startConnetor.Radius != endConnetor.Radius)
            {
                exitPipe = NewPipe(sourcePipe, startConnetor.Origin, endConnetor.Origin);
            }
            else
            {
                exitPipe = NewPipe(sourcePipe, startConnetor, endConnetor.Origin);
            }
            return exitPipe;
        }
        #endregion

        #region 获取风管端点
        /// <summary>
        /// 获取风管端点
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        public static List<Connector> GetConnectorEnd(Duct duct)
        {
            // Keeps only End connectors, the ones at the duct's ends. The list follows iterator
            // order and is empty if none exist.
            List<Connector> listConnector = new List<Connector>();
            ConnectorSetIterator csi = duct.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                Connector conn = csi.Current as Connector;
                if (conn != null)
                {
                    if (ConnectorType.End == conn.ConnectorType)
                    {
                        listConnector.Add(conn);
                    }
                }
            }
            return listConnector;
        }
        #endregion

        #region 获取风管曲线Connector
        public static List<Connector> GetConnectorCurve(Duct duct)
        {
            // Keeps only connectors of type Curve, which lie along the duct's length rather than
            // at its ends.
            List<Connector> listConnector = new List<Connector>();
            ConnectorSetIterator csi = duct.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                Connector conn = csi.Current as Connector;
                if (conn != null)
                {
                    if (ConnectorType.Curve == conn.ConnectorType)
                    {
                        listConnector.Add(conn);
                    }
                }
            }
            return listConnector;
        }
        #endregion

        #region 获取风管的Connector
        /// <summary>
        /// 获取风管的Connector
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        public static List<Connector> GetConnectorAll(Duct duct)
        {
            // End and Curve connectors are kept and connectors of any other type are left out. The
            // pipe and flex duct overloads below use the same filter.
            List<Connector> listConnector = new List<Connector>();
            ConnectorSetIterator csi = duct.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                Connector conn = csi.Current as Connector;
                if (conn != null)
                {
                    if (ConnectorType.Curve == conn.ConnectorType || ConnectorType.End == conn.ConnectorType)
                    {
                        listConnector.Add(conn);
                    }
                }
            }
            return listConnector;
        }
        #endregion

        #region 获取管道Connector
        /// <summary>
        /// 获取管道Connector
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public static List<Connector> GetConnectorAll(Pipe pipe)
        {
            List<Connector> listConnector = new List<Connector>();
            ConnectorSetIterator csi = pipe.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                Connector conn = csi.Current as Connector;
                if (conn != null)
                {
                    if (ConnectorType.Curve == conn.ConnectorType || ConnectorType.End == conn.ConnectorType)
                    {
                        listConnector.Add(conn);
                    }
                }
            }
            return listConnector;
        }
        #endregion

        #region 得到软风管Connector
        /// <summary>
        /// 得到软风管Connector
        /// </summary>
        /// <param name="flexDuct"></param>
        /// <returns></returns>
        public static List<Connector> GetConnectorAll(FlexDuct flexDuct)
        {
            List<Connector> listConnector = new List<Connector>();
            ConnectorSetIterator csi = flexDuct.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                Connector conn = csi.Current as Connector;
                if (conn != null)
                {
                    if (ConnectorType.Curve == conn.ConnectorType || ConnectorType.End == conn.ConnectorType)
                    {
                        listConnector.Add(conn);
                    }
                }
            }
            return listConnector;
        }

        #endregion

        #region 获取异面直线间的公垂线上的点
        /// <summary>
        /// 获取异面直线间的公垂线上的点
        /// </summary>
        /// <param name="pA"></param>
        /// <param name="pB"></param>
        /// <param name="pC"></param>
        /// <param name="pD"></param>
        /// <returns></returns>
        public static XYZ GetDLineP(XYZ pA, XYZ pB, XYZ pC, XYZ pD)
        {
            // Returns the point on line CD nearest to line AB, which is the foot of their common
            // perpendicular. (a, -b, c) is V×(V×W), the normal of the plane that holds AB and the
            // common perpendicular, and d places that plane through A.
            double x1 = pA.X;
            double y1 = pA.Y;
            double z1 = pA.Z;
            double x2 = pB.X;
            double y2 = pB.Y;
            double z2 = pB.Z;
            double x3 = pC.X;
            double y3 = pC.Y;
            double z3 = pC.Z;
            double x4 = pD.X;
            double y4 = pD.Y;
            double z4 = pD.Z;

            double px = 0.0;
            double py = 0.0;
            double pz = 0.0;

            double vx = x2 - x1; //直线A的方向向量V, 取AB
            double vy = y2 - y1;
            double vz = z2 - z1;
            double wx = x4 - x3; //直线B的方向向量W, 取CD
            double wy = y4 - y3;
            double wz = z4 - z3;

            double a = vx * vy * wy - vy * vy * wx - vz * vz * wx + vx * vz * wz;
            double b = vx * vx * wy - vx * vy * wx - vy * vz * wz + vz * vz * wy;
            double c = vx * vz * wx - vx * vx * wz - vy * vy * wz + vy * vz * wy;
            double d = -x1 * a + y1 * b - z1 * c;

            double u;
            // The denominator equals -|V×W|², which is zero when AB is parallel to CD or either
            // direction vector is zero. In that case u is 0 and C is returned.
            if (Math.Abs(a * wx - b * wy + c * wz) < 0.000001)
            {
                u = 0; //AB与CD平行的处理
            }
            else
            {
                // u solves for where C + u·W meets the plane. For A(0,0,0), B(1,0,0), C(0,1,1),
                // D(0,2,1), b is 1, a, c and d are 0, u is -1, and the result is (0,0,1).
                u = (b * y3 - a * x3 - c * z3 - d) / (a * wx - b * wy + c * wz);
            }

            // u is not clamped to 0..1, so the point lies on the infinite line through C and D and
            // can fall beyond either end.
            px = wx * u + x3;         //垂足1, 在CD线段上
            py = wy * u + y3;
            pz = wz * u + z3;
            return new XYZ(px, py, pz);
        }
        #endregion

        #region 判断两条线段是否相交
        /// <summary>
        /// 判断两条线段是否相交
        /// </summary>
        /// <param name="firPnt"></param>
        /// <param name="secPnt"></param>
        /// <param name="sPipePnt"></param>
        /// <param name="ePipePnt"></param>
        /// <returns></returns>
        public static bool IsLineSegmentCross(XYZ firPnt, XYZ secPnt, XYZ sPipePnt, XYZ ePipePnt)
        {
            // Only X and Y are used, so this is a plan-view test. Each value is the signed cross
            // product that tells on which side of the other segment's line a point lies.
            double fx1 = 0; //叉积
            double fx2 = 0;

            fx1 = firPnt.X * (sPipePnt.Y - secPnt.Y) + secPnt.X * (firPnt.Y - sPipePnt.Y) + sPipePnt.X * (secPnt.Y - firPnt.Y); //所得为 两个三角形面积的两倍
            fx2 = firPnt.X * (ePipePnt.Y - secPnt.Y) + secPnt.X * (firPnt.Y - ePipePnt.Y) + ePipePnt.X * (secPnt.Y - firPnt.Y); //所得为 两个三角形面积的两倍

            // Both endpoints of the second segment lie on the same side, or one lies on the line
            // while the other is off it, so an endpoint that only touches counts as no crossing.
            // For first (0,0)-(2,0) and second (1,0)-(1,1), fx1 is 0 and fx2 is -2, giving false.
            if (fx1 * fx2 >= 0)
            {

                if (fx1 != 0 || fx2 != 0)
                {

                    return false; //判断两线段相交的处理,有时两边端点相交则认为没相交
                }
            }

            // The same straddle test is repeated with the roles swapped. For (0,0)-(2,2) against
            // (0,2)-(2,0), both tests give products of -16, so the result is true. When all four
            // points are collinear, every product is zero and both checks fall through to true.
            fx1 = sPipePnt.X * (firPnt.Y - ePipePnt.Y) + ePipePnt.X * (sPipePnt.Y - firPnt.Y) + firPnt.X * (ePipePnt.Y - sPipePnt.Y); //所得为 两个三角形面积的两倍
            fx2 = sPipePnt.X * (secPnt.Y - ePipePnt.Y) + ePipePnt.X * (sPipePnt.Y - secPnt.Y) + secPnt.X * (ePipePnt.Y - sPipePnt.Y); //所得为 两个三角形面积的两倍

            if (fx1 * fx2 >= 0)
            {
                if (fx1 != 0 || fx2 != 0)
                {

                    return false;//判断两线段相交的处理,有时两边端点相交则认为没相交
                }
            }
            return true;
        }
        #endregion

        #region  获取RevitAPI中风管系统类型的中文方法
        /// <summary>
        /// Turns a duct system-type enum name (its ToString text) into a Chinese label. Unknown
        /// names and UndefinedSystemType both give "未定义".
        /// </summary>
        public static string GetDuctSystemTypeCH(string enumName)
        {
            string ch = "";
            switch (enumName)
            {
                case "ExhaustAir":
                    ch = "排风";
                    break;
                case "Fitting":
                    ch = "管件";
                    break;
                case "Global":
                    ch = "全局";
                    break;
                case "OtherAir":
                    ch = "其他通风";
                    break;
                case "ReturnAir":
                    ch = "回风";
                    break;
                case "SupplyAir":
                    ch = "送风";
                    break;
                case "UndefinedSystemType":
                    ch = "未定义";
                    break;
                default:
                    ch = "未定义";
                    break;
            }
            return ch;
        }


        /// <summary>
        /// Turns a piping system-type enum name into a Chinese label, and unknown names give "未定义".
        /// SetSystemSimple switches on these exact labels, so changing one here changes which
        /// abbreviation it writes.
        /// </summary>
        public static string GetPipeSystemTypeCH(string enumName)
        {
            string ch = "";
            switch (enumName)
            {
                case "DomesticColdWater":
                    ch = "家用冷水";
                    break;
                case "DomesticHotWater":
                    ch = "家用热水";
                    break;
                case "FireProtectDry":
                    ch = "干式消防系统";
                    break;
                case "FireProtectOther":
                    ch = "其他消防系统";
                    break;
                case "FireProtectPreaction":
                    ch = "预作用消防系统";
                    break;
                case "FireProtectWet":
                    ch = "湿式消防系统";
                    break;
                case "Fitting":
                    ch = "管件";
                    break;
                case "Global":
                    ch = "全局";
                    break;
                case "OtherPipe":
                    ch = "其他";
                    break;
                case "ReturnHydronic":
                    ch = "循环回水";
                    break;
                case "Sanitary":
                    ch = "卫生设备";
                    break;
                case "SupplyHydronic":
                    ch = "循环供水";
                    break;
                case "UndefinedSystemType":
                    ch = "未定义";
                    break;
                case "Vent":
                    ch = "通风孔";
                    break;
                default:
                    ch = "未定义";
                    break;
            }
            return ch;
        }
        #endregion
    }
}
