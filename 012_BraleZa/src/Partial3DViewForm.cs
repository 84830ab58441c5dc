/*
 * Gathers the settings for a local 3D view: a floor range, top and bottom clip offsets in
 * millimetres, three display flags, a detail level and a display style. On Load both floor combos
 * are filled with the document's levels sorted by elevation, and the settings from the last use
 * are restored from a file in the temp folder. The caller reads the properties and calls
 * TopElevation and BottomElevation to get the clip range in feet. On close, multi-floor ranges are
 * checked before the settings are written back to the same file.
 */
using System;
using System.Collections.Generic;  //泛型
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Linq;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit;

using Assist;

namespace BraleZa
{
    public partial class Partial3DViewForm : Form
    {
        private ExternalCommandData m_Revit;
        private Document m_Doc;
        /// <summary>
        /// Levels sorted by ascending elevation. This list is empty until Load fills it, so
        /// GetNextLevel and the elevation methods give meaningful results only after the form has
        /// loaded.
        /// </summary>
        private List<Level> m_lstLevel = new List<Level> { };

        public Partial3DViewForm(ExternalCommandData cmdData)
        {
            m_Revit = cmdData;
            // The document is taken from the active UI document when the form is built, so the
            // levels listed are those of the document open at that moment.
            m_Doc = m_Revit.Application.ActiveUIDocument.Document;

            InitializeComponent();
        }

        public bool ShowSectionBox 
        {
            get{return chbShowSectionBox.Checked;}
        }

        public bool Show3DGird
        {
            get { return chbShow3DGird.Checked; }
        }

        public bool Temp3dViewNameSetting
        {
            get { return chbTemp3dViewNameSetting.Checked; }
        }

        /// <summary>
        /// Maps the combo index to a detail level in the order of its items. Any index other than 1
        /// or 2, including -1 when nothing is selected, gives Coarse.
        /// </summary>
        public ViewDetailLevel DetailLevel
        {
            get
            {
                ViewDetailLevel level = ViewDetailLevel.Coarse;
                if (cmbDetailLevel.SelectedIndex == 1)
                {
                    level = ViewDetailLevel.Medium;
                }
                else if (cmbDetailLevel.SelectedIndex == 2)
                {
                    level = ViewDetailLevel.Fine;
                }
                return level;
            }
        }

        /// <summary>
        /// Maps the combo index to a display style in the order of its five items. Index 2 gives
        /// ShadingWithEdges, and an index outside 0 to 4 keeps Wireframe.
        /// </summary>
        public DisplayStyle ViewDisplayStyle
        {
            get
            {
                DisplayStyle displayStyle = DisplayStyle.Wireframe;
                switch (cmbDisplayStyle.SelectedIndex)
                {
                    case 0:
                        displayStyle = DisplayStyle.Wireframe;
                        break;
                    case 1:
                        displayStyle = DisplayStyle.HLR;
                        break;
                    case 2:
                        displayStyle = DisplayStyle.ShadingWithEdges;
                        break;
                    case 3:
                        displayStyle = DisplayStyle.FlatColors;
                        break;
                    case 4:
                        displayStyle = DisplayStyle.Realistic;
                        break;
                    default:
                        break;
                }

                return displayStyle;
            }
        }

        /// <summary>
        /// Top clip height in feet: the chosen top level's elevation plus the top offset converted
        /// from mm. In current-floor and single-floor mode the top is the next higher level. With
        /// levels at 0, 3000 and 6000 mm and a current level at 3000, the top is 6000 mm plus the
        /// offset. On the highest level GetNextLevel returns that same level, so top and bottom
        /// start from one elevation.
        /// </summary>
        public double TopElevation()
        {
            Level levelTop = null;
            if (rbCurrentFloor.Checked)
            {
                ViewPlan vp = m_Revit.Application.ActiveUIDocument.ActiveView as ViewPlan;
                levelTop = GetNextLevel((Level)vp.GenLevel, false);
            }
            else if (rbSelectOneFloor.Checked)
            {
                Level levelSel = (Level)cmbBoxSelFloor1.SelectedItem;
                levelTop = GetNextLevel(levelSel, false);
            }
            else
            {
                levelTop = (Level)cmbBoxSelFloor1.SelectedItem;
            }

            double dElevation = (levelTop).Elevation;
            // The text is an integer only if tbTopOffset_Validating has accepted it.
            int bTopOffset = Convert.ToInt32(tbTopOffset.Text);
            return dElevation + AssistFunc.mmToFeet(bTopOffset);
        }

