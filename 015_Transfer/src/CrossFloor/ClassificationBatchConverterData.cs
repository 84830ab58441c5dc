/*
 * Holds the element ids collected from the source document before a conversion, one list per
 * category, and later turns them into an ordered list of id groups. The constructor creates every
 * list empty, and the properties hand out the same list objects, so collecting code fills them in
 * place. GetGeneralElementsIdList appends the category lists to the caller's list, passes pipes
 * and ducts to MepSystemGrouping, and splits cable trays and conduits into connected groups. The
 * general family instance list is appended last. The cable tray and conduit grouping walks
 * connector links recursively through curves and fittings and removes each element it reaches from
 * its source list, so that call changes the stored lists.
 */
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;

using System.Windows.Forms; using System.IO;
using System.Xml.Serialization;
using System.Xml.XPath;


namespace Transfer.CrossFloor
{
    /// <summary>
    /// 转换前收集到的数据
    /// </summary>
    public partial class ClassificationBatchConverterData
    {
        /// <summary>
        /// Used to turn cable tray and conduit ids back into elements during
        /// ElectricSystemGrouping.
        /// </summary>
        Document m_Doc;                                  //原文档
        List<ElementId> m_RailingGeneralElementsIdList;    //栏杆分组部分
        List<ElementId> m_StairsGeneralElementsIdList;      //楼梯分组部分
        List<ElementId> m_GroupGeneralElementsIdList;     //组分组部分
        List<ElementId> m_RevitLinkInstanceGeneralElementsIdList; //Revitlink分组部分
        List<ElementId> m_OpeningGeneralElementsIdList ;   //门洞分组部分
        List<ElementId> m_TextNoteGeneralElementsIdList ;  //TextNote分组部分
        List<ElementId> m_WallGeneralElementsIdList;      //墙分组部分
        List<ElementId> m_CeilingGeneralElementsIdList;    //天花板分组部分
        List<ElementId> m_FloorGeneralElementsIdList ;     //楼板分组部分
        List<ElementId> m_PipeGeneralElementsIdList ;      //水管分组部分
        List<ElementId> m_FlexPipeGeneralElementsIdList ;  //Flex水管分组部分
        List<ElementId> m_DuctGeneralElementsIdList;      //Duct分组部分
        List<ElementId> m_FlexDuctGeneralElementsIdList;   //FlexDuct分组部分
        /// <summary>
        /// ElectricSystemGrouping shrinks this list: trays reached from an earlier tray are removed
        /// from it, so its contents change when GetGeneralElementsIdList runs.
        /// </summary>
        List<ElementId> m_CableTrayGeneralElementsIdList; //CableTray分组部分
        List<ElementId> m_ConduitGeneralElementsIdList ;  //Conduit分组部分
        List<ElementId> m_WiresList;                     //线分组部分
        /// <summary>
        /// Fittings reached while grouping cable trays or conduits are removed from this list, so
        /// it holds fewer ids after GetGeneralElementsIdList.
        /// </summary>
        List<ElementId> m_GeneralFamilyInstancesId;       //普通构件部分,记录不属于风管，水管，线路的构件部分
        List<ElementId> m_RoomsSpacesZonesAreasId;        //房间，空间，分区，面积部分

        //以下为去掉的构件
        List<ElementId> m_TagId;
        List<ElementId> m_DoorsWindowsId;           //门和窗部分

        //以下为依附其他构件的族实例部分
        List<FamilyInstance> m_AttachedToSurfaceOfFamilyInstances;  //依附于面的族实例
        List<FamilyInstance> m_AttachedToWallOfFamilyInstances;     //依附于墙的族实例
        List<FamilyInstance> m_AttachedToCeilingOfFamilyInstances;   //依附于天花板的族实例
        List<ElementId> m_DimensionsId;         //尺寸线，尺寸标注类型族

