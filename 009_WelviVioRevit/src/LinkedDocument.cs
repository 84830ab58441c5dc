using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WelviVio.Revit
{
    /// <summary>
    /// Every property is recomputed from the link instance on each access, so nothing here goes
    /// stale.
    /// </summary>
    public class LinkedDocument
    {
        public RevitLinkInstance RevitLinkInstance { get; private set; }
        public Document Document
        {
            get
            {
                // Null when the link is not loaded.
                return RevitLinkInstance.GetLinkDocument();
            }
        }

        /// <summary>
        /// 根据边界，判断是否边界否与其有交，主要用于剖面范围大小判断处理
        /// </summary>
        public BoundingBoxXYZ BoundingBox
        {
            get
            {
                // Measured in the host's active view, so CurrentUIDocument must be set and the
                // result follows the active view.
                return RevitLinkInstance.get_BoundingBox(RevitUtility.CurrentDocument.ActiveView);
            }
        }

        public Transform Transform { get { return RevitLinkInstance.GetTotalTransform(); } }

        public LinkedDocument(RevitLinkInstance linkInstance)
        {
            RevitLinkInstance = linkInstance;
        }

        /// <summary>
        /// 通过链接文档中的点获取主文档中点 
        /// </summary>
        /// <param name="ptOnInstance">链接文档的点</param>
        /// <returns></returns>
        public XYZ GetPointInDocument(XYZ ptOnInstance)
        {
            // Applies the inverse of the full link transform, rotation included, so a host point
            // lands in the link: with origin (10,0,0), point (12,3,0) becomes (2,3,0).
            return Transform.Inverse.OfPoint(ptOnInstance);
        }


        /// <summary>
        /// 通过主文档的点获取链接文档中点 
        /// </summary>
        /// <param name="ptOnInstance">主文档的</param>
        /// <returns></returns>
        public XYZ GetPointInLinkDocument(XYZ ptOnInstance)
        {
            // The inverse of GetPointInDocument: the full link transform, rotation included,
            // takes a link point into the host: (2,3,0) with origin (10,0,0) becomes (12,3,0).
            return Transform.OfPoint(ptOnInstance);
        }

        /// <summary>
        /// 获取链接文档中选择元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pickedPoint">主文档选择点</param>
        /// <param name="searchLength">搜索范围</param>
        /// <returns></returns>
        public SelectedElement GetSelectedElement<T>(XYZ pickedPoint, double searchLength = 0.05) where T : Element
        {
            // The returned SelectedPoint is the shifted point, not the picked one. Element is null
            // when nothing of type T lies within searchLength.
            var ptSearch = GetPointInDocument(pickedPoint);
            return new SelectedElement
            {
                SelectedPoint = ptSearch,
                Element = Document.GetElements<T>(ptSearch, searchLength).FirstOrNull()
            };
        }

        /// <summary>
        /// 判断前视图点是否在链接文档的内部
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool ContainsPoint(XYZ point)
        {
            var box = BoundingBox;
            if (box == null)
                return false;
            return !RevitUtility.IsBiggerThan(box.Min, point) && !RevitUtility.IsLessThan(box.Max, point);
        }

        public bool IsIntersectWithBox(XYZ bottomLeft, XYZ topRight)
        {
            // The boxes overlap, with ContainsPoint's comparisons, unless this link's box lies
            // beyond topRight or before bottomLeft; a box that encloses the link overlaps it too.
            var box = BoundingBox;
            return box != null && !RevitUtility.IsBiggerThan(box.Min, topRight) && !RevitUtility.IsLessThan(box.Max, bottomLeft);
        }

        public bool IsIntersectWithBox(BoundingBoxXYZ box)
        {
            return IsIntersectWithBox(box.Min, box.Max);
        }
    }
}
