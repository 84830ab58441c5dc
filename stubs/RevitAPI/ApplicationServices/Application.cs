// Stand-in for Revit's API application objects (Autodesk.Revit.ApplicationServices.Application,
// ControlledApplication) and the document events. Documents are opened from and saved to the
// stand-in's XML files.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public enum LanguageType { Unknown = -1, English_USA = 0, Chinese_Simplified = 10, Chinese_Traditional = 11 }

    public enum ProductType { Unknown = 0, Revit = 1, MEP = 2, Architecture = 3, Structure = 4, LT = 5 }

    public partial class Application
    {
        internal readonly List<Document> m_documents = new List<Document>();

        public Application() { Create = new Creation.Application(); }

        public string VersionNumber { get { return "2016"; } }
        public string VersionName { get { return "Autodesk Revit 2016"; } }
        public string VersionBuild { get { return "20160130_1515(x64)"; } }
        public string SubVersionNumber { get { return "2016"; } }
        public ProductType Product { get { return ProductType.Revit; } }
        /// <summary>
        /// Always Chinese_Simplified in this stub, whereas Revit reports the language of the
        /// running session.
        /// </summary>
        public LanguageType Language { get { return LanguageType.Chinese_Simplified; } }
        public string Username { get { return Environment.UserName; } }
        public string SharedParametersFilename { get; set; } = "";
        public Creation.Application Create { get; private set; }
        public double ShortCurveTolerance { get { return 1.0 / 256 / 12 * 4; } }
        public double VertexTolerance { get { return 0.0005233832795; } }
        public double AngleTolerance { get { return 0.00174532925199433; } }
        /// <summary>
        /// Always true here, whereas Revit reports whether it is idle at the moment of the call.
        /// </summary>
        public bool IsQuiescent { get { return true; } }

        public DocumentSet Documents
        {
            get { var set = new DocumentSet(); foreach (var d in m_documents) set.Insert(d); return set; }
        }

        public Document NewProjectDocument(string templateFileName)
        {
            if (!string.IsNullOrEmpty(templateFileName) && File.Exists(templateFileName))
            {
                var doc = DocumentFile.Open(this, templateFileName);
                doc.PathName = "";
                doc.IsFamilyDocument = false;
                return doc;
            }
            return Document.NewFromDefaultTemplate(this);
        }

        /// <summary>
        /// The unit system is ignored here, so imperial and metric give the same default document,
        /// whereas Revit picks its imperial or metric default template.
        /// </summary>
        public Document NewProjectDocument(UnitSystem unitSystem) { return Document.NewFromDefaultTemplate(this); }

        public Document NewFamilyDocument(string templateFileName)
        {
            if (!string.IsNullOrEmpty(templateFileName) && File.Exists(templateFileName))
            {
                var doc = DocumentFile.Open(this, templateFileName);
                doc.PathName = "";
                doc.IsFamilyDocument = true;
                return doc;
            }
            return new Document(this, true);
        }

        public Document OpenDocumentFile(string fileName)
        {
            var doc = DocumentFile.Open(this, fileName);
            var handler = DocumentOpened;
            if (handler != null) handler(this, new DocumentOpenedEventArgs(doc));
            return doc;
        }

        public DefinitionFile OpenSharedParameterFile()
        {
            if (string.IsNullOrEmpty(SharedParametersFilename) || !File.Exists(SharedParametersFilename)) return null;
            return DefinitionFile.Open(SharedParametersFilename);
        }

        public event EventHandler<DocumentSavedEventArgs> DocumentSaved;
        public event EventHandler<DocumentSavedAsEventArgs> DocumentSavedAs;
        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened;
        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;
        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

        internal void RaiseDocumentSaved(Document doc)
        {
            var handler = DocumentSaved;
            if (handler != null) handler(this, new DocumentSavedEventArgs(doc));
        }
    }

    public enum UnitSystem { Imperial = 0, Metric = 1 }

    public class ControlledApplication
    {
        internal ControlledApplication(Application app) { m_app = app; }
        internal readonly Application m_app;

        public string VersionNumber { get { return m_app.VersionNumber; } }
        public string VersionName { get { return m_app.VersionName; } }
        public string VersionBuild { get { return m_app.VersionBuild; } }
        public LanguageType Language { get { return m_app.Language; } }
        public string SharedParametersFilename { get { return m_app.SharedParametersFilename; } set { m_app.SharedParametersFilename = value; } }

        public event EventHandler<DocumentSavedEventArgs> DocumentSaved { add { m_app.DocumentSaved += value; } remove { m_app.DocumentSaved -= value; } }
        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened { add { m_app.DocumentOpened += value; } remove { m_app.DocumentOpened -= value; } }
        public event EventHandler<DocumentClosingEventArgs> DocumentClosing { add { m_app.DocumentClosing += value; } remove { m_app.DocumentClosing -= value; } }
        public event EventHandler<DocumentChangedEventArgs> DocumentChanged { add { m_app.DocumentChanged += value; } remove { m_app.DocumentChanged -= value; } }
    }
}

