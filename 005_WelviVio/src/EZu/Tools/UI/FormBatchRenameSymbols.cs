/*
 * Shows the family types of a Revit document in an editable grid and collects new type names for
 * them. The constructor loads the types through BatchRenameLogic into allSymbols and builds one
 * checkbox per category. Checking or unchecking a category rebuilds the grid from the rows already
 * shown plus or minus that category; the select-all box does the same for all categories at once.
 * Only the new-name column is editable: hand edits are checked in CellValidating, the
 * prefix/suffix and replace buttons check their own results, and CellValueChanged writes each
 * accepted name back into allSymbols by type id. A search box steps through matching visible
 * cells, and the OK button copies every grid row into the list returned by GetRenameSymbols.
 */
using Autodesk.Revit.DB;
using WelviVio.Controls;
using WelviVio.EZu.Tools.Bll;
using WelviVio.EZu.Tools.Model;
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Form = System.Windows.Forms.Form;
using Panel = System.Windows.Forms.Panel;
using Point = System.Drawing.Point;

namespace WelviVio.EZu.Tools.UI
{
    /// <summary>
    /// 批量修改族类型名称
    /// </summary>
    public class FormBatchRenameSymbols : Form
    {
        #region 成员、构造函数、属性初始化

        /// <summary>
        /// RVT文档
        /// </summary>
        private Document doc;

        /// <summary>
        /// 类型改名逻辑
        /// </summary>
        private BatchRenameLogic batchLogic;

        /// <summary>
        /// 族类型实体列表
        /// </summary>
        private List<RenameFamilySymbol> allSymbols = new List<RenameFamilySymbol>();

        /// <summary>
        /// 标识绑定过程开启
        /// </summary>
        private bool beBind = false;

        /// <summary>
        /// 标识文本输入合法性检验
        /// </summary>
        private bool beCheck = true;

        /// <summary>
        /// 搜索到的单元格列表
        /// </summary>
        private List<DataGridViewCell> searchCells = null;

        /// <summary>
        /// 用于最终获取的已修改类型集合
        /// </summary>
        private List<RenameFamilySymbol> renameSymbols = new List<RenameFamilySymbol>();

        /// <summary>
        /// 当前搜索到的行
        /// </summary>
        private int currentRowIndex;

