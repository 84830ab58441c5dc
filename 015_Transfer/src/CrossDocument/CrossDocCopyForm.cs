/*
 * Lets the user pick a source Revit document, preview it and choose which of its type names to
 * copy, along with a rotation angle and a mirror flag. The source is either a standard room from a
 * category tree read from a SQLite database, or a file from a remembered list in a combo box. On
 * Load, ReadData restores the last session from a temp file and builds both lists. Each selection
 * event calls GetCurrentDocument, which opens documents on first use and caches them in lists that
 * share indexes; Update3DView and UpdateCheckedTypeList then refresh the preview and type filter.
 * On closing, the choice is checked, the checked type names go to the ElementSelector, the session
 * is saved and every opened document is closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;

using LevelDatabase;
using PrisaLin;
using Transfer.Utils;

namespace Transfer.CrossDocument
{
    /// <summary>
    /// 构件插入对话框（通过复制）
    /// </summary>
    public class CrossDocCopyForm : System.Windows.Forms.Form
    {
        #region 字段区

        /// <summary>
        /// 当前Revit实例
        /// </summary>
        private UIApplication m_UIApplication;

        /// <summary>
        /// 是否在图上指定角度
        /// </summary>
        private bool m_SettingAngle;

        /// <summary>
        /// 类型列表
        /// </summary>
        private ElementSelector m_ElementSelector;

        /// <summary>
        /// 源文档列表
        /// </summary>
        private List<string> m_GeneralDocumentFillNameList = new List<string>();

        /// <summary>
        /// 源文档
        /// </summary>
        private List<Document> m_GeneralDocumentList = new List<Document>();

        /// <summary>
        /// 标准房间列表
        /// </summary>
        private List<DbStandardRoom> m_DBStdRoomList = new List<DbStandardRoom>();

        /// <summary>
        /// 数据库源文档
        /// </summary>
        private List<Document> m_DatebaseDocumentList = new List<Document>();

        /// <summary>
        /// 数据库源文档列表
        /// </summary>
        private List<string> m_DatebaseDocumentFillNameList = new List<string>();

        /// <summary>
        /// 叶子节点对应的编号
        /// </summary>
        private List<int> m_LeafTreeNodeIndex = new List<int>();

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CrossDocCopyForm(UIApplication uiApplication,
                                ElementSelector elementSelector)
        {
            // InitializeComponent must run before anything touches a control, since the control
            // fields are null until it creates them; hiding btnSetAngle means the user cannot
            // start picking the angle on the drawing from this dialog.
            InitializeComponent();
            m_UIApplication = uiApplication;
            m_ElementSelector = elementSelector;
            btnSetAngle.Visible = false;
        }

        #endregion

        #region 属性区

        /// <summary>
        /// 是否开始设置角度
        /// </summary>
        public bool SettingAngle
        {
            // Set true by btnSetAngle_Click and false by btnOk_Click; both buttons close the
            // dialog with DialogResult.OK, so after an OK close this flag tells which of the two
            // was pressed.
            get
            {
                return m_SettingAngle;
            }
        }

        /// <summary>
        /// 调整角度（弧度为单位）
        /// </summary>
        public double Angle
        {
            get
            {
                // Reads the text as whole degrees and converts to radians, e.g. "90" gives 90 /
                // 180 * π ≈ 1.5708; non-integer text makes Convert.ToInt32 throw, which
                // txbAngle_Validating guards against when focus leaves the box.
                double angle = (Convert.ToInt32(txbAngle.Text)) * 1.0;
                return angle / 180.0 * Math.PI;
            }
            set
            {
                // Radians are turned into degrees and rounded to a whole number by "f0", e.g. π/4
                // gives "45" and 0.5 rad (28.65°) gives "29".
                double angle = value * 180 / Math.PI;
                txbAngle.Text = angle.ToString("f0");
            }
        }

        /// <summary>
        /// 是否镜像，默认为false
        /// </summary>
        public bool Mirror
        {
            get
            {
                // Read straight from the check box, so it reflects its state at the moment of the
                // call.
                return chkMirror.Checked;
            }
        }

        #endregion

        #region 方法区

        /// <summary>
        /// 获取源文件名
        /// </summary>
        public string GetSourceFileName()
        {
            if (rbDbDocList.Checked)
            {
                // In database mode the entry holds the room's DbObject.Name until
                // GetCurrentDocument has opened it, after which it holds the document's PathName;
                // with no leaf selected the index is -1 and the indexer throws, so this needs a
                // valid selection, which an OK close enforces.
                int orgIndex = FindSelectedStdRoomIndex();
                return m_DatebaseDocumentFillNameList[orgIndex];
            }
            else
            {
                // The combo items and m_GeneralDocumentFillNameList are built in the same order,
                // with "<Open Document...>" as the extra last item, so a real selection maps
                // straight to a path.
                return m_GeneralDocumentFillNameList[cmbDocuments.SelectedIndex];
            }
        }

        /// <summary>
        /// 更新源文档下可选类型列表
        /// </summary>
        private void UpdateCheckedTypeList(Document doc)
        {
            chblFilter.Focus();
            // Clearing first means a null document leaves an empty filter list; because the list
            // starts empty, each item added lands at index i, which SetItemChecked relies on.
            chblFilter.Items.Clear();

            if (doc == null)
            {
                return;
            }

            List<string> typeItemList = m_ElementSelector.GetAllTypeNames(doc);

            for (int i = 0; i < typeItemList.Count; i++)
            {
                String item = typeItemList[i];
                chblFilter.Items.Add(item);
                // Every type starts checked, so by default all types are copied.
                chblFilter.SetItemChecked(i, true);
            }
        }

        /// <summary>
        /// 列表选择相关事件响应方法
        /// </summary>
        private void cmbDocuments_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The last item is always "<Open Document...>", added last by
            // InitializeGeneralDocuments and btnClearGeneralDocList_Click; picking it asks for a
            // new file instead of showing an existing one.
            if (cmbDocuments.SelectedIndex == cmbDocuments.Items.Count - 1)  //打开新的文档  
            {
                System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                dlg.DefaultExt = "rvt";
                dlg.Filter = "Revit project files (*.rvt)|*.rvt|"
                           + "Revit family files (*.rfa)|*.rfa|"
                           + "Revit family template files (*.rft)|*.rft";

                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    // Dropping to no selection re-enters this handler through the else branch,
                    // where GetCurrentDocument returns null for index -1 in file mode and nothing
                    // more happens.
                    cmbDocuments.SelectedIndex = -1;
                    return;
                }

                // The active document and paths already listed are refused; the selection stays on
                // the "<Open Document...>" entry, which FormClosing does not accept as a source.
                if (dlg.FileName.CompareTo(m_UIApplication.ActiveUIDocument.Document.PathName) == 0)
                {

                    System.Windows.Forms.MessageBox.Show("当前文档已经打开", "鸿业提示");
                    return;
                }

                int index = m_GeneralDocumentFillNameList.FindIndex(delegate(string s) { return s.CompareTo(dlg.FileName) == 0; });

                if (index != -1)
                {
                    System.Windows.Forms.MessageBox.Show("当前文档已经在文档列表中", "鸿业提示");
                    return;
                }

                Document doc = null;
                try
                {
                    // Any failure while opening is reported and the lists are left unchanged.
                    doc = m_UIApplication.Application.OpenDocumentFile(dlg.FileName);
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show("文档打开出错", "鸿业提示");
                    return;
                }

                if (doc == null)
                {
                    return;
                }

                // The new document goes to the front of all three parallel lists so their indexes
                // stay aligned; selecting index 0 re-enters this handler, whose else branch
                // previews the document and fills the type list.
                m_GeneralDocumentFillNameList.Insert(0, doc.PathName);
                m_GeneralDocumentList.Insert(0, doc);
                cmbDocuments.Items.Insert(0, doc.PathName);
                cmbDocuments.SelectedIndex = 0;
            }
            else
            {
                // An existing entry may still have a null document slot; GetCurrentDocument opens
                // it on first use.
                Document doc = GetCurrentDocument();
                if (doc == null)
                {
                    return;
                }
                Update3DView(doc);
                UpdateCheckedTypeList(doc);
            }
        }

        /// <summary>
        /// 获取当前源文件
        /// </summary>
        /// <returns></returns>
        private Document GetCurrentDocument()
        {
            // Documents are opened lazily and cached by index. An open failure returns null and
            // leaves the slot null, so the next selection of the same entry tries again.
            Document doc = null;
            if (rbDbDocList.Checked)
            {
                int orgIndex = FindSelectedStdRoomIndex();
                if (-1 == orgIndex)
                {
                    return null;
                }
                doc = m_DatebaseDocumentList[orgIndex];
                if (doc == null)
                {
                    try
                    {
                        // After a database room is opened, its display name is replaced by the
                        // document's PathName, which is what GetSourceFileName then returns.
                        doc = m_DBStdRoomList[orgIndex].Open(m_UIApplication.Application);
                        m_DatebaseDocumentList[orgIndex] = doc;
                        m_DatebaseDocumentFillNameList[orgIndex] = doc.PathName;
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                return doc;
            }
            else
            {
                if (cmbDocuments.SelectedIndex == -1)
                {
                    return null;
                }
                doc = m_GeneralDocumentList[cmbDocuments.SelectedIndex];
                if (doc == null)
                {
                    try
                    {
                        // The path comes from the parallel name list at the same index as the
                        // document slot.
                        doc = m_UIApplication.Application.OpenDocumentFile(m_GeneralDocumentFillNameList[cmbDocuments.SelectedIndex]);
                        m_GeneralDocumentList[cmbDocuments.SelectedIndex] = doc;
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                return doc;
            }
        }

        /// <summary>
        /// 初始化数据库构件
        /// </summary>
        /// <param name="setItem"></param>
        private void InitializeDatebaseDocuments(bool setItem)
        {
            try
            {
                // The four database lists are cleared together because GetLeafNodeInfo refills
                // them in step and FindSelectedStdRoomIndex relies on their shared order.
                m_DatebaseDocumentList.Clear();
                m_DatebaseDocumentFillNameList.Clear();
                m_DBStdRoomList.Clear();
                m_LeafTreeNodeIndex.Clear();

                string versionNumber = m_UIApplication.Application.VersionNumber;
                // The database name follows the Revit version, e.g. version "2016" gives
                // "StandardRoom2016.db".
                string dbFileName = "StandardRoom" + versionNumber + ".db";
                RelationDatabase relationDb = RelationDatabase.GetSqliteDB(dbFileName, versionNumber);
                TreeView tvNameList = StandardRoomCategory.GetTree(relationDb);
                tvStdRoomFileList.Nodes.Clear();
                foreach (TreeNode tn in tvNameList.Nodes)
                {
                    // The nodes are cloned because a TreeNode already in one TreeView cannot be
                    // added to another. Leaf numbering is worked out on the clone after it is
                    // added, so that its index is its place in the tree.
                    TreeNode tnClone = tn.Clone() as TreeNode;
                    tvStdRoomFileList.Nodes.Add(tnClone);
                    GetLeafNodeInfo(tnClone);
                }
                // Expanding the tree and selecting its first leaf sets the default room; changing
                // SelectedNode raises AfterSelect, which opens and previews that room.
                tvStdRoomFileList.ExpandAll();
                if (tvStdRoomFileList.GetNodeCount(true) > 0)
                {
                    TreeNode firstNode = null;
                    // The search follows first children only from the first root, so a root
                    // without children is itself taken as the leaf.
                    GetFirstLeafNode(tvStdRoomFileList.Nodes[0], ref firstNode);
                    if (firstNode != null)
                    {
                        tvStdRoomFileList.SelectedNode = firstNode;
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 初始化普通文档列表
        /// </summary>
        /// <param name="setItem"></param>
        private void InitializeGeneralDocuments(bool setItem)
        {
            // The document list is rebuilt with a null slot for each remembered path; documents
            // are opened only when GetCurrentDocument needs them.
            cmbDocuments.Items.Clear();
            m_GeneralDocumentList.Clear();

            foreach (string strDocFullName in m_GeneralDocumentFillNameList)
            {
                Document docTotal = null;
                m_GeneralDocumentList.Add(docTotal);

                cmbDocuments.Items.Add(strDocFullName);
            }

            {
                cmbDocuments.Items.Add("<Open Document...>");
            }

            // Selection happens only when asked for and when at least one real path exists besides
            // the "<Open Document...>" entry; setting the index raises SelectedIndexChanged, which
            // opens and previews it.
            if (setItem && cmbDocuments.Items.Count > 1)
            {
                cmbDocuments.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 关闭文档
        /// </summary>
        private void CloseDocuments()
        {
            // Every cached document in both lists is closed without saving; each call has its own
            // try so one failing close does not stop the rest.
            foreach (Document doc in m_GeneralDocumentList)
            {
                try
                {
                    doc.Close(false);
                }
                catch (System.Exception)
                {
                }
            }
            foreach (Document doc in m_DatebaseDocumentList)
            {
                try
                {
                    doc.Close(false);
                }
                catch (System.Exception)
                { 
                }
            }
        }

        /// <summary>
        /// 加载对话框，更新预览控件
        /// </summary>
        private void Update3DView(Document doc)
        {
            // A null document, or one with no usable view, disposes the current preview and
            // empties the host.
            PreviewControl preview = elementHost.Child as PreviewControl;

            if (doc == null)
            {
                if (preview != null)
                {
                    preview.Dispose();
                    preview = null;
                    elementHost.Child = null;
                }
                return;
            }
            // Only printable views are considered; the first 3D view is preferred and the first
            // floor plan is the fallback. The LINQ query is deferred, so the second loop runs the
            // collector again.
            FilteredElementCollector views = new FilteredElementCollector(doc);
            views.OfClass(typeof(View));
            IEnumerable<View> viewEnum = from f in views.Cast<Element>()
                                         where (f as View).CanBePrinted
                                         select f as View;
            View viewTo = null;
            foreach (View view in viewEnum)
            {
                if (view.ViewType == ViewType.ThreeD)
                {
                    viewTo = view;
                    break;
                }
            }
            if (viewTo == null)
            {
                foreach (View view in viewEnum)
                {
                    if (view.ViewType == ViewType.FloorPlan)
                    {
                        viewTo = view;
                        break;
                    }
                }
            }
            if (viewTo == null)
            {
                if (preview != null)
                {
                    preview.Dispose();
                    preview = null;
                    elementHost.Child = null;
                }
                return;
            }
            if (null != preview)
            {
                // The old preview is disposed before a new one is hosted.
                preview.Dispose();
            }
            try
            {
                // Revit raises ArgumentException here for a model that is linked into a document
                // already open, which is reported to the user.
                elementHost.Child = new PreviewControl(doc, viewTo.Id);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException e)
            {
                String text = e.ToString();
                MessageBox.Show("无法打开此模型，此模型已链接至一个或多个已打开的文档。");
            }
        }

        /// <summary>
        /// 保存界面数据
        /// </summary>
        public void SaveData()
        {
            // One value per line, in this order: database-mode flag, number of paths, each path,
            // combo index, angle text, mirror flag. ReadData reads the same order, so both methods
            // must change together.
            string tempPath = Path.GetTempPath();
            string filename = tempPath + "CrossDocCopyForm.dat";
            // FileMode.Create overwrites any earlier session file in the user's temp directory.
            FileStream fs = new FileStream(filename, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);

            sw.WriteLine(rbDbDocList.Checked);
            sw.WriteLine(m_GeneralDocumentFillNameList.Count);
            foreach (string docFullName in m_GeneralDocumentFillNameList)
            {
                sw.WriteLine(docFullName);
            }
            sw.WriteLine(cmbDocuments.SelectedIndex);
            sw.WriteLine(txbAngle.Text);
            sw.WriteLine(chkMirror.Checked);
            sw.Flush();
            sw.Close();
            fs.Close();
        }

        /// <summary>
        /// 读取界面数据
        /// </summary>
        private void ReadData()
        {
            // All cached state and the combo are cleared first, so the lists are rebuilt only from
            // the file or from the database.
            m_GeneralDocumentList.Clear();
            m_GeneralDocumentFillNameList.Clear();
            m_DatebaseDocumentList.Clear();
            m_DatebaseDocumentFillNameList.Clear();
            m_DBStdRoomList.Clear();
            m_LeafTreeNodeIndex.Clear();
            cmbDocuments.Items.Clear();

            string tempPath = Path.GetTempPath();
            string filename = tempPath + "CrossDocCopyForm.dat";
            if (!File.Exists(filename))
            {
                // With no saved session the dialog starts in database mode with the first leaf
                // selected and the file list filled but unselected.
                SetSelectDocumentState(true);
                InitializeDatebaseDocuments(true);
                InitializeGeneralDocuments(false);
                return;
            }
            FileStream fs = new FileStream(filename, FileMode.Open);
            StreamReader sr = new StreamReader(fs);
            sr.BaseStream.Seek(0, SeekOrigin.Begin);

            // bool.ToString wrote "True" or "False", which Convert.ToBoolean reads back; the mode
            // is set before the tree is built.
            bool isDatebase = Convert.ToBoolean(sr.ReadLine());
            SetSelectDocumentState(isDatebase);
            InitializeDatebaseDocuments(rbDbDocList.Checked);

            m_GeneralDocumentFillNameList.Clear();
            int count = Convert.ToInt32(sr.ReadLine());
            for (int i = 0; i < count; i++)
            {
                string docFullName = sr.ReadLine();
                // Paths no longer on disk are dropped, so fewer entries than the saved count may
                // be kept and the saved index may shift.
                if (File.Exists(docFullName))
                {
                    m_GeneralDocumentFillNameList.Add(docFullName);
                }
            }
            InitializeGeneralDocuments(rbGeneralDocList.Checked);
            int index = Convert.ToInt32(sr.ReadLine());
            if (!rbDbDocList.Checked)
            {
                // An index past the end falls back to the first entry when there is at least one
                // real path besides "<Open Document...>".
                if (index < cmbDocuments.Items.Count)
                {
                    cmbDocuments.SelectedIndex = index;
                }
                else if (cmbDocuments.Items.Count > 1)
                {
                    cmbDocuments.SelectedIndex = 0;
                }
            }
            txbAngle.Text = sr.ReadLine();
            chkMirror.Checked = Convert.ToBoolean(sr.ReadLine());

            sr.Close();
            fs.Close();
        }

        /// <summary>
        /// 构件预览对话框加载
        /// </summary>
        private void ImportGroupForm_Load(object sender, EventArgs e)
        {
            // The saved session is restored before the form is shown, which fills the tree, combo,
            // angle and mirror box.
            ReadData();

            ToolTip tip = new ToolTip();
            tip.InitialDelay = 500;
            tip.AutoPopDelay = 3000;
            tip.ReshowDelay = 50;
            tip.ShowAlways = true;
            tip.SetToolTip(this.btnClearGeneralDocList, "清空普通文件目录");
        }

        /// <summary>
        /// 对话框关闭
        /// </summary>
        private void ImportGroupForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, including closing the window from its title bar, skips all checks: documents
            // are closed and the session is still saved.
            if (DialogResult == DialogResult.Cancel)
            {
                CloseDocuments();
                SaveData();
                return;
            }
            // Closing with OK is refused while no leaf room is selected in database mode, or while
            // no listed file is selected in file mode.
            if (rbDbDocList.Checked && FindSelectedStdRoomIndex() == -1)
            {
                System.Windows.Forms.MessageBox.Show("未指定源文档", "鸿业提示");
                e.Cancel = true;
                return;
            }
            // Index Count - 1 is the "<Open Document...>" entry, not a document, so it counts as
            // no choice.
            if (!rbDbDocList.Checked && (cmbDocuments.SelectedIndex < 0 || cmbDocuments.SelectedIndex >= cmbDocuments.Items.Count - 1))
            {
                System.Windows.Forms.MessageBox.Show("未指定源文档", "鸿业提示");
                e.Cancel = true;
                return;
            }
            // The checked type names are handed over before the documents are closed.
            m_ElementSelector.CheckedCategoryNames = CheckedTypeList();
            SaveData();
            CloseDocuments();
        }

        /// <summary>
        /// 获取所有选中的类型列表
        /// </summary>
        /// <returns></returns>
        private List<string> CheckedTypeList()
        {
            List<string> checkedList = new List<string>();
            for (int i = 0; i < chblFilter.Items.Count; i++)
            {
                bool f = chblFilter.GetItemChecked(i);
                if (f)
                {
                    // GetItemText returns the type name string that was added as the item.
                    checkedList.Add(chblFilter.GetItemText(chblFilter.Items[i]));
                }
            }
            return checkedList;
        }

        /// <summary>
        /// 指定角度
        /// </summary>
        private void btnSetAngle_Click(object sender, System.EventArgs e)
        {
            // This button also closes the dialog with OK, so the flag is set just before the
            // close.
            m_SettingAngle = true;
        }

        /// <summary>
        /// 点击"OK"按钮关闭对话框时清除指定角度标志
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            m_SettingAngle = false;
        }

        /// <summary>
        /// 鉴定度数范围是否正确
        /// </summary>
        private void txbAngle_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Only whole numbers are accepted: text like "12.5" throws FormatException and
                // numbers beyond Int32 throw OverflowException, both rejected; values whose
                // absolute size Geometry.GreaterThan finds above 360 are rejected too. Cancelling
                // keeps focus in the box.
                int i = int.Parse(txbAngle.Text);
                if (Geometry.GreaterThan(Math.Abs(i), 360.0))
                {
                    System.Windows.Forms.MessageBox.Show("角度范围无效，应该在：-360～360之间", "鸿业提示");
                    e.Cancel = true;
                    return;
                }
            }
            catch (System.FormatException)
            {
                System.Windows.Forms.MessageBox.Show("角度范围无效，应该在：-360～360之间", "鸿业提示");
                e.Cancel = true;
            }
            catch (System.OverflowException)
            {
                System.Windows.Forms.MessageBox.Show("角度范围无效，应该在：-360～360之间", "鸿业提示");
                e.Cancel = true;
            }
        }

        // 使用数据库文件
        private void rbDbDocList_CheckedChanged(object sender, EventArgs e)
        {
            // Only this radio button is wired; checking rbGeneralDocList unchecks it and so also
            // runs this handler.
            if (rbDbDocList.Checked)
            {
                cmbDocuments.Enabled = false;
                tvStdRoomFileList.Enabled = true;
                if (tvStdRoomFileList.GetNodeCount(true) > 0)
                {
                    TreeNode firstNode = null;
                    GetFirstLeafNode(tvStdRoomFileList.Nodes[0], ref firstNode);
                    if (firstNode != null)
                    {
                        tvStdRoomFileList.SelectedNode = firstNode;
                    }
                }
                // The refresh is called explicitly here as well as through AfterSelect, so the
                // preview matches the tree even when the selected node did not change.
                Document doc = GetCurrentDocument();
                Update3DView(doc);
                UpdateCheckedTypeList(doc);
            }
            else
            {
                tvStdRoomFileList.Enabled = false;
                cmbDocuments.Enabled = true;
                // Setting SelectedIndex to its current value raises no event, so when index 0 is
                // already selected the refresh is done here directly; otherwise selecting 0 raises
                // SelectedIndexChanged, which does it.
                if (cmbDocuments.SelectedIndex == 0)
                {
                    Document doc = GetCurrentDocument();
                    Update3DView(doc);
                    UpdateCheckedTypeList(doc);
                }
                else if (cmbDocuments.Items.Count > 1)
                {
                    cmbDocuments.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// 设置选择文档的类型
        /// </summary>
        /// <param name="isDatebase"></param>
        private void SetSelectDocumentState(bool isDatebase)
        {
            if (isDatebase)
            {
                // Both buttons are set explicitly; changing rbDbDocList.Checked raises
                // rbDbDocList_CheckedChanged, which during ReadData runs before the tree and combo
                // are filled.
                rbDbDocList.Checked = true;
                rbGeneralDocList.Checked = false;
                cmbDocuments.Enabled = false;
                tvStdRoomFileList.Enabled = true;
            }
            else
            {
                rbGeneralDocList.Checked = true;
                rbDbDocList.Checked = false;
                tvStdRoomFileList.Enabled = false;
                cmbDocuments.Enabled = true;
            }
        }

        /// <summary>
        /// 构件分类树列表
        /// </summary>
        private void tvStdRoomFileList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selecting a folder node gives index -1, so GetCurrentDocument returns null and both
            // the preview and type list are cleared.
            Document doc = GetCurrentDocument();
            Update3DView(doc);
            UpdateCheckedTypeList(doc);
        }

        /// <summary>
        /// Checks every type in the filter list.
        /// </summary>
        private void btnSelAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chblFilter.Items.Count; i++)
            {
                chblFilter.SetItemChecked(i, true);
            }
        }

        /// <summary>
        /// Unchecks every type in the filter list.
        /// </summary>
        private void btnSelNone_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chblFilter.Items.Count; i++)
            {
                chblFilter.SetItemChecked(i, false);
            }
        }

        /// <summary>
        /// Flips each item's checked state, e.g. a checked type becomes unchecked.
        /// </summary>
        private void btnSelContrary_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chblFilter.Items.Count; i++)
            {
                bool f = !chblFilter.GetItemChecked(i);
                chblFilter.SetItemChecked(i, f);
            }
        }

        #region 辅助方法区

        /// <summary>
        /// 是否选中树的节点
        /// </summary>
        private bool SelectedStdRoomNode()
        {
            // True only for a selected node with no children; folders with children count as not
            // selected.
            TreeNode node = tvStdRoomFileList.SelectedNode;
            if (node == null)
            {
                return false;
            }
            if (node.FirstNode != null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 寻找选中的树节点
        /// </summary>
        /// <returns></returns>
        private int FindSelectedStdRoomIndex()
        {
            // Returns -1 for no selection, a folder, or a leaf whose Tag is not in
            // m_DBStdRoomList.
            if (!SelectedStdRoomNode())
            {
                return -1;
            }

            // The selected leaf's room tag is looked up in m_DBStdRoomList. Its position there is
            // the index into the standard-room, document and name lists, which are filled in the
            // same order.
            int orgIndex = m_DBStdRoomList.IndexOf(tvStdRoomFileList.SelectedNode.Tag as DbStandardRoom);
            return orgIndex;
        }

        /// <summary>
        /// 获取叶子节点信息
        /// </summary>
        private void GetLeafNodeInfo(TreeNode tnParent)
        {
            // Walks the tree depth-first. Each leaf tagged with a DbStandardRoom is appended in
            // step to the room, document and name lists, with a null document slot that
            // GetCurrentDocument fills later.
            if (tnParent == null)
            {
                return;
            }
            if (tnParent.GetNodeCount(false) == 0)
            {
                DbStandardRoom stdRoom = tnParent.Tag as DbStandardRoom;
                if (stdRoom == null)
                {
                    // A leaf with no room tag gets the folder icon and no list entry, so selecting
                    // it yields no document.
                    tnParent.ImageIndex = 0;
                    tnParent.SelectedImageIndex = 0;
                    return;
                }
                m_DBStdRoomList.Add(stdRoom);
                string name = stdRoom.DbObject.Name;
                Document doc = null;
                m_DatebaseDocumentList.Add(doc);
                m_DatebaseDocumentFillNameList.Add(name);

                int currentLevel = 0;
                // The number starts from the leaf's own position, counted from 1, and
                // GetNodeNumber adds each ancestor's position at a higher power of ten.
                int currentNumber = tnParent.Index + 1;
                GetNodeNumber(tnParent, ref currentLevel, ref currentNumber);
                m_LeafTreeNodeIndex.Add(currentNumber);
                // Image 1 is the room icon and image 0 the folder icon in imageListStdRoomList.
                tnParent.ImageIndex = 1;
                tnParent.SelectedImageIndex = 1;
                return;
            }
            tnParent.ImageIndex = 0;
            tnParent.SelectedImageIndex = 0;

            foreach (TreeNode tnSub in tnParent.Nodes)
            {
                GetLeafNodeInfo(tnSub);
            }
        }

        /// <summary>
        /// 获取每一个叶子节点的唯一数值标识
        /// </summary>
        /// <param name="tnCurrentNode"></param>
        /// <param name="currentLevel"></param>
        /// <param name="currentNumber"></param>
        private void GetNodeNumber(TreeNode tnCurrentNode, ref int currentLevel, ref int currentNumber)
        {
            // Adds (parent.Index + 1) * 10^level for each ancestor, stopping at a root. Example: a
            // leaf at index 2 starts at 3; its parent at index 0 adds 1 * 10 giving 13; that
            // parent's root at index 1 adds 2 * 100 giving 213.
            if (tnCurrentNode == null)
            {
                return;
            }
            TreeNode parentNode = tnCurrentNode.Parent;
            if (parentNode == null)
            {
                return;
            }
            currentLevel++;
            currentNumber += (parentNode.Index + 1) * (int)Math.Pow((double)10, (double)currentLevel);

            GetNodeNumber(parentNode, ref currentLevel, ref currentNumber);
        }

        /// <summary>
        /// 获取第一个叶子节点
        /// </summary>
        private void GetFirstLeafNode(TreeNode tnRootNode, ref TreeNode firstNode)
        {
            // Follows FirstNode down until a node has no children and returns that node through
            // firstNode; a null start leaves firstNode unchanged.
            if (tnRootNode == null)
            {
                return;
            }
            TreeNode tnFirstChildNode = tnRootNode.FirstNode;
            if (tnFirstChildNode == null)
            {
                firstNode = tnRootNode;
                return;
            }
            GetFirstLeafNode(tnFirstChildNode, ref firstNode);
        }

        /// <summary>
        /// 清空普通文件目录，更新界面
        /// </summary>
        private void btnClearGeneralDocList_Click(object sender, EventArgs e)
        {
            // Leaves only the "<Open Document...>" entry; clearing the items also clears the combo
            // selection, so in file mode GetCurrentDocument returns null and the preview and type
            // list empty, while in database mode they refresh for the current room.
            m_GeneralDocumentFillNameList.Clear();
            m_GeneralDocumentList.Clear();
            cmbDocuments.Items.Clear();
            cmbDocuments.Items.Add("<Open Document...>");

            Document doc = GetCurrentDocument();
            Update3DView(doc);
            UpdateCheckedTypeList(doc);
        }

        #endregion

        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Holds the remembered file paths followed by the "&lt;Open Document...&gt;" entry;
        /// enabled only in file mode.
        /// </summary>
        private Assist.HYComboBox cmbDocuments;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Whole degrees as text, read and written by the Angle property and checked by
        /// txbAngle_Validating.
        /// </summary>
        private System.Windows.Forms.TextBox txbAngle;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnSetAngle;
        private System.Windows.Forms.CheckBox chkMirror;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton rbDbDocList;
        private System.Windows.Forms.RadioButton rbGeneralDocList;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnSelContrary;
        private System.Windows.Forms.Button btnSelNone;
        private System.Windows.Forms.Button btnSelAll;
        /// <summary>
        /// Type names of the current source document; the checked ones become
        /// ElementSelector.CheckedCategoryNames on an OK close.
        /// </summary>
        private System.Windows.Forms.CheckedListBox chblFilter;
        /// <summary>
        /// Category tree whose leaves carry DbStandardRoom tags; enabled only in database mode.
        /// </summary>
        private System.Windows.Forms.TreeView tvStdRoomFileList;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Hosts the PreviewControl that Update3DView creates and disposes.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost elementHost;
        private System.Windows.Forms.ImageList imageListStdRoomList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnClearGeneralDocList;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the cached Revit documents are closed
            // in FormClosing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrossDocCopyForm));
            this.cmbDocuments = new Assist.HYComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txbAngle = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnSetAngle = new System.Windows.Forms.Button();
            this.chkMirror = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.rbDbDocList = new System.Windows.Forms.RadioButton();
            this.rbGeneralDocList = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnClearGeneralDocList = new System.Windows.Forms.Button();
            this.tvStdRoomFileList = new System.Windows.Forms.TreeView();
            this.imageListStdRoomList = new System.Windows.Forms.ImageList(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnSelContrary = new System.Windows.Forms.Button();
            this.btnSelNone = new System.Windows.Forms.Button();
            this.btnSelAll = new System.Windows.Forms.Button();
            this.chblFilter = new System.Windows.Forms.CheckedListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbDocuments
            // 
            this.cmbDocuments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.cmbDocuments.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDocuments.FormattingEnabled = true;
            this.cmbDocuments.Location = new System.Drawing.Point(17, 292);
            this.cmbDocuments.Name = "cmbDocuments";
            this.cmbDocuments.Size = new System.Drawing.Size(181, 20);
            this.cmbDocuments.TabIndex = 4;
            this.cmbDocuments.SelectedIndexChanged += new System.EventHandler(this.cmbDocuments_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 272);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 12);
            this.label1.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(510, 258);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "旋转角度：";
            // 
            // txbAngle
            // 
            this.txbAngle.Location = new System.Drawing.Point(579, 255);
            this.txbAngle.Name = "txbAngle";
            this.txbAngle.Size = new System.Drawing.Size(24, 21);
            this.txbAngle.TabIndex = 9;
            this.txbAngle.Text = "0";
            this.txbAngle.Validating += new System.ComponentModel.CancelEventHandler(this.txbAngle_Validating);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(609, 256);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 12);
            this.label4.TabIndex = 10;
            this.label4.Text = "°";
            // 
            // btnSetAngle
            // 
            this.btnSetAngle.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSetAngle.Location = new System.Drawing.Point(642, 253);
            this.btnSetAngle.Name = "btnSetAngle";
            this.btnSetAngle.Size = new System.Drawing.Size(106, 23);
            this.btnSetAngle.TabIndex = 11;
            this.btnSetAngle.Text = "图上指定角度";
            this.btnSetAngle.UseVisualStyleBackColor = true;
            this.btnSetAngle.Click += new System.EventHandler(this.btnSetAngle_Click);
            // 
            // chkMirror
            // 
            this.chkMirror.AutoSize = true;
            this.chkMirror.Location = new System.Drawing.Point(512, 285);
            this.chkMirror.Name = "chkMirror";
            this.chkMirror.Size = new System.Drawing.Size(72, 16);
            this.chkMirror.TabIndex = 12;
            this.chkMirror.Text = "是否镜像";
            this.chkMirror.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(601, 308);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(70, 23);
            this.btnOk.TabIndex = 13;
            this.btnOk.Text = "插入";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(678, 308);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 23);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "退出";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // rbDbDocList
            // 
            this.rbDbDocList.AutoSize = true;
            this.rbDbDocList.Location = new System.Drawing.Point(8, 17);
            this.rbDbDocList.Name = "rbDbDocList";
            this.rbDbDocList.Size = new System.Drawing.Size(107, 16);
            this.rbDbDocList.TabIndex = 16;
            this.rbDbDocList.TabStop = true;
            this.rbDbDocList.Text = "数据库文件列表";
            this.rbDbDocList.UseVisualStyleBackColor = true;
            this.rbDbDocList.CheckedChanged += new System.EventHandler(this.rbDbDocList_CheckedChanged);
            // 
            // rbGeneralDocList
            // 
            this.rbGeneralDocList.AutoSize = true;
            this.rbGeneralDocList.Location = new System.Drawing.Point(8, 270);
            this.rbGeneralDocList.Name = "rbGeneralDocList";
            this.rbGeneralDocList.Size = new System.Drawing.Size(95, 16);
            this.rbGeneralDocList.TabIndex = 17;
            this.rbGeneralDocList.TabStop = true;
            this.rbGeneralDocList.Text = "普通文件目录";
            this.rbGeneralDocList.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnClearGeneralDocList);
            this.groupBox1.Controls.Add(this.tvStdRoomFileList);
            this.groupBox1.Controls.Add(this.rbGeneralDocList);
            this.groupBox1.Controls.Add(this.cmbDocuments);
            this.groupBox1.Controls.Add(this.rbDbDocList);
            this.groupBox1.Location = new System.Drawing.Point(4, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(233, 327);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "源文档：";
            // 
            // btnClearGeneralDocList
            // 
            this.btnClearGeneralDocList.Image = global::Transfer.Properties.Resources.remove;
            this.btnClearGeneralDocList.Location = new System.Drawing.Point(204, 290);
            this.btnClearGeneralDocList.Name = "btnClearGeneralDocList";
            this.btnClearGeneralDocList.Size = new System.Drawing.Size(23, 23);
            this.btnClearGeneralDocList.TabIndex = 34;
            this.btnClearGeneralDocList.UseVisualStyleBackColor = true;
            this.btnClearGeneralDocList.Click += new System.EventHandler(this.btnClearGeneralDocList_Click);
            // 
            // tvStdRoomFileList
            // 
            this.tvStdRoomFileList.HideSelection = false;
            this.tvStdRoomFileList.ImageIndex = 0;
            this.tvStdRoomFileList.ImageList = this.imageListStdRoomList;
            this.tvStdRoomFileList.Location = new System.Drawing.Point(17, 40);
            this.tvStdRoomFileList.Name = "tvStdRoomFileList";
            this.tvStdRoomFileList.SelectedImageIndex = 0;
            this.tvStdRoomFileList.Size = new System.Drawing.Size(210, 224);
            this.tvStdRoomFileList.TabIndex = 33;
            this.tvStdRoomFileList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvStdRoomFileList_AfterSelect);
            // 
            // imageListStdRoomList
            // 
            this.imageListStdRoomList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListStdRoomList.ImageStream")));
            this.imageListStdRoomList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListStdRoomList.Images.SetKeyName(0, "folder.ico");
            this.imageListStdRoomList.Images.SetKeyName(1, "RAC.ico");
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnSelContrary);
            this.groupBox2.Controls.Add(this.btnSelNone);
            this.groupBox2.Controls.Add(this.btnSelAll);
            this.groupBox2.Controls.Add(this.chblFilter);
            this.groupBox2.Location = new System.Drawing.Point(505, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(243, 241);
            this.groupBox2.TabIndex = 19;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "类型过滤";
            // 
            // btnSelContrary
            // 
            this.btnSelContrary.Location = new System.Drawing.Point(174, 96);
            this.btnSelContrary.Name = "btnSelContrary";
            this.btnSelContrary.Size = new System.Drawing.Size(60, 23);
            this.btnSelContrary.TabIndex = 4;
            this.btnSelContrary.Text = "反  选";
            this.btnSelContrary.UseVisualStyleBackColor = true;
            this.btnSelContrary.Click += new System.EventHandler(this.btnSelContrary_Click);
            // 
            // btnSelNone
            // 
            this.btnSelNone.Location = new System.Drawing.Point(174, 57);
            this.btnSelNone.Name = "btnSelNone";
            this.btnSelNone.Size = new System.Drawing.Size(60, 23);
            this.btnSelNone.TabIndex = 3;
            this.btnSelNone.Text = "全不选";
            this.btnSelNone.UseVisualStyleBackColor = true;
            this.btnSelNone.Click += new System.EventHandler(this.btnSelNone_Click);
            // 
            // btnSelAll
            // 
            this.btnSelAll.Location = new System.Drawing.Point(174, 19);
            this.btnSelAll.Name = "btnSelAll";
            this.btnSelAll.Size = new System.Drawing.Size(60, 23);
            this.btnSelAll.TabIndex = 2;
            this.btnSelAll.Text = "全  选";
            this.btnSelAll.UseVisualStyleBackColor = true;
            this.btnSelAll.Click += new System.EventHandler(this.btnSelAll_Click);
            // 
            // chblFilter
            // 
            this.chblFilter.CheckOnClick = true;
            this.chblFilter.FormattingEnabled = true;
            this.chblFilter.HorizontalScrollbar = true;
            this.chblFilter.Location = new System.Drawing.Point(8, 20);
            this.chblFilter.Name = "chblFilter";
            this.chblFilter.Size = new System.Drawing.Size(159, 212);
            this.chblFilter.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.elementHost);
            this.panel1.Location = new System.Drawing.Point(242, 27);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(257, 303);
            this.panel1.TabIndex = 20;
            // 
            // elementHost
            // 
            this.elementHost.BackColor = System.Drawing.Color.White;
            this.elementHost.Location = new System.Drawing.Point(0, 0);
            this.elementHost.Name = "elementHost";
            this.elementHost.Size = new System.Drawing.Size(255, 301);
            this.elementHost.TabIndex = 1;
            this.elementHost.Text = "elementHost1";
            this.elementHost.Child = null;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(243, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 21;
            this.label2.Text = "标准间预览";
            // 
            // CrossDocCopyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(753, 340);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.chkMirror);
            this.Controls.Add(this.btnSetAngle);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txbAngle);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CrossDocCopyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "做法插入";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImportGroupForm_FormClosing);
            this.Load += new System.EventHandler(this.ImportGroupForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