namespace Autodesk.Revit.DB
{
    public class DocumentSet : APIObjectSet<Document> { }
}

namespace Autodesk.Revit.DB.Events
{
    public class RevitAPIEventArgs : EventArgs
    {
        public bool Cancellable { get { return false; } }
        public bool IsCancelled() { return false; }
    }

    public class RevitAPIPostDocEventArgs : RevitAPIEventArgs
    {
        public RevitAPIPostDocEventArgs(Document document) { Document = document; }
        public Document Document { get; private set; }
        public RevitAPIEventStatus Status { get { return RevitAPIEventStatus.Succeeded; } }
    }

    public enum RevitAPIEventStatus { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public class DocumentSavedEventArgs : RevitAPIPostDocEventArgs { public DocumentSavedEventArgs(Document d) : base(d) { } }
    public class DocumentSavedAsEventArgs : RevitAPIPostDocEventArgs { public DocumentSavedAsEventArgs(Document d) : base(d) { } }
    public class DocumentOpenedEventArgs : RevitAPIPostDocEventArgs { public DocumentOpenedEventArgs(Document d) : base(d) { } }
    /// <summary>
    /// These arguments derive from the post-event arguments in this stub, so a close can never be
    /// cancelled; in Revit, DocumentClosing is a pre-event whose arguments can cancel the close.
    /// </summary>
    public class DocumentClosingEventArgs : RevitAPIPostDocEventArgs { public DocumentClosingEventArgs(Document d) : base(d) { } }
    public class DocumentChangedEventArgs : RevitAPIPostDocEventArgs { public DocumentChangedEventArgs(Document d) : base(d) { } }
}

namespace Autodesk.Revit.Creation
{
    /// <summary>Stand-in for Revit's API object factories of the application.</summary>
    public partial class Application
    {
        public Autodesk.Revit.DB.Options NewGeometryOptions() { return new Autodesk.Revit.DB.Options(); }
        public Autodesk.Revit.DB.XYZ NewXYZ(double x, double y, double z) { return new Autodesk.Revit.DB.XYZ(x, y, z); }
        public Autodesk.Revit.DB.CurveArray NewCurveArray() { return new Autodesk.Revit.DB.CurveArray(); }
        public Autodesk.Revit.DB.ElementSet NewElementSet() { return new Autodesk.Revit.DB.ElementSet(); }
        public Autodesk.Revit.DB.Line NewLineBound(Autodesk.Revit.DB.XYZ start, Autodesk.Revit.DB.XYZ end) { return Autodesk.Revit.DB.Line.CreateBound(start, end); }
        public Autodesk.Revit.DB.Line NewLineUnbound(Autodesk.Revit.DB.XYZ origin, Autodesk.Revit.DB.XYZ direction) { return Autodesk.Revit.DB.Line.CreateUnbound(origin, direction); }
        public Autodesk.Revit.DB.Arc NewArc(Autodesk.Revit.DB.XYZ end0, Autodesk.Revit.DB.XYZ end1, Autodesk.Revit.DB.XYZ pointOnArc) { return Autodesk.Revit.DB.Arc.Create(end0, end1, pointOnArc); }
    }

    /// <summary>Stand-in for Revit's API element factory of a document (doc.Create).</summary>
    public partial class Document
    {
        internal Document(Autodesk.Revit.DB.Document doc) { m_doc = doc; }
        internal readonly Autodesk.Revit.DB.Document m_doc;
    }
}
