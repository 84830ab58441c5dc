/*
 * Dialog that runs inside a Revit external command: it lists the stored selection sets, lets the
 * user tick which component types of the chosen set to keep, rename sets in place, and then either
 * confirm or go back to pick new elements. The list box mirrors
 * m_SelectionSetManager.SelectionSetList by index, and the checked list box mirrors the chosen
 * set's TypeSelectedStateList by index, so the handlers write check states straight back into the
 * shared manager. When the chosen set changes, and when chblFilter raises SelectedIndexChanged,
 * the set's element ids are resolved in the active document and made the Revit selection; closing
 * the form clears that selection. SelectElements, SelectedTypeList, Tolerance and
 * DialogResultIsSelecteElement expose the outcome, and an OK close without the pick flag saves the
 * tolerance text to a temp file that the next Load reads back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Transfer.CommonUnit;
using Transfer.SingleFloor;
using Transfer.Utils;
using Assist;
using Rectangle = System.Drawing.Rectangle;
using Form = System.Windows.Forms.Form;
namespace Transfer.CrossFloor
{
    /// <summary>
    /// 实体选择窗口，包括选择集选择，类型选择
    /// </summary>
    public class TransformTypeForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnSelNone;
        private System.Windows.Forms.Button btnSelAll;
        private System.Windows.Forms.CheckedListBox chblFilter;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnSelContrary;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListBox LBSelectionSet;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Made invisible by the designer together with its two labels, so the user never edits it;
        /// its text is either the default set in InitializeData or the line read by
        /// LoadCompornentData.
        /// </summary>
        private System.Windows.Forms.TextBox tbTolerance;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnAddSet;
        /// <summary>
        /// Read-only, borderless hint text inside the selection set group; no code reads it.
        /// </summary>
        private System.Windows.Forms.TextBox textBox1;
        /// <summary>
        /// 获得是否选择实体，退出窗口点击的是否是获得要复制实体的按钮
        /// </summary>
        public bool DialogResultIsSelecteElement
        {
            // True only when the form was last closed through btnAddSet, whose Click runs before
            // the OK close; btnOk resets it to false.
            get { return m_DialogResultIsSelecteElement; }
        }

        // 保存revit相关变量
        private ExternalCommandData m_Revit;

        /// <summary>
        /// Shared with the creator of the form, not copied: type check states and renamed set names
        /// are written into its sets directly. Its SelectionSetList order must match
        /// LBSelectionSet's item order, because every handler maps a list box index straight to a
        /// set.
        /// </summary>
        private SelectionSetManager m_SelectionSetManager;

        /// <summary>
        /// Also decides whether TransformTypeForm_FormClosing checks for a non-empty set and at
        /// least one ticked type; when true those checks are skipped.
        /// </summary>
        private bool m_DialogResultIsSelecteElement;

        /// <summary>
        /// 构造函数，设置了选择集管理器和revit值
        /// </summary>
        /// <param name="cmdData">外部传入的revit</param>
        /// <param name="selectionSetManager">选择集管理器</param>
        public TransformTypeForm(ExternalCommandData cmdData, SelectionSetManager selectionSetManager)
        {
            // 保存revit
            m_Revit = cmdData;
            // InitializeData reads this manager, so it has to be assigned before that call.
            m_SelectionSetManager = selectionSetManager;

            // Creates the controls that InitializeData fills, so it must come first.
            InitializeComponent();

            // Runs before the Load event, so the 300 mm default it sets can still be replaced by
            // the saved value in TransformTypeForm_Load.
            InitializeData();

            // The overlay editor is a field initializer, so it already exists here, but it is not
            // part of InitializeComponent; its key handlers are wired by hand.
            this.m_TextEditBox.KeyDown +=new KeyEventHandler(TextEditBox_KeyDown);
            this.m_TextEditBox.PreviewKeyDown += new PreviewKeyDownEventHandler(TextEditBox_PreviewKeyDown);
            this.m_TextEditBox.ImeMode = System.Windows.Forms.ImeMode.OnHalf;
            // Shown only while a set name is being edited after a double-click.
            this.m_TextEditBox.Visible = false;
        }


        /// <summary>
        /// 初始化对话框数据
        /// </summary>
        protected void InitializeData()
        {
             foreach (SelectionSet ss in m_SelectionSetManager.SelectionSetList)
             {
                 LBSelectionSet.Items.Add(ss.SetName);
             }

             if (LBSelectionSet.Items.Count > 0)
             {
                 // The last set in the list is preselected; with no sets nothing is selected, and
                 // UpdateTypeStateList and Highlight then do nothing or select nothing.
                 LBSelectionSet.SelectedIndex = LBSelectionSet.Items.Count - 1;
             }

             UpdateTypeStateList();

            // Tolerance in millimetres; Tolerance() converts it to feet.
            this.tbTolerance.Text = "300";

            this.Highlight();
        }

        /// <summary>
        /// 依照当前选择集信息更新类型过滤列表
        /// </summary>
        private void UpdateTypeStateList()
        {
            // With no set selected there is nothing to mirror, and the filter list keeps whatever
            // items it already had.
            if (LBSelectionSet.SelectedIndex < 0)
            {
                return;
            }

            chblFilter.Focus();

            SelectionSet selectionSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];

            // Rebuilt from scratch so that item i is always TypeSelectedStateList[i]; the
            // check-all, uncheck-all, invert and SelectedIndexChanged handlers rely on that index
            // match.
            chblFilter.Items.Clear();

            for (int i = 0; i < selectionSet.TypeSelectedStateList.Count; i++)
            {
                SelectionSet.TypeSelectedState typeState = selectionSet.TypeSelectedStateList[i];
                string itemName = typeState.TheType.m_Category;
                // Counts how many states share this category, itself included. Example: categories
                // A, A, B with types t1, t2, t3 give the items "A(t1)", "A(t2)" and "B", so
                // entries of one category stay distinguishable.
                List<SelectionSet.TypeSelectedState> filterList = selectionSet.TypeSelectedStateList.FindAll(
                    delegate(SelectionSet.TypeSelectedState s) { return s.TheType.m_Category.CompareTo(itemName) == 0; });

                if (filterList.Count > 1)
                {
                    itemName += "(" + typeState.TheType.m_Type + ")";
                }
                chblFilter.Items.Add(itemName);
                // Index i is valid because exactly one item was added per loop pass.
                chblFilter.SetItemChecked(i, typeState.TheChecked);
            }
        }

        /// <summary>
        /// 获得并更新当前的选择要复制的构件
        /// </summary>
        /// <returns>被选择对象集合</returns>
        public List<Element> SelectElements()
        {
            List<Element> selectElements = new List<Element>();
            
            // Returns an empty list, not null, when no set is selected.
            if (LBSelectionSet.SelectedIndex < 0)
            {
                return selectElements;
            }

            Autodesk.Revit.DB.Document documentToTransFrom = m_Revit.Application.ActiveUIDocument.Document;
            SelectionSet selectionSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];

            foreach (ElementId id in selectionSet.SelectedElementIdList)
            {
                Element element = null;
                // Ids that throw or resolve to null are skipped, so the result can be shorter than
                // SelectedElementIdList, for example when elements were deleted since the set was
                // stored.
                try
                {
                    element = documentToTransFrom.GetElement(id);
                }
                catch (System.Exception)  
                {
                    continue;
                }
                if (element != null)
                {
                    selectElements.Add(element);
                }
            }

            return selectElements;
        }

        /// <summary>
        /// 获得要复制的构件类型
        /// </summary>
        /// <returns>构件类型列表</returns>
        public List<ComponentType> SelectedTypeList()
        {
            // Returns the types of the current set whose TheChecked is true, in the set's own
            // order; empty when no set is selected or nothing is ticked.
            List<ComponentType> typeList = new List<ComponentType>();

            if (LBSelectionSet.SelectedIndex < 0)
            {
                return typeList;
            }

            SelectionSet selectionSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];

            foreach (SelectionSet.TypeSelectedState typeState in selectionSet.TypeSelectedStateList)
            {
                if (typeState.TheChecked)
                {
                    typeList.Add(typeState.TheType);
                }
            }

            return typeList;
        }

        /// <summary>
        /// 获得对话框取值的精度，已英尺为单位
        /// </summary>
        /// <returns>精度数值</returns>
        public double Tolerance()
        {
            double mmTolerance = Convert.ToDouble(this.tbTolerance.Text);

            // The dialog works in millimetres; the value handed out goes through Common.MmToFeet.
            return Common.MmToFeet(mmTolerance);
        }

        #region 按钮事件响应
        /// <summary>
        /// 响应全选按钮事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件值</param>
        private void btnSelAll_Click(object sender, EventArgs e)
        {

            if (LBSelectionSet.SelectedIndex < 0)
            {
                return;
            }

            SelectionSet selectionSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];

            List<SelectionSet.TypeSelectedState> typeStateList = selectionSet.TypeSelectedStateList;

            // Loops over the checked list box item count and indexes the state list with the same
            // i, relying on the one-to-one order UpdateTypeStateList builds.
            for (int i = 0; i < chblFilter.Items.Count; i++)
            {
                chblFilter.SetItemChecked(i, true);

                typeStateList[i].TheChecked = true;
            }

            // Assigns the same list object back, so the set receives the changed states through
            // its property setter as well as by reference.
            selectionSet.TypeSelectedStateList = typeStateList;
        }

        /// <summary>
        /// 响应全不选按钮事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件值</param>
        private void btnSelNone_Click(object sender, EventArgs e)
        {
            if (LBSelectionSet.SelectedIndex < 0)
            {
                return;
            }

            SelectionSet selectionSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];

            List<SelectionSet.TypeSelectedState> typeStateList = selectionSet.TypeSelectedStateList;

            for (int i = 0; i < chblFilter.Items.Count; i++)
            {
                chblFilter.SetItemChecked(i, false);

                typeStateList[i].TheChecked = false;
            }

            selectionSet.TypeSelectedStateList = typeStateList;
        }

        /// <summary>
        /// 响应反选按钮事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件值</param>
        private void btnSelContrary_Click(object sender, EventArgs e)
        {
            if (LBSelectionSet.SelectedIndex < 0)
            {
                return;
            }

            SelectionSet selectionSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];

            List<SelectionSet.TypeSelectedState> typeStateList = selectionSet.TypeSelectedStateList;

            for (int i = 0; i < chblFilter.Items.Count; i++)
            {
                // Flips each item individually, so ticked and unticked items swap roles.
                bool checkState = !chblFilter.GetItemChecked(i);

                chblFilter.SetItemChecked(i, checkState);

                typeStateList[i].TheChecked = checkState;
            }

            selectionSet.TypeSelectedStateList = typeStateList;
        }

        /// <summary>
        /// 响应精度校验事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件值</param>
        private void tbTolerance_Validating(object sender , CancelEventArgs e)
        {
            try
            {
                // Only whole numbers pass: "12.5" or "abc" raises FormatException, a value beyond
                // Int32 raises OverflowException, and "-5" or "1500" fails the range check. Each
                // case sets e.Cancel, which keeps focus in the box until the text is valid.
                int currentNumber = Int32.Parse(this.tbTolerance.Text);
                if (currentNumber < 0 || currentNumber > 1000)
                {
                    MessageBox.Show("请输入一个0到1000的整数." , "鸿业提示");
                    e.Cancel = true;
                }
            }
            catch (FormatException)
            {
                MessageBox.Show("请输入一个0到1000的整数." , "鸿业提示");
                e.Cancel = true;
            }
            catch (OverflowException)
            {
                MessageBox.Show("请输入一个0到1000的整数." , "鸿业提示");
                e.Cancel = true;
            }
        }


        /// <summary>
        /// 窗口加载事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件值</param>
        private void TransformTypeForm_Load(object sender, EventArgs e)
        {
            // Replaces the default tolerance with the value saved by the last confirmed dialog,
            // when that file exists.
            LoadCompornentData();
        }

        /// <summary>
        /// 响应窗口关闭事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件值</param>
        private void TransformTypeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form form = (Form)sender;
            // Only an OK result is validated and saved; btnOk and btnAddSet both carry
            // DialogResult.OK, while Cancel and the close box skip straight to clearing the
            // selection.
            if (form.DialogResult == DialogResult.OK)
            {
                // Confirming with btnOk requires at least one stored selection set and at least
                // one ticked type, otherwise the close is cancelled and the dialog stays open.
                if (!m_DialogResultIsSelecteElement)
                {
                    if (!m_DialogResultIsSelecteElement && m_SelectionSetManager.SelectionSetList.Count < 1)
                    {
                        MessageBox.Show("当前选择集为空，请先选择实体", "鸿业提示");

                        e.Cancel = true;
                        return;
                    }

                    int i = 0;
                    int num = 0;
                    for (; i < chblFilter.Items.Count; i++)
                    {
                        if (chblFilter.GetItemChecked(i))
                        {
                            num++;
                        }
                    }
                    if (num == 0)
                    {
                        MessageBox.Show("当前选择集为空，过滤条件过滤掉了所有类型", "鸿业提示");

                        e.Cancel = true;
                        return;
                    }
                }

                // Persists the tolerance text before the names are copied back.
                SaveCompornentData();

                // Writes every list box name, including in-place renames, back into the set at the
                // same index.
                for (int selsetindex = 0; selsetindex < LBSelectionSet.Items.Count; ++selsetindex)
                {
                    m_SelectionSetManager.SelectionSetList[selsetindex].SetName =  LBSelectionSet.Items[selsetindex].ToString();
                }
            }

            // Runs on every close, including Cancel and a refused OK, so the preview selection
            // made by Highlight does not stay in Revit.
            UIDocument uidoc = m_Revit.Application.ActiveUIDocument;
            Selection current = uidoc.Selection;
            RevitVersionFuncs.ClearSelection(current);
        }
        #endregion


        /// <summary>
        /// 加载对话框数据
        /// </summary>
        private void LoadCompornentData()
        {
            string tempDrir = Path.GetTempPath();
            // The file lives in the user's temp folder and holds just the tolerance text on its
            // first line; when it is missing the current text is kept.
            string dataFile = tempDrir + "CrossFloorTransformTypeForm.dat";
            if (!File.Exists(dataFile))
            {
                return;
            }
            FileStream fileStreamer = new FileStream(dataFile, FileMode.Open);
            StreamReader reader = new StreamReader(fileStreamer);
            reader.BaseStream.Seek(0, SeekOrigin.Begin);
            this.tbTolerance.Text = reader.ReadLine();

            reader.Close();
            fileStreamer.Close();
        }

        /// <summary>
        /// 保存对话框数据
        /// </summary>
        private void SaveCompornentData()
        {
            string tempDrir = Path.GetTempPath();
            string dataFile = tempDrir + "CrossFloorTransformTypeForm.dat";

            // FileMode.Create replaces any earlier file, so only the latest tolerance is kept.
            FileStream fileStreamer = new FileStream(dataFile, FileMode.Create);
            StreamWriter sw = new StreamWriter(fileStreamer);

            sw.WriteLine(this.tbTolerance.Text);

            sw.Flush();
            sw.Close();
            fileStreamer.Close();
        }

        /// <summary>
        /// 对选择的实体高亮显示
        /// </summary>
        private void Highlight()
        {
            // The Revit selection is set to every element of the current set that still resolves;
            // the ticked type list is fetched but not passed to SetSelection.
            UIDocument uidoc = this.m_Revit.Application.ActiveUIDocument;
            Selection current = uidoc.Selection;

            List<ComponentType> selectTypeList = SelectedTypeList();
            List<Element> selectedElementList = SelectElements();
            RevitVersionFuncs.SetSelection(current, selectedElementList);
        }

        /// <summary>
        /// 验证是否是合法类型
        /// </summary>
        /// <param name="element">实体</param>
        /// <param name="selectTypeList">类型列表</param>
        /// <returns>是或否</returns>
        private bool IsValidType(Element element, List<ComponentType> selectTypeList)
        {
            // Builds a ComponentType from the element's runtime class name and its category name
            // and reports whether IsEquals matches any entry of selectTypeList.
            string typeModule = element.GetType().Name;
            string typeCategory = element.Category.Name;

            // 实例化对象的类型
            ComponentType type = new ComponentType(typeModule, typeCategory);

            int index = selectTypeList.FindIndex(
                delegate(ComponentType t)
                {
                    return t.IsEquals(type);
                }
            );

            if (index < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 类型过滤集合的项值按钮
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件值</param>
        private void chblFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LBSelectionSet.SelectedIndex < 0)
            {
                return;
            }

            // Copies every item's check state into the set by index, then refreshes the Revit
            // selection.
            SelectionSet selSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];
            List<SelectionSet.TypeSelectedState> typeStateList = selSet.TypeSelectedStateList;
            for (int i = 0; i < chblFilter.Items.Count; i++)
            {
                bool checkState = chblFilter.GetItemChecked(i);

                typeStateList[i].TheChecked = checkState;
            }
            selSet.TypeSelectedStateList = typeStateList;

            this.Highlight();
        }

        /// <summary>
        /// LBSelectionSet is owner-drawn with fixed item height, so each name is painted here;
        /// e.Index is -1 when the box is empty, and then only the background and focus rectangle
        /// are drawn.
        /// </summary>
        private void LBSelectionSet_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index < 0)
            {
                return;
            }
            e.Graphics.DrawString(LBSelectionSet.Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor), e.Bounds);
        }
        private void TextEditBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Escape goes to the edit box itself instead of the form's cancel button.
            if (e.KeyCode == Keys.Escape)
            {
                // Marking Escape as an input key lets TextEditBox_KeyDown see it and hide the
                // editor.
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Return writes non-blank text into the currently selected item; Escape hides the editor
        /// and keeps the old name.
        /// </summary>
        private void TextEditBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if(this.m_TextEditBox.Text.Trim().CompareTo("") != 0 && LBSelectionSet.SelectedIndex >= 0)
                    LBSelectionSet.Items[LBSelectionSet.SelectedIndex] = this.m_TextEditBox.Text;
                this.m_TextEditBox.Visible = false;
            }
            if (e.KeyCode == Keys.Escape)
            {
                this.m_TextEditBox.Visible = false;
            }
        }

        /// <summary>
        /// Commits a pending rename before another action moves on: while the editor is visible,
        /// non-blank text replaces item m_EditIndex, and blank text leaves the old name; the editor
        /// is hidden in both cases.
        /// </summary>
        private void UpdateSelectionSetNameToTextEditBox()
        {
            if (this.m_TextEditBox.Visible == true)
            {
                if(m_EditIndex != -1 && this.m_TextEditBox.Text.Trim().CompareTo("") != 0)
                    LBSelectionSet.Items[m_EditIndex] = this.m_TextEditBox.Text;
                this.m_TextEditBox.Visible = false;
            }
        }
        /// <summary>
        /// A single click first commits any open rename, then shows the clicked set's types and
        /// selection and clears m_EditIndex; a double-click that follows sets it again.
        /// </summary>
        private void LBSelectionSet_MouseClick(object sender, MouseEventArgs e)
        {
            UpdateSelectionSetNameToTextEditBox();
            if (LBSelectionSet.SelectedIndex >= 0)
            {
                this.UpdateTypeStateList();
                this.Highlight();
            }
            m_EditIndex = -1;
        }
        /// <summary>
        /// In-place editor for set names; it is parented to LBSelectionSet and laid over the item
        /// being renamed.
        /// </summary>
        private System.Windows.Forms.TextBox m_TextEditBox = new System.Windows.Forms.TextBox();
        /// <summary>
        /// Index of the item being renamed, or -1 when no rename is open.
        /// </summary>
        private int m_EditIndex = -1;

        private void LBSelectionSet_DoubleClick(object sender, EventArgs e)
        {
            if (LBSelectionSet.SelectedIndex >= 0)
            {
                int _itemstart = LBSelectionSet.SelectedIndex;
                string _str = LBSelectionSet.Items[_itemstart].ToString();
                this.m_TextEditBox.Parent = this.LBSelectionSet;
                // Sizing the editor to the item rectangle makes it cover exactly the row that was
                // double-clicked.
                Rectangle _bound = LBSelectionSet.GetItemRectangle(_itemstart);
                this.m_TextEditBox.Bounds = _bound;
                this.m_TextEditBox.Multiline = true;
                this.m_TextEditBox.Visible = true;
                this.m_TextEditBox.Text = _str;
                this.m_EditIndex = _itemstart;

                this.UpdateTypeStateList();
                this.Highlight();
                // Focus and SelectAll let the user overwrite the old name by typing right away.
                this.m_TextEditBox.Focus();
                this.m_TextEditBox.SelectAll();
            }
        }

        /// <summary>
        /// Commits any open rename, then flags that the OK close that follows is a request to pick
        /// new elements, which makes the closing handler skip its checks.
        /// </summary>
        private void btnAddSet_Click(object sender, EventArgs e)
        {
            UpdateSelectionSetNameToTextEditBox();
            m_DialogResultIsSelecteElement = true;
        }

        /// <summary>
        /// Clearing the flag makes TransformTypeForm_FormClosing check for a set and a ticked type
        /// before accepting OK.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            UpdateSelectionSetNameToTextEditBox();
            m_DialogResultIsSelecteElement = false;
        }

        #region 界面设计

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container's components when disposing; the extra m_TextEditBox
            // lives as a child of LBSelectionSet rather than in this container.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransformTypeForm));
            this.btnSelNone = new System.Windows.Forms.Button();
            this.btnSelAll = new System.Windows.Forms.Button();
            this.chblFilter = new System.Windows.Forms.CheckedListBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnSelContrary = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnAddSet = new System.Windows.Forms.Button();
            this.LBSelectionSet = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbTolerance = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSelNone
            // 
            this.btnSelNone.Location = new System.Drawing.Point(219, 54);
            this.btnSelNone.Name = "btnSelNone";
            this.btnSelNone.Size = new System.Drawing.Size(60, 23);
            this.btnSelNone.TabIndex = 3;
            this.btnSelNone.Text = "全不选";
            this.btnSelNone.UseVisualStyleBackColor = true;
            this.btnSelNone.Click += new System.EventHandler(this.btnSelNone_Click);
            // 
            // btnSelAll
            // 
            this.btnSelAll.Location = new System.Drawing.Point(219, 16);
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
            this.chblFilter.Location = new System.Drawing.Point(7, 16);
            this.chblFilter.Name = "chblFilter";
            this.chblFilter.Size = new System.Drawing.Size(201, 180);
            this.chblFilter.TabIndex = 1;
            this.chblFilter.SelectedIndexChanged += new System.EventHandler(this.chblFilter_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnSelContrary);
            this.groupBox2.Controls.Add(this.btnSelNone);
            this.groupBox2.Controls.Add(this.btnSelAll);
            this.groupBox2.Controls.Add(this.chblFilter);
            this.groupBox2.Location = new System.Drawing.Point(145, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(285, 207);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "类型过滤";
            // 
            // btnSelContrary
            // 
            this.btnSelContrary.Location = new System.Drawing.Point(219, 93);
            this.btnSelContrary.Name = "btnSelContrary";
            this.btnSelContrary.Size = new System.Drawing.Size(60, 23);
            this.btnSelContrary.TabIndex = 4;
            this.btnSelContrary.Text = "反  选";
            this.btnSelContrary.UseVisualStyleBackColor = true;
            this.btnSelContrary.Click += new System.EventHandler(this.btnSelContrary_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(295, 213);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(60, 23);
            this.btnOk.TabIndex = 10;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(365, 213);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.btnAddSet);
            this.groupBox1.Controls.Add(this.LBSelectionSet);
            this.groupBox1.Location = new System.Drawing.Point(8, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(127, 207);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择集列表";
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(7, 123);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(112, 44);
            this.textBox1.TabIndex = 2;
            this.textBox1.Text = "    选择集列表保存五个历史记录，双击选项可以重命名。";
            // 
            // btnAddSet
            // 
            this.btnAddSet.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnAddSet.Location = new System.Drawing.Point(7, 174);
            this.btnAddSet.Name = "btnAddSet";
            this.btnAddSet.Size = new System.Drawing.Size(112, 23);
            this.btnAddSet.TabIndex = 1;
            this.btnAddSet.Text = "选择实体";
            this.btnAddSet.UseVisualStyleBackColor = true;
            this.btnAddSet.Click += new System.EventHandler(this.btnAddSet_Click);
            // 
            // LBSelectionSet
            // 
            this.LBSelectionSet.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.LBSelectionSet.FormattingEnabled = true;
            this.LBSelectionSet.HorizontalScrollbar = true;
            this.LBSelectionSet.ItemHeight = 16;
            this.LBSelectionSet.Location = new System.Drawing.Point(7, 16);
            this.LBSelectionSet.Name = "LBSelectionSet";
            this.LBSelectionSet.Size = new System.Drawing.Size(112, 100);
            this.LBSelectionSet.TabIndex = 0;
            this.LBSelectionSet.MouseClick += new System.Windows.Forms.MouseEventHandler(this.LBSelectionSet_MouseClick);
            this.LBSelectionSet.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.LBSelectionSet_DrawItem);
            this.LBSelectionSet.DoubleClick += new System.EventHandler(this.LBSelectionSet_DoubleClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 218);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 13;
            this.label2.Text = "精度";
            this.label2.Visible = false;
            // 
            // tbTolerance
            // 
            this.tbTolerance.Location = new System.Drawing.Point(46, 215);
            this.tbTolerance.Name = "tbTolerance";
            this.tbTolerance.Size = new System.Drawing.Size(31, 21);
            this.tbTolerance.TabIndex = 14;
            this.tbTolerance.Visible = false;
            this.tbTolerance.Validating += new System.ComponentModel.CancelEventHandler(this.tbTolerance_Validating);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(81, 218);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 12);
            this.label3.TabIndex = 15;
            this.label3.Text = "mm";
            this.label3.Visible = false;
            // 
            // TransformTypeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(438, 243);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbTolerance);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransformTypeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "楼层复制";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TransformTypeForm_FormClosing);
            this.Load += new System.EventHandler(this.TransformTypeForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
