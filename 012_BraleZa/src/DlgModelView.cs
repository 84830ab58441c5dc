/*
 * Shows the model elements of the active Revit document in two checkable trees, one grouped
 * category → level → element and one level → category → element, and turns the user's checks and
 * double-clicks into visibility requests and selections. On load it restores the saved window
 * position and builds the category tree. Switching tabs rebuilds the chosen tree from a fresh
 * document scan. Both tree builders feed elements through the same collector helpers into a
 * two-level string dictionary, then turn it into document, group, subgroup and element nodes. A
 * user check change fills es, sets vis and raises a SetVisible request through the shared Request
 * object, and the window position is written to a temp file on closing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Assist;
using WelviVio.Revit;

namespace BraleZa {
    public partial class DlgModelView : System.Windows.Forms.Form {
        /// <summary>
        /// Kept so every tree rebuild and double-click reads the current ActiveUIDocument rather
        /// than a snapshot.
        /// </summary>
        private UIApplication revit;
        /// <summary>
        /// Captured once in the constructor; ShowByLevel and its collectors scan this document,
        /// while ShowByCategory re-reads the active document each time.
        /// </summary>
        private Document doc;
        /// <summary>
        /// Created once in the constructor and exposed through the Request property; MakeRequest
        /// forwards each request id to it.
        /// </summary>
        private Request m_request;

        /// <summary>
        /// Target visibility for the ids in es: false when a node was unchecked, true when checked.
        /// It is set just before each SetVisible request is raised.
        /// </summary>
        public bool vis;

        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(
           byte bVk,                                // virtual-key code
           byte bScan,                              // hardware scan code
           int dwFlags,                             // flags specifying various function options
           int dwExtraInfo                          // additional data associated with keystroke
        );
        /// <summary>
        /// Used by the MouseLeave handler to post WM_SETFOCUS to the Revit main window handle.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(
        IntPtr hwnd,                  // 要将消息发送到的窗口的句柄；
        int wMsg,
        IntPtr wParam,
        IntPtr lParam
        );

        /// <summary>
        /// Single cached window handed out by GetInstance.
        /// </summary>
        private static DlgModelView dmv;
        /// <summary>
        /// Returns the cached window, building a new one when none exists yet or the previous one
        /// was closed and disposed, so a reopened browser always gets a live form bound to the
        /// given application.
        /// </summary>
        public static DlgModelView GetInstance(UIApplication app) {
            if (dmv == null || dmv.IsDisposed) {
                dmv = new DlgModelView(app);
            }
            return dmv;
        }

        /// <summary>
        /// Ids of elements whose visibility should change, appended by setNodeElementVisible before
        /// each SetVisible request; the request then reads them together with vis.
        /// </summary>
        public List<ElementId> es = new List<ElementId>();

        /// <summary>
        /// Must be called with an application that has an active document, because the document is
        /// taken from ActiveUIDocument before the controls are built.
        /// </summary>
        public DlgModelView(UIApplication uiApp) {
            this.revit = uiApp;
            this.doc = uiApp.ActiveUIDocument.Document;
            InitializeComponent();

            Request = new Request();
        }

        /// <summary>
        /// ReadData runs before ShowByCategory so that StartPosition and Location are set while the
        /// form is still loading, before it is first shown.
        /// </summary>
        private void DlgModelView_Load(object sender, EventArgs e) {
            ReadData();
            ShowByCategory();
        }
        /// <summary>
        /// Gives every descendant of currNode, at any depth, the same Checked value by recursing
        /// depth-first. A leaf node returns without changes.
        /// </summary>
        private void setChildNodeCheckedState(TreeNode currNode, bool state) {
            TreeNodeCollection nodes = currNode.Nodes;
            if (nodes.Count > 0)
                foreach (TreeNode tn in nodes) {
                    tn.Checked = state;
                    setChildNodeCheckedState(tn, state);
                }
        }
        /// <summary>
        /// Checks or unchecks each ancestor up to and including the root. currNode must have a
        /// parent, because the parent is dereferenced before any null test; the recursion stops
        /// once the parent has no parent of its own.
        /// </summary>
        private void setParentNodeCheckedState(TreeNode currNode, bool state) {
            TreeNode parentNode = currNode.Parent;
            parentNode.Checked = state;
            if (currNode.Parent.Parent != null)
                setParentNodeCheckedState(currNode.Parent, state);
        }

        /// <summary>
        /// MouseLeave also fires when the pointer moves onto a child control such as a tree, so the
        /// pointer position is tested against the client area. Focus goes back to Revit only when
        /// the pointer has really left the window; otherwise the dialog keeps focus.
        /// </summary>
        private void DlgModelView_MouseLeave(object sender, EventArgs e) {
            if (!this.ClientRectangle.Contains(this.PointToClient(Cursor.Position))) {
                // Win32 WM_SETFOCUS message code.
                int WM_SETFOCUS = 0x7;
                SendMessage(ShowDlgApp._hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            }
            else this.Focus();
        }
        private void tvByLevel_AfterSelect(object sender, TreeViewEventArgs e) {

        }

        /// <summary>
        /// Only element leaves react, because group nodes carry a string Tag. An element hidden in
        /// the active view is ignored. Otherwise the selection is replaced with that one element
        /// and the view is moved to show it.
        /// </summary>
        private void tvByCategory_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) {
            if (e.Node != null) {
                if (e.Node.Tag is Element) {
                    Element elem = (Element)e.Node.Tag;
                    Autodesk.Revit.DB.View av = revit.ActiveUIDocument.Document.ActiveView;
                    if (elem.IsHidden(av) == false) {
                        RevitVersionFuncs.ClearSelection(revit.ActiveUIDocument.Selection);
                        RevitVersionFuncs.AddToSelection(revit.ActiveUIDocument.Selection, elem);
                        revit.ActiveUIDocument.ShowElements(elem);
                    }
                }
            }
        }
        /// <summary>
        /// Same behaviour as the category tree handler: a visible element leaf becomes the only
        /// selected element and is brought into view.
        /// </summary>
        private void tvByLevel_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) {
            if (e.Node != null) {
                if (e.Node.Tag is Element) {
                    Element elem = (Element)e.Node.Tag;
                    Autodesk.Revit.DB.View av = revit.ActiveUIDocument.Document.ActiveView;
                    if (elem.IsHidden(av) == false) {
                        RevitVersionFuncs.ClearSelection(revit.ActiveUIDocument.Selection);
                        RevitVersionFuncs.AddToSelection(revit.ActiveUIDocument.Selection, elem);
                        revit.ActiveUIDocument.ShowElements(elem);
                    }
                }
            }
        }
        /// <summary>
        /// Hands the request id to the shared Request object; the caller sets es and vis first.
        /// </summary>
        public void MakeRequest(RequestId request) {
            m_request.Make(request);
        }
        /// <summary>
        /// Reads the node's Checked state after the user changed it: unchecked gives vis = false,
        /// checked gives vis = true. An element leaf adds its own id and raises one request. A
        /// group node adds the ids of its direct element children and recurses into non-element
        /// children, each of which raises its own request using its own Checked value. The group
        /// then raises one more request only if it had direct element children. Example: unchecking
        /// a category node with two level nodes of three elements each adds no ids itself, recurses
        /// twice, and raises two requests with three new ids each.
        /// </summary>
        public void setNodeElementVisible(TreeNode tn) {
            bool b;
            // The two branches mirror each other and differ only in the value given to vis.
            if (!tn.Checked) {
                if (tn.Tag is Element) {
                    es.Add(((Element)tn.Tag).Id);
                    vis = false; this.MakeRequest(RequestId.SetVisible);
                    return;
                }
                else {
                    b = false;
                    foreach (TreeNode node in tn.Nodes) {
                        if (node.Tag is Element) {
                            es.Add(((Element)node.Tag).Id);
                            b = true;
                        }
                        else setNodeElementVisible(node);
                    }
                    // b records whether this node had direct element children; a node whose
                    // children are all groups raises no request of its own.
                    if (b) {
                        vis = false; this.MakeRequest(RequestId.SetVisible);
                        return;
                    }
                }
            }
            else {
                if (tn.Tag is Element) {
                    es.Add(((Element)tn.Tag).Id);
                    vis = true; this.MakeRequest(RequestId.SetVisible);
                    return;
                }
                else {
                    b = false;
                    foreach (TreeNode node in tn.Nodes) {
                        if (node.Tag is Element) {
                            b = true;
                            es.Add(((Element)node.Tag).Id);
                        }
                        else setNodeElementVisible(node);
                    }
                    if (b) {
                        vis = true; this.MakeRequest(RequestId.SetVisible);
                    }
                }
            }
        }
        /// <summary>
        /// TreeViewAction.Unknown marks Checked changes made in code, such as while a tree is being
        /// built, so only clicks and key presses by the user send visibility requests.
        /// </summary>
        private void tvByCategory_AfterCheck(object sender, TreeViewEventArgs e) {
            if (e.Action != TreeViewAction.Unknown) setNodeElementVisible(e.Node);
        }

        private void tvByLevel_AfterCheck(object sender, TreeViewEventArgs e) {
            if (e.Action != TreeViewAction.Unknown) setNodeElementVisible(e.Node);
        }

        /// <summary>
        /// Rebuilds the tree grouped category → level → element. All shown collections go into one
        /// dictionary keyed by category name; the class-based calls use OfClass and the stairs call
        /// uses OfCategory. Nodes start checked, and an element hidden in the active view is
        /// unchecked together with its level, category and document nodes. Example: one hidden wall
        /// leaves the document node, the wall category and that wall's level node unchecked, while
        /// other categories stay checked.
        /// </summary>
        public void ShowByCategory() {
            Document doc = revit.ActiveUIDocument.Document;
            tvByCategory.Nodes.Clear();
            // Outer key is the category label and inner key the level name; each list holds the
            // elements of that pair.
            Dictionary<string, Dictionary<string, List<Element>>> allDict = new Dictionary<string, Dictionary<string, List<Element>>>();
            SearchDocumentByCategory(allDict, doc, typeof(FamilyInstance));
            SearchDocumentByCategory(allDict, doc, typeof(AnalyticalModelSurface));
            SearchDocumentByCategory(allDict, doc, typeof(AnalyticalModel));
            SearchDocumentByCategory(allDict, doc, typeof(Wall));
            SearchDocumentByCategory(allDict, doc, typeof(Truss));
            SearchDocumentByCategory(allDict, doc, typeof(Floor));
            SearchDocumentByCategory(allDict, doc, typeof(Opening));
            SearchDocumentByCategory(allDict, doc, typeof(AreaLoad));
            SearchDocumentByCategory(allDict, doc, typeof(LineLoad));
            SearchDocumentByCategory(allDict, doc, typeof(CableTray));
            SearchDocumentByCategory(allDict, doc, typeof(Duct));
            SearchDocumentByCategory(allDict, doc, typeof(FootPrintRoof));
            SearchDocumentByCategory(allDict, doc, typeof(Pipe));
            SearchDocumentByCategory(allDict, doc, typeof(Conduit));
            SearchDocumentByCategory(allDict, doc, typeof(Railing));
            SearchDocumentByCategory(allDict, doc, typeof(CeilingAndFloor));
            SearchDocumentByCategory(allDict, doc, RevitVersionFuncs.GetWallFoundation());
            SearchDocumentByCategory(allDict, doc, typeof(Ceiling));
            SearchDocumentByCategory(allDict, doc, typeof(BeamSystem));

            SearchDocumentByCategory(allDict, doc, BuiltInCategory.OST_Stairs);

            SearchDocumentByCategory(allDict, doc, RevitVersionFuncs.GetBoundaryConditionsType());

            SearchDocumentByCategory(allDict, doc, typeof(ImportInstance));
            SearchDocumentByCategory(allDict, doc, typeof(RevitLinkInstance));

            // Root node for the whole document; it always exists, so Nodes[0] is valid when
            // collapsing below.
            TreeNode docNode = new TreeNode();
            docNode.Text = doc.Title;
            docNode.Tag = doc.Title;
            docNode.Checked = true;
            tvByCategory.Nodes.Add(docNode);

            foreach (var catToFamBySymb in allDict) {
                string catName = catToFamBySymb.Key;

                TreeNode nodeByCategory = new TreeNode();
                nodeByCategory.Text = catName;
                nodeByCategory.Tag = catName;
                nodeByCategory.Checked = true;
                docNode.Nodes.Add(nodeByCategory);

                foreach (var dictBySymb in catToFamBySymb.Value) {
                    // In this tree the inner key is a level name, despite the variable name.
                    string symbolName = dictBySymb.Key;
                    TreeNode nodeBySymbol = new TreeNode();
                    nodeBySymbol.Text = symbolName;
                    nodeBySymbol.Tag = symbolName;
                    nodeBySymbol.Checked = true;

                    nodeByCategory.Nodes.Add(nodeBySymbol);
                    foreach (Autodesk.Revit.DB.Element fi in dictBySymb.Value) {
                        TreeNode nodeByElem = new TreeNode();
                        nodeByElem.Text = string.Format("{0}(id:{1})", fi.Name, fi.Id.ToString());
                        nodeByElem.Tag = fi;
                        Autodesk.Revit.DB.View av = revit.ActiveUIDocument.Document.ActiveView;
                        // Setting Checked here raises AfterCheck with action Unknown, which the
                        // handler ignores, so building the tree sends no requests.
                        nodeByElem.Checked = !(fi.IsHidden(av));

                        if (nodeByElem.Checked == false) {
                            nodeByCategory.Checked = false;
                            nodeBySymbol.Checked = false;
                            docNode.Checked = false;
                        }
                        nodeBySymbol.Nodes.Add(nodeByElem);
                    }
                }
            }
            // Expanding everything and then collapsing each category leaves only the root open,
            // with the categories listed beneath it.
            tvByCategory.ExpandAll();
            foreach (TreeNode node in tvByCategory.Nodes[0].Nodes) {
                node.Collapse();
            }
        }

        /// <summary>
        /// Rebuilds the tree grouped level → category → element, and sorts the top-level keys in
        /// descending string order. The last three collections use the category grouping instead,
        /// so their outer key is a category label such as the import or link label, with level
        /// names beneath. Those entries sit among the level nodes in the same dictionary, and a key
        /// that matches a level name merges with it. Check states are set the same way as in
        /// ShowByCategory.
        /// </summary>
        public void ShowByLevel() {
            tvByLevel.Nodes.Clear();
            Dictionary<string, Dictionary<string, List<Element>>> allDict = new Dictionary<string, Dictionary<string, List<Element>>>();
            SearchDocumentByLevel(allDict, doc, typeof(FamilyInstance));
            SearchDocumentByLevel(allDict, doc, typeof(AnalyticalModelSurface));
            SearchDocumentByLevel(allDict, doc, typeof(AnalyticalModel));
            SearchDocumentByLevel(allDict, doc, typeof(Wall));
            SearchDocumentByLevel(allDict, doc, typeof(Truss));
            SearchDocumentByLevel(allDict, doc, typeof(Floor));
            SearchDocumentByLevel(allDict, doc, typeof(Opening));
            SearchDocumentByLevel(allDict, doc, typeof(AreaLoad));
            SearchDocumentByLevel(allDict, doc, typeof(LineLoad));
            SearchDocumentByLevel(allDict, doc, typeof(CableTray));
            SearchDocumentByLevel(allDict, doc, typeof(Duct));
            SearchDocumentByLevel(allDict, doc, typeof(FootPrintRoof));
            SearchDocumentByLevel(allDict, doc, typeof(Pipe));
            SearchDocumentByLevel(allDict, doc, typeof(Conduit));
            SearchDocumentByLevel(allDict, doc, typeof(Railing));
            SearchDocumentByLevel(allDict, doc, typeof(CeilingAndFloor));
            SearchDocumentByLevel(allDict, doc, RevitVersionFuncs.GetWallFoundation());
            SearchDocumentByLevel(allDict, doc, typeof(Ceiling));
            SearchDocumentByLevel(allDict, doc, typeof(BeamSystem));
            SearchDocumentByLevel(allDict, doc, RevitVersionFuncs.GetBoundaryConditionsType());
            SearchDocumentByCategory(allDict, doc, BuiltInCategory.OST_Stairs);
            SearchDocumentByCategory(allDict, doc, typeof(ImportInstance));
            SearchDocumentByCategory(allDict, doc, typeof(RevitLinkInstance));

            TreeNode docNode = new TreeNode();
            docNode.Text = doc.Title;
            docNode.Tag = doc.Title;
            docNode.Checked = true;
            tvByLevel.Nodes.Add(docNode);

            // The sorted copy only fixes the node order; the dictionary itself is left as built.
            foreach (var catToFamBySymb in (from x in allDict orderby x.Key descending select x).ToList()) {
                string catName = catToFamBySymb.Key;

                TreeNode nodeByCategory = new TreeNode();
                nodeByCategory.Text = catName;
                nodeByCategory.Tag = catName;
                nodeByCategory.Checked = true;
                docNode.Nodes.Add(nodeByCategory);

                foreach (var dictBySymb in catToFamBySymb.Value) {
                    string symbolName = dictBySymb.Key;
                    TreeNode nodeBySymbol = new TreeNode();
                    nodeBySymbol.Text = symbolName;
                    nodeBySymbol.Tag = symbolName;
                    nodeBySymbol.Checked = true;

                    nodeByCategory.Nodes.Add(nodeBySymbol);

                    foreach (Autodesk.Revit.DB.Element fi in dictBySymb.Value) {
                        TreeNode nodeByElem = new TreeNode();
                        nodeByElem.Text = string.Format("{0}(id:{1})", fi.Name, fi.Id.ToString());
                        nodeByElem.Tag = fi;
                        // Visibility is tested against the current active view at build time, so
                        // switching tabs refreshes the check marks.
                        Autodesk.Revit.DB.View av = revit.ActiveUIDocument.Document.ActiveView;
                        nodeByElem.Checked = !(fi.IsHidden(av));

                        if (nodeByElem.Checked == false) {
                            nodeBySymbol.Checked = false;
                            nodeByCategory.Checked = false;
                            docNode.Checked = false;
                        }
                        nodeBySymbol.Nodes.Add(nodeByElem);
                    }
                }
            }
            tvByLevel.ExpandAll();
            foreach (TreeNode node in tvByLevel.Nodes[0].Nodes) {
                node.Collapse();
            }
        }


        /// <summary>
        /// Collects instances of the given class, leaving out element types, and groups them by
        /// category and then level.
        /// </summary>
        public void SearchDocumentByCategory(Dictionary<string, Dictionary<string, List<Element>>> mapCatToFam, Document myDoc, Type type) {
            IEnumerable<Autodesk.Revit.DB.Element> familiesCollector = new FilteredElementCollector(myDoc).OfClass(type).WhereElementIsNotElementType();

            SearchDocumentByCategory(mapCatToFam, familiesCollector);
        }

        /// <summary>
        /// Same as the class overload but selects by built-in category.
        /// </summary>
        public void SearchDocumentByCategory(Dictionary<string, Dictionary<string, List<Element>>> mapCatToFam, Document myDoc, BuiltInCategory category) {
            IEnumerable<Autodesk.Revit.DB.Element> familiesCollector = new FilteredElementCollector(myDoc).OfCategory(category).WhereElementIsNotElementType();

            SearchDocumentByCategory(mapCatToFam, familiesCollector);
        }

        /// <summary>
        /// Collects instances of the given class, leaving out element types, and groups them by
        /// level and then category.
        /// </summary>
        public void SearchDocumentByLevel(Dictionary<string, Dictionary<string, List<Element>>> mapCatToFam, Document myDoc, Type type) {
            IEnumerable<Autodesk.Revit.DB.Element> familiesCollector = new FilteredElementCollector(myDoc).OfClass(type).WhereElementIsNotElementType();

            SearchDocumentByLevel(mapCatToFam, familiesCollector);
        }

        /// <summary>
        /// Any exception from collecting or grouping is swallowed, so a category that fails adds
        /// whatever was grouped before the failure and no more.
        /// </summary>
        public void SearchDocumentByLevel(Dictionary<string, Dictionary<string, List<Element>>> mapCatToFam, Document myDoc, BuiltInCategory category) {
            try {
                IEnumerable<Autodesk.Revit.DB.Element> familiesCollector = new FilteredElementCollector(myDoc).OfCategory(category).WhereElementIsNotElementType();

                SearchDocumentByLevel(mapCatToFam, familiesCollector);
            }
            catch { }
        }


        /// <summary>
        /// Groups each element with a category into mapCatToFam[level][category], creating the
        /// inner dictionary or list on first use. Elements without a category are skipped.
        /// </summary>
        private void SearchDocumentByLevel(Dictionary<string, Dictionary<string, List<Element>>> mapCatToFam, IEnumerable<Autodesk.Revit.DB.Element> familiesCollector) {

            foreach (Autodesk.Revit.DB.Element elem in familiesCollector) {
                if (elem.Category != null) {
                    string catName = elem.Category.Name;

                    // Import and link instances get fixed labels instead of their own category
                    // names, so all of them fall under one label each.
                    if (elem is ImportInstance) {
                        catName = "导入模型";
                    }
                    else if (elem is RevitLinkInstance) {
                        catName = "Revit链接模型";
                    }
                    else {
                        catName = elem.Category.Name;
                    }

                    // The level name starts as the fallback label and is replaced by the first
                    // source that resolves. If GetHYLevel returns a level, its name is used.
                    // Otherwise the fallbacks below run in order, and a later one that resolves
                    // overwrites an earlier result.
                    string levelName = "其他";
                    if (elem.GetHYLevel() != null) levelName = elem.GetHYLevel().Name;
                    else {
                        // Any exception here, for example a parameter id that is not a Level so
                        // that level.Name throws, leaves levelName at whatever was set before the
                        // failure.
                        try {
                            if (elem.Category.Id.IntegerValue == -2000120)
                                levelName = GetStairsBottomLevel(elem);
                            // For this category id the reference-level parameter is tried. Its own
                            // catch lets the start-level check below still run when this lookup
                            // fails.
                            if (elem.Category.Id.IntegerValue == -2001320) {
                                try {
                                    Parameter pl = elem.GetParameter(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);
                                    ElementId id = pl.AsElementId();
                                    Level level = elem.Document.GetElement(id) as Level;
                                    levelName = level.Name;
                                }
                                catch { }
                            }
                            // When the start-level parameter is present it overrides the result of
                            // the earlier checks.
                            Parameter pr = elem.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM);
                            if (pr != null) {
                                Level level = revit.ActiveUIDocument.Document.GetElement(pr.AsElementId()) as Level;
                                levelName = level.Name;
                            }
                        }
                        catch {
                        }
                    }

                    // Upsert into the two-level map: level first, then category inside it.
                    if (mapCatToFam.ContainsKey(levelName)) {
                        if (mapCatToFam[levelName].ContainsKey(catName)) {
                            mapCatToFam[levelName][catName].Add(elem);
                        }
                        else {
                            mapCatToFam[levelName].Add(catName, new List<Element> { elem });
                        }
                    }
                    else {
                        Dictionary<string, List<Autodesk.Revit.DB.Element>> dict = new Dictionary<string, List<Element>>();
                        dict.Add(catName, new List<Element> { elem });
                        mapCatToFam.Add(levelName, dict);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the level grouping with the keys swapped: mapCatToFam[category][level]. The
        /// level name is resolved with the same fallback chain.
        /// </summary>
        private void SearchDocumentByCategory(Dictionary<string, Dictionary<string, List<Element>>> mapCatToFam, IEnumerable<Autodesk.Revit.DB.Element> familiesCollector) {

            foreach (Autodesk.Revit.DB.Element elem in familiesCollector) {
                if (elem.Category != null) {
                    string catName = elem.Category.Name;

                    if (elem is ImportInstance) {
                        catName = "导入模型";
                    }
                    else if (elem is RevitLinkInstance) {
                        catName = "Revit链接模型";
                    }
                    else {
                        catName = elem.Category.Name;
                    }

                    string levelName = "其他";
                    if (elem.GetHYLevel() != null) levelName = elem.GetHYLevel().Name;
                    else {
                        try {
                            if (elem.Category.Id.IntegerValue == -2000120)
                                levelName = GetStairsBottomLevel(elem);
                            if (elem.Category.Id.IntegerValue == -2001320) {
                                try {
                                    Parameter pl = elem.GetParameter(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);
                                    ElementId id = pl.AsElementId();
                                    Level level = elem.Document.GetElement(id) as Level;
                                    levelName = level.Name;
                                }
                                catch { }
                            }
                            Parameter pr = elem.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM);
                            if (pr != null) {
                                Level level = revit.ActiveUIDocument.Document.GetElement(pr.AsElementId()) as Level;
                                levelName = level.Name;
                            }
                        }
                        catch {
                        }
                    }

                    // Upsert into the two-level map: category first, then level inside it.
                    if (mapCatToFam.ContainsKey(catName)) {
                        if (mapCatToFam[catName].ContainsKey(levelName)) {
                            mapCatToFam[catName][levelName].Add(elem);
                        }
                        else {
                            mapCatToFam[catName].Add(levelName, new List<Element> { elem });
                        }
                    }
                    else {
                        Dictionary<string, List<Autodesk.Revit.DB.Element>> dict = new Dictionary<string, List<Element>>();
                        dict.Add(levelName, new List<Element> { elem });
                        mapCatToFam.Add(catName, dict);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the base-level parameter to a Level and returns its name. If the parameter is
        /// missing, or the id does not resolve to a Level, the exception is caught and the
        /// unknown-level label is returned instead.
        /// </summary>
        private string GetStairsBottomLevel(Element elem) {
            try {
                ElementId id = elem.GetParameter(BuiltInParameter.STAIRS_BASE_LEVEL_PARAM).AsElementId();
                if (null != id) {
                    Level level = elem.Document.GetElement(id) as Level;
                    return level.Name;
                }
            }
            catch { }
            return "未知标高";
        }

        /// <summary>
        /// Each tab switch rebuilds the selected tree from a new document scan, so the trees never
        /// keep check states or expansion from an earlier visit.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e) {
            switch (tabControl1.SelectedIndex) {
                case 0:
                    this.ShowByCategory();
                    break;
                case 1:
                    this.ShowByLevel();
                    break;
                default: { }
                    break;
            }
        }

        /// <summary>
        /// Only this class assigns it, once, in the constructor.
        /// </summary>
        public Request Request {
            get { return m_request; }
            private set { m_request = value; }
        }
        /// <summary>
        /// Writes the window's X and Y to a file in the user's temp directory, one integer per
        /// line, and overwrites any earlier file. GetTempPath ends with a directory separator, so
        /// simple concatenation gives a valid path.
        /// </summary>
        private void SaveData() {
            string tempDir = System.IO.Path.GetTempPath();
            string tempPath = tempDir + "DlgModelView.dat";
            System.IO.FileStream fs = new System.IO.FileStream(tempPath, System.IO.FileMode.Create);

            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
            //开始写入
            sw.WriteLine(this.Location.X);
            sw.WriteLine(this.Location.Y);

            //清空缓冲区
            sw.Flush();
            //关闭流
            sw.Close();
            fs.Close();
        }
        /// <summary>
        /// With no saved file the window is centred on screen. Otherwise the position mode is
        /// switched to Manual and the two saved lines are read back as X and Y. A missing line
        /// converts to 0, and non-numeric text throws a FormatException out of Load. Both paths
        /// return true.
        /// </summary>
        private bool ReadData() {
            string tempDir = System.IO.Path.GetTempPath();
            string tempPath = tempDir + "DlgModelView.dat";
            if (!System.IO.File.Exists(tempPath)) {

                StartPosition = FormStartPosition.CenterScreen;
                return true;
            }
            // Manual must be set, or the assigned Location would be ignored when the form is first
            // shown.
            StartPosition = FormStartPosition.Manual;
            System.IO.FileStream fs = new System.IO.FileStream(tempPath, System.IO.FileMode.Open);

            System.IO.StreamReader sr = new System.IO.StreamReader(fs);
            //使用StreamReader类来读取文件
            sr.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            int x = System.Convert.ToInt32(sr.ReadLine());
            int y = System.Convert.ToInt32(sr.ReadLine());

            this.Location = new System.Drawing.Point(x, y);

            sr.Close();
            fs.Close();
            return true;
        }

        /// <summary>
        /// Saves the current position on every close, so the next window from GetInstance opens
        /// where this one was.
        /// </summary>
        private void DlgModelView_FormClosing(object sender, FormClosingEventArgs e) {
            SaveData();
        }
    }
}