        /// <summary>
        /// 当前搜索到的列
        /// </summary>
        private int currentColumnIndex;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormBatchRenameSymbols()
        {
            // Builds only the controls. doc, batchLogic and the grid columns stay unset, so the
            // category panel and grid stay empty.
            InitializeComponent();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="document">Revit文档</param>
        public FormBatchRenameSymbols(Document document)
        {
            // InitializeComponent must run first, because the following steps add checkboxes to
            // flPanel and columns to dgvShowSymbols.
            InitializeComponent();
            this.Icon = Resource.WelviVioIcon;
            doc = document;
            // The logic object is bound to this document and serves both the initial load and the
            // later per-category lookups.
            batchLogic = new BatchRenameLogic(doc);
            // allSymbols is the master list for the whole dialog. Category rows are copied from it
            // when a checkbox is ticked, and CellValueChanged keeps its NewSymbolName values
            // current.
            allSymbols = batchLogic.GetAllRenameFamilySymbols();
            // The checkboxes are created before the columns. The grid stays empty until a category
            // or select-all is checked.
            InitialPanelList();
            CreatDataGirdViewColumns();
        }
        #endregion

        #region 事件相关

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">加载事件参数</param>
        private void FormBatchRenameSymbols_Load(object sender, EventArgs e)
        {
            // Only a null list triggers the message; an empty list opens the dialog silently with
            // no categories.
            if (allSymbols == null)
            {
                HYMessageBox.Information("当前项目内没有任何族类型实体！");
            }
        }

        /// <summary>
        /// 初始化panelList中的checkBox列表
        /// </summary>
        private void InitialPanelList()
        {
            // The checkboxes appear in the order of the list returned here.
            List<string> listCategoryName = batchLogic.GetCategoryNameList(allSymbols);
            CreatCheckBoxList(listCategoryName);
        }

        /// <summary>
        /// 初始化DataGridView
        /// </summary>
        /// <param name="listSymbol">要绑定到dgv中的数据list</param>
        private void InitialDataGridView(List<RenameFamilySymbol> listSymbol)
        {
            // Rebuilding the grid invalidates the stored search position, so it goes back to cell
            // (0,0). The searches then start from the top again.
            ClearDataGridViewInfo();
            currentRowIndex = 0;
            currentColumnIndex = 0;
            dgvShowSymbols.AllowUserToAddRows = false;
            // With a null or empty list the grid is simply left empty.
            if (listSymbol == null || listSymbol.Count < 1)
            {
                return;
            }
            BindDataGridView(listSymbol);
        }

        /// <summary>
        /// 绑定DataGridView
        /// </summary>
        /// <param name="listSymbol">要绑定到dgv中的数据list</param>
        private void BindDataGridView(List<RenameFamilySymbol> listSymbol)
        {
            // Rows are cleared again here because BindDataGridView may be called without
            // InitialDataGridView.
            if (dgvShowSymbols.Rows.Count > 0)
            {
                dgvShowSymbols.Rows.Clear();
            }
            foreach (RenameFamilySymbol fs in listSymbol)
            {
                // Values are positional and must follow the column order made in
                // CreatDataGirdViewColumns: id, category, family, old name, new name.
                // DataPropertyName plays no part, because rows are added by hand rather than
                // through a DataSource.
                dgvShowSymbols.Rows.Add(fs.SymbolId,fs.CategoryName,fs.FamilyName, fs.SymbolName, fs.NewSymbolName);
            }
        }

        /// <summary>
        /// 清空DataGridView内容
        /// </summary>
        private void ClearDataGridViewInfo()
        {
            // An empty grid needs no clearing, so the method returns early.
            int rowCount = dgvShowSymbols.Rows.Count;//获取总行数
            if (rowCount < 1)
            {
                return;
            }
            //清除行
            dgvShowSymbols.Rows.Clear();
        }

        /// <summary>
        /// 创建CheckBoxList
        /// </summary>
        /// <param name="listCategoryName">族类型类别名称列表</param>
        private void CreatCheckBoxList(List<string> listCategoryName)
        {
            CheckBox chk;
            foreach (string category in listCategoryName)
            {
                // Each checkbox's Text is the category name, which Selected_CheckedChanged later
                // uses to look up that category's types.
                chk = new CheckBox()
                {
                    Text = category,
                };
                // All category checkboxes share one handler that tells them apart by sender.
                chk.CheckedChanged += Selected_CheckedChanged;
                flPanel.Controls.Add(chk);
            }
        }

        /// <summary>
        /// 选中事件
        /// </summary>
        /// <param name="sender">选中事件对象</param>
        /// <param name="e">选中事件</param>
        private void ckBoxAllSelected_CheckedChanged(object sender, EventArgs e)
        {
            // beBind is raised while the category boxes are switched in bulk, so each box's
            // Selected_CheckedChanged returns at once instead of rebuilding the grid per category.
            // The grid is then rebuilt once.
            if (ckBoxAllSelected.Checked)
            {
                beBind = true;
                PanelCheckBoxChecked(true);
                // Showing allSymbols directly keeps earlier edits, because CellValueChanged has
                // copied each accepted new name into this list.
                InitialDataGridView(allSymbols);
                beBind = false;
            }
            else
            {
                beBind = true;
                PanelCheckBoxChecked(false);
                // Unchecking select-all empties the grid, since every category box has just been
                // unchecked.
                ClearDataGridViewInfo();
                beBind = false;
            }
        }

        /// <summary>
        /// 将所有checkBox设置为选中状态
        /// </summary>
        /// <param name="beCheck">是否全部选中判定</param>
        private void PanelCheckBoxChecked(bool beCheck)
        {
            // The parameter beCheck hides the field of the same name, so this method never touches
            // the validation flag. It only sets the Checked state.
            CheckBox chk;
            foreach (var control in flPanel.Controls)
            {
                // The `as` cast skips any control in flPanel that is not a CheckBox.
                chk = control as CheckBox;
                if (chk != null)
                {
                    chk.Checked = beCheck;
                }
            }
        }

        /// <summary>
        /// 获取当前dgv中的所有族类型
        /// </summary>
        /// <returns>族类型列表</returns>
        private List<RenameFamilySymbol> GetSymboldInDataGridView()
        {
            // Rebuilds RenameFamilySymbol objects from the grid cells rather than taking them from
            // allSymbols, so the result holds exactly what the user sees, including the edited new
            // names.
            List<RenameFamilySymbol> listSymbol = new List<RenameFamilySymbol>();
            int rowCount = dgvShowSymbols.Rows.Count;
            if (rowCount < 0)
            {
                return listSymbol;
            }
            DataGridViewRowCollection rows = this.dgvShowSymbols.Rows;
            RenameFamilySymbol rfs;
            foreach (DataGridViewRow row in rows)
            {
                rfs = new RenameFamilySymbol();
                // The hidden id column holds the integer written by BindDataGridView; it goes
                // through its string form back to an int.
                rfs.SymbolId = Convert.ToInt32(row.Cells["ColSymbolID"].Value.ToString());
                rfs.CategoryName = row.Cells["ColCategory"].Value.ToString();
                rfs.SymbolName = row.Cells["ColSymbolName"].Value.ToString();
                rfs.FamilyName = row.Cells["ColFamilyName"].Value.ToString();
                rfs.NewSymbolName = row.Cells["ColNewName"].Value.ToString();
                listSymbol.Add(rfs);
            }
            return listSymbol;
        }

        /// <summary>
        /// 创建DataGridView表头
        /// </summary>
        private void CreatDataGirdViewColumns()
        {
            // The id column is read-only and hidden. It is still read by name for lookups and for
            // the final result, and the searches skip it because it is not visible.
            this.CreatDataGridViewHeader("ColSymbolID", "类型ID", "SymbolId", true, 100,false);
            this.CreatDataGridViewHeader("ColCategory", "族类别", "CategoryName", true, 100);
            this.CreatDataGridViewHeader("ColFamilyName", "族名称", "FamilyName", true, 150);
            this.CreatDataGridViewHeader("ColSymbolName", "族类型名称", "SymbolName", true, 200);
            // ColNewName is the only editable column, and only its values are validated and synced
            // back to allSymbols.
            this.CreatDataGridViewHeader("ColNewName", "新类型名称", "NewSymbolName", false, 200);
            this.dgvShowSymbols.AllowUserToAddRows = false;

        }

        /// <summary>
        /// 创建DataGridView表头
        /// </summary>
        /// <param name="headerName">列名</param>
        /// <param name="headerText">列标头显示文字</param>
        /// <param name="dataName">列对应的数据名</param>
        /// <param name="readOnly">列是否只读</param>
        /// <param name="width">列宽</param>
        /// <param name="beVisble">列是否可见</param>
        private void CreatDataGridViewHeader(string headerName, string headerText, string dataName, bool readOnly, int width, bool beVisble = true)
        {
            // The column name is the key that every cell lookup in this form uses, such as
            // Cells["ColNewName"]. Renaming a column here breaks those lookups.
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.Name = headerName;
            column.HeaderText = headerText;
            column.DataPropertyName = dataName;
            column.ReadOnly = readOnly;
            column.Visible = beVisble;
            column.Width = width;
            column.Resizable = DataGridViewTriState.True;
            dgvShowSymbols.Columns.Add(column);
        }

        /// <summary>
        /// 选中持续发生事件
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void Selected_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            // A null sender is ignored, and so is a change made during a select-all toggle, when
            // beBind is true.
            if (chk == null || beBind)
            {
                return;
            }

            //获取已有内容
            List<RenameFamilySymbol> listExistedSymbol = GetSymboldInDataGridView();
            //获取变化内容
            string categoryName = chk.Text;
            // The ticked or unticked category's types come from allSymbols, so their NewSymbolName
            // carries any earlier accepted edits.
            List<RenameFamilySymbol> listCategorySymbol = batchLogic.GetRenameSymbolsByCategoryName(allSymbols, categoryName);
            List<RenameFamilySymbol> listRenameSymbol = new List<RenameFamilySymbol>();
            //当选中checkbox时，添加重复类型
            if (chk.Checked)
            {
                listRenameSymbol = AddRepeatSymbols(listExistedSymbol, listCategorySymbol);
            }
            else//当取消选中checkbox时，删除相同类型
            {
                listRenameSymbol = DeleteRepeatSymbols(listExistedSymbol, listCategorySymbol);
            }
            // The merged or reduced list replaces the whole grid, which also resets the search
            // position.
            InitialDataGridView(listRenameSymbol);

        }

