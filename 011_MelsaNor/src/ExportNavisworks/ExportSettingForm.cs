/*
 * Shows a dialog for choosing which levels to export and either categories or duct and piping
 * systems, with per-level bottom and top offsets in millimetres. The constructor gathers levels,
 * categories and systems from the Revit document and marks every one as checked. It then restores
 * the mode and the two default offsets from a temp file and fills the level grid and the shared
 * checked list. The list box holds categories in mode 0 and systems in mode 1; per-mode bool lists
 * keep the checks while the user switches between them. Grid rows, list items and state entries
 * all rely on the index order of their source lists, and closing the form writes the mode and
 * offsets back to the temp file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;

namespace MelsaNor.ExportNavisworks
{
    public class ExportSettingForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Document whose levels, categories and systems fill the form; it is taken from the active
        /// UI document when the form is built.
        /// </summary>
        private Document m_doc;
        private Selection m_selection;
        /// <summary>
        /// Which items clbItems shows: 0 means categories and 1 means MEP systems. It is read from
        /// and written to the temp settings file and is switched by the two radio buttons.
        /// </summary>
        public int m_mode = 0;

        /// <summary>
        /// Tolerance for LessThan and GreaterThan, so a value that misses a range limit only by
        /// floating-point noise still counts as in range.
        /// </summary>
        public const double _epsDouble = 0.000000001;

        /// <summary>
        /// Source lists. Item i of each backs row or entry i of the grid or the checked list, so
        /// their order must not change after construction.
        /// </summary>
        private List<Level> m_levels;
        private List<Category> m_categories;
        private List<MEPSystem> m_mepSystems;

        /// <summary>
        /// Check state per entry, kept parallel to m_levels, m_categories and m_mepSystems. The
        /// category and system lists let checks survive when the list box is refilled for the other
        /// mode.
        /// </summary>
        public List<bool> m_levelState;
        public List<bool> m_categoryState;
        public List<bool> m_systemState;

        /// <summary>
        /// Last accepted text of the two offset boxes in mm. It is used to undo an invalid entry
        /// and is saved when the form closes.
        /// </summary>
        private string m_bottomOffset = "0";
        private string m_topOffset = "0";
        /// <summary>
        /// Text of a grid cell captured when editing begins, so CellValueChanged can put it back if
        /// the new value is rejected.
        /// </summary>
        private string m_editOffset = "0";

        /// <summary>
        /// Order matters here: the controls must exist before ReadData writes the text boxes, and
        /// the state lists must be filled before the Init*Info calls index into them.
        /// </summary>
        public ExportSettingForm(ExternalCommandData cmdData)
        {
            m_doc = cmdData.Application.ActiveUIDocument.Document;
            m_selection = cmdData.Application.ActiveUIDocument.Selection;

            InitializeComponent();

            m_levels = GetAllLevels(m_doc);
            m_categories = GetAllCategories(m_doc);
            m_mepSystems = GetAllMepSystems(m_doc);

            InitLevelState(m_levels);
            InitCategoryState(m_categories);
            InitMEPSystemState(m_mepSystems);

            // A missing or unreadable settings file leaves the defaults below, which are category
            // mode and zero offsets. A file that fails on a later line may already have set
            // m_mode, so it is reset here.
            bool isReadDataOk = ReadData();
            if (!isReadDataOk)
            {
                m_mode = 0;
                this.tbBottomOffset.Text = "0";
                m_bottomOffset = this.tbBottomOffset.Text;
                this.tbTopOffset.Text = "0";
                m_topOffset = this.tbTopOffset.Text;
            }

            InitLevelInfo(m_levels);
            // Any stored mode other than 0 or 1 fills neither list.
            if (0 == m_mode)
            {
                this.rbCategory.Checked = true;
                this.rbSystem.Checked = false;
                InitCategoryInfo(m_categories);
                // Picking by system only applies in system mode, so the button is hidden here.
                this.btnPickSystem.Hide();
            }
            else if (1 == m_mode)
            {
                this.rbSystem.Checked = true;
                this.rbCategory.Checked = false;
                InitMEPSystemInfo(m_mepSystems);
                this.btnPickSystem.Show();
            }
        }

        /// <summary>
        /// Passing the full double range makes GetSortLevels keep every level, ordered by
        /// LevelComparer.
        /// </summary>
        private List<Level> GetAllLevels(Document doc)
        {
            List<Level> levels = GetSortLevels(doc, double.MinValue, double.MaxValue);
            return levels;
        }
        /// <summary>
        /// 获取当前视图中主体图元及文档中所有族实例所属的类别，并按类别排序。
        /// </summary>
        private List<Category> GetAllCategories(Document doc)
        {
            FilteredElementCollector collectorAllElem = new FilteredElementCollector(doc, doc.ActiveView.Id);
            ICollection<Element> allHostElems = collectorAllElem.OfClass(typeof(HostObject)).ToElements();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            ICollection<Element> allMepElements = collector.OfClass(typeof(FamilyInstance)).ToElements();
            List<Category> categories = new List<Category>();
            foreach (Element elem in allHostElems)
            {
                // Elements whose creation phase fails IsPhaseCreatedValid are skipped, so their
                // category appears only if another element contributes it.
                if (!elem.IsPhaseCreatedValid(elem.CreatedPhaseId))
                {
                    continue;
                }
                // Categories are compared by Id, so each category is listed once no matter how
                // many elements share it.
                if (!IsExistCategory(categories, elem.Category))
                {
                    categories.Add(elem.Category);
                }
            }
            foreach (Element elem in allMepElements)
            {
                if (!elem.IsPhaseCreatedValid(elem.CreatedPhaseId))
                {
                    continue;
                }
                if (!IsExistCategory(categories, elem.Category))
                {
                    categories.Add(elem.Category);
                }
            }
            // This sorted order fixes the index mapping used by InitCategoryInfo,
            // GetNoSelectedCategories and m_categoryState.
            categories.Sort(new CategoryComparer());

            return categories;
        }

        /// <summary>
        /// Linear scan comparing ElementIds; it returns false for an empty list.
        /// </summary>
        private bool IsExistCategory(List<Category> categories, Category category)
        {
            foreach (Category categ in categories)
            {
                if (categ.Id == category.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mechanical systems are added before piping systems. That order is the index order used
        /// by the list box, m_systemState and SetSystemStateByElement.
        /// </summary>
        private List<MEPSystem> GetAllMepSystems(Document doc)
        {
            FilteredElementCollector ductSystemCollector = new FilteredElementCollector(doc);
            ICollection<Element> mechanicalSystems = ductSystemCollector.OfClass(typeof(MechanicalSystem)).ToElements();
            FilteredElementCollector pipingSystemCollector = new FilteredElementCollector(doc);
            ICollection<Element> pipingSystems = pipingSystemCollector.OfClass(typeof(PipingSystem)).ToElements();

            List<MEPSystem> mepSystems = new List<MEPSystem>();
            foreach (Element system in mechanicalSystems)
            {
                mepSystems.Add(system as MEPSystem);
            }
            foreach (Element system in pipingSystems)
            {
                mepSystems.Add(system as MEPSystem);
            }
            return mepSystems;
        }

        /// <summary>
        /// Every level starts checked, with one entry per level in m_levels order; the two methods
        /// below use the same all-true default.
        /// </summary>
        private void InitLevelState(List<Level> levels)
        {
            this.m_levelState = new List<bool>();
            for (int i = 0; i < levels.Count; i++)
            {
                this.m_levelState.Add(true);
            }
        }
        private void InitCategoryState(List<Category> categories)
        {
            this.m_categoryState = new List<bool>();
            for (int i = 0; i < categories.Count; i++)
            {
                this.m_categoryState.Add(true);
            }
        }

        private void InitMEPSystemState(List<MEPSystem> mepSystems)
        {
            this.m_systemState = new List<bool>();
            for (int i = 0; i < mepSystems.Count; i++)
            {
                this.m_systemState.Add(true);
            }
        }

        /// <summary>
        /// 初始化一层一行数据到DataGridView。
        /// </summary>
        private void InitLevelInfo(List<Level> levels)
        {
            // Clearing first means a second call rebuilds the grid instead of appending duplicate
            // rows.
            this.DGVTable.Rows.Clear();
            for (int i = 0; i < levels.Count; i++)
            {
                bool selState = this.m_levelState[i];           //选择状态。
                string levelName = levels[i].Name;
                double bottomElevation = levels[i].Elevation;
                // Per-row offsets start at zero rather than at the text box values; btnApply
                // copies the box values into the grid.
                double bottomOffset = 0;
                double topElevation;
                // Each level's top is the next level's elevation. The highest level has no
                // successor, so it gets its own elevation plus 4000 mm. For example, levels at 0
                // mm and 3000 mm give rows 0–3000 and 3000–7000.
                if (levels.Count - 1 == i)
                {
                    topElevation = bottomElevation + Assist.AssistFunc.mmToFeet(4000);
                }
                else
                {
                    topElevation = levels[i + 1].Elevation;                    
                }
                double topOffset = 0;

                LevelInfo floor = new LevelInfo(selState, levelName, bottomElevation, bottomOffset, topElevation, topOffset);
                AddfloorRow(floor);
            }
        }

        /// <summary>
        /// 初始化类型到CheckedListBox。
        /// </summary>
        private void InitCategoryInfo(List<Category> categories)
        {
            // Item i of the list is m_categories[i], and its check comes from m_categoryState[i],
            // so the two lists must be the same length.
            this.clbItems.Items.Clear();
            foreach (Category categ in categories)
            {
                this.clbItems.Items.Add(categ.Name);
            }
            for (int i = 0; i < this.clbItems.Items.Count; i++)
            {
                this.clbItems.SetItemChecked(i, this.m_categoryState[i]);
            }
        }

        /// <summary>
        /// 初始化管道系统到CheckedListBox。
        /// </summary>
        private void InitMEPSystemInfo(List<MEPSystem> mepSystems)
        {
            // Uses the same index mapping as InitCategoryInfo, but with m_mepSystems and
            // m_systemState.
            this.clbItems.Items.Clear();
            foreach (MEPSystem mepSys in mepSystems)
            {
                this.clbItems.Items.Add(mepSys.Name);
            }
            for (int i = 0; i < this.clbItems.Items.Count; i++)
            {
                this.clbItems.SetItemChecked(i, m_systemState[i]);
            }
        }

        #region 操作楼层界面——AddfloorRow
        /// <summary>
        /// Builds one row whose six cells follow the grid's column order: check, name, bottom
        /// elevation, bottom offset, top elevation, top offset. Values arrive in feet and are shown
        /// in mm, rounded to whole numbers by "f0".
        /// </summary>
        private void AddfloorRow(LevelInfo levelInfo)
        {
            DataGridViewRow curRow = new DataGridViewRow();
            curRow.DefaultCellStyle.BackColor = DGVTable.BackgroundColor;


            DataGridViewCheckBoxCell isSelectedCell = new DataGridViewCheckBoxCell();
            isSelectedCell.Value = levelInfo.m_Sel;
            // White marks the editable cells (the check and the two offsets); the read-only
            // columns are shaded Gainsboro.
            isSelectedCell.Style.BackColor = System.Drawing.Color.White;
            curRow.Cells.Add(isSelectedCell);

            DataGridViewTextBoxCell floorCell = new DataGridViewTextBoxCell();
            floorCell.Value = levelInfo.m_FloorName;
            floorCell.Style.BackColor = System.Drawing.Color.Gainsboro;
            curRow.Cells.Add(floorCell);

            DataGridViewTextBoxCell bottomCell = new DataGridViewTextBoxCell();
            double bottomElevation = Assist.AssistFunc.feetToMM(levelInfo.m_BottomElevation);
            bottomCell.Value = bottomElevation.ToString("f0");
            bottomCell.Style.BackColor = System.Drawing.Color.Gainsboro;
            curRow.Cells.Add(bottomCell);

            DataGridViewTextBoxCell bottomOffsetCell = new DataGridViewTextBoxCell();
            double bottomOffset = Assist.AssistFunc.feetToMM(levelInfo.m_BottomOffset);
            bottomOffsetCell.Value = bottomOffset.ToString("f0");
            bottomOffsetCell.Style.BackColor = System.Drawing.Color.White;
            curRow.Cells.Add(bottomOffsetCell);

            DataGridViewTextBoxCell topCell = new DataGridViewTextBoxCell();
            double topElevation = Assist.AssistFunc.feetToMM(levelInfo.m_TopElevation);
            topCell.Value = topElevation.ToString("f0");
            topCell.Style.BackColor = System.Drawing.Color.Gainsboro;
            curRow.Cells.Add(topCell);

            DataGridViewTextBoxCell topOffsetCell = new DataGridViewTextBoxCell();
            double topOffset = Assist.AssistFunc.feetToMM(levelInfo.m_TopOffset);
            topOffsetCell.Value = topOffset.ToString("f0");
            topOffsetCell.Style.BackColor = System.Drawing.Color.White;
            curRow.Cells.Add(topOffsetCell);

            DGVTable.Rows.Add(curRow);
        }

        #endregion

        /// <summary>
        /// Rebuilds a LevelInfo only for checked rows, parsing the displayed mm text back to feet.
        /// Because the grid shows whole millimetres, a level at 3000.4 mm comes back as 3000 mm.
        /// Offsets are read from the cells, so user edits and btnApply results are included.
        /// </summary>
        public List<LevelInfo> GetSelectedLevelInfo()
        {
            List<LevelInfo> floors = new List<LevelInfo>();
            for (int i = 0; i < DGVTable.Rows.Count; i++)
            {
                DataGridViewRow curRow = DGVTable.Rows[i];
                // The cell holds a bool set in AddfloorRow or by the user, so its text is "True"
                // or "False".
                bool isSelected = Convert.ToBoolean(curRow.Cells[0].Value.ToString());
                if (isSelected)
                {
                    string floorName = curRow.Cells[1].Value.ToString();
                    double bottomEle = Assist.AssistFunc.mmToFeet(Convert.ToDouble(curRow.Cells[2].Value.ToString()));
                    double bottomOffset = Assist.AssistFunc.mmToFeet(Convert.ToDouble(curRow.Cells[3].Value.ToString()));
                    double topEle = Assist.AssistFunc.mmToFeet(Convert.ToDouble(curRow.Cells[4].Value.ToString()));
                    double topOffset = Assist.AssistFunc.mmToFeet(Convert.ToDouble(curRow.Cells[5].Value.ToString()));
                    LevelInfo floor = new LevelInfo(isSelected, floorName, bottomEle, bottomOffset, topEle, topOffset);

                    floors.Add(floor);
                }
            }

            return floors;
        }

        /// <summary>
        /// Returns the ids of the unchecked entries, that is the complement of what the user kept
        /// checked. It maps list index i to m_categories[i], so the result is only meaningful while
        /// the list shows categories (mode 0).
        /// </summary>
        public IList<ElementId> GetNoSelectedCategories()
        {
            IList<ElementId> categories = new List<ElementId>();
            for (int i = 0; i < this.clbItems.Items.Count; i++)
            {
                if (!this.clbItems.GetItemChecked(i))
                {
                    categories.Add(m_categories[i].Id);
                }
            }
            return categories;
        }

        /// <summary>
        /// Returns the checked systems by index into m_mepSystems, which is only meaningful in mode
        /// 1, when the list shows systems.
        /// </summary>
        public List<MEPSystem> GetSelectedMEPSystems()
        {
            List<MEPSystem> systems = new List<MEPSystem>();
            for (int i = 0; i < this.clbItems.Items.Count; i++)
            {
                if (this.clbItems.GetItemChecked(i))
                {
                    systems.Add(m_mepSystems[i]);
                }
            }
            return systems;
        }

        /// <summary>
        /// 获取指定楼层范围的楼层信息。
        /// </summary>
        private List<Level> GetSortLevels(Document doc, double bottom, double top)
        {
            // Both bounds are inclusive. Matching levels are then ordered by LevelComparer.
            List<Level> levels = new List<Level>();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            ICollection<Element> allLevels = collector.OfClass(typeof(Level)).ToElements();

            foreach (Element elem in allLevels)
            {
                Level level = elem as Level;
                double elevation = level.Elevation;
                if (elevation >= bottom && elevation <= top)
                {
                    levels.Add(level);
                }
            }

            levels.Sort(new LevelComparer());

            return levels;
        }

        /// <summary>
        /// Checks every change to the bottom offset box against the range -4000 to 4000 mm.
        /// </summary>
        private void tbBottomOffset_TextChanged(object sender, EventArgs e)
        {
            // A lone minus sign is let through so the user can start typing a negative number; it
            // is not stored in m_bottomOffset.
            if (1 == tbBottomOffset.Text.Length && tbBottomOffset.Text.CompareTo("-") == 0)
            {
                return;
            }

            bool isValidating = IsValidating(tbBottomOffset.Text, -4000, 4000);
            if (!isValidating)
            {
                TaskDialog.Show("提示", "偏移值的合法范围在-4000mm～4000mm之间。");
                // Resetting Text raises TextChanged again with the last accepted value, which
                // passes and ends the cycle. An empty box fails to parse and is reverted the same
                // way.
                tbBottomOffset.Text = m_bottomOffset;
                return;
            }
            else
            {
                m_bottomOffset = tbBottomOffset.Text;
            }
        }

        /// <summary>
        /// Applies the same rules as tbBottomOffset_TextChanged to the top offset box and
        /// m_topOffset.
        /// </summary>
        private void tbTopOffset_TextChanged(object sender, EventArgs e)
        {
            if (1 == tbTopOffset.Text.Length && tbTopOffset.Text.CompareTo("-") == 0)
            {
                return;
            }

            bool isValidating = IsValidating(tbTopOffset.Text, -4000, 4000);
            if (!isValidating)
            {
                TaskDialog.Show("提示", "偏移值的合法范围在-4000mm～4000mm之间。");
                tbTopOffset.Text = m_topOffset;
                return;
            }
            else
            {
                m_topOffset = tbTopOffset.Text;
            }
        }

        /// <summary>
        /// 判断数字字符串是否合法且在最小值到最大值一定范围内。
        /// </summary>
        private bool IsValidating(string numStr, double minRange, double maxRange)
        {
            double num = 0;
            try
            {
                num = Convert.ToDouble(numStr);

                if (LessThan(num, minRange)) return false;
                if (GreaterThan(num, maxRange)) return false;
            }
            catch (Exception ex)
            {
                string str = ex.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only when val1 is below val2 by more than _epsDouble; for example, -4000.0000000001
        /// against -4000 is not treated as less.
        /// </summary>
        private bool LessThan(double val1, double val2)
        {
            return (val1 - val2 < -_epsDouble);
        }

        /// <summary>
        /// True only when val1 exceeds val2 by more than _epsDouble, mirroring LessThan.
        /// </summary>
        private bool GreaterThan(double val1, double val2)
        {
            return (val1 - val2 > _epsDouble);
        }

        /// <summary>
        /// FormClosing runs on every close, whether by OK, Cancel, Escape or the pick button, so
        /// the settings are saved each time.
        /// </summary>
        private void ExportSettingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveData();
        }

        /// <summary>
        /// Reads the three-line file written by SaveData: mode, bottom offset, top offset. It
        /// returns false if the file is missing, a line is missing (parsing a null line throws) or
        /// a line does not parse.
        /// </summary>
        private bool ReadData()
        {
            string path = System.IO.Path.GetTempPath();
            string fileName = path + "ExportSettingForm.dat";
            if (!System.IO.File.Exists(fileName))
            {
                return false;
            }
            System.IO.FileStream pFileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open);
            System.IO.StreamReader sw = new System.IO.StreamReader(pFileStream);

            sw.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            try
            {
                string modeStr = sw.ReadLine();
                m_mode = int.Parse(modeStr);

                m_bottomOffset = sw.ReadLine();
                // The value is parsed only so that a non-numeric line throws and makes ReadData
                // fail; the text itself is what is kept.
                double num = double.Parse(m_bottomOffset);
                // Setting Text raises tbBottomOffset_TextChanged, which runs the range check on
                // the restored value.
                this.tbBottomOffset.Text = m_bottomOffset;

                m_topOffset = sw.ReadLine();
                num = double.Parse(m_topOffset);
                this.tbTopOffset.Text = m_topOffset;
            }
            catch
            {
                return false;
            }
            finally
            {
                // The finally block closes the reader and the stream on both paths, including when
                // catch returns false.
                sw.Close();
                pFileStream.Close();
            }

            return true;
        }

        /// <summary>
        /// FileMode.Create overwrites any earlier file, so only the latest mode and offsets are
        /// kept. The offsets saved are the last accepted box text, not the grid's per-row values.
        /// </summary>
        private void SaveData()
        {
            string path = System.IO.Path.GetTempPath();
            string fileName = path + "ExportSettingForm.dat";
            System.IO.FileStream pFileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(pFileStream);

            sw.WriteLine(m_mode);
            sw.WriteLine(m_bottomOffset);
            sw.WriteLine(m_topOffset);

            sw.Flush();
            sw.Close();
            pFileStream.Close();
        }

        /// <summary>
        /// Acts only when switching from system mode. Clicking the already active button does
        /// nothing, so stored checks are not overwritten.
        /// </summary>
        private void rbCategory_Click(object sender, EventArgs e)
        {
            if (1 == m_mode)
            {
                m_mode = 0;

                // System checks must be saved before InitCategoryInfo replaces the list items, or
                // they would be lost.
                SaveMEPSystemState();
                InitCategoryInfo(m_categories);
                this.btnPickSystem.Hide();
            }

        }

        private void rbSystem_Click(object sender, EventArgs e)
        {
            if (0 == m_mode)
            {
                m_mode = 1;

                // Category checks are likewise saved before the list is refilled with systems.
                SaveCategoryState();
                InitMEPSystemInfo(m_mepSystems);
                this.btnPickSystem.Show();
            }
        }

        /// <summary>
        /// Acts on whichever list is shown; m_categoryState and m_systemState are updated only on
        /// the next mode switch.
        /// </summary>
        private void btnSelAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.clbItems.Items.Count; i++)
            {
                this.clbItems.SetItemChecked(i, true);
            }
        }

        private void btnSelReverse_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.clbItems.Items.Count; i++)
            {
                this.clbItems.SetItemChecked(i, !this.clbItems.GetItemChecked(i));
            }
        }

        /// <summary>
        /// Collects ids from the system's network and from its Elements set, for mechanical or
        /// piping systems; any other MEPSystem type yields an empty list. Nothing is de-duplicated,
        /// so an id found in both sets appears twice.
        /// </summary>
        public List<ElementId> GetElementsBySystem(MEPSystem mepSys)
        {
            List<ElementId> elemIds = new List<ElementId>();

            MechanicalSystem ductSys = mepSys as MechanicalSystem;
            if (null != ductSys)
            {
                ElementSet ducts = ductSys.DuctNetwork;
                ElementSet elements = ductSys.Elements;
                foreach (Element elem in ducts)
                {
                    elemIds.Add(elem.Id);
                }
                foreach (Element elem in elements)
                {
                    elemIds.Add(elem.Id);
                }
            }
            PipingSystem pipeSys = mepSys as PipingSystem;
            if (null != pipeSys)
            {
                ElementSet pipes = pipeSys.PipingNetwork;
                ElementSet elements = pipeSys.Elements;
                foreach (Element elem in pipes)
                {
                    elemIds.Add(elem.Id);
                }
                foreach (Element elem in elements)
                {
                    elemIds.Add(elem.Id);
                }
            }
            return elemIds;
        }

        private void SaveLevelState()
        {
            this.m_levelState.Clear();
            this.m_levelState = new List<bool>();
            for (int i = 0; i < DGVTable.Rows.Count; i++)
            {
                DataGridViewRow curRow = DGVTable.Rows[i];
                bool curSel = Convert.ToBoolean(curRow.Cells[0].Value.ToString());
                m_levelState.Add(curSel);
            }
        }

        private void SaveCategoryState()
        {
            this.m_categoryState.Clear();
            this.m_categoryState = new List<bool>();
            for (int i = 0; i < this.clbItems.Items.Count; i++)
            {
                bool itemState = this.clbItems.GetItemChecked(i);
                m_categoryState.Add(itemState);
            }
        }

        private void SaveMEPSystemState()
        {
            this.m_systemState.Clear();
            this.m_systemState = new List<bool>();
            for (int i = 0; i < this.clbItems.Items.Count; i++)
            {
                bool itemState = this.clbItems.GetItemChecked(i);
                m_systemState.Add(itemState);
            }
        }

        /// <summary>
        /// Checks every system whose elements include the given element and never unchecks one. The
        /// index into clbItems is the index in m_mepSystems, so the list must be showing systems
        /// (mode 1). Each call rebuilds the id list of every system.
        /// </summary>
        public void SetSystemStateByElement(Element element)
        {
            foreach (MEPSystem mepSys in m_mepSystems)
            {
                List<ElementId> elemIds = GetElementsBySystem(mepSys);
                if (elemIds.Contains(element.Id))
                {
                    int index = m_mepSystems.IndexOf(mepSys);
                    this.clbItems.SetItemChecked(index, true);
                }
            }
        }

        /// <summary>
        /// KeyPreview is on, so Escape reaches this handler even when a child control has focus.
        /// </summary>
        private void ExportSettingForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Escape))
            {
                this.Close();
            }
        }

        /// <summary>
        /// btnOK carries DialogResult.OK, so the form would close after this handler. Setting
        /// DialogResult to None keeps the form open when a check fails.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // 先检查楼层是否有被选中
            bool isAnyLevelSel = false;
            for (int i = 0; i < DGVTable.Rows.Count; i++)
            {
                DataGridViewRow curRow = DGVTable.Rows[i];
                bool isSelected = Convert.ToBoolean(curRow.Cells[0].Value.ToString());
                if (isSelected) { isAnyLevelSel = true; break; }
            }
            if (!isAnyLevelSel)
            {
                this.DialogResult = DialogResult.None;
                TaskDialog.Show("提示", "楼层列表不能空选。");
                return;
            }

            //再进行其他判断
            bool isAnyElemSel = false;
            for (int i = 0; i < this.clbItems.Items.Count; i++)
            {
                bool itemState = this.clbItems.GetItemChecked(i);
                if (itemState)
                {
                    isAnyElemSel = true;
                    break;
                }
            }

            if (!isAnyElemSel)
            {
                // With a mode other than 0 or 1, the form stays open without showing a message.
                this.DialogResult = DialogResult.None;

                if (0 == m_mode)
                {
                    TaskDialog.Show("提示", "类型列表不能空选。");
                    return;
                }
                else if (1 == m_mode)
                {
                    TaskDialog.Show("提示", "系统列表不能空选。");
                    return;
                }

            }
        }

        /// <summary>
        /// Stores the cell's text before editing. For the checkbox column this is "True" or
        /// "False", which CellValueChanged ignores.
        /// </summary>
        private void DGVTable_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            m_editOffset = DGVTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
        }

        private void DGVTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int rowIndex = e.RowIndex;
            int colIndex = e.ColumnIndex;
            // Negative indexes come from header cells and are ignored.
            if (0 > rowIndex || 0 > colIndex)
            {
                return;
            }

            // Only the two offset columns are validated: 3 is the bottom offset and 5 is the top
            // offset.
            if (3 == colIndex || 5 == colIndex)
            {
                if (null == DGVTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                {
                    TaskDialog.Show("提示", "偏移值不能为空。");
                    // Writing the old value back raises CellValueChanged again; the restored value
                    // passes, so the cycle ends.
                    DGVTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = m_editOffset;
                    return;
                }

                string valueString = DGVTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                if (!IsValidating(valueString, -4000, 4000))
                {
                    TaskDialog.Show("提示", "偏移值的合法范围在-4000mm～4000mm之间。");
                    DGVTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = m_editOffset;
                    return;
                }
            }
        }

        /// <summary>
        /// Copies the two text boxes into the offset columns of every row, and each write raises
        /// CellValueChanged, so the values are checked again by the same ±4000 mm rule. Both boxes
        /// are parsed before any row changes, so a bad top offset leaves the grid untouched.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            double bottomOffset = 0;
            try
            {
                bottomOffset = Convert.ToDouble(this.tbBottomOffset.Text);
            }
            catch
            {
                TaskDialog.Show("提示", "底偏移不合法。");
                return;
            }

            double topOffset = 0;
            try
            {
                topOffset = Convert.ToDouble(this.tbTopOffset.Text);
            }
            catch
            {
                TaskDialog.Show("提示", "顶偏移不合法。");
                return;
            }

            foreach (DataGridViewRow row in DGVTable.Rows)
            {
                // The value is stored as a double, not text. GetSelectedLevelInfo converts it
                // through ToString, so either form parses.
                row.Cells[3].Value = bottomOffset;
            }
            foreach (DataGridViewRow row in DGVTable.Rows)
            {
                row.Cells[5].Value = topOffset;
            }
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// Container for designer components; it is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// The column order set in InitializeComponent gives the cell indexes 0–5 used by
        /// AddfloorRow, GetSelectedLevelInfo and the edit handlers.
        /// </summary>
        private System.Windows.Forms.DataGridView DGVTable;
        private System.Windows.Forms.TextBox tbBottomOffset;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Selecte;
        private System.Windows.Forms.DataGridViewTextBoxColumn FloorColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn BottomElevationColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn BottomOffsetColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn TopElevationColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn TopOffsetColumn;
        private System.Windows.Forms.RadioButton rbCategory;
        private System.Windows.Forms.RadioButton rbSystem;
        /// <summary>
        /// Shared list that shows categories or systems, depending on m_mode.
        /// </summary>
        private System.Windows.Forms.CheckedListBox clbItems;
        private System.Windows.Forms.Button btnSelAll;
        private System.Windows.Forms.Button btnSelReverse;
        /// <summary>
        /// This button has DialogResult.Yes and no Click handler here, so clicking it closes the
        /// dialog with Yes.
        /// </summary>
        private System.Windows.Forms.Button btnPickSystem;
        private System.Windows.Forms.TextBox tbTopOffset;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnApply;

        /// <summary>
        /// Releases the designer components when disposing, then lets the base form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and wires the controls. OK and Cancel carry DialogResult values, Cancel is also
        /// the form's CancelButton, and KeyPreview routes keys to the form. The grid forbids
        /// adding, deleting or resizing rows, so it keeps exactly one row per level.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportSettingForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.DGVTable = new System.Windows.Forms.DataGridView();
            this.Selecte = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.FloorColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BottomElevationColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BottomOffsetColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TopElevationColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TopOffsetColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tbBottomOffset = new System.Windows.Forms.TextBox();
            this.rbCategory = new System.Windows.Forms.RadioButton();
            this.rbSystem = new System.Windows.Forms.RadioButton();
            this.clbItems = new System.Windows.Forms.CheckedListBox();
            this.btnSelAll = new System.Windows.Forms.Button();
            this.btnSelReverse = new System.Windows.Forms.Button();
            this.btnPickSystem = new System.Windows.Forms.Button();
            this.tbTopOffset = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.DGVTable)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(563, 248);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(65, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(634, 248);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(65, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DGVTable
            // 
            this.DGVTable.AllowUserToAddRows = false;
            this.DGVTable.AllowUserToDeleteRows = false;
            this.DGVTable.AllowUserToResizeRows = false;
            this.DGVTable.BackgroundColor = System.Drawing.Color.White;
            this.DGVTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.DGVTable.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.DGVTable.ColumnHeadersHeight = 20;
            this.DGVTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DGVTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Selecte,
            this.FloorColumn,
            this.BottomElevationColumn,
            this.BottomOffsetColumn,
            this.TopElevationColumn,
            this.TopOffsetColumn});
            this.DGVTable.GridColor = System.Drawing.Color.LightGray;
            this.DGVTable.Location = new System.Drawing.Point(296, 12);
            this.DGVTable.MultiSelect = false;
            this.DGVTable.Name = "DGVTable";
            this.DGVTable.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.DGVTable.RowHeadersVisible = false;
            this.DGVTable.RowHeadersWidth = 10;
            this.DGVTable.RowTemplate.Height = 18;
            this.DGVTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVTable.Size = new System.Drawing.Size(403, 222);
            this.DGVTable.TabIndex = 32;
            this.DGVTable.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DGVTable_CellBeginEdit);
            this.DGVTable.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGVTable_CellValueChanged);
            // 
            // Selecte
            // 
            this.Selecte.HeaderText = "";
            this.Selecte.Name = "Selecte";
            this.Selecte.Width = 30;
            // 
            // FloorColumn
            // 
            this.FloorColumn.HeaderText = "楼层";
            this.FloorColumn.Name = "FloorColumn";
            this.FloorColumn.ReadOnly = true;
            this.FloorColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.FloorColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.FloorColumn.Width = 90;
            // 
            // BottomElevationColumn
            // 
            this.BottomElevationColumn.HeaderText = "底标高";
            this.BottomElevationColumn.Name = "BottomElevationColumn";
            this.BottomElevationColumn.ReadOnly = true;
            this.BottomElevationColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.BottomElevationColumn.Width = 70;
            // 
            // BottomOffsetColumn
            // 
            this.BottomOffsetColumn.HeaderText = "底偏移";
            this.BottomOffsetColumn.Name = "BottomOffsetColumn";
            this.BottomOffsetColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.BottomOffsetColumn.Width = 70;
            // 
            // TopElevationColumn
            // 
            this.TopElevationColumn.HeaderText = "顶标高";
            this.TopElevationColumn.Name = "TopElevationColumn";
            this.TopElevationColumn.ReadOnly = true;
            this.TopElevationColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.TopElevationColumn.Width = 70;
            // 
            // TopOffsetColumn
            // 
            this.TopOffsetColumn.HeaderText = "顶偏移";
            this.TopOffsetColumn.Name = "TopOffsetColumn";
            this.TopOffsetColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.TopOffsetColumn.Width = 70;
            // 
            // tbBottomOffset
            // 
            this.tbBottomOffset.Location = new System.Drawing.Point(347, 250);
            this.tbBottomOffset.Name = "tbBottomOffset";
            this.tbBottomOffset.Size = new System.Drawing.Size(41, 21);
            this.tbBottomOffset.TabIndex = 34;
            this.tbBottomOffset.Text = "0";
            this.tbBottomOffset.TextChanged += new System.EventHandler(this.tbBottomOffset_TextChanged);
            // 
            // rbCategory
            // 
            this.rbCategory.AutoSize = true;
            this.rbCategory.Checked = true;
            this.rbCategory.Location = new System.Drawing.Point(17, 12);
            this.rbCategory.Name = "rbCategory";
            this.rbCategory.Size = new System.Drawing.Size(83, 16);
            this.rbCategory.TabIndex = 37;
            this.rbCategory.TabStop = true;
            this.rbCategory.Text = "按类型检索";
            this.rbCategory.UseVisualStyleBackColor = true;
            this.rbCategory.Click += new System.EventHandler(this.rbCategory_Click);
            // 
            // rbSystem
            // 
            this.rbSystem.AutoSize = true;
            this.rbSystem.Location = new System.Drawing.Point(105, 12);
            this.rbSystem.Name = "rbSystem";
            this.rbSystem.Size = new System.Drawing.Size(83, 16);
            this.rbSystem.TabIndex = 38;
            this.rbSystem.Text = "按系统检索";
            this.rbSystem.UseVisualStyleBackColor = true;
            this.rbSystem.Click += new System.EventHandler(this.rbSystem_Click);
            // 
            // clbItems
            // 
            this.clbItems.CheckOnClick = true;
            this.clbItems.FormattingEnabled = true;
            this.clbItems.Location = new System.Drawing.Point(17, 38);
            this.clbItems.Name = "clbItems";
            this.clbItems.Size = new System.Drawing.Size(273, 196);
            this.clbItems.TabIndex = 39;
            // 
            // btnSelAll
            // 
            this.btnSelAll.Location = new System.Drawing.Point(17, 248);
            this.btnSelAll.Name = "btnSelAll";
            this.btnSelAll.Size = new System.Drawing.Size(75, 23);
            this.btnSelAll.TabIndex = 40;
            this.btnSelAll.Text = "全选";
            this.btnSelAll.UseVisualStyleBackColor = true;
            this.btnSelAll.Click += new System.EventHandler(this.btnSelAll_Click);
            // 
            // btnSelReverse
            // 
            this.btnSelReverse.Location = new System.Drawing.Point(98, 248);
            this.btnSelReverse.Name = "btnSelReverse";
            this.btnSelReverse.Size = new System.Drawing.Size(75, 23);
            this.btnSelReverse.TabIndex = 41;
            this.btnSelReverse.Text = "反选";
            this.btnSelReverse.UseVisualStyleBackColor = true;
            this.btnSelReverse.Click += new System.EventHandler(this.btnSelReverse_Click);
            // 
            // btnPickSystem
            // 
            this.btnPickSystem.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnPickSystem.Location = new System.Drawing.Point(179, 248);
            this.btnPickSystem.Name = "btnPickSystem";
            this.btnPickSystem.Size = new System.Drawing.Size(111, 23);
            this.btnPickSystem.TabIndex = 42;
            this.btnPickSystem.Text = "按系统选择";
            this.btnPickSystem.UseVisualStyleBackColor = true;
            // 
            // tbTopOffset
            // 
            this.tbTopOffset.Location = new System.Drawing.Point(444, 250);
            this.tbTopOffset.Name = "tbTopOffset";
            this.tbTopOffset.Size = new System.Drawing.Size(41, 21);
            this.tbTopOffset.TabIndex = 43;
            this.tbTopOffset.Text = "0";
            this.tbTopOffset.TextChanged += new System.EventHandler(this.tbTopOffset_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(296, 254);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 44;
            this.label1.Text = "底偏移：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(393, 254);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 45;
            this.label2.Text = "顶偏移：";
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(492, 248);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(65, 23);
            this.btnApply.TabIndex = 46;
            this.btnApply.Text = "应用";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // ExportSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(710, 283);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbTopOffset);
            this.Controls.Add(this.btnPickSystem);
            this.Controls.Add(this.btnSelReverse);
            this.Controls.Add(this.btnSelAll);
            this.Controls.Add(this.clbItems);
            this.Controls.Add(this.rbSystem);
            this.Controls.Add(this.rbCategory);
            this.Controls.Add(this.tbBottomOffset);
            this.Controls.Add(this.DGVTable);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportSettingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "分层导出Navisworks文件";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportSettingForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ExportSettingForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.DGVTable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