        /// <summary>
        /// 栏杆分组ID列表
        /// </summary>
        public List<ElementId> RailingGeneralElementsIdList
        {
            // The getter returns the stored list itself, not a copy, so code that adds to the
            // returned list fills this object directly.
            get { return m_RailingGeneralElementsIdList; }
            // The setter swaps the whole list. A list already appended by GetGeneralElementsIdList
            // stays in that result, so later replacements do not reach it.
            set { m_RailingGeneralElementsIdList = value; }
        }
        /// <summary>
        /// 楼梯分组ID列表
        /// </summary>
        public List<ElementId> StairsGeneralElementsIdList
        {
            get { return m_StairsGeneralElementsIdList; }
            set { m_StairsGeneralElementsIdList = value; }
        }
        /// <summary>
        /// 组分组ID列表
        /// </summary>
        public List<ElementId> GroupGeneralElementsIdList
        {
            get { return m_GroupGeneralElementsIdList; }
            set { m_GroupGeneralElementsIdList = value; }
        }
        /// <summary>
        /// RevitLink分组ID列表
        /// </summary>
        public List<ElementId> RevitLinkInstanceGeneralElementsIdList
        {
            get { return m_RevitLinkInstanceGeneralElementsIdList; }
            set { m_RevitLinkInstanceGeneralElementsIdList = value; }
        }
        /// <summary>
        /// openning 门洞分组列表
        /// </summary>
        public List<ElementId> OpeningGeneralElementsIdList
        {
            get { return m_OpeningGeneralElementsIdList; }
            set { m_OpeningGeneralElementsIdList = value; }
        }
        /// <summary>
        /// TextNote 分组列表
        /// </summary>
        public List<ElementId> TextNoteGeneralElementsIdList
        {
            get { return m_TextNoteGeneralElementsIdList; }
            set { m_TextNoteGeneralElementsIdList = value; }
        }
        /// <summary>
        /// 墙分组列表
        /// </summary>
        public List<ElementId> WallGeneralElementsIdList
        {
            get { return m_WallGeneralElementsIdList; }
            set { m_WallGeneralElementsIdList = value; }
        }
        /// <summary>
        /// 天花板分组列表
        /// </summary>
        public List<ElementId> CeilingGeneralElementsIdList
        {
            get { return m_CeilingGeneralElementsIdList; }
            set { m_CeilingGeneralElementsIdList = value; }
        }
        /// <summary>
        /// 地板分组列表
        /// </summary>
        public List<ElementId> FloorGeneralElementsIdList
        {
            get { return m_FloorGeneralElementsIdList; }
            set { m_FloorGeneralElementsIdList = value; }
        }
        /// <summary>
        /// 水管分组列表
        /// </summary>
        public List<ElementId> PipeGeneralElementsIdList
        {
            get { return m_PipeGeneralElementsIdList; }
            set { m_PipeGeneralElementsIdList = value; }
        }
        /// <summary>
        /// FlexPipe分组列表
        /// </summary>
        public List<ElementId> FlexPipeGeneralElementsIdList
        {
            get { return m_FlexPipeGeneralElementsIdList; }
            set { m_FlexPipeGeneralElementsIdList = value; }
        }
        /// <summary>
        /// 风管分组列表
        /// </summary>
        public List<ElementId> DuctGeneralElementsIdList
        {
            get { return m_DuctGeneralElementsIdList; }
            set { m_DuctGeneralElementsIdList = value; }
        }
        /// <summary>
        /// FlexDuct分组列表
        /// </summary>
        public List<ElementId> FlexDuctGeneralElementsIdList
        {
            get { return m_FlexDuctGeneralElementsIdList; }
            set { m_FlexDuctGeneralElementsIdList = value; }
        }
        /// <summary>
        /// 电缆桥架分组列表
        /// </summary>
        public List<ElementId> CableTrayGeneralElementsIdList
        {
            // If this is set to null, GetGeneralElementsIdList fails when ElectricSystemGrouping
            // reads the list's Count.
            get { return m_CableTrayGeneralElementsIdList; }
            set { m_CableTrayGeneralElementsIdList = value; }
        }
        /// <summary>
        /// 电线管分组列表
        /// </summary>
        public List<ElementId> ConduitGeneralElementsIdList
        {
            get { return m_ConduitGeneralElementsIdList; }
            set { m_ConduitGeneralElementsIdList = value; }
        }
        /// <summary>
        /// 电线分组列表
        /// </summary>
        public List<ElementId> WiresList
        {
            get { return m_WiresList; }
            set { m_WiresList = value; }
        }
        /// <summary>
        /// 普通构件分组列表
        /// </summary>
        public List<ElementId> GeneralFamilyInstancesId
        {
            get { return m_GeneralFamilyInstancesId; }
            set { m_GeneralFamilyInstancesId = value; }
        }
        /// <summary>
        /// 房间，空间，分区，面积分组列表
        /// </summary>
        public List<ElementId> RoomsSpacesZonesAreasId
        {
            get { return m_RoomsSpacesZonesAreasId; }
            set { m_RoomsSpacesZonesAreasId = value; }
        }
        /// <summary>
        /// TagID列表
        /// </summary>
        public List<ElementId> TagId
        {
            get { return m_TagId; }
            set { m_TagId = value; }
        }
        /// <summary>
        /// 门窗族实例分组列表
        /// </summary>
        public List<ElementId> DoorsWindowsId
        {
            get { return m_DoorsWindowsId; }
            set { m_DoorsWindowsId = value; }
        }
        /// <summary>
        /// 依附于面的族实例分组列表
        /// </summary>
        public List<FamilyInstance> AttachedToSurfaceOfFamilyInstances
        {
            get { return m_AttachedToSurfaceOfFamilyInstances; }
            set { m_AttachedToSurfaceOfFamilyInstances = value; }
        }
        /// <summary>
        /// 依附于墙的族实例分组列表
        /// </summary>
        public List<FamilyInstance> AttachedToWallOfFamilyInstances
        {
            get { return m_AttachedToWallOfFamilyInstances; }
            set { m_AttachedToWallOfFamilyInstances = value; }
        }
        /// <summary>
        /// 依附于天花板的族实例分组列表
        /// </summary>
        public List<FamilyInstance> AttachedToCeilingOfFamilyInstances
        {
            get { return m_AttachedToCeilingOfFamilyInstances; }
            set { m_AttachedToCeilingOfFamilyInstances = value; }
        }
        /// <summary>
        /// 尺寸线标注分组列表
        /// </summary>
        public List<ElementId> DimensionsId
        {
            get { return m_DimensionsId; }
            set { m_DimensionsId = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="doc"></param>
        public ClassificationBatchConverterData(Document doc)
        {
            // The document is stored without a check. It is only needed once cable tray or conduit
            // ids are resolved.
            m_Doc = doc;
            // Every list starts empty and non-null, so GetGeneralElementsIdList can append and
            // iterate them without null checks.
            m_RailingGeneralElementsIdList = new List<ElementId>();    //栏杆分组部分
            m_StairsGeneralElementsIdList = new List<ElementId>();      //楼梯分组部分
            m_GroupGeneralElementsIdList = new List<ElementId>();     //组分组部分
            m_RevitLinkInstanceGeneralElementsIdList = new List<ElementId>(); //Revitlink分组部分
            m_OpeningGeneralElementsIdList = new List<ElementId>();   //门洞分组部分
            m_TextNoteGeneralElementsIdList = new List<ElementId>();  //TextNote分组部分
            m_WallGeneralElementsIdList = new List<ElementId>();      //墙分组部分
            m_CeilingGeneralElementsIdList = new List<ElementId>();    //天花板分组部分
            m_FloorGeneralElementsIdList = new List<ElementId>();     //楼板分组部分
            m_PipeGeneralElementsIdList = new List<ElementId>();      //水管分组部分
            m_FlexPipeGeneralElementsIdList = new List<ElementId>();  //Flex水管分组部分
            m_DuctGeneralElementsIdList = new List<ElementId>();      //Duct分组部分
            m_FlexDuctGeneralElementsIdList = new List<ElementId>();   //FlexDuct分组部分
            m_CableTrayGeneralElementsIdList = new List<ElementId>(); //CableTray分组部分
            m_ConduitGeneralElementsIdList = new List<ElementId>();   //Conduit分组部分
            m_WiresList = new List<ElementId>();                     //线分组部分
            m_GeneralFamilyInstancesId = new List<ElementId>();       //普通构件部分,记录不属于风管，水管，线路的构件部分
            m_RoomsSpacesZonesAreasId = new List<ElementId>();        //房间，空间，分区，面积部分

            //以下为去掉的构件
            m_TagId = new List<ElementId>();
            m_DoorsWindowsId = new List<ElementId>();           //门和窗部分

            //以下为依附其他构件的族实例部分
            m_AttachedToSurfaceOfFamilyInstances = new List<FamilyInstance>();  //依附于面的族实例
            m_AttachedToWallOfFamilyInstances = new List<FamilyInstance>();        //依附于墙的族实例
            m_AttachedToCeilingOfFamilyInstances = new List<FamilyInstance>();   //依附于天花板的族实例
            m_DimensionsId = new List<ElementId>();         //尺寸线，尺寸标注类型族
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~ClassificationBatchConverterData()
        {
            // The finalizer drops each list reference without clearing the lists, which callers
            // may still hold. After it runs, every field is null.
            m_RailingGeneralElementsIdList = null;     //栏杆分组部分

            m_StairsGeneralElementsIdList = null;    //楼梯分组部分

            m_GroupGeneralElementsIdList = null;     //组分组部分

            m_RevitLinkInstanceGeneralElementsIdList = null; //Revitlink分组部分

            m_OpeningGeneralElementsIdList = null;   //门洞分组部分

            m_TextNoteGeneralElementsIdList = null;  //TextNote分组部分

            m_WallGeneralElementsIdList = null;      //墙分组部分

            m_CeilingGeneralElementsIdList = null;    //天花板分组部分

            m_FloorGeneralElementsIdList = null;     //楼板分组部分

            m_PipeGeneralElementsIdList = null;      //水管分组部分

            m_FlexPipeGeneralElementsIdList = null;  //Flex水管分组部分

            m_DuctGeneralElementsIdList = null;      //Duct分组部分

            m_FlexDuctGeneralElementsIdList = null;   //FlexDuct分组部分

            m_CableTrayGeneralElementsIdList = null; //CableTray分组部分

            m_ConduitGeneralElementsIdList = null;   //Conduit分组部分

            m_WiresList = null;                     //线分组部分

            m_GeneralFamilyInstancesId = null;       //普通构件部分,记录不属于风管，水管，线路的构件部分

            m_RoomsSpacesZonesAreasId = null;        //房间，空间，分区，面积部分

            //以下为去掉的构件
            m_TagId = null;

            m_DoorsWindowsId = null;           //门和窗部分

            //以下为依附其他构件的族实例部分
            m_AttachedToSurfaceOfFamilyInstances = null;  //依附于面的族实例
            //依附于墙的族实例
            m_AttachedToWallOfFamilyInstances = null;       
            m_AttachedToCeilingOfFamilyInstances = null;   //依附于天花板的族实例

            m_DimensionsId = null;         //尺寸线，尺寸标注类型族
        }

        /// <summary>
        /// 整合普通构件
        /// </summary>
        /// <param name="generalElementsIdList">普通构件的ID列表</param>
        public void GetGeneralElementsIdList(ref List<List<ElementId>> generalElementsIdList)
        {
            // Appends to the caller's list and keeps any entries already in it. The first 14 lists
            // are added as they are, including empty ones, so their positions in the result are
            // fixed; the number of groups after them depends on connectivity.
            generalElementsIdList.Add(m_RailingGeneralElementsIdList);     //1、添加栏杆分组部分
            generalElementsIdList.Add(m_StairsGeneralElementsIdList);       //2、添加楼梯分组部分
            generalElementsIdList.Add(m_GroupGeneralElementsIdList);      //3、添加组分组部分
            generalElementsIdList.Add(m_RevitLinkInstanceGeneralElementsIdList);  //4、添加Revitlink分组部分
            generalElementsIdList.Add(m_OpeningGeneralElementsIdList);    //5、添加门洞分组部分
            generalElementsIdList.Add(m_TextNoteGeneralElementsIdList);   //6、添加TextNote分组部分
            generalElementsIdList.Add(m_WallGeneralElementsIdList);       //7、添加墙分组部分
            generalElementsIdList.Add(m_CeilingGeneralElementsIdList);    //8、添加天花板分组部分
            generalElementsIdList.Add(m_FloorGeneralElementsIdList);      //9、添加楼板分组部分
            generalElementsIdList.Add(m_WiresList);                      //10、添加线分组部分
            generalElementsIdList.Add(m_RoomsSpacesZonesAreasId);         //11、添加房间，空间，分区，面积部分
            generalElementsIdList.Add(m_TagId);                           //12、添加标签分组部分

            generalElementsIdList.Add(m_DoorsWindowsId);      //13、添加门和窗部分
            generalElementsIdList.Add(m_DimensionsId);        //14、尺寸与尺寸标注

            // The general instance list is passed by ref alongside the grouping result, so the
            // grouping call can change it before it is appended at the end.
            MepSystemGrouping(m_PipeGeneralElementsIdList, ref generalElementsIdList, ref m_GeneralFamilyInstancesId);      //15、添加水管分组部分
            MepSystemGrouping(m_FlexPipeGeneralElementsIdList, ref generalElementsIdList, ref m_GeneralFamilyInstancesId);  //16、添加Flex水管分组部分
            MepSystemGrouping(m_DuctGeneralElementsIdList, ref generalElementsIdList, ref m_GeneralFamilyInstancesId);      //17、添加Duct分组部分
            MepSystemGrouping(m_FlexDuctGeneralElementsIdList, ref generalElementsIdList, ref m_GeneralFamilyInstancesId);  //18、添加FlexDuct分组部分
            // Cable trays are grouped before conduits. Each call appends one group for each tray
            // or conduit still in its list when the loop reaches it.
            ElectricSystemGrouping(m_CableTrayGeneralElementsIdList, ref generalElementsIdList, ref m_GeneralFamilyInstancesId);//19、添加CableTray分组部分
            ElectricSystemGrouping(m_ConduitGeneralElementsIdList, ref generalElementsIdList, ref m_GeneralFamilyInstancesId);  //20、添加Conduit分组部分

            // Appended only after all grouping has run, so fittings already placed in a tray or
            // conduit group have been removed and do not appear twice.
            generalElementsIdList.Add(m_GeneralFamilyInstancesId);        //21、添加普通构件部分
        }

        /// <summary>
        /// 电缆桥架与线管按连接关系分组
        /// </summary>
        /// <param name="MEPCurveIdList">桥架或线管的ID列表</param>
        /// <param name="generalElementsIdList">分组结果</param>
        /// <param name="instanceIdList">普通构件的ID列表</param>
        private void ElectricSystemGrouping(List<ElementId> MEPCurveIdList, ref List<List<ElementId>> generalElementsIdList, ref List<ElementId> instanceIdList)
        {
            // Count is read on each pass because the recursive walk removes connected curves from
            // this same list. For example, with [A, B, C], where A links to B through fitting F
            // and C stands alone, i=0 gives group [A, F, B] and leaves [A, C]; i=1 then gives [C].
            for (int i = 0; i < MEPCurveIdList.Count; i++)
            {
                ElementId id = MEPCurveIdList[i];
                // Expects every id in the list to resolve to a CableTrayConduitBase element.
                CableTrayConduitBase cableTrayConduit = m_Doc.GetElement(id) as CableTrayConduitBase;
                // Each group starts with its seed id, so a curve with no connections still yields
                // a one-element group.
                List<ElementId> group = new List<ElementId>();
                group.Add(id);
                // Each of the seed's own connectors is passed in turn as the connector to skip.
                // For a two-ended tray, the call for end 1 explores from end 2 and the call for
                // end 2 explores from end 1, so both directions are covered.
                ConnectorSetIterator connectorIterator = cableTrayConduit.ConnectorManager.Connectors.ForwardIterator();
                while (connectorIterator.MoveNext())
                {
                    Connector connector = connectorIterator.Current as Connector;
                    GetCableTrayConduitConnectElements(cableTrayConduit, connector, ref MEPCurveIdList, ref instanceIdList, ref group);
                }
                // The group is appended even if the walk found nothing beyond the seed.
                generalElementsIdList.Add(group);
            }
        }

        /// <summary>
        /// 查找与桥架或线管相连的构件
        /// </summary>
        private void GetCableTrayConduitConnectElements(CableTrayConduitBase cableTrayConduit, Connector otherConnector, ref List<ElementId> cableTrayConduitIdList, ref List<ElementId> instanceIdList, ref List<ElementId> group)
        {
            // Visits every connector of the current curve. The one at the incoming position is
            // filtered out below.
            ConnectorSetIterator connectorIterator = cableTrayConduit.ConnectorManager.Connectors.ForwardIterator();
            while (connectorIterator.MoveNext())
            {
                Connector connector = connectorIterator.Current as Connector;
                // A connector whose origin IsEqual to the incoming connector's origin is skipped.
                // This stops the walk from turning back through the link it arrived on.
                if (!Transfer.Utils.Geometry.IsEqual(connector.Origin, otherConnector.Origin))
                {
                    // AllRefs yields the connectors attached to this one, and each of their owners
                    // is a neighbouring element.
                    ConnectorSetIterator refIterator = connector.AllRefs.ForwardIterator();
                    while (refIterator.MoveNext())
                    {
                        Connector refConnector = refIterator.Current as Connector;
                        Element owner = refConnector.Owner;
                        // Ids are compared by IntegerValue, not by reference. This skips links
                        // back to the current curve and owners already in the group, which keeps
                        // loops in the network from recursing forever.
                        if (owner.Id.IntegerValue != cableTrayConduit.Id.IntegerValue && !group.Exists(value => value.IntegerValue == owner.Id.IntegerValue))
                        {
                            // An owner is added to the group and followed only the first time it
                            // is reached.
                            group.Add(owner.Id);
                            // An exact type comparison. Any owner that is not exactly a
                            // FamilyInstance is treated as a cable tray or conduit.
                            if (owner.GetType() == typeof(FamilyInstance))
                            {
                                // The fitting moves out of the general instance list so it is
                                // emitted only as part of this group.
                                FindAndDeleteElement(owner.Id, ref instanceIdList);
                                // refConnector sits on the fitting at the link just crossed, so
                                // passing it makes the fitting's walk skip that side and continue
                                // outward.
                                GetFamilyInstanceConnectElements(owner as FamilyInstance, refConnector, ref cableTrayConduitIdList, ref instanceIdList, ref group);
                            }
                            else
                            {
                                // Removing the curve from the list being grouped stops
                                // ElectricSystemGrouping from starting a separate group from it
                                // later.
                                FindAndDeleteElement(owner.Id, ref cableTrayConduitIdList);
                                GetCableTrayConduitConnectElements(owner as CableTrayConduitBase, refConnector, ref cableTrayConduitIdList, ref instanceIdList, ref group);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 查找与族实例相连的构件
        /// </summary>
        private void GetFamilyInstanceConnectElements(FamilyInstance instance, Connector otherConnector, ref List<ElementId> cableTrayConduitIdList, ref List<ElementId> instanceIdList, ref List<ElementId> group)
        {
            // A family instance exposes its connectors through MEPModel rather than directly,
            // unlike the curve version above.
            ConnectorSetIterator connectorIterator = instance.MEPModel.ConnectorManager.Connectors.ForwardIterator();
            while (connectorIterator.MoveNext())
            {
                Connector connector = connectorIterator.Current as Connector;
                // Same rule as for curves: the connector at the incoming link's origin is skipped
                // so the walk moves only away from where it came.
                if (!Transfer.Utils.Geometry.IsEqual(connector.Origin, otherConnector.Origin))
                {
                    ConnectorSetIterator refIterator = connector.AllRefs.ForwardIterator();
                    while (refIterator.MoveNext())
                    {
                        Connector refConnector = refIterator.Current as Connector;
                        Element owner = refConnector.Owner;
                        // Self links and owners already grouped are skipped by IntegerValue, as in
                        // the curve walk, so each element joins the group once.
                        if (owner.Id.IntegerValue != instance.Id.IntegerValue && !group.Exists(value => value.IntegerValue == owner.Id.IntegerValue))
                        {
                            group.Add(owner.Id);
                            if (owner.GetType() == typeof(FamilyInstance))
                            {
                                // A fitting reached from another fitting is also taken out of the
                                // general instance list.
                                FindAndDeleteElement(owner.Id, ref instanceIdList);
                                GetFamilyInstanceConnectElements(owner as FamilyInstance, refConnector, ref cableTrayConduitIdList, ref instanceIdList, ref group);
                            }
                            else
                            {
                                // A curve reached through a fitting is removed from the list being
                                // grouped, just as when it is reached directly from a curve.
                                FindAndDeleteElement(owner.Id, ref cableTrayConduitIdList);
                                GetCableTrayConduitConnectElements(owner as CableTrayConduitBase, refConnector, ref cableTrayConduitIdList, ref instanceIdList, ref group);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 从列表中删除指定ID
        /// </summary>
        private void FindAndDeleteElement(ElementId id, ref List<ElementId> elementIdList)
        {
            // Matches by IntegerValue and removes only the first match. For example, removing id 7
            // from [3, 7, 9] leaves [3, 9], and an absent id gives -1 and changes nothing.
            int index = elementIdList.FindIndex(value => value.IntegerValue == id.IntegerValue);
            if (index != -1)
            {
                elementIdList.RemoveAt(index);
            }
        }
    }
}
