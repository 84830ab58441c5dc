/*
 * Holds the Revit Document given at construction, exposes it, and looks up elements by id by
 * passing the id straight to the document.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// Revit 文档的包装
    /// </summary>
    public class HYDocument
    {
        private Document doc;

        public HYDocument(Document document)
        {
            this.doc = document;
        }

        public Document Document
        {
            get { return doc; }
        }

        public Element GetElement(ElementId elementId)
        {
            return doc.GetElementById(elementId);
        }
    }
}