        /// <summary>
        /// 添加重复族类型
        /// </summary>
        /// <param name="dataGridViewSymbols"></param>
        /// <param name="categorySymbols"></param>
        /// <returns></returns>
        private List<RenameFamilySymbol> AddRepeatSymbols(List<RenameFamilySymbol> dataGridViewSymbols, List<RenameFamilySymbol> categorySymbols)
        {
            if (categorySymbols == null || categorySymbols.Count < 1)
            {
                return null;
            }

            // The shown rows are copied first, so they keep their order and the new category's
            // rows are appended after them.
            List<RenameFamilySymbol> listRename = new List<RenameFamilySymbol>();
            foreach (var item in dataGridViewSymbols)
            {
                listRename.Add(item);

            }
            bool beExistd = false;
            foreach (var cSymbol in categorySymbols)
            {
                beExistd = false;
                foreach (var gSymbol in dataGridViewSymbols)
                {
                    // Presence is decided by category name, not by type id. If any shown row
                    // already has the same category, that type is not added. For example, with
                    // Doors rows shown, ticking Windows adds every Windows type, since no shown
                    // row is in the Windows category.
                    if (gSymbol.CategoryName == cSymbol.CategoryName)
                    {
                        beExistd = true;
                        break;
                    }
                }
                if (!beExistd)
                {
                    listRename.Add(cSymbol);
                }
            }
            return listRename;
        }

        /// <summary>
        /// 删除重复族类型
        /// </summary>
        /// <param name="dataGridViewSymbols">dataGridView内数据</param>
        /// <param name="categorySymbols">新选中族类别对应的族类型集合</param>
        /// <returns></returns>
        private List<RenameFamilySymbol> DeleteRepeatSymbols(List<RenameFamilySymbol> dataGridViewSymbols, List<RenameFamilySymbol> categorySymbols)
        {
            // Null or empty input on either side returns null, which InitialDataGridView treats as
            // an empty grid.
            if (dataGridViewSymbols == null || dataGridViewSymbols.Count < 1 || categorySymbols == null || categorySymbols.Count < 1)
            {
                return null;
            }
            //移除已有的相同类型列表
            List<RenameFamilySymbol> listRemain = new List<RenameFamilySymbol>();
            bool beExistd = false;
            foreach (var gSymbol in dataGridViewSymbols)
            {
                beExistd = false;
                foreach (var cSymbol in categorySymbols)
                {
                    // Matching is again by category name: every shown row whose category equals
                    // that of any type in the unticked category is dropped. The other rows stay in
                    // their order.
                    if (gSymbol.CategoryName == cSymbol.CategoryName)
                    {
                        beExistd = true;
                        break;
                    }
                }
                //如果gSymbol内元素不存在cSymbols集合中，则添加到listRemain中；如果已经存在则舍弃。
                if (!beExistd)
                {
                    listRemain.Add(gSymbol);
                }
            }
            return listRemain;

        }

        /// <summary>
        /// 当cell中的内容太多，单cell中不能完全显示时，通过toolTipText显示整个cell内容
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void dgvShowSymbols_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Event indexes are -1 when the pointer is over a row or column header, so those
            // positions are skipped.
            int rowIndex = e.RowIndex;
            int columnIndex = e.ColumnIndex;
            int SumRow = dgvShowSymbols.Rows.Count;
            //如果datagridview无数据或者没有进入单元格，直接退出该操作
            if (rowIndex < 0 || columnIndex < 0 || SumRow <= 0)
                return;
            // A null cell value becomes an empty tooltip rather than throwing.
            string cContents = (dgvShowSymbols.Rows[rowIndex].Cells[columnIndex].Value ?? string.Empty).ToString();
            dgvShowSymbols.Rows[rowIndex].Cells[columnIndex].ToolTipText = cContents;
        }



        /// <summary>
        /// 检验字符串合法性：字符为a~z、A~Z、0~9、-、_、汉字
        /// </summary>
        /// <param name="strValue">输入的字符串值</param>
        /// <returns>是否合法 true/false</returns>
        bool CheckStringlegitimate(string strValue)
        {
            // Allows CJK ideographs U+4E00–U+9FA5, digits, ASCII letters, underscore and hyphen.
            // The hyphen is last, so it counts as a literal character. Because of `*`, an empty
            // string also matches. For example "A-1_门" passes, while "A 1" fails on the space.
            bool legitimate = true;

            // 中文、数字、字母、-、_
            if (Regex.IsMatch(strValue, "^[\u4E00-\u9FA50-9a-zA-Z_-]*$"))
                return legitimate;

            return false;

        }

        /// <summary>
        /// 查询:下一个
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void btnDown_Click(object sender, EventArgs e)
        {
            // Empty search text does nothing, and the current selection is left as it is.
            var txtValue = txtSearch.Text;
            if (string.IsNullOrEmpty(txtValue))
                return;
            // All selections are cleared first, so only the found cell ends up selected.
            CancelCellSelected();
            // The search starts just after the stored position. If nothing later matches,
            // GetDownCell returns the starting cell itself, so the selection stays put and the
            // search does not wrap around.
            var lowCell = GetDownCell(txtValue, currentRowIndex, currentColumnIndex);
            if (lowCell != null && lowCell.Visible)
            {
                lowCell.Selected = true;
                this.dgvShowSymbols.CurrentCell = lowCell;
                // The found cell becomes the new anchor for the next Up or Down search.
                currentRowIndex = lowCell.RowIndex;
                currentColumnIndex = lowCell.ColumnIndex;
            }
        }

