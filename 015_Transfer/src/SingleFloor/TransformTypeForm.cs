/*
 * A Revit dialog for picking which saved selection set to copy, which element types from it to
 * keep, and how to place the copies. The list box on the left shows the sets held by the
 * SelectionSetManager, and the checked list on the right shows the chosen set's type states. Both
 * are matched to the manager's lists purely by position. Picking a set, changing checks or
 * double-clicking to rename keeps Revit's current selection in step with the chosen set's
 * elements. Closing with OK checks the input, stores the placement mode and tolerance in a temp
 * file, and writes renamed set names back to the manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Linq;
using Transfer.CommonUnit;
using Form = System.Windows.Forms.Form;
using TextBox = System.Windows.Forms.TextBox;
using ComboBox = System.Windows.Forms.ComboBox;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace Transfer.SingleFloor
{
    /// <summary>
    /// Set index k in LBSelectionSet matches SelectionSetList[k], and item i in chblFilter matches
    /// TypeSelectedStateList[i] of the set selected now; every handler below depends on both
    /// pairings.
    /// </summary>
    public class TransformTypeForm : Form
    {
        /// <summary>
        /// Revit数据
        /// </summary>
        private ExternalCommandData m_Revit;

        /// <summary>
        /// 选择集管理类
        /// </summary>
        private SelectionSetManager m_SelectionSetManager;

        /// <summary>
        /// 是否需要选取构件
        /// </summary>
        private bool m_DialogResultIsSelecteElement;

        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button btnSelNone;
        private Button btnSelAll;
        private CheckedListBox chblFilter;
        private GroupBox groupBox2;
        private Button btnSelContrary;
        private ComboBox cmbMappingType;
        private Label label1;
        private Button btnOk;
        private Button btnCancel;
        private GroupBox groupBox1;
        private ListBox LBSelectionSet;
        private Label label2;
        private TextBox tbTolerance;
        private Label label3;
        private Button btnAddSet;
        /// <summary>
        /// Read-only hint text shown under the set list; it has no handlers.
        /// </summary>
        private TextBox textBox1;

        /// <summary>
        /// 获取是否需重定义选择集
        /// </summary>
        public bool DialogResultIsSelecteElement
        {
            // Set true by the add-set button and false by OK; it tells apart the two buttons that
            // both close the dialog with DialogResult.OK.
            get
            {
                return m_DialogResultIsSelecteElement;
            }
        }

        /// <summary>
        /// 编辑框
        /// </summary>
        private TextBox m_TextEditBox = new TextBox();

        /// <summary>
        /// 编辑框所在列表框的索引
        /// </summary>
        private int m_EditIndex = -1;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cmdData">Revit数据</param>
        /// <param name="selectionSetManager">选择集管理类</param>
        public TransformTypeForm(ExternalCommandData cmdData, SelectionSetManager selectionSetManager)
        {
            m_Revit = cmdData;
            m_SelectionSetManager = selectionSetManager;

            // The designer controls must exist before InitializeData fills them.
            InitializeComponent();
            InitializeData();

            // The inline rename box is built in code rather than in the designer; it stays hidden
            // until a set is double-clicked.
            m_TextEditBox.KeyDown += new KeyEventHandler(TextEditBox_KeyDown);
            m_TextEditBox.PreviewKeyDown += new PreviewKeyDownEventHandler(TextEditBox_PreviewKeyDown);
            m_TextEditBox.ImeMode = ImeMode.OnHalf;
            m_TextEditBox.Visible = false;
        }

        /// <summary>
        /// 初化始对话框数据
        /// </summary>
        protected void InitializeData()
        {
            #region 初始化选择集管理类

            // Set names are added in manager order, so list index and manager index stay equal.
            foreach (SelectionSet seleSet in m_SelectionSetManager.SelectionSetList)
            {
                LBSelectionSet.Items.Add(seleSet.SetName);
            }
            if (LBSelectionSet.Items.Count > 0)
            {
                // When sets exist, the last one starts selected; with no sets nothing is selected
                // and UpdateTypeStateList returns at once.
                LBSelectionSet.SelectedIndex = LBSelectionSet.Items.Count - 1;
            }

            #endregion

            UpdateTypeStateList();
            // These defaults can be overwritten by the temp-file values when the Load event runs
            // later.
            cmbMappingType.SelectedIndex = 0;
            tbTolerance.Text = "300"; //300mm
            // Selects the starting set's elements in Revit as soon as the dialog is built.
            Highlight();
        }

        /// <summary>
        /// 按照选择集刷新类型过滤窗体
        /// </summary>
        private void UpdateTypeStateList()
        {
            if (LBSelectionSet.SelectedIndex < 0)
            {
                return;
            }
            chblFilter.Focus();
            // Rebuilds the checked list from scratch for the chosen set, so item i always maps
            // back to state i.
            SelectionSet theSelectionSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];
            chblFilter.Items.Clear();
            for (int i = 0; i < theSelectionSet.TypeSelectedStateList.Count; i++)
            {
                SelectionSet.TypeSelectedState state = theSelectionSet.TypeSelectedStateList[i];

                string itemName = state.TheType.m_Category;

                // Counts how many states share this category to decide whether the plain category
                // name is enough.
                List<SelectionSet.TypeSelectedState> sameCategoryList = theSelectionSet.TypeSelectedStateList.FindAll(
                    s => s.TheType.m_Category.CompareTo(itemName) == 0);

                // A label gets the type name only when its category repeats; for example two
                // states in the same category with types A and B show as "Category(A)" and
                // "Category(B)", while a category that appears once shows just its name.
                if (sameCategoryList.Count > 1)
                {
                    itemName += "(" + state.TheType.m_Type + ")";
                }
                chblFilter.Items.Add(itemName);
                // The check mark is copied from the stored state, so a set keeps its filter
                // choices when you switch away and back.
                chblFilter.SetItemChecked(i, state.TheChecked);
            }
        }

        /// <summary>
        /// 返回用户选择构件的集
        /// </summary>
        /// <returns></returns>
        public List<Element> SelectElements()
        {
            // Returns an empty list when no set is chosen.
            List<Element> selecteElements = new List<Element>();
            if (LBSelectionSet.SelectedIndex < 0) //选择列表项
            {
                return selecteElements;
            }
            // Ids are looked up in the document that is active now, not the one where the set was
            // recorded.
            Document doc = m_Revit.Application.ActiveUIDocument.Document;
            SelectionSet theSelSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];
            foreach (ElementId elementId in theSelSet.SelectedElementIdList)
            {
                //防止在打开的项目中没有此构件时，会抛出异常。一种情况时选完构件，复制到另一个要筛选的项目中
                Element theElement = null;
                // An id that throws or returns null is skipped, so the result can be shorter than
                // the stored id list.
                try
                {
                    theElement = doc.GetElement(elementId);
                }
                catch (Exception)//没有此构件则GetElement()会抛出异常
                {
                    continue;
                }
                if (theElement != null)
                {
                    selecteElements.Add(theElement);
                }
            }
            return selecteElements;
        }

        /// <summary>
        /// 返回用户选择的类型列表
        /// </summary>
        public List<Transfer.CommonUnit.ComponentType> SelectedTypeList()
        {
            // Collects the ComponentType of every checked state in the chosen set, in stored
            // order; returns empty when no set is chosen.
            List<Transfer.CommonUnit.ComponentType> selectedTypeList = new List<Transfer.CommonUnit.ComponentType>();
            if (LBSelectionSet.SelectedIndex < 0) //选择列表项
            {
                return selectedTypeList;
            }
            SelectionSet theSelSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];
            foreach (SelectionSet.TypeSelectedState state in theSelSet.TypeSelectedStateList)
            {
                if (state.TheChecked)
                {
                    selectedTypeList.Add(state.TheType);
                }
            }
            return selectedTypeList;
        }

        /// <summary>
        /// 返回放置时用到的匹配精度
        /// </summary>
        public double Tolerance()
        {
            // The text is in millimetres. The Validating handler allows only whole numbers from 0
            // to 1000 inclusive, so the default of 300 passes through MmToFeet before it is
            // returned.
            double result = Convert.ToDouble(tbTolerance.Text);
            // Revit measures lengths internally in feet, so the millimetre value is converted
            // before it is returned.
            return Transfer.Utils.Common.MmToFeet(result);
        }

        /// <summary>
        /// 返回放置时的方式 true按墙，false按位置
        /// </summary>
        public bool IsByWall()
        {
            // Index 0 is the combo box's first item; any other index means placement by position.
            return cmbMappingType.SelectedIndex == 0 ? true : false;
        }

        //全选
        private void btnSelAll_Click(object sender, EventArgs e)
        {
            if (LBSelectionSet.SelectedIndex < 0)
            {
                return;
            }
            // Each button handler sets the check marks in the control and the matching state
            // entries by the same index, so it assumes chblFilter was last filled from this set.
            // These handlers don't call Highlight themselves.
            SelectionSet theSelectionSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];
            List<SelectionSet.TypeSelectedState> stateList = theSelectionSet.TypeSelectedStateList;
            for (int i = 0; i < chblFilter.Items.Count; i++)
            {
                chblFilter.SetItemChecked(i, true);
                stateList[i].TheChecked = true;
            }
            theSelectionSet.TypeSelectedStateList = stateList;
        }

        //全不选
        private void btnSelNone_Click(object sender, EventArgs e)
        {
            if (LBSelectionSet.SelectedIndex < 0)
            {
                return;
            }
            SelectionSet theSelectionSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];
            List<SelectionSet.TypeSelectedState> stateList = theSelectionSet.TypeSelectedStateList;
            for (int i = 0; i < chblFilter.Items.Count; i++)
            {
                chblFilter.SetItemChecked(i, false);
                stateList[i].TheChecked = false;
            }
            theSelectionSet.TypeSelectedStateList = stateList;
        }

        //反选
        private void btnSelContrary_Click(object sender, EventArgs e)
        {
            if (LBSelectionSet.SelectedIndex < 0)
            {
                return;
            }
            SelectionSet theSelectionSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];
            List<SelectionSet.TypeSelectedState> stateList = theSelectionSet.TypeSelectedStateList;
            for (int i = 0; i < chblFilter.Items.Count; i++)
            {
                // Flips each item on its own, so checked items become unchecked and the rest
                // become checked.
                bool isChecked = !chblFilter.GetItemChecked(i);
                chblFilter.SetItemChecked(i, isChecked);
                stateList[i].TheChecked = isChecked;
            }
            theSelectionSet.TypeSelectedStateList = stateList;
        }

        //检查输入精度的合理性
        private void tbTolerance_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Int32.Parse rejects decimals such as "12.5" (FormatException) and very long
                // digit strings (OverflowException). Values below 0 or above 1000, such as "1200",
                // are caught by the range test. All three cases show the same message.
                int val = Int32.Parse(tbTolerance.Text);
                if (val < 0 || val > 1000)
                {
                    MessageBox.Show("请输入一个0到1000的整数.", "鸿业提示");
                    // Cancelling Validating keeps the focus in the box until a valid whole number
                    // is typed.
                    e.Cancel = true;
                }
            }
            catch (FormatException)
            {
                MessageBox.Show("请输入一个0到1000的整数.", "鸿业提示");
                e.Cancel = true;
            }
            catch (OverflowException)
            {
                MessageBox.Show("请输入一个0到1000的整数.", "鸿业提示");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 对话框载入时加载组件数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TransformTypeForm_Load(object sender, EventArgs e)
        {
            // Runs after the constructor, so values saved from an earlier OK replace the defaults
            // set in InitializeData.
            LoadCompornentData();
        }

        /// <summary>
        /// 对话框关闭时储存组件数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TransformTypeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The OK and add-set buttons both close with DialogResult.OK, and their Click handlers
            // have already set m_DialogResultIsSelecteElement and committed any open rename.
            if (((Form)sender).DialogResult == DialogResult.OK) // 当窗体返回是ok
            {
                // The emptiness checks apply only to the OK button; the add-set path closes even
                // when there are no sets yet.
                if (!m_DialogResultIsSelecteElement)
                {
                    if (!m_DialogResultIsSelecteElement && m_SelectionSetManager.SelectionSetList.Count < 1)
                    {
                        MessageBox.Show("当前选择集为空，请先选择实体", "鸿业提示");
                        // Setting Cancel keeps the dialog open, and the early return also leaves
                        // the Revit selection as it is.
                        e.Cancel = true;
                        return;
                    }

                    // Counts checked filter items; if none are checked, nothing would pass the
                    // filter.
                    int i = 0;
                    int selectedNumber = 0;
                    for (; i < chblFilter.Items.Count; i++)
                    {
                        if (chblFilter.GetItemChecked(i))
                        {
                            selectedNumber++;
                        }
                    }
                    if (selectedNumber == 0)
                    {
                        MessageBox.Show("当前选择集为空，过滤条件过滤掉了所有类型", "鸿业提示");
                        e.Cancel = true;
                        return;
                    }
                }
                // The mode and tolerance are saved only on an OK-type close, so Cancel leaves the
                // earlier file as it was.
                SaveCompornentData();
                //保存在选择列表中修改的内容
                
                for (int k = 0; k < LBSelectionSet.Items.Count; k++)
                {
                    // Copies any names changed by inline editing back into the manager by index,
                    // which needs both lists to have the same length and order.
                    m_SelectionSetManager.SelectionSetList[k].SetName = LBSelectionSet.Items[k].ToString();
                }
            }
            // Clears the highlight that was applied while the dialog was open. This runs on every
            // close that is not cancelled, including Cancel.
            Autodesk.Revit.UI.Selection.Selection selection = m_Revit.Application.ActiveUIDocument.Selection;
            Assist.RevitVersionFuncs.ClearSelection(selection);
        }

        /// <summary>
        /// 从临时文件读取对位方式和精度
        /// </summary>
        private void LoadCompornentData()
        {
            string strSavePath = System.IO.Path.GetTempPath();
            string strSaveFile = strSavePath + "TransformTypeForm.dat";

            // With no saved file, the defaults from InitializeData stay in place.
            if (!System.IO.File.Exists(strSaveFile))
            {
                return;
            }

            System.IO.FileStream fSaveFileStream = new System.IO.FileStream(strSaveFile, System.IO.FileMode.Open);
            System.IO.StreamReader sSaveFileReader = new System.IO.StreamReader(fSaveFileStream);
            sSaveFileReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);

            //编辑保存的内容
            cmbMappingType.SelectedIndex = Convert.ToInt32(sSaveFileReader.ReadLine());
            // The text goes in as read, without passing through tbTolerance_Validating.
            tbTolerance.Text = sSaveFileReader.ReadLine();

            sSaveFileReader.Close();
            fSaveFileStream.Close();
        }

        /// <summary>
        /// 把对位方式和精度保存到临时文件
        /// </summary>
        private void SaveCompornentData()
        {
            string strSavePath = System.IO.Path.GetTempPath();
            string strSaveFile = strSavePath + "TransformTypeForm.dat";

            // FileMode.Create replaces any earlier file, so only the last OK's values are kept.
            System.IO.FileStream fSaveFileStream = new System.IO.FileStream(strSaveFile, System.IO.FileMode.Create);
            System.IO.StreamWriter sSaveFileWriter = new System.IO.StreamWriter(fSaveFileStream);

            //编辑需保持的数据
            sSaveFileWriter.WriteLine(cmbMappingType.SelectedIndex);
            sSaveFileWriter.WriteLine(tbTolerance.Text);

            // Flushing before Close makes sure both lines reach the file.
            sSaveFileWriter.Flush();
            sSaveFileWriter.Close();
            fSaveFileStream.Close();
        }

        /// <summary>
        /// 选中指定的构件
        /// </summary>
        private void Highlight()
        {
            Autodesk.Revit.UI.Selection.Selection selection = m_Revit.Application.ActiveUIDocument.Selection;
            // Selects in Revit every element of the chosen set that SelectElements can still find;
            // the type list fetched here does not narrow that selection.
            List<Transfer.CommonUnit.ComponentType> selectTypeList = SelectedTypeList();
            List<Element> selElements = SelectElements();
            Assist.RevitVersionFuncs.SetSelection(selection, selElements);
        }

        /// <summary>
        /// Builds a ComponentType from the element's runtime class name and its category name, and
        /// reports whether any entry in the list IsEquals it.
        /// </summary>
        private bool IsValidType(Element element, List<Transfer.CommonUnit.ComponentType> selectTypeList)
        {
            string eleTypeName = element.GetType().Name;
            // Reads element.Category.Name, so the element needs a category.
            string eleTypeCategory = element.Category.Name;
            Transfer.CommonUnit.ComponentType compType = new Transfer.CommonUnit.ComponentType(eleTypeName, eleTypeCategory);

            int index = selectTypeList.FindIndex(t => t.IsEquals(compType));
            if (index < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        //类型过滤状态发生变化
        private void chblFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With CheckOnClick, a click both changes the selection and toggles the check, so this
            // handler copies every check mark back into the state list by index and refreshes the
            // Revit selection.
            if (LBSelectionSet.SelectedIndex < 0)
            {
                return;
            }
            SelectionSet theSelectionSet = m_SelectionSetManager.SelectionSetList[LBSelectionSet.SelectedIndex];
            List<SelectionSet.TypeSelectedState> stateList = theSelectionSet.TypeSelectedStateList;
            for (int i = 0; i < chblFilter.Items.Count; i++) //记录选中状态
            {
                bool isChecked = chblFilter.GetItemChecked(i);
                stateList[i].TheChecked = isChecked;
            }
            theSelectionSet.TypeSelectedStateList = stateList;
            Highlight();
        }

        /// <summary>
        /// 重绘选择列表框的列表项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LBSelectionSet_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The list box is owner-drawn, so every item must paint its own background, focus
            // frame and text.
            e.DrawBackground();
            e.DrawFocusRectangle();
            // A negative index can arrive when the list is empty; only the background and focus
            // frame are drawn then.
            if (e.Index < 0)
            {
                return;
            }
            e.Graphics.DrawString(LBSelectionSet.Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor), e.Bounds);
        }

        /// <summary>
        /// Without this, Escape would trigger the form's CancelButton and close the whole dialog
        /// instead of ending the rename.
        /// </summary>
        private void TextEditBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Escape goes to the edit box itself instead of the form's cancel button.
            if (e.KeyCode == Keys.Escape)
            {
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// 在编辑框中按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextEditBox_KeyDown(object sender, KeyEventArgs e)
        {
            //按回车修改选择列表项的内容，按Esc退出编辑
            if (e.KeyCode == Keys.Return)
            {
                // A blank or whitespace-only name is ignored, so the set keeps its old name and
                // the box still closes.
                if (m_TextEditBox.Text.Trim().CompareTo("") != 0
                    && LBSelectionSet.SelectedIndex >= 0)
                {
                    // Return commits to the set selected now, whereas
                    // UpdateSelectionSetNameToTextEditBox commits to m_EditIndex.
                    LBSelectionSet.Items[LBSelectionSet.SelectedIndex] = m_TextEditBox.Text;
                }
                m_TextEditBox.Visible = false;
            }
            if (e.KeyCode == Keys.Escape)
            {
                m_TextEditBox.Visible = false;
            }
        }

        /// <summary>
        /// 把选择列表项的内容调整为编辑框里面的内容
        /// </summary>
        private void UpdateSelectionSetNameToTextEditBox()
        {
            // Commits a rename that is still open when focus moves to another part of the dialog;
            // blank text is thrown away and the edit box is hidden either way.
            if (m_TextEditBox.Visible)
            {
                if (m_EditIndex != -1
                    && m_TextEditBox.Text.Trim().CompareTo("") != 0)
                {
                    LBSelectionSet.Items[m_EditIndex] = m_TextEditBox.Text;
                }
                m_TextEditBox.Visible = false;
            }
        }

        /// <summary>
        /// 选择集列表框单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LBSelectionSet_MouseClick(object sender, MouseEventArgs e)
        {
            // Any open rename is saved first, against the index it was opened on, before the
            // clicked set becomes the current one.
            UpdateSelectionSetNameToTextEditBox();
            if (LBSelectionSet.SelectedIndex >= 0)
            {
                UpdateTypeStateList();
                Highlight();
            }
            // Resetting to -1 stops a later commit from writing into an edit index that no longer
            // applies.
            m_EditIndex = -1;
        }

        /// <summary>
        /// 选择集列表框双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LBSelectionSet_DoubleClick(object sender, EventArgs e)
        {
            if (LBSelectionSet.SelectedIndex < 0)
            {
                return;
            }
            int index = LBSelectionSet.SelectedIndex;
            string text = LBSelectionSet.Items[index].ToString();
            Rectangle rec = LBSelectionSet.GetItemRectangle(index);
            // Making the list box the parent lets the item rectangle from GetItemRectangle be used
            // as the box's bounds, so the box lies exactly over the item.
            m_TextEditBox.Parent = LBSelectionSet;
            m_TextEditBox.Bounds = rec;
            m_TextEditBox.Multiline = true; // 允许文本框多行
            m_TextEditBox.Visible = true;
            m_TextEditBox.Text = text;
            // Remembers which item is being renamed, so a later commit writes to it even if the
            // selection has moved.
            m_EditIndex = index;

            UpdateTypeStateList();
            Highlight();
            // Focusing and selecting all lets typing replace the old name at once.
            m_TextEditBox.Focus();
            m_TextEditBox.SelectAll();
        }

        /// <summary>
        /// 增加选择集
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddSet_Click(object sender, EventArgs e)
        {
            UpdateSelectionSetNameToTextEditBox();
            // The button's DialogResult is OK, so the dialog closes right after this; the flag
            // lets FormClosing skip its emptiness checks.
            m_DialogResultIsSelecteElement = true;
        }

        /// <summary>
        /// 仅仅点确定按钮后的结果
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            UpdateSelectionSetNameToTextEditBox();
            m_DialogResultIsSelecteElement = false;
        }

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Builds the layout and wires every event handler above. Both btnOk and btnAddSet close
        /// the form with DialogResult.OK, and btnCancel is the form's CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransformTypeForm));
            this.btnSelNone = new Button();
            this.btnSelAll = new Button();
            this.chblFilter = new CheckedListBox();
            this.groupBox2 = new GroupBox();
            this.btnSelContrary = new Button();
            this.cmbMappingType = new ComboBox();
            this.label1 = new Label();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.groupBox1 = new GroupBox();
            this.textBox1 = new TextBox();
            this.btnAddSet = new Button();
            this.LBSelectionSet = new ListBox();
            this.label2 = new Label();
            this.tbTolerance = new TextBox();
            this.label3 = new Label();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSelNone
            // 
            this.btnSelNone.Location = new Point(219, 54);
            this.btnSelNone.Name = "btnSelNone";
            this.btnSelNone.Size = new Size(60, 23);
            this.btnSelNone.TabIndex = 3;
            this.btnSelNone.Text = "全不选";
            this.btnSelNone.UseVisualStyleBackColor = true;
            this.btnSelNone.Click += new EventHandler(this.btnSelNone_Click);
            // 
            // btnSelAll
            // 
            this.btnSelAll.Location = new Point(219, 16);
            this.btnSelAll.Name = "btnSelAll";
            this.btnSelAll.Size = new Size(60, 23);
            this.btnSelAll.TabIndex = 2;
            this.btnSelAll.Text = "全  选";
            this.btnSelAll.UseVisualStyleBackColor = true;
            this.btnSelAll.Click += new EventHandler(this.btnSelAll_Click);
            // 
            // chblFilter
            // 
            this.chblFilter.CheckOnClick = true;
            this.chblFilter.FormattingEnabled = true;
            this.chblFilter.HorizontalScrollbar = true;
            this.chblFilter.Location = new Point(7, 16);
            this.chblFilter.Name = "chblFilter";
            this.chblFilter.Size = new Size(201, 180);
            this.chblFilter.TabIndex = 1;
            this.chblFilter.SelectedIndexChanged += new EventHandler(this.chblFilter_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnSelContrary);
            this.groupBox2.Controls.Add(this.btnSelNone);
            this.groupBox2.Controls.Add(this.btnSelAll);
            this.groupBox2.Controls.Add(this.chblFilter);
            this.groupBox2.Location = new Point(145, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(285, 207);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "类型过滤";
            // 
            // btnSelContrary
            // 
            this.btnSelContrary.Location = new Point(219, 93);
            this.btnSelContrary.Name = "btnSelContrary";
            this.btnSelContrary.Size = new Size(60, 23);
            this.btnSelContrary.TabIndex = 4;
            this.btnSelContrary.Text = "反  选";
            this.btnSelContrary.UseVisualStyleBackColor = true;
            this.btnSelContrary.Click += new EventHandler(this.btnSelContrary_Click);
            // 
            // cmbMappingType
            // 
            this.cmbMappingType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMappingType.FormattingEnabled = true;
            this.cmbMappingType.Items.AddRange(new object[] {
            "选墙对位",
            "选点对位"});
            this.cmbMappingType.Location = new Point(64, 219);
            this.cmbMappingType.Name = "cmbMappingType";
            this.cmbMappingType.Size = new Size(70, 20);
            this.cmbMappingType.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 222);
            this.label1.Name = "label1";
            this.label1.Size = new Size(53, 12);
            this.label1.TabIndex = 9;
            this.label1.Text = "对位方式";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(295, 218);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(60, 23);
            this.btnOk.TabIndex = 10;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(365, 218);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(60, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.btnAddSet);
            this.groupBox1.Controls.Add(this.LBSelectionSet);
            this.groupBox1.Location = new Point(8, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(127, 207);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择集列表";
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = BorderStyle.None;
            this.textBox1.Location = new Point(7, 123);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new Size(112, 44);
            this.textBox1.TabIndex = 2;
            this.textBox1.Text = "    选择集列表保存五个历史记录，双击选项可以重命名。";
            // 
            // btnAddSet
            // 
            this.btnAddSet.DialogResult = DialogResult.OK;
            this.btnAddSet.Location = new Point(7, 174);
            this.btnAddSet.Name = "btnAddSet";
            this.btnAddSet.Size = new Size(112, 23);
            this.btnAddSet.TabIndex = 1;
            this.btnAddSet.Text = "选择实体";
            this.btnAddSet.UseVisualStyleBackColor = true;
            this.btnAddSet.Click += new EventHandler(this.btnAddSet_Click);
            // 
            // LBSelectionSet
            // 
            this.LBSelectionSet.DrawMode = DrawMode.OwnerDrawFixed;
            this.LBSelectionSet.FormattingEnabled = true;
            this.LBSelectionSet.HorizontalScrollbar = true;
            this.LBSelectionSet.ItemHeight = 16;
            this.LBSelectionSet.Location = new Point(7, 16);
            this.LBSelectionSet.Name = "LBSelectionSet";
            this.LBSelectionSet.Size = new Size(112, 100);
            this.LBSelectionSet.TabIndex = 0;
            this.LBSelectionSet.MouseClick += new MouseEventHandler(this.LBSelectionSet_MouseClick);
            this.LBSelectionSet.DrawItem += new DrawItemEventHandler(this.LBSelectionSet_DrawItem);
            this.LBSelectionSet.DoubleClick += new EventHandler(this.LBSelectionSet_DoubleClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(150, 222);
            this.label2.Name = "label2";
            this.label2.Size = new Size(29, 12);
            this.label2.TabIndex = 13;
            this.label2.Text = "精度";
            // 
            // tbTolerance
            // 
            this.tbTolerance.Location = new Point(183, 219);
            this.tbTolerance.Name = "tbTolerance";
            this.tbTolerance.Size = new Size(31, 21);
            this.tbTolerance.TabIndex = 14;
            this.tbTolerance.Validating += new CancelEventHandler(this.tbTolerance_Validating);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(218, 222);
            this.label3.Name = "label3";
            this.label3.Size = new Size(17, 12);
            this.label3.TabIndex = 15;
            this.label3.Text = "mm";
            // 
            // TransformTypeForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(438, 250);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbTolerance);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbMappingType);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransformTypeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "批量复制";
            this.FormClosing += new FormClosingEventHandler(this.TransformTypeForm_FormClosing);
            this.Load += new EventHandler(this.TransformTypeForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