        /// <summary>
        /// Bottom clip height in feet: the elevation of the active plan's level, of the single
        /// chosen level, or of the bottom combo's level, plus the bottom offset converted from mm.
        /// </summary>
        public double BottomElevation()
        {
            Level LevelBottom = null;
            if (rbCurrentFloor.Checked)
            {
                ViewPlan vp = m_Revit.Application.ActiveUIDocument.ActiveView as ViewPlan;
                LevelBottom = vp.GenLevel;
            }
            else if (rbSelectOneFloor.Checked)
            {
                LevelBottom = (Level)cmbBoxSelFloor1.SelectedItem;
            }
            else
            {
                LevelBottom = (Level)cmbBoxSelFloor2.SelectedItem;
            }

            double dElevation = LevelBottom.Elevation;
            int bBottomOffset = Convert.ToInt32(tbBottomOffset.Text);
            return dElevation + AssistFunc.mmToFeet(bBottomOffset);
        }

        /// <summary>
        /// Returns the neighbour of levelCur in the sorted list: one index lower when bLowLevel is
        /// true, one higher when it is false. Levels are matched by Name, not by element identity.
        /// At either end of the list, and when an exception is caught, levelCur itself is returned.
        /// </summary>
        private Level GetNextLevel(Level levelCur, bool bLowLevel = true)
        {
            try
            {
                int index = m_lstLevel.FindIndex(level => level.Name == levelCur.Name);

                if (bLowLevel && index > 0)
                {
                    return m_lstLevel[index - 1];
                }
                else if (!bLowLevel && index < m_lstLevel.Count - 1)
                {
                    return m_lstLevel[index + 1];
                }
            }
            catch 
            {
            
            }

            return levelCur;
        }

        private void Partial3DViewForm_Load(object sender, EventArgs e)
        {
            // Both combos get the same sorted Level objects and show their Name. Items must be
            // added before LoadStoreFormData, because it selects entries by index.
            m_lstLevel = GetSortLevels( m_Doc );
            cmbBoxSelFloor1.DisplayMember = "Name";
            cmbBoxSelFloor1.Items.AddRange(m_lstLevel.ToArray());
            cmbBoxSelFloor2.DisplayMember = "Name";
            cmbBoxSelFloor2.Items.AddRange(m_lstLevel.ToArray());

            LoadStoreFormData();
        }

        private void Partial3DViewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Checks run only on an OK close and only in multi-floor mode. Setting e.Cancel keeps
            // the dialog open and skips saving the settings.
            if (this.DialogResult == DialogResult.OK)
            {                
                if (rbSelectMultiFloors.Checked == true)
                {
                    // Items are sorted by ascending elevation, so a smaller index in the top combo
                    // than in the bottom combo means the top level lies below the bottom level.
                    if (cmbBoxSelFloor1.SelectedIndex < cmbBoxSelFloor2.SelectedIndex)
                    {
                        MessageBox.Show("选择的顶部楼层低于底部楼层。", "星河提示");
                        e.Cancel = true;
                        return;                                         
                    }

                    // A second check covers the offsets. With the same level in both combos and
                    // both offsets at 0, the two elevations are equal and the close is refused.
                    if(Lessthan_Or_Equal(TopElevation(), BottomElevation()))
                    {
                        MessageBox.Show("顶标高不能小于或者等于底标高。", "星河提示");
                        e.Cancel = true;
                        return; 
                    }
                }
            }

            // Reached on every close that is not cancelled, including Cancel, so the last entries
            // are always stored.
            WriteStoreFormDate();
        }

        /// <summary>
        /// True unless val1 exceeds val2 by more than 1e-9. For example, 10.0 against 10.0000000005
        /// gives a difference of -5e-10, so it returns true.
        /// </summary>
        private bool Lessthan_Or_Equal(double val1, double val2)
        {
            const double tolerance = 0.000000001;
            return !((val1 - val2) > tolerance);
        }