        /// <summary>
        /// 删除无效单元格
        /// </summary>
        /// <returns>新的搜素单元格列表</returns>
        private List<DataGridViewCell> DeleteInvalidCell()
        {

            // Keeps only the stored search cells whose text still contains the current search
            // text. With empty search text the stored list is returned unchanged.
            List<DataGridViewCell> nSearchCells = new List<DataGridViewCell>();
            var txtValue = txtSearch.Text;
            if (string.IsNullOrEmpty(txtValue))
            {
                return searchCells;
            }
            foreach (var item in searchCells)
            {
                // Contains is an ordinal, case-sensitive substring test, the same test the other
                // search methods use.
                if (item.Value.ToString().Contains(txtValue))
                {
                    nSearchCells.Add(item);
                }
            }
            return nSearchCells;
        }
        private List<string> GetSpecialCharacters()
        {
            // This list is the only set of forbidden characters, used both for checking names and
            // for building the warning text. The two therefore always agree. A new list is built
            // on each call.
            return new List<string>() { "~", "`", "<", ">", "[", "]", "{", "}", "|", "?", ";",":" };
        }
        private bool CheckCellValueLegitimate(string cellValue)
        {
            // Returns false as soon as any of the forbidden characters occurs anywhere in the
            // value; an empty value passes.
            bool valuelegitimate = true;
            List<string> charaters = GetSpecialCharacters();
            foreach (var item in charaters)
            {
                if (cellValue.Contains(item))
                {
                    valuelegitimate = false;
                    break;
                }
            }
            return valuelegitimate;
        }
        private string GetInformations()
        {
            // Each character is wrapped in quotes and followed by a list separator, so the text
            // ends with a trailing separator after the last character.
            var information = "根据Revit族类型命名规则，其不能包含如下字符：\n";
            var characteeList = GetSpecialCharacters();
            foreach (var item in characteeList)
            {
                information += "'" + item + "'、" ;
            }
            return information;
        }
        /// <summary>
        /// 查询:上一个
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void btnUp_Click(object sender, EventArgs e)
        {
            // Mirrors btnDown_Click, but walks backwards from the stored position.
            var txtValue = txtSearch.Text;
            if (string.IsNullOrEmpty(txtValue))
                return;
            CancelCellSelected();
            // If no earlier cell matches, GetUpCell returns the starting cell, so the position
            // does not change.
            var upCell = this.GetUpCell(txtValue, currentRowIndex, currentColumnIndex);
            if (upCell != null && upCell.Visible)
            {
                upCell.Selected = true;
                this.dgvShowSymbols.CurrentCell = upCell;
                currentRowIndex = upCell.RowIndex;
                currentColumnIndex = upCell.ColumnIndex;
            }
        }

        /// <summary>
        /// 查询单元格列表
        /// </summary>
        /// <param name="txtValue"></param>
        /// <returns></returns>
        private List<DataGridViewCell> GetCellsByValue(string txtValue)
        {
            // Returns null, not an empty list, when the grid is empty or the text is empty;
            // callers must handle both.
            if (dgvShowSymbols.Rows.Count < 1 || string.IsNullOrEmpty(txtValue))
            {
                return null;
            }
            var cells = new List<DataGridViewCell>();
            foreach (DataGridViewRow row in dgvShowSymbols.Rows)
            {
                // Cells are collected row by row, left to right, and the hidden id column is left
                // out by the Visible test.
                foreach (DataGridViewCell cell in row.Cells)
                {
                    var cValue = cell.Value.ToString();
                    if (cValue.Contains(txtValue) && cell.Visible)
                    {
                        cells.Add(cell);
                    }
                }
            }
            return cells;
        }

        /// <summary>
        /// 查询单元格列表
        /// </summary>
        /// <returns></returns>
        private List<DataGridViewCell> GetSearchCellsByValue()
        {
            // Stores the result in searchCells as well as returning it, so DeleteInvalidCell can
            // later filter that same list.
            var txtValue = txtSearch.Text;
            if (string.IsNullOrEmpty(txtValue))
            {
                return null;
            }
            searchCells = GetCellsByValue(txtValue);
            return searchCells;

        }


