/*
 * Re-creates a source-document wire in the current document's active view. The wire's vertices are
 * mapped through the placement transform, and its type is matched by name. Its two ends are
 * attached to devices found at the mapped device positions, within a tolerance. Each wire gets its
 * own transaction, so the devices it attaches to must already be committed in the current
 * document.
 */
using System.Collections.Generic;
using System.Linq;
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Transfer.CommonUnit;
using Transfer.Utils;

namespace Transfer.CrossDocument
{
    /// <summary>
    /// 复制导线：顶点按变换放到当前视图，两端接到当前文档中对应的设备上
    /// </summary>
    public class WireCopier
    {
        ExternalCommandData m_Revit = null;
        Document m_SourceDocument = null;
        Document m_CurrentDocument = null;
        Transform m_Transform = null;
        /// <summary>
        /// Largest allowed distance, in model length units, between a mapped device position and a
        /// candidate device.
        /// </summary>
        double m_Tolerance;

        public WireCopier(ExternalCommandData cmdData, Document sourceDoc, Transform transform, bool mirrored, double tolerance)
        {
            m_Revit = cmdData;
            m_CurrentDocument = m_Revit.Application.ActiveUIDocument.Document;
            m_SourceDocument = sourceDoc;
            m_Transform = transform;
            m_Tolerance = tolerance;
        }

        public void CopyWire(Element element)
        {
            Wire wire = element as Wire;
            List<XYZ> vertices = RevitVersionFuncs.GetWireVertex(wire).ConvertAll(point => Locator.GetNewPosition(point, m_Transform));
            Element startEquipment, endEquipment;
            RevitVersionFuncs.GetWireConnectedEquipment(wire, out startEquipment, out endEquipment);
            ElementId typeId = GetWireTypeId(wire);
            Connector startConnector = GetDeviceConnector(startEquipment);
            // Either connector may be null when that end has no device or no device is found at
            // the mapped position.
            Connector endConnector = GetDeviceConnector(endEquipment);

            Transaction trans = new Transaction(m_CurrentDocument, "CopyWire");
            trans.Start();
            Wire.Create(m_CurrentDocument, typeId, m_Revit.Application.ActiveUIDocument.ActiveView.Id, wire.WiringType, vertices, startConnector, endConnector);
            trans.Commit();
        }

        /// <summary>
        /// 当前文档中同名的导线类型，没有同名的用第一个
        /// </summary>
        private ElementId GetWireTypeId(Wire wire)
        {
            string typeName = m_SourceDocument.GetElement(wire.GetTypeId()).Name;
            List<Element> types = new FilteredElementCollector(m_CurrentDocument).OfClass(typeof(WireType)).ToList();
            // Type names are compared exactly, case included.
            return (types.Find(type => type.Name == typeName) ?? types.First()).Id;
        }

        /// <summary>
        /// 源设备变换后的位置上（容差内）同类型的设备的电气连接件
        /// </summary>
        private Connector GetDeviceConnector(Element equipment)
        {
            if (equipment == null)
                return null;
            // The device is searched where the transform puts it; e.g. a device at (1,0,0) moved
            // by (5,0,0) is looked for near (6,0,0).
            XYZ point = Locator.GetNewPosition((equipment.Location as LocationPoint).Point, m_Transform);
            foreach (Element element in new FilteredElementCollector(m_CurrentDocument).OfClass(typeof(FamilyInstance)))
            {
                // A candidate must have the same name and lie within tolerance. The first one in
                // collector order is used, not the nearest.
                if (element.Name == equipment.Name && Geometry.Lessthan_Or_Equal((element.Location as LocationPoint).Point.DistanceTo(point), m_Tolerance))
                    return RevitVersionFuncs.GetDeviceConnector(element);
            }
            return null;
        }
    }
}
