/*
 * Helpers on HYRevitTools for a Revit model: connecting a pipe to equipment, editing the
 * insulation layer of wall types, binding shared parameters to categories, comparing room and
 * space boundaries, deleting detail groups whose ids are stored in a parameter, and small geometry
 * and connector queries. Wall widths come in as millimetres and are divided by 304.8 to get
 * Revit's internal feet, and GetWTLayerThick converts back. Several methods set the application's
 * SharedParametersFilename, so the last of them to run decides which file later opens. Shared
 * parameters flow through OpenShareParamFile, then GetBDCategorySet and CreatElemBinding, then
 * SetShareParameter, and GetAllMaterial supplies the iterator that SetWallLayerThick reads.
 * Methods that change the document need a transaction opened by the caller, except ChangeThickness
 * and AddWallThickness, which start their own.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace WelviVio.Revit
{
    public partial class HYRevitTools
    {
        /// <summary>
        /// Finds the first piping connector on the equipment whose pipe system type equals that of
        /// the pipe's start connector, and connects it to the pipe. Only one connection is made;
        /// any later connector with the same system type is ignored.
        /// </summary>
        public bool ConnectPipeToEquipment(FamilyInstance elem, Pipe pipe)
        {
            bool bConntected = false;
            HYPiping<Pipe> hypipe = new HYPiping<Pipe>(pipe);
            List<Connector> connectList = GetElementConnector(elem, Domain.DomainPiping);
            foreach (Connector conn in connectList)
            {
                if (conn.PipeSystemType == hypipe.StartConnector.Connector.PipeSystemType)
                {
                    // The equipment connector goes to the pipe's start when the two origins
                    // coincide; otherwise it goes to the pipe's end connector, whatever that
                    // connector's position.
                    if (conn.Origin.IsAlmostEqualTo(hypipe.StartConnector.Origin))
                    {
                        conn.ConnectTo(hypipe.StartConnector.Connector);
                    }
                    else
                    {
                        conn.ConnectTo(hypipe.EndConnector.Connector);
                    }
                    // True means a system-type match was found and a connection made at one end or
                    // the other; false means no piping connector on the equipment shared the
                    // pipe's system type.
                    bConntected = true;
                    break;
                }
            }
            return bConntected;
        }
        /// <summary>
        /// 修改墙体类型的保温层厚度
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="wallType"></param>
        /// <param name="dWidth">单位（mm）</param>
        public static void ChangeThickness(Document doc, WallType wallType, double dWidth)
        {
            // Sets every insulation layer of the wall type to dWidth millimetres, or adds one
            // insulation layer at the front of the layer list when the type has none. The method
            // starts its own transaction, so the caller must not already hold one, and any failure
            // rolls the changes back before the exception is thrown on.
            Transaction tran = new Transaction(doc, "修改保温层厚度");
            try
            {
                tran.Start();
                // Widths below 5 mm are raised to 5 mm, so 0 or a negative value still yields a 5
                // mm layer.
                if (dWidth < 5)
                {
                    dWidth = 5;
                }
                CompoundStructure cs = wallType.GetCompoundStructure();
                bool bHasFunction = false;
                // Layer widths are changed on the objects in this list, and the list is then
                // handed back through SetLayers.
                IList<CompoundStructureLayer> layers = cs.GetLayers();
                foreach (var layer in layers)
                {
                    if (layer.Function == MaterialFunctionAssignment.Insulation)
                    {
                        bHasFunction = true;
                        // Converts millimetres to feet: 50 mm gives 50 / 304.8 ≈ 0.164 ft. Each
                        // insulation layer gets the same width, so a type with two insulation
                        // layers ends up with two layers of dWidth each.
                        layer.Width = dWidth / 304.8;
                    }
                }
                if (!bHasFunction)
                {
                    CompoundStructureLayer csLayerNew = new CompoundStructureLayer();
                    csLayerNew.Function = MaterialFunctionAssignment.Insulation;
                    // The first material in collector order whose name contains the given text
                    // becomes the new layer's material; if none matches, the layer keeps the
                    // material it was created with.
                    FilteredElementCollector fc = new FilteredElementCollector(doc);
                    fc.OfClass(typeof(Material));
                    var matchFEI = fc.GetElementIterator();
                    matchFEI.Reset();
                    while (matchFEI.MoveNext())
                    {
                        Material mat = matchFEI.Current as Material;

                        if (mat.Name.Contains("隔热层"))
                        {
                            csLayerNew.MaterialId = mat.Id;
                            break;
                        }
                    }
                    csLayerNew.Width = dWidth / 304.8;
                    // Index 0 puts the new layer first in the layer list, ahead of every existing
                    // layer.
                    layers.Insert(0, csLayerNew);
                }
                // SetLayers runs before SetCompoundStructure so the wall type receives the
                // structure with the edited list.
                cs.SetLayers(layers);
                wallType.SetCompoundStructure(cs);
                tran.Commit();
            }
            catch (Exception ex)
            {
                tran.RollBack();
                throw ex;
            }
        }

        /// <summary>
        /// Returns the first non-null element whose Name equals name exactly, case included, or
        /// null when none does or the collection is empty.
        /// </summary>
        public static Element GetSameNameElement(ICollection<Element> collection, string name)
        {
            Element result = null;
            foreach (Element ele in collection)
            {
                if (null != ele && ele.Name == name)
                {
                    result = ele;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Matches on the type-name parameter instead of Name and accepts any value that contains
        /// name as a substring, returning the first hit in collection order or null. For example,
        /// name "DN" matches both "DN50" and "DN100", and whichever comes first is returned.
        /// </summary>
        public static Element GetContainNameElement(ICollection<Element> collection, string name)
        {
            Element result = null;
            foreach (Element elem in collection)
            {
                if (null != elem)
                {
                    Parameter para = elem.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_NAME);
                    if (para.AsString().Contains(name))
                    {
                        result = elem;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Collects every duct in the document whose start connector has the given shape; the end
        /// connector is not examined, and an empty list means no duct matched.
        /// </summary>
        public static List<Duct> GetDuctBySection(Document doc, ConnectorProfileType connectorSharp)
        {
            List<Duct> ducts = new List<Duct>();
            ICollection<Element> duct_elements = HYElementFilter.GetElementByClass(typeof(Duct), doc);
            foreach (Element elem in duct_elements)
            {
                if (null != elem && elem is Duct duct)
                {
                    HYPiping<Duct> hyduct = new HYPiping<Duct>(elem as Duct);
                    if (hyduct.StartConnector.Connector.Shape == connectorSharp)//风管截面形状查找
                    {
                        ducts.Add(elem as Duct);
                    }
                }
            }
            return ducts;
        }

        /// <summary>
        /// Looks up a family type by exact name among the family types of one category; the result
        /// is null when no name matches or the match is not a FamilySymbol.
        /// </summary>
        public static FamilySymbol GetFamilySymbol(Document document, string familySymbolName, BuiltInCategory builtInCategory)
        {
            ICollection<Element> collection = HYElementFilter.GetElementsOfType(document, typeof(FamilySymbol), builtInCategory).ToList();
            Element ele = HYRevitTools.GetSameNameElement(collection, familySymbolName);
            FamilySymbol fs = null;
            if (null != ele)
            {
                fs = ele as FamilySymbol;
            }
            return fs;
        }
        /// <summary>
        /// 批量添加项目参数
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="pathName">共享参数文件地址</param>
        /// <param name="gropeName">添加的组名</param>
        /// <param name="listStr">批量添加的共享参数文件中所有组名称及参数名称</param>
        /// <param name="builtInCategory">添加参数所属的项目类别</param>
        public static bool SetInstanceParameter(UIApplication uiApp, string pathName, string gropeName, List<string> listStr, BuiltInCategory builtInCategory, bool visible)
        {
            // Builds an instance binding for a single category, points the application at the
            // shared parameter file, gets or creates the group, then gets or creates each named
            // text definition and binds it in the active document.
            bool IsSueess = false;
            CategorySet catSet = uiApp.Application.Create.NewCategorySet();//new一个类别集合
            Category cat = uiApp.ActiveUIDocument.Document.Settings.Categories[builtInCategory];//添加族类别Category
            catSet.Insert(cat);

            InstanceBinding instanceBinding = null;
            instanceBinding = uiApp.Application.Create.NewInstanceBinding(catSet);//实例绑定InstanceBinding
            // This changes the application-wide shared parameter file setting, which stays in
            // effect for every later OpenSharedParameterFile call.
            uiApp.Application.SharedParametersFilename = pathName; //pathName为参数文件地址
            DefinitionFile definitionFile = uiApp.Application.OpenSharedParameterFile(); //打开共享参数文件

            DefinitionGroup defGroup = null;                                //声明组XX             
            // A missing group is created in the file instead of being treated as an error.
            defGroup = definitionFile.Groups[gropeName];

            if (null == defGroup)
            {
                defGroup = definitionFile.Groups.Create(gropeName);//定义参数组，参数组名称
            }
            Definition definition = null;
            foreach (string paraName in listStr)
            {
                definition = defGroup.Definitions[paraName];
                if (null == definition)
                {
                    // The return value of GetDefinition is not used, so the definition is read
                    // back from the group by name right after creating it.
                    UnifiedModified.GetDefinition(defGroup, paraName, ParameterType.Text, visible);//定义参数定义
                    definition = defGroup.Definitions[paraName];
                }
                // Binding stops at the first Insert that returns false, leaving the remaining
                // names unbound while earlier ones stay bound; with an empty list the loop never
                // runs and false is returned.
                IsSueess = uiApp.ActiveUIDocument.Document.ParameterBindings.Insert(definition, instanceBinding);//绑定参数与族外参数绑定
                if (!IsSueess)
                {
                    break;
                }
            }
            return IsSueess;
        }
        /// <summary>
        /// 添加项目参数
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="pathName">共享参数文件地址</param>
        /// <param name="gropeName">添加的组名</param>
        /// <param name="paraName">添加的参数名称</param>
        /// <param name="builtInCategory">添加参数所属的项目类别</param>
        /// <returns></returns>
        public static bool SetInstanceParameter(UIApplication uiApp, string pathName, string gropeName, string paraName, BuiltInCategory builtInCategory, bool visible)
        {
            // Single-name form of the list overload: the same file, group and definition handling,
            // with one binding whose Insert result is returned directly.
            bool IsSueess = false;
            CategorySet catSet = uiApp.Application.Create.NewCategorySet();//new一个类别集合
            Category cat = uiApp.ActiveUIDocument.Document.Settings.Categories[builtInCategory];//添加族类别Category
            catSet.Insert(cat);

            InstanceBinding instanceBinding = null;
            instanceBinding = uiApp.Application.Create.NewInstanceBinding(catSet);//实例绑定InstanceBinding
            uiApp.Application.SharedParametersFilename = pathName; //pathName为参数文件地址
            DefinitionFile definitionFile = uiApp.Application.OpenSharedParameterFile(); //打开共享参数文件

            DefinitionGroup defGroup = null;                                //声明组XX             
            defGroup = definitionFile.Groups[gropeName];

            if (null == defGroup)
            {
                defGroup = definitionFile.Groups.Create(gropeName);//定义参数组，参数组名称
            }
            Definition definition = null;
            definition = defGroup.Definitions[paraName];
            if (null == definition)
            {
                UnifiedModified.GetDefinition(defGroup, paraName, ParameterType.Text, visible);//定义参数定义
                definition = defGroup.Definitions[paraName];
            }
            IsSueess = uiApp.ActiveUIDocument.Document.ParameterBindings.Insert(definition, instanceBinding);//绑定参数与族外参数绑定

            return IsSueess;
        }
        /// <summary>
        /// 获取BuiltInCategorySet
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="builtInCategory"></param>
        /// <returns></returns>
        public static CategorySet GetBDCategorySet(UIApplication uiApp, BuiltInCategory builtInCategory)
        {
            // Wraps one category of the active document in a new set, ready for CreatElemBinding.
            CategorySet catSet = null;
            catSet = uiApp.Application.Create.NewCategorySet();    //new一个类别集合
            Category cat = uiApp.ActiveUIDocument.Document.Settings.Categories[builtInCategory]; //添加族类别Category
            catSet.Insert(cat);
            return catSet;
        }
        /// <summary>
        ///  Creat ElemBinding
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="categorySet"></param>
        /// <param name="bindType"></param>
        /// <returns></returns>
        public static ElementBinding CreatElemBinding(UIApplication uiApp, CategorySet categorySet, string bindType)
        {
            // Returns a type binding for "type", an instance binding for "instance", and null for
            // any other text, different casing included, or when the set is null.
            ElementBinding elemBinding = null;
            if (null == categorySet)
            {
                return null;
            }
            switch (bindType)
            {
                case "type":
                    {
                        elemBinding = uiApp.Application.Create.NewTypeBinding(categorySet);
                        break;
                    }
                case "instance":
                    {
                        elemBinding = uiApp.Application.Create.NewInstanceBinding(categorySet);//实例绑定InstanceBinding 
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return elemBinding;
        }
        /// <summary>
        /// Open Share Param File
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="shareFilePath"></param>
        /// <returns></returns>
        public static DefinitionFile OpenShareParamFile(UIApplication uiApp, string shareFilePath)
        {
            DefinitionFile definitionFile = null;
            // A null, empty or missing path returns null before the application setting is
            // touched; File.Exists is false for null and empty strings, so those return null as
            // well.
            if (!System.IO.File.Exists(shareFilePath) || shareFilePath.Length <= 0)
            {
                return null;
            }
            // Only an existing path reaches here, and it then becomes the application's shared
            // parameter file for all later opens.
            uiApp.Application.SharedParametersFilename = shareFilePath; //pathName为参数文件地址
            definitionFile = uiApp.Application.OpenSharedParameterFile(); //打开共享参数文件
            return definitionFile;
        }
        /// <summary>
        /// 批量添加项目参数
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="defineFile"></param>
        /// <param name="groupName"></param>
        /// <param name="listParamName"></param>
        /// <param name="elemBinding"></param>
        /// <param name="bgp"></param>
        /// <returns></returns>
        public static bool SetShareParameter(UIApplication uiApp, DefinitionFile defineFile, string groupName, List<string> listParamName,
    ElementBinding elemBinding, BuiltInParameterGroup bgp)
        {
            // Same get-or-create flow as SetInstanceParameter, but with a file and binding made by
            // the caller, parameters placed in the given parameter group, and new definitions
            // always created visible.
            bool IsSueess = false;

            DefinitionGroup defGroup = null;  //声明组XX             
            defGroup = defineFile.Groups[groupName];

            if (null == defGroup)
            {
                defGroup = defineFile.Groups.Create(groupName);//定义参数组，参数组名称
            }
            Definition definition = null;
            foreach (string paraName in listParamName)
            {
                definition = defGroup.Definitions[paraName];
                if (null == definition)
                {
                    UnifiedModified.GetDefinition(defGroup, paraName, ParameterType.Text, true);//定义参数定义
                    definition = defGroup.Definitions[paraName];
                }
                // Stops at the first Insert that returns false; the result reflects the last
                // attempted binding and is false for an empty list.
                IsSueess = uiApp.ActiveUIDocument.Document.ParameterBindings.Insert(definition, elemBinding, bgp);
                if (!IsSueess)
                {
                    break;
                }
            }
            return IsSueess;
        }


        /// <summary>
        /// 判断Space和Room边线重合
        /// </summary>
        /// <param name="space"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsEqualBoundary(Space space, Room room)
        {
            bool result = false;
            if (null == space || null == room)
            {
                return result;
            }

            // Both elements use default boundary options, so their boundaries are computed the
            // same way before being compared.
            IList<IList<BoundarySegment>> spaceBs = space.GetBoundarySegments(new SpatialElementBoundaryOptions());
            IList<IList<BoundarySegment>> roomBs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            List<Curve> spaceCurves = new List<Curve>();
            // Every segment of every boundary loop is collected for both elements.
            foreach (IList<BoundarySegment> bss in spaceBs)
            {
                foreach (BoundarySegment bs in bss)
                {
                    spaceCurves.Add(UnifiedModified.GetBoundarySegmentCurve(bs));
                }
            }
            List<Curve> roomCurves = new List<Curve>();
            foreach (IList<BoundarySegment> bss in roomBs)
            {
                foreach (BoundarySegment bs in bss)
                {
                    roomCurves.Add(UnifiedModified.GetBoundarySegmentCurve(bs));
                }
            }

            result = false;
            // An empty space boundary or a different segment count rules out a match before any
            // endpoint is compared.
            if (spaceCurves.Count == 0 || spaceCurves.Count != roomCurves.Count)
            {
                return result;
            }
            // Each space segment must match some room segment. Two curves count as equal when
            // their endpoints match in the same order or in reverse order, so direction does not
            // matter.
            foreach (Curve spaceBoundaryCurve in spaceCurves)
            {
                bool matched = false;
                foreach (Curve roomBoundary in roomCurves)
                {
                    // Example: space segment (0,0)-(10,0) against room segment (10,0)-(0,0): the
                    // start points differ, so the else branch compares crosswise and both pairs
                    // match. Only endpoints are compared, so any two curves sharing both ends
                    // count as equal.
                    if (spaceBoundaryCurve.GetHYEndPoint(0).IsAlmostEqualTo(roomBoundary.GetHYEndPoint(0)))
                    {
                        if (spaceBoundaryCurve.GetHYEndPoint(1).IsAlmostEqualTo(roomBoundary.GetHYEndPoint(1)))
                        {
                            matched = true;
                        }
                    }
                    else
                    {
                        if (spaceBoundaryCurve.GetHYEndPoint(0).IsAlmostEqualTo(roomBoundary.GetHYEndPoint(1)))
                        {
                            if (spaceBoundaryCurve.GetHYEndPoint(1).IsAlmostEqualTo(roomBoundary.GetHYEndPoint(0)))
                            {
                                matched = true;
                            }
                        }
                    }
                    // Stops scanning room curves once one matches; a space curve with no match
                    // ends the check with false.
                    if (matched)
                    {
                        break;
                    }
                }
                if (!matched)
                {
                    return result;
                }
            }
            // Reached only when every space curve found a matching room curve.
            result = true;
            return result;
        }
        /// <summary>
        /// 删除分组模型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem"></param>
        /// <param name="paraName"></param>
        /// <param name="isPipe"></param>
        public static void DeleteDLGroups(Document doc, Element elem, string paraName, bool isPipe)
        {
            // The parameter holds detail group ids joined by '*', e.g. "101*205", and every detail
            // group whose id equals one of the pieces is deleted. Nothing is deleted when the
            // parameter is missing or has no value.
            Parameter para = elem.GetParameter(paraName);
            List<Element> detailGroupElements = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_IOSDetailGroups);
            if (null != para && para.HasValue)
            {
                List<string> ids = para.AsString().Split('*').ToList();
                foreach (Element ele in detailGroupElements)
                {
                    if (ids.Contains(ele.Id.ToString()))
                    {
                        // Deleting changes the document, so the caller must have a transaction
                        // open.
                        doc.DeleteElement(ele);
                    }
                }
            }
        }
        /// <summary>
        /// 删除分组模型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem"></param>
        /// <param name="paraName"></param>
        /// <param name="groupPara"></param>
        public static void DeleteDLGroups(Document doc, Element elem, string paraName, string groupPara)
        {
            // Like the first overload, but a listed group is deleted only if its own parameter
            // groupPara also lists elem's id, so the element and the group must name each other.
            Parameter para = elem.GetParameter(paraName);
            List<Element> detailGroupElements = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_IOSDetailGroups);
            if (null != para && para.HasValue)
            {
                List<string> ids = para.AsString().Split('*').ToList();
                foreach (Element ele in detailGroupElements)
                {
                    if (ids.Contains(ele.Id.ToString()))
                    {
                        Parameter groupPara1 = ele.GetParameter(groupPara);
                        List<string> ids1 = groupPara1.AsString().Split('*').ToList();
                        // Example: elem id 300 whose parameter reads "101", and group 101 whose
                        // groupPara reads "300*301", leads to group 101 being deleted.
                        if (ids1.Contains(elem.Id.ToString()))
                        {
                            doc.DeleteElement(ele);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 删除分组模型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem"></param>
        /// <param name="paraName"></param>
        public static void DeleteDLGroups(Document doc, Element elem, string paraName)
        {
            // Unlike the other overloads there is no HasValue check; a null string is skipped by
            // the test below, and the value is read again for each group.
            Parameter para = elem.GetParameter(paraName);
            List<Element> detailGroupElements = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_IOSDetailGroups);
            foreach (Element ele in detailGroupElements)
            {
                string paraValue = para.AsString();
                // The value is split on '*' and each piece is compared as a whole string with the
                // group's id, so id 12 does not match 123.
                if (paraValue != null && paraValue.Split('*').Contains(ele.Id.ToString()))
                {
                    doc.DeleteElement(ele);
                }
            }
        }
        /// <summary>
        /// 获取链接的文件路径集合
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<string> GetLinkFilePaths(Document doc)
        {
            // Collects the user-visible absolute paths of Revit links only; other external
            // references, such as CAD links, are skipped.
            HYDocument hydoc = new HYDocument(doc);
            List<string> filePaths = new List<string>();
            var ids = ExternalFileUtils.GetAllExternalFileReferences(doc);
            foreach (ElementId id in ids)
            {
                // Each id is confirmed as an external file reference before
                // GetExternalFileReference is called on it.
                if (hydoc.GetElement(id).IsExternalFileReference())
                {
                    ExternalFileReference reference = hydoc.GetElement(id).GetExternalFileReference();
                    if (ExternalFileReferenceType.RevitLink == reference.ExternalFileReferenceType)
                    {
                        filePaths.Add(ModelPathUtils.ConvertModelPathToUserVisiblePath(reference.GetAbsolutePath()));
                    }
                }
            }
            return filePaths;
        }
        /// <summary>
        /// 设置链接文件中的房间边界线
        /// </summary>
        /// <param name="doc"></param>
        public static bool SetLinkRoomBoundary(Document doc)
        {
            HYDocument hydoc = new HYDocument(doc);
            bool result = false;

            // Link instances are found by class Instance within the Revit links category.
            FilteredElementCollector collector = HYElementFilter.GetElementsOfType(doc, typeof(Instance), BuiltInCategory.OST_RvtLinks);
            foreach (Element ele in collector)
            {
                if (ele is Instance)
                {
                    Instance instance = ele as Instance;
                    // The room-bounding value is set on the link type, not on the instance, so
                    // every instance of the same link shares it; 1 turns the yes/no parameter on,
                    // and setting it needs an open transaction.
                    RevitLinkType rlt = hydoc.GetElement(instance.GetTypeId()) as RevitLinkType;
                    Parameter lb = rlt.get_Parameter(BuiltInParameter.WALL_ATTR_ROOM_BOUNDING);
                    lb.Set(1);//房间边界
                }
                else { break; }
            }
            return result;
        }


        #region 冷水系统管道保温
        public static void AddWallThickness(Document doc, WallType wallType, double dWidth)
        {
            // Like ChangeThickness, but dWidth is added to each existing insulation layer instead
            // of replacing its width; a type without insulation gets a new layer of dWidth.
            Transaction tran = new Transaction(doc, "修改保温层厚度");
            try
            {
                tran.Start();
                if (dWidth < 5)
                {
                    dWidth = 5;
                }
                CompoundStructure cs = wallType.GetCompoundStructure();
                bool bHasFunction = false;
                IList<CompoundStructureLayer> layers = cs.GetLayers();
                foreach (var layer in layers)
                {
                    if (layer.Function == MaterialFunctionAssignment.Insulation)
                    {
                        bHasFunction = true;
                        // Example: an existing 30 mm layer (0.0984 ft) plus dWidth 20 mm (0.0656
                        // ft) becomes 0.164 ft, i.e. 50 mm. Calling the method twice adds the
                        // thickness twice.
                        layer.Width = layer.Width + dWidth / 304.8;
                    }
                }
                if (!bHasFunction)
                {
                    CompoundStructureLayer csLayerNew = new CompoundStructureLayer();
                    csLayerNew.Function = MaterialFunctionAssignment.Insulation;
                    FilteredElementCollector fc = new FilteredElementCollector(doc);
                    fc.OfClass(typeof(Material));
                    var matchFEI = fc.GetElementIterator();
                    matchFEI.Reset();
                    while (matchFEI.MoveNext())
                    {
                        Material mat = matchFEI.Current as Material;

                        if (mat.Name.Contains("隔热层"))
                        {
                            csLayerNew.MaterialId = mat.Id;
                            break;
                        }
                    }
                    csLayerNew.Width = dWidth / 304.8;
                    layers.Insert(0, csLayerNew);
                }
                cs.SetLayers(layers);
                wallType.SetCompoundStructure(cs);
                tran.Commit();
            }
            catch (Exception ex)
            {
                tran.RollBack();
                throw ex;
            }
        }

        /// <summary>
        /// Same add-to-insulation logic as AddWallThickness, but with no transaction of its own, so
        /// the caller must have one open, and with materials read from the iterator passed in, such
        /// as the one GetAllMaterial returns.
        /// </summary>
        public static void SetWallLayerThick(WallType wallType, double layerThick, FilteredElementIterator materialFEI)
        {
            // The 5 mm minimum is applied before any layer is read, so an existing layer always
            // grows by at least 5 mm.
            if (layerThick < 5)
            {
                layerThick = 5;
            }
            try
            {

                CompoundStructure cs = wallType.GetCompoundStructure();
                bool bHasFunction = false;
                IList<CompoundStructureLayer> layers = cs.GetLayers();
                foreach (var layer in layers)
                {
                    if (layer.Function == MaterialFunctionAssignment.Insulation)
                    {
                        bHasFunction = true;
                        layer.Width = layer.Width + layerThick / 304.8;
                    }
                }
                if (!bHasFunction)
                {
                    CompoundStructureLayer csLayerNew = new CompoundStructureLayer();
                    csLayerNew.Function = MaterialFunctionAssignment.Insulation;
                    // Resetting first lets the same iterator serve many calls, since an earlier
                    // call may have stopped part-way through it.
                    materialFEI.Reset();
                    while (materialFEI.MoveNext())
                    {
                        Material mat = materialFEI.Current as Material;
                        // The first material whose name contains the given text becomes the
                        // layer's material; with no match the new layer keeps its default
                        // material.
                        if (mat.Name.Contains("泡沫体"))
                        {
                            csLayerNew.MaterialId = mat.Id;
                            break;
                        }
                    }
                    csLayerNew.Width = layerThick / 304.8;
                    layers.Insert(0, csLayerNew);
                }
                cs.SetLayers(layers);
                wallType.SetCompoundStructure(cs);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a fresh iterator over every material element in the document, meant to be reused
        /// across SetWallLayerThick calls.
        /// </summary>
        public static FilteredElementIterator GetAllMaterial(Document doc)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(Material));
            var matchFEI = collector.GetElementIterator();
            return matchFEI;
        }

        /// <summary>
        /// Returns each layer's width in millimetres, in the structure's layer order; e.g. 0.5 ft
        /// gives 152.4 mm.
        /// </summary>
        public static List<double> GetWTLayerThick(WallType wType)
        {
            List<double> layerThicks = new List<double>();
            IList<CompoundStructureLayer> layers = wType.GetCompoundStructure().GetLayers();
            foreach (CompoundStructureLayer csl in layers)
            {
                layerThicks.Add(csl.Width * 304.8);
            }
            return layerThicks;
        }
        #endregion

        /// <summary>
        /// Get Connector Sharp Name
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static string GetConnectorSharpName(Connector conn)
        {
            // Maps the connector's shape to a display label; any other shape value leaves the
            // empty string.
            string name = "";
            if (conn.Shape == WelviVio.Revit.ConnectorSharp.Rect)
            {
                name = "矩形";
            }
            else if (conn.Shape == WelviVio.Revit.ConnectorSharp.Round)
            {
                name = "圆形";
            }
            else if (conn.Shape == WelviVio.Revit.ConnectorSharp.Oval)
            {
                name = "椭圆形";
            }
            else if (conn.Shape == WelviVio.Revit.ConnectorSharp.Invalid)
            {
                name = "未定义";
            }
            return name;
        }
        /// <summary>
        ///  获取自定义比例
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static int GetViewPlanScale(Document doc)
        {
            // Returns the active view's scale value for plan and 3D views, e.g. 100 for 1:100, and
            // -1 for any other kind of view.
            int scale = -1;
            if (doc.ActiveView is ViewPlan)
            {
                ViewPlan vpLocal = doc.ActiveView as ViewPlan;
                Parameter param = vpLocal.get_Parameter(BuiltInParameter.VIEW_SCALE);
                scale = param.AsInteger();
            }
            else if (doc.ActiveView is View3D)
            {
                View3D vpLocal = doc.ActiveView as View3D;
                Parameter param = vpLocal.get_Parameter(BuiltInParameter.VIEW_SCALE);
                scale = param.AsInteger();
            }
            return scale;
        }
        /// <summary>
        /// 判断是否存在该名称的参照平面
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool CheckReferencePlaneName(Document doc, string name)
        {
            // Only elements in the reference-line category that are ReferencePlane instances and
            // whose name matches exactly count.
            IList<Element> gridList = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_CLines);//获取所有参照平面
            foreach (Element element in gridList)
            {
                if (element is ReferencePlane && (element as ReferencePlane).Name == name)
                {
                    return true;
                }
            }
            return false;

        }
        /// <summary>
        /// Get Lay Grid XYZ List
        /// </summary>
        /// <param name="elemList"></param>
        /// <param name="offSet"></param>
        /// <returns></returns>
        public static List<XYZ> GetLayGridXYZList(IList<Element> elemList, double offSet)
        {
            // Finds every point where two curve-located elements in the list intersect, replaces
            // the Z of each point with offSet, and keeps a single copy of points that coincide.
            List<XYZ> layGridXYZList = new List<XYZ>();
            foreach (Element element in elemList)
            {
                if (element.Location is LocationCurve)
                {
                    HYCurve curve = new HYCurve((element.Location as LocationCurve).Curve);
                    foreach (Element element1 in elemList)
                    {
                        // Each pair is visited twice, once from each side, so the same point is
                        // found twice and the duplicate check drops the second copy.
                        if (element.Id.IntegerValue != element1.Id.IntegerValue)
                        {
                            if (element1.Location is LocationCurve)
                            {
                                XYZ xyz = curve.IntersectionPoint((element1.Location as LocationCurve).Curve);
                                if (null != xyz)
                                {
                                    // Example: two grids crossing at (5, 5, 0) with offSet 3 yield
                                    // the single point (5, 5, 3).
                                    XYZ newXYZ = new XYZ(xyz.X, xyz.Y, offSet);
                                    if (layGridXYZList.Count < 1)
                                    {
                                        layGridXYZList.Add(newXYZ);
                                    }
                                    else
                                    {
                                        bool exist = false;
                                        // The check uses IsAlmostEqualTo, so points that differ
                                        // only within its tolerance are also treated as one.
                                        foreach (XYZ old in layGridXYZList)
                                        {
                                            if (newXYZ.IsAlmostEqualTo(old))
                                            {
                                                exist = true;
                                                break;
                                            }
                                        }
                                        if (!exist)
                                        {
                                            layGridXYZList.Add(newXYZ);
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
            return layGridXYZList;
        }
        /// <summary>
        ///  GetLoctaionPoint
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static XYZ GetLoctaionPoint(Element elem)
        {
            // The element's Location must be a LocationPoint; elements placed by a curve do not
            // meet this.
            return (elem.Location as LocationPoint).Point;
        }
        /// <summary>
        /// GetFamilyHost
        /// </summary>
        /// <param name="family"></param>
        /// <returns></returns>
        public static int GetFamilyHost(Family family)
        {
            // Reads the family's hosting behaviour as a raw integer; the symbol and instance
            // overloads below reach the same family through Family and Symbol.
            return family.get_Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR).AsInteger();
        }
        /// <summary>
        /// GetFamilyHost
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static int GetFamilyHost(FamilySymbol fs)
        {
            return GetFamilyHost(fs.Family);
        }
        /// <summary>
        /// GetFamilyHost
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        public static int GetFamilyHost(FamilyInstance fi)
        {
            return GetFamilyHost(fi.Symbol);
        }
        /// <summary>
        /// IsBaseOnFace
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        public static bool IsBaseOnFace(FamilyInstance fi)
        {
            // True only when the hosting value is 1 or 2.
            int nHost = 0;
            bool result = false;
            nHost = GetFamilyHost(fi);
            if (1 == nHost || 2 == nHost)
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// 判断两个元素之间的相交关系
        /// </summary>
        /// <param name="elem1"></param>
        /// <param name="elem2"></param>
        /// <returns></returns>
        public static bool IsElementIntersectsElement(Element elem1, Element elem2)
        {
            bool javascript = false;
            // The filter is built from elem1's solid geometry, and elem2 is tested against it.
            ElementIntersectsElementFilter filter = new ElementIntersectsElementFilter(elem1);
            javascript = filter.PassesFilter(elem2);
            return javascript;
        }
        /// <summary>
        /// 获取风管或者管道的定位线
        /// </summary>
        /// <param name="duct">风管或者管道</param>
        /// <returns>返回风管或者管道的定位线</returns>
        public static Line getDuctOrPipeLine(Duct duct)
        {
            // The line runs from the location curve's first endpoint to its second, so it keeps
            // the duct's drawn direction; the element must have a LocationCurve.
            XYZ point1 = ((duct.Location as LocationCurve).Curve).GetHYEndPoint(0);
            XYZ point2 = ((duct.Location as LocationCurve).Curve).GetHYEndPoint(1);
            Line line = HYLineEx.HYGetBound(point1, point2);
            return line;
        }
        /// <summary>
        ///  获取风管或者管道的定位线
        /// </summary>
        /// <param name="duct">风管或者管道</param>
        /// <returns>返回风管或者管道的定位线</returns>
        public static Line getDuctOrPipeLine(Pipe duct)
        {
            // Same as the duct overload, applied to a pipe's location curve.
            XYZ point1 = ((duct.Location as LocationCurve).Curve).GetHYEndPoint(0);
            XYZ point2 = ((duct.Location as LocationCurve).Curve).GetHYEndPoint(1);
            Line line = HYLineEx.HYGetBound(point1, point2);
            return line;
        }

        /// <summary>
        /// 获取交线
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static Line getIntersectLine(Line line1, Line line2)
        {
            Line line = null;
            // Projects line2 onto the horizontal plane at the Z of line1's start. Example: line1
            // starting at z = 3 and line2 from (0,0,0) to (10,0,5) give the line (0,0,3)-(10,0,3).
            double z = line1.GetHYEndPoint(0).Z;
            XYZ point1 = line2.GetHYEndPoint(0);
            XYZ point2 = line2.GetHYEndPoint(1);
            XYZ newPoint1 = new XYZ(point1.X, point1.Y, z);
            XYZ newPoint2 = new XYZ(point2.X, point2.Y, z);
            line = HYLineEx.HYGetBound(newPoint1, newPoint2);
            return line;
        }
        /// <summary>
        /// 判断线段是否与两点确定的线段垂直
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <returns></returns>
        public static bool IsPlumbVector(XYZ vector, XYZ point1, XYZ point2)
        {
            bool result = false;
            // The direction between the points is normalised but vector is not, so the 0.0001
            // tolerance applies to vector's length times the cosine of the angle. Example: vector
            // (0,1,0) with points (0,0,0) and (5,0,0) gives direction (-1,0,0), a dot product of
            // 0, and true.
            XYZ midVector = (point1 - point2).Normalize();
            double dSquared = vector.DotProduct(midVector);
            if (Math.Abs(dSquared) < 0.0001)
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// 获取带方向的连接点
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        public static XYZ GetConnectorDirectionPoint(Connector connector, double distance)
        {
            XYZ xyz = null;
            if (null != connector)
            {
                // Moves along the Z axis of the connector's coordinate system; e.g. origin
                // (1,2,3), BasisZ (1,0,0) and distance 2 give (3,2,3). A negative distance goes
                // the other way, and a null connector returns null.
                Transform t = connector.CoordinateSystem;
                xyz = connector.Origin + distance * t.BasisZ;
            }
            return xyz;
        }
    }
}