        /// <summary>
        /// 文本变化事件
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // Called on every keystroke, so the selection jumps to the first match of the text
            // typed so far.
            TextBox txtBox = sender as TextBox;
            if (txtBox == null)
            {
                return;
            }
            var txtValue = txtBox.Text;
            if (string.IsNullOrEmpty(txtValue))
            {
                return;
            }
            // Unlike the Up and Down buttons, this search always starts from the top-left cell.
            CancelCellSelected();
            // The stored position is passed by ref, so Up and Down continue from this first match.
            // If nothing matches, the position stays as it was and no cell is selected.
            this.GetCurrentCell(txtValue, ref currentRowIndex, ref currentColumnIndex);

        }



        /// <summary>
        /// 获取向上查询单元格
        /// </summary>
        /// <param name="txtValue">文本值</param>
        /// <param name="rowIndex">行索引</param>
        /// <param name="columnIndex">列索引</param>
        /// <returns></returns>
        private DataGridViewCell GetUpCell(string txtValue, int rowIndex, int columnIndex)
        {
            // An empty grid gives null, which the caller skips. The start row and column must be
            // valid indexes of the current grid.
            if (this.dgvShowSymbols.Rows.Count <= 0)
            {
                return null;
            }
            // The starting cell is the fallback result when no earlier match exists.
            DataGridViewCell upCell = this.dgvShowSymbols.Rows[rowIndex].Cells[columnIndex];
            for (int i = rowIndex; i >= 0; i--)
            {
                var row = dgvShowSymbols.Rows[i];
                int cellCount = row.Cells.Count;
                for (int j = cellCount - 1; j >= 0; j--)
                {
                    // On the starting row the scan begins one column left of the start, so the
                    // start cell itself is never returned as a match. For example, from (2,3) it
                    // checks (2,2), (2,1) and (2,0), then row 1 from its last column down to 0.
                    if ((i == rowIndex) && (j == cellCount - 1))
                    {
                        j = columnIndex - 1;
                    }
                    // If the start was column 0, j becomes -1 here; the guard skips it and the
                    // loop moves on to the previous row.
                    if (j >= 0)
                    {

                        DataGridViewCell subCell = this.dgvShowSymbols.Rows[i].Cells[j];
                        string subValue = subCell.Value.ToString();
                        // The hidden id column is skipped even when the typed text appears in a
                        // type id.
                        if (subCell.Visible && subValue.Contains(txtValue))
                        {
                            upCell = subCell;
                            return upCell;
                        }
                    }
                }
            }
            return upCell;
        }

        /// <summary>
        /// 获取向下查询单元格
        /// </summary>
        /// <param name="txtValue">文本值</param>
        /// <param name="rowIndex">行索引</param>
        /// <param name="columnIndex">列索引</param>
        /// <returns></returns>
        private DataGridViewCell GetDownCell(string txtValue, int rowIndex, int columnIndex)
        {
            if (this.dgvShowSymbols.Rows.Count <= 0)
            {
                return null;
            }
            int rowCount = dgvShowSymbols.Rows.Count;
            // The starting cell is returned when nothing later matches.
            DataGridViewCell lowCell = this.dgvShowSymbols.Rows[rowIndex].Cells[columnIndex];
            for (int i = rowIndex; i < rowCount; i++)
            {
                var row = dgvShowSymbols.Rows[i];
                int cellCount = row.Cells.Count;
                for (int j = 0; j < cellCount; j++)
                {
                    // On the starting row the scan begins one column right of the start. For
                    // example, with five columns and a start of (2,3), it checks (2,4), then row 3
                    // from column 0.
                    if ((i == rowIndex) && (j == 0))
                    {
                        j = columnIndex + 1;
                    }
                    // If the start was the last column, j equals the cell count, so the rest of
                    // that row is skipped.
                    if (j < cellCount)
                    {

                        DataGridViewCell subCell = this.dgvShowSymbols.Rows[i].Cells[j];
                        string subValue = subCell.Value.ToString();
                        if (subCell.Visible && subValue.Contains(txtValue))
                        {
                            lowCell = subCell;
                            return lowCell;
                        }
                    }
                }
            }

            return lowCell;
        }

        /// <summary>
        /// 获取当前cell
        /// </summary>
        /// <param name="txtValue"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        private void GetCurrentCell(string txtValue, ref int rowIndex, ref int columnIndex)
        {
            // Visits cells row by row and stops at the first visible match, so at most one cell is
            // selected.
            foreach (DataGridViewRow row in dgvShowSymbols.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    var cValue = cell.Value.ToString();
                    if (cell.Visible && cValue.Contains(txtValue))
                    {
                        cell.Selected = true;
                        this.dgvShowSymbols.CurrentCell = cell;
                        rowIndex = cell.RowIndex;
                        columnIndex = cell.ColumnIndex;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 取消所有单元格的选中状态
        /// </summary>
        private void CancelCellSelected()
        {
            // Deselects cell by cell, so whole-row selections made through the row headers are
            // cleared as well.
            foreach (DataGridViewRow row in dgvShowSymbols.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    cell.Selected = false;
                }
            }
        }

        /// <summary>
        /// 获取搜索到的单元格数量
        /// </summary>
        /// <param name="searchCells">搜索到的单元格列表</param>
        /// <returns>单元格数量，无单元格时为-1</returns>
        private int GetCellsNum(List<DataGridViewCell> searchCells)
        {
            // An empty or null list gives -1, so callers can tell "no results" from a count.
            if (searchCells == null || searchCells.Count < 1)
            {
                return -1;
            }
            return searchCells.Count;
        }

        /// <summary>
        /// 获取单元格在搜索列表中的索引
        /// </summary>
        /// <param name="searchCells">搜索到的单元格列表</param>
        /// <param name="cell">要查找的单元格</param>
        /// <returns>索引，未找到时为0</returns>
        private int GetCurrentCellIndex(List<DataGridViewCell> searchCells, DataGridViewCell cell)
        {
            // Matches on row and column indexes rather than on the cell object. Both a match at
            // position 0 and no match at all return 0.
            int index = 0;
            int cellCount = searchCells.Count;
            for (int i = 0; i < cellCount; i++)
            {
                var item = searchCells[i];
                if (item.RowIndex == cell.RowIndex && item.ColumnIndex == cell.ColumnIndex)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// 选中族类型名称添加前缀、后缀
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            var prefix = this.txtPrefix.Text;
            var suffix = this.txtSuffix.Text;
            // With both boxes empty nothing would change, so the click is ignored without a
            // message.
            if (string.IsNullOrEmpty(prefix) && string.IsNullOrEmpty(suffix))
            {
                return;
            }
            // The prefix and suffix are checked here. Setting cell.Value in code does not raise
            // CellValidating, so a result that repeats a name in the family is skipped below.
            if (!CheckStringlegitimate(prefix) || !CheckStringlegitimate(suffix))
            {
                HYMessageBox.Information("前缀及后缀只能为字母、连接线-、下划线_、数字及汉字！");
                return;
            }
            // Only whole rows selected through the row headers count, so a cell selected by the
            // search is not enough.
            if (this.dgvShowSymbols.SelectedRows.Count < 1)
            {
                HYMessageBox.Information("请选择要进行修改族类型行！");
                return;
            }
            foreach (DataGridViewRow dr in dgvShowSymbols.SelectedRows)
            {
                var cell = dr.Cells["ColNewName"];
                // The prefix and suffix wrap the current new name, not the original name, so
                // pressing the button twice stacks them. For example, prefix "P-", name "门01" and
                // suffix "_A" give "P-门01_A", then "P-P-门01_A_A".
                var cellValue = cell.Value.ToString();
                var newValue = prefix + cellValue + suffix;
                var familyName = dr.Cells["ColFamilyName"].Value.ToString();
                // Compared against the new names of the other rows with the same family name. Rows
                // handled earlier in this loop already carry their changed value, so two selected
                // rows that would end up equal are caught.
                if (BeContainName(GetFamilySymbolNameOneFamily(familyName, dr.Index), newValue))
                {
                    HYMessageBox.Information("同一个族内，不能有重复族类型名称！");
                    continue;
                }
                // Setting Value raises CellValueChanged, which copies the name into allSymbols.
                cell.Value = newValue;
            }
        }

        /// <summary>
        /// 单个字母或数字替换
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void btnReplace_Click(object sender, EventArgs e)
        {
            var frontValue = this.txtForntReplace.Text;
            var backValue = this.txtBackReplace.Text;
            // An empty search string is refused here because string.Replace throws on an empty old
            // value. An empty replacement is allowed.
            if (string.IsNullOrEmpty(frontValue))
            {
                HYMessageBox.Information("替换前内容不能为空！");
                return;
            }
            if (this.dgvShowSymbols.SelectedRows.Count < 1)
            {
                HYMessageBox.Information("请选择要进行替换族类型行！");
                return;
            }
            // Each selected row is checked on its own, so one bad row shows its message and is
            // skipped while the others are still changed.
            foreach (DataGridViewRow dr in dgvShowSymbols.SelectedRows)
            {

                var cell = dr.Cells["ColNewName"];
                var cellValue = cell.Value.ToString();
                // string.Replace is ordinal and case-sensitive and replaces every occurrence. An
                // empty replacement deletes the text. "A-01-A" with "A"→"B" becomes "B-01-B". Results
                // that are empty, hold forbidden characters or repeat a name in the family are skipped.
                var newValue = cellValue.Replace(frontValue, backValue);
                if (string.IsNullOrEmpty(newValue))
                {
                    HYMessageBox.Information("单元格内容不能为空！");
                    continue;
                }
                if (!CheckCellValueLegitimate(newValue))
                {
                    HYMessageBox.Information(GetInformations());
                    continue;
                }
                var familyName = dr.Cells["ColFamilyName"].Value.ToString();
                if (BeContainName(GetFamilySymbolNameOneFamily(familyName, dr.Index), newValue))
                {
                    HYMessageBox.Information("同一个族内，不能有重复族类型名称！");
                    continue;
                }
                // As in btnAdd_Click, this assignment syncs the new name into allSymbols through
                // CellValueChanged.
                cell.Value = newValue;
            }

        }

        /// <summary>
        /// 替换后任务事件
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void txtBackReplace_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 替换前任务事件
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void txtForntReplace_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 单元格合法性检查
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void dgvShowSymbols_CellValidated(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// 当编辑族类型名称时违反族类型命名规则，如包含~、`、<、>等特殊字符时则会提示命名规则；
        /// 如果是空值会提示内容不能为空，与已有名称重名会提示不能有重复族类型名称。
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void dgvShowSymbols_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // beCheck is false while the pointer is over the Cancel button. Leaving a bad cell to
            // press Cancel is then not blocked by validation.
            if (e.ColumnIndex < 0 || e.RowIndex < 0 || !beCheck)
            {
                return;
            }
            // Only the new-name column is checked; the other columns are read-only.
            var columnName = this.dgvShowSymbols.Columns[e.ColumnIndex].Name;
            if (!columnName.Equals("ColNewName"))//只检验类型修改列
            {
                return;
            }
            try
            {
                // The three checks do not stop at the first failure. A value such as "a:b" that
                // also repeats a family name shows two messages, and e.Cancel stays true either
                // way.
                if (string.IsNullOrEmpty(e.FormattedValue.ToString()))
                {
                    HYMessageBox.Information("单元格内容不能为空！");
                    // Setting Cancel keeps focus in the cell, so the user must correct the value
                    // before moving on.
                    e.Cancel = true;
                }
                if (!CheckCellValueLegitimate(e.FormattedValue.ToString()))
                {
                    HYMessageBox.Information(GetInformations());
                    e.Cancel = true;
                }
                var familyName = this.dgvShowSymbols.Rows[e.RowIndex].Cells["ColFamilyName"].Value.ToString();

                // The row being edited is left out, so keeping a cell's own value is not seen as a
                // duplicate.
                var nameList = GetFamilySymbolNameOneFamily(familyName, e.RowIndex);
                var nValue = e.FormattedValue.ToString();
                if (BeContainName(nameList, nValue))
                {
                    HYMessageBox.Information("同一个族内，不能有重复族类型名称！");

                    // The offending cell is selected again so the user can see which row clashes.
                    this.dgvShowSymbols.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
                    e.Cancel = true;

                }

            }
            catch (Exception)
            {
                // Any exception during the checks, such as a null FormattedValue or a null family
                // cell, is reported as an empty cell and the edit is refused.
                HYMessageBox.Information("单元格内容不能为空！");
                e.Cancel = true;
            }

        }

        /// <summary>
        /// 判定填入族类型名称与已有名称一致
        /// </summary>
        /// <param name="listName">已有的类型名称集合</param>
        /// <param name="fsName">填入的新名称</param>
        /// <returns></returns>
        private bool BeContainName(List<string> listName, string fsName)
        {
            bool beName = false;
            foreach (var item in listName)
            {
                // string.Equals(string) is ordinal and case-sensitive, so "A" and "a" are not
                // treated as duplicates.
                if (item.Equals(fsName))
                {
                    beName = true;
                    break;
                }
            }
            return beName;
        }

        /// <summary>
        /// 获取同一族中已有的族类型名称
        /// </summary>
        /// <param name="familyName">族名称</param>
        /// <param name="rowIndex">排除的行索引</param>
        /// <returns>族类型名称集合</returns>
        private List<string> GetFamilySymbolNameOneFamily(string familyName, int rowIndex)
        {
            // Collects the new names, not the original names, of the rows whose family name
            // matches exactly, leaving out the given row. Only rows currently in the grid are
            // considered, so types of categories that are not shown are never compared.
            List<string> listName = new List<string>();
            foreach (DataGridViewRow row in dgvShowSymbols.Rows)
            {
                var cellFamilyName = row.Cells["ColFamilyName"].Value.ToString();

                if (cellFamilyName.Equals(familyName) && (row.Index != rowIndex))
                {
                    var nName = row.Cells["ColNewName"].Value.ToString();
                    listName.Add(nName);
                }
            }
            return listName;
        }

        /// <summary>
        /// 单元格内容被修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvShowSymbols_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Syncing is skipped while beCheck is false, that is, while the pointer is over
            // Cancel.
            if (e.ColumnIndex < 0 || e.RowIndex < 0 || !beCheck)
                return;
            var columnName = this.dgvShowSymbols.Columns[e.ColumnIndex].Name;
            if (!columnName.Equals("ColNewName"))
                return;
            var cell = this.dgvShowSymbols.Rows[e.RowIndex].Cells[e.ColumnIndex];
            var symbolCell = this.dgvShowSymbols.Rows[e.RowIndex].Cells["ColSymbolID"];
            try
            {
                // The id is read from the hidden column of the changed row and used to find the
                // matching entries in allSymbols.
                var symbolId = Convert.ToInt32(symbolCell.Value);
                var sValue = cell.Value.ToString();
                foreach (var item in allSymbols)
                {
                    // The loop does not stop at the first match, so every entry with this id gets
                    // the new name.
                    if (item.SymbolId.Equals(symbolId))
                    {
                        item.NewSymbolName = sValue;
                    }
                }
            }
            catch (Exception)
            {
                // If the id or value cannot be read, the cell goes back into edit mode with its
                // text selected.
                this.dgvShowSymbols.BeginEdit(true);
            }
        }
        #endregion

        #region 界面按钮事件

        /// <summary>
        /// 取消按钮鼠标划入事件
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void btnCancel_MouseEnter(object sender, EventArgs e)
        {
            // Switching validation off on hover lets the Cancel click go through even while the
            // current cell holds an invalid value.
            beCheck = false;
        }

        /// <summary>
        /// 取消按钮鼠标划出事件
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void btnCancel_MouseLeave(object sender, EventArgs e)
        {
            // Validation and syncing resume as soon as the pointer leaves Cancel.
            beCheck = true;
        }

        /// <summary>
        /// 取消按钮单击事件
        /// </summary>
        /// <param name="sender">按钮对象</param>
        /// <param name="e">事件参数</param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult closes the dialog when it was opened with ShowDialog.
            // renameSymbols keeps whatever it held before.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 确定按钮单击事件
        /// </summary>
        /// <param name="sender">按钮对象</param>
        /// <param name="e">事件参数</param>
        private void btnSure_Click(object sender, EventArgs e)
        {
            // The snapshot covers every row in the grid, including rows whose new name equals the
            // old one. Callers must compare the two names to find real changes.
            renameSymbols = GetSymboldInDataGridView();
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region 外部调取

        /// <summary>
        /// 获取重命名过的族类型集合
        /// </summary>
        /// <returns>族类型集合</returns>
        public List<RenameFamilySymbol> GetRenameSymbols()
        {
            // Before OK is pressed this is the empty list created with the field, never null.
            return renameSymbols;
        }
        #endregion

        #region 窗体设计器生成的代码

        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private IContainer components = null;

        private GroupBox groupBox1;
        private Panel panel1;
        /// <summary>
        /// Holds the category checkboxes added at run time. PanelCheckBoxChecked walks its Controls
        /// to check or uncheck them all.
        /// </summary>
        private FlowLayoutPanel flPanel;
        /// <summary>
        /// The grid whose rows are the single source for searching, duplicate checks and the final
        /// result.
        /// </summary>
        private DataGridView dgvShowSymbols;
        private CheckBox ckBoxAllSelected;
        private GroupBox groupBox2;
        private Label label1;
        /// <summary>
        /// Its TextChanged handler selects the first match; the Up and Down buttons step from
        /// there.
        /// </summary>
        private HYTextBox txtSearch;
        private Button btnUp;
        private Button btnDown;
        private GroupBox groupBox3;
        /// <summary>
        /// Prefix and suffix text are both checked by CheckStringlegitimate before use.
        /// </summary>
        private HYTextBox txtPrefix;
        private Label label2;
        private HYTextBox txtSuffix;
        private Label label3;
        private Button btnAdd;
        private GroupBox groupBox4;
        private Button btnReplace;
        private HYTextBox txtBackReplace;
        private Label label4;
        /// <summary>
        /// The text to find; it must not be empty when Replace is pressed.
        /// </summary>
        private HYTextBox txtForntReplace;
        private Button btnCancel;
        private Button btnSure;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, when there is one, before the base form releases
            // its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.panel1 = new Panel();
            this.flPanel = new FlowLayoutPanel();
            this.dgvShowSymbols = new DataGridView();
            this.ckBoxAllSelected = new CheckBox();
            this.groupBox2 = new GroupBox();
            this.btnDown = new Button();
            this.btnUp = new Button();
            this.label1 = new Label();
            this.groupBox3 = new GroupBox();
            this.btnAdd = new Button();
            this.label3 = new Label();
            this.label2 = new Label();
            this.groupBox4 = new GroupBox();
            this.btnReplace = new Button();
            this.label4 = new Label();
            this.btnCancel = new Button();
            this.btnSure = new Button();
            this.txtBackReplace = new HYTextBox();
            this.txtForntReplace = new HYTextBox();
            this.txtSuffix = new HYTextBox();
            this.txtPrefix = new HYTextBox();
            this.txtSearch = new HYTextBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.dgvShowSymbols)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(200, 451);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "族类别列表(升序)";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.flPanel);
            this.panel1.Location = new Point(6, 20);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(188, 425);
            this.panel1.TabIndex = 0;
            // 
            // flPanel
            // 
            this.flPanel.AccessibleRole = AccessibleRole.ScrollBar;
            this.flPanel.AutoScroll = true;
            this.flPanel.FlowDirection = FlowDirection.TopDown;
            this.flPanel.Location = new Point(3, 3);
            this.flPanel.Name = "flPanel";
            this.flPanel.Size = new Size(180, 417);
            this.flPanel.TabIndex = 0;
            this.flPanel.WrapContents = false;
            // 
            // dgvShowSymbols
            // 
            this.dgvShowSymbols.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvShowSymbols.Location = new Point(6, 44);
            this.dgvShowSymbols.Name = "dgvShowSymbols";
            this.dgvShowSymbols.RowTemplate.Height = 23;
            this.dgvShowSymbols.Size = new Size(695, 340);
            this.dgvShowSymbols.TabIndex = 1;
            this.dgvShowSymbols.CellMouseEnter += new DataGridViewCellEventHandler(this.dgvShowSymbols_CellMouseEnter);
            this.dgvShowSymbols.CellValidated += new DataGridViewCellEventHandler(this.dgvShowSymbols_CellValidated);
            this.dgvShowSymbols.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgvShowSymbols_CellValidating);
            this.dgvShowSymbols.CellValueChanged += new DataGridViewCellEventHandler(this.dgvShowSymbols_CellValueChanged);
            // 
            // ckBoxAllSelected
            // 
            this.ckBoxAllSelected.AutoSize = true;
            this.ckBoxAllSelected.Location = new Point(22, 469);
            this.ckBoxAllSelected.Name = "ckBoxAllSelected";
            this.ckBoxAllSelected.Size = new Size(48, 16);
            this.ckBoxAllSelected.TabIndex = 2;
            this.ckBoxAllSelected.Text = "全选";
            this.ckBoxAllSelected.UseVisualStyleBackColor = true;
            this.ckBoxAllSelected.CheckedChanged += new EventHandler(this.ckBoxAllSelected_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnDown);
            this.groupBox2.Controls.Add(this.btnUp);
            this.groupBox2.Controls.Add(this.txtSearch);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.dgvShowSymbols);
            this.groupBox2.Location = new Point(218, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(707, 390);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "族类别包含族类型列表";
            // 
            // btnDown
            // 
            this.btnDown.Location = new Point(651, 13);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new Size(50, 25);
            this.btnDown.TabIndex = 5;
            this.btnDown.Text = "下一个";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new EventHandler(this.btnDown_Click);
            // 
            // btnUp
            // 
            this.btnUp.Location = new Point(595, 13);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new Size(50, 25);
            this.btnUp.TabIndex = 4;
            this.btnUp.Text = "上一个";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new EventHandler(this.btnUp_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(403, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(41, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "搜索：";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnAdd);
            this.groupBox3.Controls.Add(this.txtSuffix);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.txtPrefix);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Location = new Point(218, 408);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(346, 55);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "选中族类型名称添加前缀、后缀";
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(291, 20);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(50, 25);
            this.btnAdd.TabIndex = 6;
            this.btnAdd.Text = "添加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(149, 26);
            this.label3.Name = "label3";
            this.label3.Size = new Size(41, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "后缀：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(7, 26);
            this.label2.Name = "label2";
            this.label2.Size = new Size(41, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "前缀：";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnReplace);
            this.groupBox4.Controls.Add(this.txtBackReplace);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.txtForntReplace);
            this.groupBox4.Location = new Point(570, 408);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(355, 55);
            this.groupBox4.TabIndex = 10;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "族类型名称快速替换";
            // 
            // btnReplace
            // 
            this.btnReplace.Location = new Point(299, 20);
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Size = new Size(50, 25);
            this.btnReplace.TabIndex = 6;
            this.btnReplace.Text = "替换";
            this.btnReplace.UseVisualStyleBackColor = true;
            this.btnReplace.Click += new EventHandler(this.btnReplace_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(132, 26);
            this.label4.Name = "label4";
            this.label4.Size = new Size(41, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "替换为";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(860, 469);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(65, 25);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnCancel.MouseEnter += new EventHandler(this.btnCancel_MouseEnter);
            this.btnCancel.MouseLeave += new EventHandler(this.btnCancel_MouseLeave);
            // 
            // btnSure
            // 
            this.btnSure.Location = new Point(789, 469);
            this.btnSure.Name = "btnSure";
            this.btnSure.Size = new Size(65, 25);
            this.btnSure.TabIndex = 6;
            this.btnSure.Text = "确定";
            this.btnSure.UseVisualStyleBackColor = true;
            this.btnSure.Click += new EventHandler(this.btnSure_Click);
            // 
            // txtBackReplace
            // 
            this.txtBackReplace.Efficacious = -1;
            this.txtBackReplace.ImeMode = ImeMode.NoControl;
            this.txtBackReplace.IsEmpty = true;
            this.txtBackReplace.IsInputMinus = true;
            this.txtBackReplace.IsInputPlus = true;
            this.txtBackReplace.IsInt = default(NumberType);
            this.txtBackReplace.IsNumber = default(InputSelection);
            this.txtBackReplace.IsPositive = default(SymbolSelect);
            this.txtBackReplace.IsRecord = false;
            this.txtBackReplace.IsRemoveZero = false;
            this.txtBackReplace.Location = new Point(177, 20);
            this.txtBackReplace.Multiline = true;
            this.txtBackReplace.Name = "txtBackReplace";
            this.txtBackReplace.Prefix = null;
            this.txtBackReplace.Size = new Size(120, 25);
            this.txtBackReplace.TabIndex = 9;
            this.txtBackReplace.TextChanged += new EventHandler(this.txtBackReplace_TextChanged);
            // 
            // txtForntReplace
            // 
            this.txtForntReplace.Efficacious = -1;
            this.txtForntReplace.ImeMode = ImeMode.NoControl;
            this.txtForntReplace.IsEmpty = true;
            this.txtForntReplace.IsInputMinus = true;
            this.txtForntReplace.IsInputPlus = true;
            this.txtForntReplace.IsInt = default(NumberType);
            this.txtForntReplace.IsNumber = default(InputSelection);
            this.txtForntReplace.IsPositive = default(SymbolSelect);
            this.txtForntReplace.IsRecord = false;
            this.txtForntReplace.IsRemoveZero = false;
            this.txtForntReplace.Location = new Point(6, 20);
            this.txtForntReplace.Multiline = true;
            this.txtForntReplace.Name = "txtForntReplace";
            this.txtForntReplace.Prefix = null;
            this.txtForntReplace.Size = new Size(120, 25);
            this.txtForntReplace.TabIndex = 7;
            this.txtForntReplace.TextChanged += new EventHandler(this.txtForntReplace_TextChanged);
            // 
            // txtSuffix
            // 
            this.txtSuffix.Efficacious = -1;
            this.txtSuffix.ImeMode = ImeMode.NoControl;
            this.txtSuffix.IsEmpty = true;
            this.txtSuffix.IsInputMinus = true;
            this.txtSuffix.IsInputPlus = false;
            this.txtSuffix.IsInt = default(NumberType);
            this.txtSuffix.IsNumber = default(InputSelection);
            this.txtSuffix.IsPositive = default(SymbolSelect);
            this.txtSuffix.IsRecord = false;
            this.txtSuffix.IsRemoveZero = false;
            this.txtSuffix.Location = new Point(185, 20);
            this.txtSuffix.Multiline = true;
            this.txtSuffix.Name = "txtSuffix";
            this.txtSuffix.Prefix = null;
            this.txtSuffix.Size = new Size(100, 25);
            this.txtSuffix.TabIndex = 9;
            // 
            // txtPrefix
            // 
            this.txtPrefix.Efficacious = -1;
            this.txtPrefix.ImeMode = ImeMode.NoControl;
            this.txtPrefix.IsEmpty = true;
            this.txtPrefix.IsInputMinus = true;
            this.txtPrefix.IsInputPlus = false;
            this.txtPrefix.IsInt = default(NumberType);
            this.txtPrefix.IsNumber = default(InputSelection);
            this.txtPrefix.IsPositive = default(SymbolSelect);
            this.txtPrefix.IsRecord = false;
            this.txtPrefix.IsRemoveZero = false;
            this.txtPrefix.Location = new Point(43, 20);
            this.txtPrefix.Multiline = true;
            this.txtPrefix.Name = "txtPrefix";
            this.txtPrefix.Prefix = null;
            this.txtPrefix.Size = new Size(100, 25);
            this.txtPrefix.TabIndex = 7;
            // 
            // txtSearch
            // 
            this.txtSearch.Efficacious = -1;
            this.txtSearch.ImeMode = ImeMode.NoControl;
            this.txtSearch.IsEmpty = true;
            this.txtSearch.IsInputMinus = true;
            this.txtSearch.IsInputPlus = true;
            this.txtSearch.IsInt = default(NumberType);
            this.txtSearch.IsNumber = default(InputSelection);
            this.txtSearch.IsPositive = default(SymbolSelect);
            this.txtSearch.IsRecord = false;
            this.txtSearch.IsRemoveZero = false;
            this.txtSearch.Location = new Point(439, 13);
            this.txtSearch.Multiline = true;
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Prefix = null;
            this.txtSearch.Size = new Size(150, 25);
            this.txtSearch.TabIndex = 3;
            this.txtSearch.TextChanged += new EventHandler(this.txtSearch_TextChanged);
            // 
            // FormBatchRenameSymbols
            // 
            this.AcceptButton = this.btnSure;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(936, 501);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSure);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.ckBoxAllSelected);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormBatchRenameSymbols";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "批量修改族类型名称";
            this.Load += new EventHandler(this.FormBatchRenameSymbols_Load);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvShowSymbols)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
