// Stand-in for Revit's API document (Autodesk.Revit.DB.Document) and transactions. A document
// keeps its elements in memory; Save/SaveAs write them to the stand-in's own XML file
// (see DocumentFile), and opening a file reads them back. A transaction keeps a snapshot of
// the elements it started with, so rolling it back really undoes its changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Document : IDisposable
    {
        internal readonly Dictionary<int, Element> m_elements = new Dictionary<int, Element>();
        internal int m_nextId = 1;
        internal int m_openTransactions;
        internal bool m_loading;
        internal readonly Stack<DocumentSnapshot> m_snapshots = new Stack<DocumentSnapshot>();
        private string m_title;

        internal Document(ApplicationServices.Application app, bool isFamily)
        {
            Application = app;
            IsFamilyDocument = isFamily;
            DocumentGuid = Guid.NewGuid().ToString();
            Settings = new Settings();
            Create = new Creation.Document(this);
            if (app != null) app.m_documents.Add(this);
        }

        public ApplicationServices.Application Application { get; private set; }
        public Creation.Document Create { get; private set; }
        public Settings Settings { get; private set; }
        public bool IsFamilyDocument { get; internal set; }
        public string PathName { get; internal set; } = "";
        public bool IsModified { get; internal set; }
        /// <summary>
        /// Always false in this stub, unlike Revit, where a document opened read-only reports true.
        /// </summary>
        public bool IsReadOnly { get { return false; } }
        /// <summary>
        /// Always false in this stub, unlike Revit, where a workshared model reports true.
        /// </summary>
        public bool IsWorkshared { get { return false; } }
        public bool IsLinked { get; internal set; }
        public bool IsModifiable { get { return m_openTransactions > 0; } }
        public bool IsValidObject { get { return !m_closed; } }
        internal bool m_closed;
        internal string DocumentGuid { get; set; }

        public string Title
        {
            get
            {
                if (!string.IsNullOrEmpty(PathName)) return Path.GetFileNameWithoutExtension(PathName);
                return m_title ?? (IsFamilyDocument ? "族1" : "项目1");
            }
        }

        internal void AssertModifiable()
        {
            if (m_loading) return;
            if (m_openTransactions <= 0) throw new Exceptions.ModificationOutsideTransactionException();
            IsModified = true;
        }

        internal IEnumerable<Element> AllElements() { return m_elements.Values.ToList(); }

        /// <summary>Puts a new element into the document under the next free id.</summary>
        internal T AddElement<T>(T element) where T : Element
        {
            AssertModifiable();
            element.m_document = this;
            element.m_id = m_nextId++;
            m_elements[element.m_id] = element;
            return element;
        }

        public Element GetElement(ElementId id)
        {
            if (id == null) return null;
            Element e;
            return m_elements.TryGetValue(id.IntegerValue, out e) ? e : null;
        }

        public Element GetElement(string uniqueId)
        {
            return m_elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);
        }

        public Element GetElement(Reference reference) { return reference == null ? null : GetElement(reference.ElementId); }

        /// <summary>Deletes the element and what depends on it (hosted instances, types of a family, instances of a type).</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            AssertModifiable();
            var deleted = new List<ElementId>();
            var queue = new Queue<ElementId>();
            queue.Enqueue(elementId);
            while (queue.Count > 0)
            {
                var id = queue.Dequeue();
                if (!m_elements.ContainsKey(id.IntegerValue)) continue;
                m_elements.Remove(id.IntegerValue);
                deleted.Add(id);
                foreach (var e in m_elements.Values.ToList())
                    if (e.DependsOn(id)) queue.Enqueue(e.Id);
            }
            if (deleted.Count == 0) throw new Exceptions.ArgumentException("The element does not exist in the document.");
            return deleted;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            var deleted = new List<ElementId>();
            foreach (var id in elementIds.ToList())
                if (m_elements.ContainsKey(id.IntegerValue)) deleted.AddRange(Delete(id));
            return deleted;
        }

        /// <summary>
        /// Regenerate and AutoJoinElements do nothing in this stub, unlike Revit, where Regenerate
        /// updates the model after changes and AutoJoinElements joins the elements that need it.
        /// </summary>
        public void Regenerate() { }
        public void AutoJoinElements() { }

        /// <summary>A copy of the element in this document under a new id, moved by the offset.</summary>
        internal Element CopyElement(Element source, XYZ offset)
        {
            return CopyElement(source, Transform.CreateTranslation(offset));
        }

        internal Element CopyElement(Element source, Transform transform)
        {
            var copy = DocumentFile.ReadElement(DocumentFile.WriteElement(source), this, false);
            AddElement(copy);
            if (!transform.IsIdentity) copy.ApplyTransform(transform);
            copy.OnCopied(source, transform);
            return copy;
        }

        public void Save()
        {
            if (string.IsNullOrEmpty(PathName)) throw new Exceptions.InvalidOperationException("The document has never been saved.");
            KeepBackup();
            DocumentFile.Save(this, PathName);
            IsModified = false;
            if (Application != null) Application.RaiseDocumentSaved(this);
        }

        /// <summary>
        /// The options are ignored here, unlike Revit, which applies them, for example compacting
        /// the file when Compact is set.
        /// </summary>
        public void Save(SaveOptions options) { Save(); }

        public void SaveAs(string filepath)
        {
            DocumentFile.Save(this, filepath);
            PathName = filepath;
            IsModified = false;
            if (Application != null) Application.RaiseDocumentSaved(this);
        }

        public void SaveAs(string filepath, SaveAsOptions options)
        {
            if (File.Exists(filepath) && (options == null || !options.OverwriteExistingFile))
                throw new Exceptions.InvalidOperationException("The file already exists.");
            SaveAs(filepath);
        }

        public bool Close() { return Close(true); }

        public bool Close(bool saveModified)
        {
            if (m_openTransactions > 0) throw new Exceptions.InvalidOperationException("The document has an open transaction.");
            if (saveModified && IsModified && !string.IsNullOrEmpty(PathName)) Save();
            m_closed = true;
            if (Application != null) Application.m_documents.Remove(this);
            return true;
        }

        public void Dispose() { }

        internal DocumentSnapshot TakeSnapshot() { return new DocumentSnapshot(this); }

        internal FamilyManager m_familyManager;

        /// <summary>The parameters and types of a family document; null in a project.</summary>
        public FamilyManager FamilyManager
        {
            get
            {
                if (!IsFamilyDocument) return null;
                return m_familyManager ?? (m_familyManager = new FamilyManager(this));
            }
        }

        internal void LoadFamilyManager(XElement x) { FamilyManager.Load(x); }

        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return DocumentGuid.GetHashCode(); }
    }

    /// <summary>The document's elements as they were, to undo to.</summary>
    internal class DocumentSnapshot
    {
        private readonly Document m_doc;
        private readonly int m_nextId;
        private readonly List<KeyValuePair<Element, XElement>> m_state = new List<KeyValuePair<Element, XElement>>();
        private readonly XElement m_familyManager;

        public DocumentSnapshot(Document doc)
        {
            m_doc = doc;
            m_nextId = doc.m_nextId;
            if (doc.m_familyManager != null) m_familyManager = doc.m_familyManager.ToXml();
            foreach (var e in doc.m_elements.Values)
                m_state.Add(new KeyValuePair<Element, XElement>(e, DocumentFile.WriteElement(e)));
        }

        public void Restore()
        {
            m_doc.m_elements.Clear();
            m_doc.m_nextId = m_nextId;
            m_doc.m_loading = true;
            try
            {
                foreach (var pair in m_state)
                {
                    DocumentFile.LoadInto(pair.Key, pair.Value, m_doc);
                    m_doc.m_elements[pair.Key.m_id] = pair.Key;
                }
            }
            finally { m_doc.m_loading = false; }
            if (m_familyManager != null) m_doc.m_familyManager.Load(m_familyManager);
        }
    }

    public class SaveOptions { public bool Compact { get; set; } }

    public class SaveAsOptions
    {
        public bool OverwriteExistingFile { get; set; }
        public bool Compact { get; set; }
        public int MaximumBackups { get; set; }
    }

    public class Transaction : IDisposable
    {
        private readonly Document m_doc;
        private string m_name;
        private TransactionStatus m_status = TransactionStatus.Uninitialized;
        private FailureHandlingOptions m_failureOptions = new FailureHandlingOptions();

        public Transaction(Document document) : this(document, "") { }
        public Transaction(Document document, string name) { m_doc = document; m_name = name; }

        public string GetName() { return m_name; }
        public void SetName(string name) { m_name = name; }
        public TransactionStatus GetStatus() { return m_status; }
        public bool HasStarted() { return m_status != TransactionStatus.Uninitialized; }
        public bool HasEnded() { return m_status == TransactionStatus.Committed || m_status == TransactionStatus.RolledBack; }
        public bool IsValidObject { get { return true; } }
        public FailureHandlingOptions GetFailureHandlingOptions() { return m_failureOptions; }
        public void SetFailureHandlingOptions(FailureHandlingOptions options) { m_failureOptions = options; }

        public TransactionStatus Start()
        {
            if (m_status == TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction has already been started.");
            if (m_doc.m_openTransactions > 0 && !m_nested) throw new Exceptions.InvalidOperationException("Another transaction is already open in the document.");
            m_doc.m_snapshots.Push(m_doc.TakeSnapshot());
            m_doc.m_openTransactions++;
            m_status = TransactionStatus.Started;
            return m_status;
        }

        public TransactionStatus Start(string name) { m_name = name; return Start(); }

        internal bool m_nested;

        public TransactionStatus Commit()
        {
            if (m_status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            m_doc.m_snapshots.Pop();
            m_doc.m_openTransactions--;
            m_status = TransactionStatus.Committed;
            return m_status;
        }

        /// <summary>
        /// The options are ignored here, unlike Revit, which uses them while committing, for
        /// example calling their failures preprocessor.
        /// </summary>
        public TransactionStatus Commit(FailureHandlingOptions options) { return Commit(); }

        public TransactionStatus RollBack()
        {
            if (m_status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            m_doc.m_snapshots.Pop().Restore();
            m_doc.m_openTransactions--;
            m_status = TransactionStatus.RolledBack;
            return m_status;
        }

        /// <summary>
        /// The options are ignored here, as in Commit, whereas Revit uses them during the rollback.
        /// </summary>
        public TransactionStatus RollBack(FailureHandlingOptions options) { return RollBack(); }

        public void Dispose()
        {
            if (m_status == TransactionStatus.Started) RollBack();
        }
    }

    /// <summary>A transaction inside an open one: undoing it undoes only its own changes.</summary>
    public class SubTransaction : IDisposable
    {
        private readonly Transaction m_inner;
        public SubTransaction(Document document) { m_inner = new Transaction(document) { m_nested = true }; m_doc = document; }
        private readonly Document m_doc;

        public TransactionStatus Start()
        {
            if (m_doc.m_openTransactions == 0) throw new Exceptions.InvalidOperationException("A sub-transaction needs an open transaction.");
            return m_inner.Start();
        }
        public TransactionStatus Commit() { return m_inner.Commit(); }
        public TransactionStatus RollBack() { return m_inner.RollBack(); }
        public TransactionStatus GetStatus() { return m_inner.GetStatus(); }
        public bool HasStarted() { return m_inner.HasStarted(); }
        public bool HasEnded() { return m_inner.HasEnded(); }
        public void Dispose() { m_inner.Dispose(); }
    }

    /// <summary>Groups transactions: rolling the group back undoes all of them.</summary>
    public class TransactionGroup : IDisposable
    {
        private readonly Document m_doc;
        private string m_name;
        private DocumentSnapshot m_snapshot;
        private TransactionStatus m_status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document) : this(document, "") { }
        public TransactionGroup(Document document, string name) { m_doc = document; m_name = name; }

        public bool IsValidObject { get { return true; } }
        public TransactionStatus GetStatus() { return m_status; }
        public bool HasStarted() { return m_status != TransactionStatus.Uninitialized; }
        public bool HasEnded() { return m_status == TransactionStatus.Committed || m_status == TransactionStatus.RolledBack; }
        public string GetName() { return m_name; }
        public void SetName(string name) { m_name = name; }

        /// <summary>
        /// Starts without checking for an open transaction or an earlier start, unlike Revit, which
        /// throws when a group is started inside an open transaction.
        /// </summary>
        public TransactionStatus Start() { m_snapshot = m_doc.TakeSnapshot(); m_status = TransactionStatus.Started; return m_status; }
        public TransactionStatus Start(string name) { m_name = name; return Start(); }
        public TransactionStatus Commit() { m_status = TransactionStatus.Committed; return m_status; }
        /// <summary>
        /// Same as Commit in this stub, while in Revit Assimilate merges the group's transactions
        /// into a single undo item.
        /// </summary>
        public TransactionStatus Assimilate() { return Commit(); }
        public TransactionStatus RollBack() { m_snapshot.Restore(); m_status = TransactionStatus.RolledBack; return m_status; }
        public void Dispose() { if (m_status == TransactionStatus.Started) RollBack(); }
    }

    public class FailureHandlingOptions
    {
        public IFailuresPreprocessor GetFailuresPreprocessor() { return m_preprocessor; }
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) { m_preprocessor = preprocessor; return this; }
        /// <summary>
        /// SetClearAfterRollback, SetForcedModalHandling and SetDelayedMiniWarnings drop their
        /// argument in this stub, whereas Revit keeps each setting on the options.
        /// </summary>
        public FailureHandlingOptions SetClearAfterRollback(bool clear) { return this; }
        public FailureHandlingOptions SetForcedModalHandling(bool forced) { return this; }
        public FailureHandlingOptions SetDelayedMiniWarnings(bool delayed) { return this; }
        private IFailuresPreprocessor m_preprocessor;
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public enum FailureProcessingResult { Continue = 0, ProceedWithRollBack = 1, ProceedWithCommit = 2, WaitForUserInput = 3 }

    /// <summary>The stand-in raises no failures, so the accessor is always empty.</summary>
    public class FailuresAccessor
    {
        public IList<FailureMessageAccessor> GetFailureMessages() { return new List<FailureMessageAccessor>(); }
        public void DeleteWarning(FailureMessageAccessor message) { }
        public void DeleteAllWarnings() { }
        public void ResolveFailure(FailureMessageAccessor failure) { }
        public FailureSeverity GetSeverity() { return FailureSeverity.None; }
        /// <summary>
        /// Gives null in this stub, unlike Revit, which gives the document being processed;
        /// GetTransactionName likewise gives an empty string rather than the transaction's name.
        /// </summary>
        public Document GetDocument() { return null; }
        public string GetTransactionName() { return ""; }
    }

    public class FailureMessageAccessor
    {
        /// <summary>
        /// Fixed values in this stub, while in Revit these report the actual failure's severity,
        /// text, elements and resolutions.
        /// </summary>
        public FailureSeverity GetSeverity() { return FailureSeverity.Warning; }
        public string GetDescriptionText() { return ""; }
        public ICollection<ElementId> GetFailingElementIds() { return new List<ElementId>(); }
        public bool HasResolutions() { return false; }
    }

    public enum FailureSeverity { None = 0, Warning = 1, Error = 2, DocumentCorruption = 3 }
}
