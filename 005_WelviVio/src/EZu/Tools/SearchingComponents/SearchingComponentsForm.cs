/*
 * A Revit search dialog that finds model elements by keyword, category, material and family
 * symbol, lists the hits in a grid, and zooms to or highlights the element in the selected row.
 * All queries and view actions go through one ComponentsSearcher built from the command data. On
 * load the form restores its position and zoom option from a temp file and then fills the three
 * drop-downs; on closing it writes those settings back. Changing the category rebuilds the family
 * symbol list, and Search turns the slash-separated text and the three drop-down values into one
 * searcher call whose results refill the grid. TitleTextBox paints grey hint text over the keyword
 * box while it is empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace WelviVio.EZu.Tools.SearchingComponents
{
    public class SearchingComponentsForm : Form
    {
        /// <summary>
        /// Every list-filling, search, visibility, zoom and highlight call in this form goes
        /// through this one searcher.
        /// </summary>
        private ComponentsSearcher m_Searcher;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private TitleTextBox tbSeachString;
        private ComboBox cmbMaterial;
        private ComboBox cmbCategory;
        private ComboBox cmbFamilySymbol;
        private Button btnSearch;
        private Button btnClose;
        private DataGridView dbgInfoList;
        private Label lbSelectedCount;
        private CheckBox chkbZoomToSel;
        private DataGridViewTextBoxColumn ColumnId;
        private DataGridViewTextBoxColumn ColumnCategory;
        private DataGridViewTextBoxColumn ColumnFamily;
        private DataGridViewTextBoxColumn ColumnFamilySymbol;

        public SearchingComponentsForm( Autodesk.Revit.UI.ExternalCommandData cmdData )
        {
            // Built before InitializeComponent, so it already exists by the time the Load handler
            // asks it for drop-down contents.
            m_Searcher = new ComponentsSearcher( cmdData );

            InitializeComponent();
        }

        private void btnSearch_Click( object sender, EventArgs e )
        {
            Search();
        }

        private void btnClose_Click( object sender, EventArgs e )
        {
            Close();
        }

        private void SearchingComponentsForm_Load( object sender, EventArgs e )
        {
            // Settings are restored first and the drop-downs filled second; the two steps do not
            // depend on each other.
            ReadData();

            InitializeRegularList();
        }

        private void SearchingComponentsForm_FormClosing( object sender, FormClosingEventArgs e )
        {
           // Runs on every close, including the Close button and Esc, because btnClose is the
           // form's CancelButton.
           SaveData();
        }

        private void dbgInfoList_CellClick( object sender, DataGridViewCellEventArgs e )
        {
           
        }

        //构造系统已有类型下拉框列表
        private void InitializeRegularList()
        {
            //构造分类下拉框列表
            List<string> categoryRegList = m_Searcher.GetCategoryRegularList();
            // Each list is sorted, then the "all" value is put at index 0, so SelectedIndex = 0
            // always selects the unfiltered choice.
            categoryRegList.Sort();
            cmbCategory.Items.Clear();
            cmbCategory.Items.Add( ComponentsSearcher.AllCategoryValue );
            foreach( string category in categoryRegList )
            {
                cmbCategory.Items.Add( category );
            }
            // Setting the index raises cmbCategory_SelectedIndexChanged, which already rebuilds
            // the family symbol list; the block below then builds it again for the same "all"
            // category.
            cmbCategory.SelectedIndex = 0;            
           
            //构造材质下拉框列表
            List<string> materialRegList = m_Searcher.GetMaterialRegularList();
            materialRegList.Sort();
            cmbMaterial.Items.Clear();
            cmbMaterial.Items.Add( ComponentsSearcher.AllMaterialValue );
            foreach( string sMaterial in materialRegList )
            {
                cmbMaterial.Items.Add( sMaterial );
            }
            cmbMaterial.SelectedIndex = 0;

            //构造族类型下拉框列表
            List<string> familySymbolRegList = m_Searcher.GetFamilySymbolRegularList( cmbCategory.Text, true );
            familySymbolRegList.Sort();
            cmbFamilySymbol.Items.Clear();
            cmbFamilySymbol.Items.Add( ComponentsSearcher.AllFamilySymbolValue );
            foreach( string familySymbol in familySymbolRegList )
            {
                cmbFamilySymbol.Items.Add( familySymbol );
            }
            cmbFamilySymbol.SelectedIndex = 0;
        }

        //用查找结果列表初始化列表框
        private void UpdateDataGridView( List<ElementInfo> searchRes )
        {
            //清空列表框项目
            dbgInfoList.Rows.Clear();

            //依次添加项目
            foreach( ElementInfo sLsInfo in searchRes )
            {
                // Cells are added in the grid's column order: id, category, family, family symbol.
                // dbgInfoList_SelectionChanged reads the id from Cells[0], so the id must stay
                // first.
                DataGridViewRow nRow = new DataGridViewRow();

                DataGridViewTextBoxCell idCell = new DataGridViewTextBoxCell();
                idCell.Value = sLsInfo.Id;
                nRow.Cells.Add( idCell );

                DataGridViewTextBoxCell categoryCell = new DataGridViewTextBoxCell();
                categoryCell.Value = sLsInfo.TheCategory;
                nRow.Cells.Add( categoryCell );

                DataGridViewTextBoxCell familyCell = new DataGridViewTextBoxCell();
                familyCell.Value = sLsInfo.TheFamily;
                nRow.Cells.Add( familyCell );
              
                DataGridViewTextBoxCell familySymbolCell = new DataGridViewTextBoxCell();
                familySymbolCell.Value = sLsInfo.TheFamilySymbol;
                nRow.Cells.Add( familySymbolCell );
                
                dbgInfoList.Rows.Add( nRow );
            }            
        }

        /// <summary>
        /// 由查找关键词文本框中获取关键词列表，初始为单关键词
        /// </summary>
        /// <returns>关键词列表</returns>
        private List<string> GetSearchKeyList()
        {
            string strSearchText = tbSeachString.Text;
            // No trimming or removal of empties: "wall/door" gives ["wall", "door"], "a//b" gives
            // ["a", "", "b"], and an empty box gives one empty string.
            string[] searchKeyArray = strSearchText.Split( new char[] { '/', '\\' } );
            List<string> searchKeyList = new List<string>();
            foreach( string searchKey in searchKeyArray )
            {
                searchKeyList.Add( searchKey );
            }
            return searchKeyList;
        }

        //检查文本框中输入的关键词是否有效
        private bool ValidateSearchKey( List<string> searchKeyList )
        {
            return true;
        }

        //根据保存的用户设置重置工具界面 
        private void ReadData()
        {
            string strTempPath = Path.GetTempPath();
            // Same path as SaveData. The file holds three lines: X, then Y, then the
            // zoom-to-selection flag.
            string strFilePath = strTempPath + "SearchingComponentsForm.dat";
            if( !File.Exists( strFilePath ) )
            {
                // With no saved file, the form opens centered and zoom-to-selection starts
                // checked.
                StartPosition = FormStartPosition.CenterScreen;
                chkbZoomToSel.Checked = true;
                return;
            }

            StartPosition = FormStartPosition.Manual;
            FileStream fs = new FileStream( strFilePath, FileMode.Open );
            StreamReader sr = new StreamReader( fs );
            sr.BaseStream.Seek( 0, SeekOrigin.Begin );

            // Convert.ToInt32 of a missing line (null) gives 0 and Convert.ToBoolean of null gives
            // false, so a short file yields (0, 0) and unchecked. A non-numeric line throws a
            // FormatException.
            int x = Convert.ToInt32( sr.ReadLine() );
            int y = Convert.ToInt32( sr.ReadLine() );
            Location = new System.Drawing.Point( x, y );

            chkbZoomToSel.Checked = Convert.ToBoolean( sr.ReadLine() );

            sr.Close();
            fs.Close();
        }

        //保存当前用户设置
        private void SaveData()
        {
            string strTempPath = Path.GetTempPath();
            string strFilePath = strTempPath + "SearchingComponentsForm.dat";
            // FileMode.Create replaces any earlier file, so only the latest settings are kept.
            FileStream fs = new FileStream( strFilePath, FileMode.Create );
            StreamWriter sw = new StreamWriter( fs );
            sw.WriteLine( Location.X );
            sw.WriteLine( Location.Y );
            sw.WriteLine( chkbZoomToSel.Checked );
            sw.Flush();
            sw.Close();
            fs.Close();
        }

        //cmbCategory下拉框选项改变，改变cmbFamilySymbol列表内容
        private void cmbCategory_SelectedIndexChanged( object sender, EventArgs e )
        {
            // Skips the rebuild when no category text is selected, so the searcher is never asked
            // about an empty category.
            if( "".CompareTo( cmbCategory.Text ) == 0 )
            {
                return;
            }

            //构造族类型下拉框列表
            List<string> familySymbolRegList = m_Searcher.GetFamilySymbolRegularList( cmbCategory.Text, true );
            familySymbolRegList.Sort();
            cmbFamilySymbol.Items.Clear();
            cmbFamilySymbol.Items.Add( ComponentsSearcher.AllFamilySymbolValue );
            foreach( string familySymbol in familySymbolRegList )
            {
                cmbFamilySymbol.Items.Add( familySymbol );
            }
            cmbFamilySymbol.SelectedIndex = 0;
        }

        //查找图元并显示列表
        private void Search()
        {
            //由用户输入构造查找列表            
            List<string> searchKeyList = GetSearchKeyList();
            // Rejects the search only when every filter is at its default. An empty text box shows
            // up here as one empty key, and any non-default drop-down is enough to proceed.
            if( 1 == searchKeyList.Count
                && "".CompareTo( searchKeyList[0] ) == 0
                && cmbCategory.Text.CompareTo( ComponentsSearcher.AllCategoryValue ) == 0
                && cmbFamilySymbol.Text.CompareTo( ComponentsSearcher.AllFamilySymbolValue ) == 0
                && cmbMaterial.Text.CompareTo( ComponentsSearcher.AllMaterialValue ) == 0 )
            {
                MessageBox.Show( "查找内容为空!", "Acme提示" );
                return;
            }

            //检查用户输入的合法性
            if( !ValidateSearchKey( searchKeyList ) )
            {
                MessageBox.Show( "查找内容格式错误!", "Acme提示" );
                return;
            }

            //按顺序获得构件、材质、族类型
            string strCategory = cmbCategory.Text;
            string strMaterial = cmbMaterial.Text;
            string strFamilySymbol = cmbFamilySymbol.Text;

            //查找图元
            List<ElementInfo> searchRes = m_Searcher.Search( searchKeyList, strCategory, strMaterial, strFamilySymbol );

            //向信息列表添加项目                
            UpdateDataGridView( searchRes );
            // The label shows the number of rows just added, which is the size of the result list.
            lbSelectedCount.Text = "找到" + searchRes.Count.ToString() + "个构件";
        }

        private void tbSeachString_KeyDown( object sender, KeyEventArgs e )
        {
            if( e.KeyCode == Keys.Return )
            {
                Search();
            }
        }

        private void dbgInfoList_SelectionChanged(object sender, EventArgs e)
        {
            //没有选择行退出
            if( dbgInfoList.SelectedRows.Count < 1 )
            {
                return;
            }

            //将当前选择元素归为第一个选择元素            
            String sSelectedId = dbgInfoList.SelectedRows[0].Cells[0].Value.ToString();

            //获取ID
            Autodesk.Revit.DB.ElementId nEleId = new Autodesk.Revit.DB.ElementId( Convert.ToInt32( sSelectedId ) );
            // Elements hidden in the active view are neither zoomed to nor highlighted. The
            // warning appears only when zooming was requested.
            if( !m_Searcher.IsVisibleInActiveView( nEleId ) )
            {
                if( chkbZoomToSel.Checked )
                {
                    MessageBox.Show( "所选实体不在当前视图，无法缩放至选择项", "Acme提示" );
                }
                return;
            }
            else
            {
                if( chkbZoomToSel.Checked )
                {
                    m_Searcher.ZoomToElement( nEleId );
                }
                // Highlighting happens for every visible selection. Zooming happens first, and
                // only when the checkbox is on. The form's window handle is passed along with the
                // id.
                m_Searcher.HighlightShowElements( nEleId, Handle );
            }  
        }

        private void tbSeachString_KeyPress( object sender, KeyPressEventArgs e )
        {

        }

        protected override void Dispose( bool disposing )
        {
            // Frees designer components only on explicit disposal, then lets the base Form release
            // the window.
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( SearchingComponentsForm ) );
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.cmbMaterial = new ComboBox();
            this.cmbCategory = new ComboBox();
            this.cmbFamilySymbol = new ComboBox();
            this.btnSearch = new Button();
            this.btnClose = new Button();
            this.dbgInfoList = new DataGridView();
            this.ColumnId = new DataGridViewTextBoxColumn();
            this.ColumnCategory = new DataGridViewTextBoxColumn();
            this.ColumnFamily = new DataGridViewTextBoxColumn();
            this.ColumnFamilySymbol = new DataGridViewTextBoxColumn();
            this.lbSelectedCount = new Label();
            this.chkbZoomToSel = new CheckBox();
            this.tbSeachString = new TitleTextBox();
            ( (System.ComponentModel.ISupportInitialize)( this.dbgInfoList ) ).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 10, 11 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 59, 12 );
            this.label1.TabIndex = 0;
            this.label1.Text = "查找内容:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 281, 11 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 47, 12 );
            this.label2.TabIndex = 1;
            this.label2.Text = "族类别:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point( 10, 37 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 59, 12 );
            this.label3.TabIndex = 2;
            this.label3.Text = "相关材质:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point( 281, 37 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 47, 12 );
            this.label4.TabIndex = 3;
            this.label4.Text = "族类型:";
            // 
            // cmbMaterial
            // 
            this.cmbMaterial.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMaterial.FormattingEnabled = true;
            this.cmbMaterial.Location = new System.Drawing.Point( 72, 34 );
            this.cmbMaterial.Name = "cmbMaterial";
            this.cmbMaterial.Size = new System.Drawing.Size( 198, 20 );
            this.cmbMaterial.TabIndex = 5;
            // 
            // cmbCategory
            // 
            this.cmbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCategory.FormattingEnabled = true;
            this.cmbCategory.Location = new System.Drawing.Point( 334, 7 );
            this.cmbCategory.Name = "cmbCategory";
            this.cmbCategory.Size = new System.Drawing.Size( 121, 20 );
            this.cmbCategory.TabIndex = 6;
            this.cmbCategory.SelectedIndexChanged += new EventHandler( this.cmbCategory_SelectedIndexChanged );
            // 
            // cmbFamilySymbol
            // 
            this.cmbFamilySymbol.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFamilySymbol.FormattingEnabled = true;
            this.cmbFamilySymbol.Location = new System.Drawing.Point( 334, 34 );
            this.cmbFamilySymbol.Name = "cmbFamilySymbol";
            this.cmbFamilySymbol.Size = new System.Drawing.Size( 121, 20 );
            this.cmbFamilySymbol.TabIndex = 7;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point( 298, 61 );
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size( 75, 23 );
            this.btnSearch.TabIndex = 8;
            this.btnSearch.Text = "查找";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler( this.btnSearch_Click );
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point( 380, 61 );
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size( 75, 23 );
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler( this.btnClose_Click );
            // 
            // dbgInfoList
            // 
            this.dbgInfoList.AllowUserToAddRows = false;
            this.dbgInfoList.AllowUserToDeleteRows = false;
            this.dbgInfoList.AllowUserToResizeRows = false;
            this.dbgInfoList.BackgroundColor = SystemColors.Window;
            this.dbgInfoList.BorderStyle = BorderStyle.Fixed3D;
            this.dbgInfoList.ColumnHeadersHeight = 24;
            this.dbgInfoList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dbgInfoList.Columns.AddRange( new DataGridViewColumn[] {
                this.ColumnId,
                this.ColumnCategory,
                this.ColumnFamily,
                this.ColumnFamilySymbol } );
            this.dbgInfoList.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dbgInfoList.GridColor = SystemColors.ControlLight;
            this.dbgInfoList.Location = new System.Drawing.Point( 11, 90 );
            this.dbgInfoList.MultiSelect = false;
            this.dbgInfoList.Name = "dbgInfoList";
            this.dbgInfoList.RowHeadersVisible = false;
            this.dbgInfoList.RowTemplate.Height = 20;
            this.dbgInfoList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dbgInfoList.Size = new System.Drawing.Size( 444, 211 );
            this.dbgInfoList.StandardTab = true;
            this.dbgInfoList.TabIndex = 17;
            this.dbgInfoList.CellClick += new DataGridViewCellEventHandler( this.dbgInfoList_CellClick );
            this.dbgInfoList.SelectionChanged += new EventHandler( this.dbgInfoList_SelectionChanged );
            // 
            // ColumnId
            // 
            this.ColumnId.HeaderText = "ID";
            this.ColumnId.Name = "ColumnId";
            this.ColumnId.ReadOnly = true;
            this.ColumnId.Width = 60;
            // 
            // ColumnCategory
            // 
            this.ColumnCategory.HeaderText = "类别";
            this.ColumnCategory.Name = "ColumnCategory";
            this.ColumnCategory.ReadOnly = true;
            this.ColumnCategory.Width = 60;
            // 
            // ColumnFamily
            // 
            this.ColumnFamily.HeaderText = "族";
            this.ColumnFamily.Name = "ColumnFamily";
            this.ColumnFamily.ReadOnly = true;
            // 
            // ColumnFamilySymbol
            // 
            this.ColumnFamilySymbol.HeaderText = "族类型";
            this.ColumnFamilySymbol.Name = "ColumnFamilySymbol";
            this.ColumnFamilySymbol.ReadOnly = true;
            this.ColumnFamilySymbol.Width = 200;
            // 
            // lbSelectedCount
            // 
            this.lbSelectedCount.AutoSize = true;
            this.lbSelectedCount.Location = new System.Drawing.Point( 9, 307 );
            this.lbSelectedCount.Name = "lbSelectedCount";
            this.lbSelectedCount.Size = new System.Drawing.Size( 71, 12 );
            this.lbSelectedCount.TabIndex = 18;
            this.lbSelectedCount.Text = "找到0个构件";
            // 
            // chkbZoomToSel
            // 
            this.chkbZoomToSel.AutoSize = true;
            this.chkbZoomToSel.Location = new System.Drawing.Point( 356, 307 );
            this.chkbZoomToSel.Name = "chkbZoomToSel";
            this.chkbZoomToSel.Size = new System.Drawing.Size( 96, 16 );
            this.chkbZoomToSel.TabIndex = 19;
            this.chkbZoomToSel.Text = "缩放至选择项";
            this.chkbZoomToSel.UseVisualStyleBackColor = true;
            // 
            // tbSeachString
            // 
            this.tbSeachString.ImeMode = ImeMode.Hangul;
            this.tbSeachString.Location = new System.Drawing.Point( 72, 7 );
            this.tbSeachString.Name = "tbSeachString";
            this.tbSeachString.Size = new System.Drawing.Size( 198, 21 );
            this.tbSeachString.TabIndex = 4;
            this.tbSeachString.Tag = "";
            this.tbSeachString.KeyDown += new KeyEventHandler( this.tbSeachString_KeyDown );
            this.tbSeachString.KeyPress += new KeyPressEventHandler( this.tbSeachString_KeyPress );
            // 
            // SearchingComponentsForm
            // 
            this.AutoScaleDimensions = new SizeF( 6F, 12F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size( 464, 331 );
            this.Controls.Add( this.chkbZoomToSel );
            this.Controls.Add( this.lbSelectedCount );
            this.Controls.Add( this.dbgInfoList );
            this.Controls.Add( this.btnClose );
            this.Controls.Add( this.btnSearch );
            this.Controls.Add( this.cmbFamilySymbol );
            this.Controls.Add( this.cmbCategory );
            this.Controls.Add( this.cmbMaterial );
            this.Controls.Add( this.tbSeachString );
            this.Controls.Add( this.label4 );
            this.Controls.Add( this.label3 );
            this.Controls.Add( this.label2 );
            this.Controls.Add( this.label1 );
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ( (Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchingComponentsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "构件检索";
            this.FormClosing += new FormClosingEventHandler( this.SearchingComponentsForm_FormClosing );
            this.Load += new EventHandler( this.SearchingComponentsForm_Load );
            ( (System.ComponentModel.ISupportInitialize)( this.dbgInfoList ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();
        }
    }

    //附有提示文字的文本框，当文本框中无文本时，文本框中自动显示提示文字
    public class TitleTextBox : System.Windows.Forms.TextBox
    {
        /// <summary>
        /// Win32 WM_PAINT message id, used to spot repaint messages.
        /// </summary>
        private const int WM_PAINT = 0x000F;

        public TitleTextBox()
        {

        }

        protected override void WndProc(ref Message m)
		{
			// The base TextBox paints first, so the hint is drawn on top of its normal output.
			base.WndProc(ref m);
			if(WM_PAINT == m.Msg)
			{
				// The hint is drawn only when the box has no text, so typed text is never
				// overdrawn.
				if( this.Text.CompareTo( "" ) != 0 )
				{
					return;
				}

				// Draws straight onto the control's window, left-aligned and vertically centered
				// in the client rectangle, in light grey.
				Graphics g = Graphics.FromHwnd(this.Handle);
				SolidBrush b = new SolidBrush(System.Drawing.Color.LightGray);
				System.Drawing.Rectangle r = this.ClientRectangle;
				StringFormat f = new StringFormat();
				f.Alignment = StringAlignment.Near;
				f.LineAlignment = StringAlignment.Center;
				// The hint names the same two separators, backslash and slash, that
				// GetSearchKeyList splits on.
				g.DrawString("键入关键词，以“\\”或“/”分隔", this.Font , b, r, f);
				g.Dispose();
			}
		}
    }
}
