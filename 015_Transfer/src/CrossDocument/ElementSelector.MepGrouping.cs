/*
 * Forwards the selector's pipe and duct grouping to MepGrouping on the source document; the passed
 * lists are filled and trimmed in place.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Transfer.CommonUnit;

namespace Transfer.CrossDocument
{
    public partial class ElementSelector
    {
        /// <summary>
        /// 水管、风管按连接关系分组，与桥架、线管的分组相同
        /// </summary>
        private void MepSystemGrouping(List<ElementId> MEPCurveIdList,
            ref List<List<ElementId>> generalElementsIdList,
            ref List<ElementId> instanceIdList)
        {
            MepGrouping.Group(m_SourceDocument, MEPCurveIdList, generalElementsIdList, instanceIdList);
        }
    }
}
