/*
 * Shared Revit helpers for the add-in. They hold a settable current UI document that other code
 * reads through CurrentDocument, turn an interactive pick into a SelectedElement, and find loaded
 * links. A pick goes through Revit's selection prompt and resolves the reference in the host
 * document. The helper then keeps that element, searches near the clicked point with GetElements,
 * or passes a link instance to LinkedDocument so the search runs in the link's own coordinates.
 * Link discovery recurses into each loaded link's document, and CurrentUIDocument must be assigned
 * before CurrentDocument or LinkedDocument.BoundingBox is read.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.Revit
{
    /// <summary>
    /// 所有功能模块都需要的东东放在这个类里
    /// </summary>
    public static class RevitUtility
    {
        /// <summary>
        /// Static and shared by every caller; CurrentDocument dereferences it on each read, so it
        /// has to be assigned first.
        /// </summary>
        public static UIDocument CurrentUIDocument { get; set; }
        public static Document CurrentDocument { get { return CurrentUIDocument.Document; } }

        public static IEnumerable<LinkedDocument> LinkedDocuments { get; set; }

        #region 获取选中实体
        /// <summary>
        ///  选择响应点响应元素 
        /// </summary>
        /// <param name="uiDocument">当前操作的文档</param>
        /// <param name="prompt">提供语句</param>
        /// <returns></returns>
        public static SelectedElement PickMEPCurve(this UIDocument uiDocument, string prompt)
        {
            try
            {
                SelectedElement selectedElem;

                // Repeats until the pick yields an element; a result without an element shows a
                // prompt and asks again. A null result (cancellation) returns null, and any
                // exception is logged and returns null.
                while (true)
                {
                    selectedElem = uiDocument.PickElementsByPoint<MEPCurve>(prompt);
                    if(null == selectedElem) { return null; }
                    if(null != selectedElem.Element) { break; }

                     TaskDialog.Show("鸿业提示", "没有选择实体或者选择实体不合适，请重新选择!");
                }

                return selectedElem;
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                // Errors other than cancellation are only logged, and Log writes nothing while
                // Log.Enabled is false, so the caller just sees null.
                Log.Error("PickReference Error : " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns null when the user cancels. A host element of type T is kept as is; for any
        /// other host element the first T that GetElements finds within searchLength of the point
        /// is used, or null. When the click lands in a link, the host lookup gives the
        /// RevitLinkInstance, and LinkedDocument.GetSelectedElement maps the point into link
        /// coordinates and searches there, so SelectedPoint is then a link-space point.
        /// </summary>
        public static SelectedElement PickElementsByPoint<T>(this UIDocument uiDocument, string prompt, double searchLength = 0.05)
            where T : Element
        {
            try
            {
                // The point selected doesn't need to belong to the selected element.
                Reference reference = uiDocument.Selection.PickObject(ObjectType.PointOnElement, prompt);

                if (reference == null)
                    return null;

                Element elem = uiDocument.Document.GetElement(reference);

                // GlobalPoint is in host model coordinates, which is why the link branch converts
                // it before searching.
                XYZ pickedPoint = reference.GlobalPoint;

                var linkedDoc = elem as RevitLinkInstance;
                return linkedDoc == null ? new SelectedElement()
                {
                    SelectedPoint = pickedPoint,
                    Element = elem is T ? elem : uiDocument.Document.GetElements<T>(pickedPoint, searchLength).FirstOrNull()
                } : new LinkedDocument(linkedDoc).GetSelectedElement<T>(pickedPoint, searchLength);    
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException ex)
            {
                // Cancelling the prompt is the normal way out and yields null; any other exception
                // goes back to the caller.
                ex.ToString();
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Resolves the pick the same way as PickElementsByPoint, but the prompt only accepts
        /// elements inside links (ObjectType.LinkedElement); the link branch runs when the
        /// reference resolves to a RevitLinkInstance.
        /// </summary>
        public static SelectedElement PickLinkElement<T>(this UIDocument uiDocument, string prompt, double searchLength = 0.05) where T : Element
        {
            try
            {
                // The point selected doesn't need to belong to the selected element.
                Reference reference = uiDocument.Selection.PickObject(ObjectType.LinkedElement, prompt);

                if (reference == null)
                    return null;

                Element elem = uiDocument.Document.GetElement(reference);

                XYZ pickedPoint = reference.GlobalPoint;

                var linkedDoc = elem as RevitLinkInstance;
                return linkedDoc == null ? new SelectedElement()
                {
                    SelectedPoint = pickedPoint,
                    Element = elem is T ? elem : uiDocument.Document.GetElements<T>(pickedPoint, searchLength).FirstOrNull()
                } : new LinkedDocument(linkedDoc).GetSelectedElement<T>(pickedPoint, searchLength);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException ex)
            {
                ex.ToString();
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取体的表面
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="uiDocument"></param>
        /// <param name="prompt"></param>
        /// <param name="refer"></param>
        /// <param name="trans"></param>
        /// <param name="searchLength"></param>
        /// <returns></returns>
        public static SelectedElement PickElementsByFace<T>(this UIDocument uiDocument, string prompt, ref Reference refer, ref Transform trans, double searchLength = 0.05)
            where T : Element
        {
            try
            {
                // The point selected doesn't need to belong to the selected element.
                Reference reference = uiDocument.Selection.PickObject(ObjectType.PointOnElement, prompt);
                // refer is assigned before the null check, so the caller's variable is overwritten
                // even when the pick yields nothing.
                refer = reference;
                if (reference == null)
                    return null;

                Element elem = uiDocument.Document.GetElement(reference);
                XYZ pickedPoint = reference.GlobalPoint;

                var linkedDoc = elem as RevitLinkInstance;

                // trans is written only for a link; for a host element it keeps whatever the
                // caller passed in. It uses GetTransform, while LinkedDocument works with
                // GetTotalTransform.
                if (linkedDoc!=null)
                {
                     trans=  linkedDoc.GetTransform();
                }


                return linkedDoc == null ? new SelectedElement()
                {
                    SelectedPoint = pickedPoint,
                    Element = elem is T ? elem : uiDocument.Document.GetElements<T>(pickedPoint, searchLength).FirstOrNull()
                } : new LinkedDocument(linkedDoc).GetSelectedElement<T>(pickedPoint, searchLength);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException ex)
            {
                ex.ToString();
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        /// <summary>
        /// 获取链接文档
        /// </summary>
        /// <param name="uiDocument"></param>
        /// <returns></returns>
        public static IEnumerable<LinkedDocument> GetLinkedDocuments(this UIDocument uiDocument)
        {
            return uiDocument.Document.GetLinkedDocuments();
        }

        /// <summary>
        /// 获取链接文档
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static IEnumerable<LinkedDocument> GetLinkedDocuments(this Document document)
        {
            // Links whose document isn't loaded (GetLinkDocument returns null) are left out.
            // Direct links come first, followed by the links found inside each of them, searched
            // recursively: if the host links A and C and A links B, the result is A, C, B.
            IEnumerable<LinkedDocument> linkedDocs = Enumerable.Empty<LinkedDocument>();

            var revitLinkInstances = document.GetElements<RevitLinkInstance>().Where(ins => ins.GetLinkDocument() != null);

            if (!revitLinkInstances.Any()) return linkedDocs;

            // newLnkDocs is a deferred Select, so the direct part of the result builds fresh
            // LinkedDocument objects on every enumeration, while the nested part is gathered once
            // here.
            var newLnkDocs = revitLinkInstances.Select(ins => new LinkedDocument(ins));
            linkedDocs = linkedDocs.Concat(newLnkDocs);
             
            var linkedLnkDoc = new List<LinkedDocument>();
            newLnkDocs.ToList().ForEach(lnkDoc => linkedLnkDoc.AddRange(GetLinkedDocuments(lnkDoc.Document)));
            return linkedDocs.Concat(linkedLnkDoc);
        }

        /// <summary>
        /// Searches direct and nested links alike and returns the first one whose document the
        /// Contains check accepts for the id; it returns null when there are no loaded links or
        /// none match.
        /// </summary>
        public static LinkedDocument GetLinkedDocument(this Document document, ElementId elementIdInLinkDocument)
        {
            var linkedDocuments = document.GetLinkedDocuments();

            if (!linkedDocuments.Any()) return null;

            return linkedDocuments.FirstOrDefault(lnkDoc => lnkDoc.Document.Contains(elementIdInLinkDocument));
        }


        /// <summary>
        /// 返回拾取点最近的连接件
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Connector GetNearestConnector(this IEnumerable<Element> elements, XYZ point)
        {
            Log.Info("SearchSysem RevitUtility GetNearestConnector");
            // The overload on a connector sequence chooses which connector is nearest.
            return elements.GetAllConnectors().GetNearestConnector(point);
        }

        /// <summary>
        /// 获取一组元素的所有连接器
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        public static IEnumerable<Connector> GetAllConnectors(this IEnumerable<Element> elements)
        {
            try
            {
                // Null or empty input gives an empty sequence. SelectMany is deferred, so the try
                // covers only the null and Any checks; GetConnectors runs when the caller
                // enumerates.
                return elements == null || !elements.Any() ? Enumerable.Empty<Connector>() : elements.SelectMany(elem => elem.GetConnectors());
            }
            catch
            {
                return Enumerable.Empty<Connector>();
            }
        }

        /// <summary>
        /// Strict on all three axes: (0,0,0) is less than (1,1,1) but not less than (1,1,0),
        /// because Z is equal. LinkedDocument uses this and IsBiggerThan for its box tests.
        /// </summary>
        public static bool IsLessThan(this XYZ p1, XYZ p2)
        {
            return p1.X < p2.X && p1.Y < p2.Y && p1.Z < p2.Z;
        }

        /// <summary>
        /// Strict on every axis, mirroring IsLessThan; an equal coordinate on any axis gives false.
        /// </summary>
        public static bool IsBiggerThan(this XYZ p1, XYZ p2)
        {
            return p1.X > p2.X && p1.Y > p2.Y && p1.Z > p2.Z;
        }
    }
}