        /// <summary>
        /// The parsed value is discarded; the handler only checks the text. Cancelling keeps the
        /// focus in the box until an integer is typed.
        /// </summary>
        private void tbTopOffset_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                int value = int.Parse(this.tbTopOffset.Text);
            }
            catch (FormatException)
            {
                MessageBox.Show("请输入一个整数。", "星河提示");
                e.Cancel = true;
            }
        }

        private void tbBottomOffset_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                int value = int.Parse(this.tbBottomOffset.Text);
            }
            catch (FormatException)
            {
                MessageBox.Show("请输入一个整数。", "星河提示");
                e.Cancel = true;             
            }
        }

        /// <summary>
        /// Orders levels by ascending elevation. List.Sort is not stable, so levels with equal
        /// elevation may come out in any order.
        /// </summary>
        private class LevelComparer : IComparer<Level>
        {
            public LevelComparer() { }

            public int Compare(Level x, Level y)
            {
                return (x.Elevation.CompareTo(y.Elevation));
            }         
        }

        /// <summary>
        /// Collects every Level element in the document, then sorts it with LevelComparer. The
        /// index checks in FormClosing and SetSelectMultiFloorsMode rely on this ascending order.
        /// </summary>
        private List<Level> GetSortLevels(Document doc)
        {
            FilteredElementCollector fliterClass = new FilteredElementCollector(doc);

            List<Level> levels = fliterClass.OfClass(typeof(Level)).Cast<Level>().ToList();

            /// 排序层高
            levels.Sort(new LevelComparer());

            return levels;
        }

        /// <summary>
        /// The file holds one value per line in the order WriteStoreFormDate writes them: three
        /// mode flags, two check boxes, two offsets, two combo indices, then the grid flag. Any
        /// change to one method must be mirrored in the other.
        /// </summary>
        private void LoadStoreFormData()
        {
            string tempPath = Path.GetTempPath();
            string PathTemp = tempPath + "Partial3DViewForm.dat";


            if (File.Exists(PathTemp))//读取上次保存的视图设置数据。
            {
                FileStream fs = new FileStream(PathTemp, FileMode.Open);
                StreamReader m_streamReader = new StreamReader(fs);
                m_streamReader.BaseStream.Seek(0, SeekOrigin.Begin);

                // Setting a radio to true also raises its CheckedChanged handler, which applies
                // the same mode. The explicit call repeats it.
                rbCurrentFloor.Checked = Convert.ToBoolean(m_streamReader.ReadLine());
                if (rbCurrentFloor.Checked == true)
                {
                    SetSelectCurrentFloorMode();
                }

                rbSelectOneFloor.Checked = Convert.ToBoolean(m_streamReader.ReadLine());
                if (rbSelectOneFloor.Checked == true)
                {
                    SetSelectOneFloorMode();           
                }

                rbSelectMultiFloors.Checked = Convert.ToBoolean(m_streamReader.ReadLine());
                if (rbSelectMultiFloors.Checked == true)
                {
                    SetSelectMultiFloorsMode();
                }

                chbShowSectionBox.Checked = Convert.ToBoolean(m_streamReader.ReadLine());
                chbTemp3dViewNameSetting.Checked = Convert.ToBoolean(m_streamReader.ReadLine());
                tbTopOffset.Text = m_streamReader.ReadLine();
                tbBottomOffset.Text = m_streamReader.ReadLine();

                cmbDetailLevel.SelectedIndex = Convert.ToInt32(m_streamReader.ReadLine());
                cmbDisplayStyle.SelectedIndex = Convert.ToInt32(m_streamReader.ReadLine());

                try
                {
                    // The grid flag is read last inside its own try, so an exception on this line
                    // does not stop the values already loaded from taking effect.
                    chbShow3DGird.Checked = Convert.ToBoolean( m_streamReader.ReadLine());
                }
                catch 
                {
                    m_streamReader.Close();
                    fs.Close();
                }
                m_streamReader.Close();
                fs.Close();
            }
            else
            {
                // Defaults for first use: current-floor mode, zero offsets, view overwrite on,
                // section box and grid off, and the first item in both display combos.
                rbCurrentFloor.Checked = true;
                rbSelectOneFloor.Checked = false;
                rbSelectMultiFloors.Checked = false;

                lbSelFloor1.Text = "当前楼层:";
                SetCmbboxSelFloor1SelectIndex();

                lbSelFloor2.Visible = false;
                cmbBoxSelFloor2.Visible = false;

                tbTopOffset.Text = "0";
                tbBottomOffset.Text = "0";

                chbShowSectionBox.Checked = false;
                chbTemp3dViewNameSetting.Checked = true;
                chbShow3DGird.Checked = false;

                cmbDetailLevel.SelectedIndex = 0;
                cmbDisplayStyle.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Selects the item in the first floor combo whose name matches the active plan's level.
        /// When no name matches, the selection is left unchanged.
        /// </summary>
        private void SetCmbboxSelFloor1SelectIndex()
        {
            ViewPlan vp = m_Revit.Application.ActiveUIDocument.ActiveView as ViewPlan;

            int index = 0;
            foreach (object obj in cmbBoxSelFloor1.Items)
            {
                Level level = obj as Level;
                if (level.Name == vp.GenLevel.Name)
                {
                    cmbBoxSelFloor1.SelectedIndex = index;             
                    break;
                }
                index++;
            }
        }

        private void WriteStoreFormDate()
        {
            string tempPath = Path.GetTempPath();
            string PathTemp = tempPath + "Partial3DViewForm.dat";

            // FileMode.Create replaces the previous file, so only the last settings are kept.
            FileStream fs = new FileStream(PathTemp, FileMode.Create);//写保存的视图设置数据。
            StreamWriter m_streamWriter = new StreamWriter(fs);
            m_streamWriter.WriteLine(rbCurrentFloor.Checked);
            m_streamWriter.WriteLine(rbSelectOneFloor.Checked);
            m_streamWriter.WriteLine(rbSelectMultiFloors.Checked);

            m_streamWriter.WriteLine(chbShowSectionBox.Checked);
            m_streamWriter.WriteLine(chbTemp3dViewNameSetting.Checked);
            m_streamWriter.WriteLine(tbTopOffset.Text);
            m_streamWriter.WriteLine(tbBottomOffset.Text);

            m_streamWriter.WriteLine(cmbDetailLevel.SelectedIndex);
            m_streamWriter.WriteLine(cmbDisplayStyle.SelectedIndex);

            m_streamWriter.WriteLine(chbShow3DGird.Checked);

            m_streamWriter.Flush();
            m_streamWriter.Close();

            fs.Close();
        }

        /// <summary>
        /// The three handlers act only on the radio that became checked, so the unchecked event of
        /// the previous radio does not switch the mode back.
        /// </summary>
        private void rbCurrentFloor_CheckedChanged(object sender, EventArgs e)
        {
            if (rbCurrentFloor.Checked == true)
            {
                SetSelectCurrentFloorMode();
            }
        }

        private void rbSelectOneFloor_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSelectOneFloor.Checked == true)
            {
                SetSelectOneFloorMode();            
            }
        }

        private void rbSelectMultiFloors_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSelectMultiFloors.Checked == true)
            {
                SetSelectMultiFloorsMode();
            }
        }

        /// <summary>
        /// In current-floor mode the first combo only shows the active plan's level and is
        /// disabled, because the level comes from the view and not from the user.
        /// </summary>
        private void SetSelectCurrentFloorMode()
        {
            rbSelectOneFloor.Checked = false;
            rbSelectMultiFloors.Checked = false;

            lbSelFloor1.Text = "当前楼层:";
            SetCmbboxSelFloor1SelectIndex();
            cmbBoxSelFloor1.Enabled = false;

            lbSelFloor2.Visible = false;
            cmbBoxSelFloor2.Visible = false;
        }

        private void SetSelectOneFloorMode()
        {
            rbCurrentFloor.Checked = false;
            rbSelectMultiFloors.Checked = false;

            lbSelFloor1.Text = "选择楼层:";
            cmbBoxSelFloor1.Enabled = true;
            SetCmbboxSelFloor1SelectIndex();

            lbSelFloor2.Visible = false;
            cmbBoxSelFloor2.Visible = false;
        }

        /// <summary>
        /// Starts with the highest level as the top (the last item) and the lowest as the bottom
        /// (index 0). Both combos hold the same items, so the count of the second combo is also
        /// valid for the first.
        /// </summary>
        private void SetSelectMultiFloorsMode()
        {
            rbCurrentFloor.Checked = false;
            rbSelectOneFloor.Checked = false;

            lbSelFloor1.Text = "顶部楼层";           
            cmbBoxSelFloor1.Enabled = true;
            cmbBoxSelFloor1.SelectedIndex = cmbBoxSelFloor2.Items.Count - 1;

            lbSelFloor2.Visible = true;
            cmbBoxSelFloor2.Visible = true;
            lbSelFloor2.Text = "底部楼层:";
            cmbBoxSelFloor2.SelectedIndex = 0;
        }
    }
}
