namespace WelviVio.EZu.Client
{
    partial class FrmMain
    {
        /// <summary>
        /// 设计器必需的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabCon = new System.Windows.Forms.TabControl();
            this.tabCat = new System.Windows.Forms.TabPage();
            this.tvCat = new System.Windows.Forms.TreeView();
            this.tabFav = new System.Windows.Forms.TabPage();
            this.btnEditFavDir = new System.Windows.Forms.Button();
            this.btnDelFavDir = new System.Windows.Forms.Button();
            this.btnNewFavDir = new System.Windows.Forms.Button();
            this.tvFavCat = new System.Windows.Forms.TreeView();
            this.cmsFavCat = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.popNewFavDir = new System.Windows.Forms.ToolStripMenuItem();
            this.popDelFavDir = new System.Windows.Forms.ToolStripMenuItem();
            this.popEditFavDir = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.popBatLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblFamily = new System.Windows.Forms.Label();
            this.pgbFamily = new System.Windows.Forms.ProgressBar();
            this.lvFamily = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.cmsFav = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.popFav = new System.Windows.Forms.ToolStripMenuItem();
            this.popUnFav = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.popLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.bonePointLay = new System.Windows.Forms.ToolStripMenuItem();
            this.blineLay = new System.Windows.Forms.ToolStripMenuItem();
            this.blineAverageLay = new System.Windows.Forms.ToolStripMenuItem();
            this.bretangleLay = new System.Windows.Forms.ToolStripMenuItem();
            this.bretangleAverageLay = new System.Windows.Forms.ToolStripMenuItem();
            this.barcLineLay = new System.Windows.Forms.ToolStripMenuItem();
            this.bsectorLay = new System.Windows.Forms.ToolStripMenuItem();
            this.ilFamilyLarge = new System.Windows.Forms.ImageList(this.components);
            this.ilFamily = new System.Windows.Forms.ImageList(this.components);
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.pg = new System.Windows.Forms.PropertyGrid();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.picImg = new System.Windows.Forms.PictureBox();
            this.lvTypeId = new System.Windows.Forms.ListBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lvType = new System.Windows.Forms.ListBox();
            this.cmsRevit = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.sonePointLay = new System.Windows.Forms.ToolStripMenuItem();
            this.slineLay = new System.Windows.Forms.ToolStripMenuItem();
            this.slineAverageLay = new System.Windows.Forms.ToolStripMenuItem();
            this.sretangleLay = new System.Windows.Forms.ToolStripMenuItem();
            this.sretangleAverageLay = new System.Windows.Forms.ToolStripMenuItem();
            this.sarcLineLay = new System.Windows.Forms.ToolStripMenuItem();
            this.ssectorLay = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.cobDB = new System.Windows.Forms.ComboBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.miOp = new System.Windows.Forms.ToolStripMenuItem();
            this.miSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.miFav = new System.Windows.Forms.ToolStripMenuItem();
            this.miUnFav = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miExit = new System.Windows.Forms.ToolStripMenuItem();
            this.miCloud = new System.Windows.Forms.ToolStripMenuItem();
            this.miLogout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.miSynchronous = new System.Windows.Forms.ToolStripMenuItem();
            this.miUploadRfa = new System.Windows.Forms.ToolStripMenuItem();
            this.miRevit = new System.Windows.Forms.ToolStripMenuItem();
            this.miLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbBatLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.miDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.miMyDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.miMyUpload = new System.Windows.Forms.ToolStripMenuItem();
            this.miMyFavourite = new System.Windows.Forms.ToolStripMenuItem();
            this.miLay = new System.Windows.Forms.ToolStripMenuItem();
            this.onePointLay = new System.Windows.Forms.ToolStripMenuItem();
            this.lineLay = new System.Windows.Forms.ToolStripMenuItem();
            this.lineAverageLay = new System.Windows.Forms.ToolStripMenuItem();
            this.retangleLay = new System.Windows.Forms.ToolStripMenuItem();
            this.retangleAverage = new System.Windows.Forms.ToolStripMenuItem();
            this.arcLay = new System.Windows.Forms.ToolStripMenuItem();
            this.sectorLay = new System.Windows.Forms.ToolStripMenuItem();
            this.miView = new System.Windows.Forms.ToolStripMenuItem();
            this.miLargeIcon = new System.Windows.Forms.ToolStripMenuItem();
            this.miGrid = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.miViewHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.miAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbLogout = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbFav = new System.Windows.Forms.ToolStripButton();
            this.tsbUnFav = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSynchronous = new System.Windows.Forms.ToolStripButton();
            this.tsbUploadRfa = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbLoad = new System.Windows.Forms.ToolStripButton();
            this.tsbPlace = new System.Windows.Forms.ToolStripDropDownButton();
            this.mpointLay = new System.Windows.Forms.ToolStripMenuItem();
            this.mlineLay = new System.Windows.Forms.ToolStripMenuItem();
            this.mlineAverageLay = new System.Windows.Forms.ToolStripMenuItem();
            this.mretangleLay = new System.Windows.Forms.ToolStripMenuItem();
            this.mretangleAverageLay = new System.Windows.Forms.ToolStripMenuItem();
            this.marcLineLay = new System.Windows.Forms.ToolStripMenuItem();
            this.msectorLay = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbLargeIcon = new System.Windows.Forms.ToolStripButton();
            this.tsbGrid = new System.Windows.Forms.ToolStripButton();
            this.groupBox1.SuspendLayout();
            this.tabCon.SuspendLayout();
            this.tabCat.SuspendLayout();
            this.tabFav.SuspendLayout();
            this.cmsFavCat.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.cmsFav.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picImg)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.cmsRevit.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tabCon);
            this.groupBox1.Location = new System.Drawing.Point(12, 44);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(205, 564);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // tabCon
            // 
            this.tabCon.Controls.Add(this.tabCat);
            this.tabCon.Controls.Add(this.tabFav);
            this.tabCon.Location = new System.Drawing.Point(6, 16);
            this.tabCon.Name = "tabCon";
            this.tabCon.SelectedIndex = 0;
            this.tabCon.Size = new System.Drawing.Size(193, 540);
            this.tabCon.TabIndex = 2;
            this.tabCon.SelectedIndexChanged += new System.EventHandler(this.tabCon_SelectedIndexChanged);
            // 
            // tabCat
            // 
            this.tabCat.Controls.Add(this.tvCat);
            this.tabCat.Location = new System.Drawing.Point(4, 22);
            this.tabCat.Name = "tabCat";
            this.tabCat.Padding = new System.Windows.Forms.Padding(3);
            this.tabCat.Size = new System.Drawing.Size(185, 514);
            this.tabCat.TabIndex = 0;
            this.tabCat.Text = "分类";
            this.tabCat.UseVisualStyleBackColor = true;
            // 
            // tvCat
            // 
            this.tvCat.HideSelection = false;
            this.tvCat.Location = new System.Drawing.Point(0, 0);
            this.tvCat.Name = "tvCat";
            this.tvCat.Size = new System.Drawing.Size(185, 514);
            this.tvCat.TabIndex = 2;
            this.tvCat.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvCat_AfterSelect);
            // 
            // tabFav
            // 
            this.tabFav.Controls.Add(this.btnEditFavDir);
            this.tabFav.Controls.Add(this.btnDelFavDir);
            this.tabFav.Controls.Add(this.btnNewFavDir);
            this.tabFav.Controls.Add(this.tvFavCat);
            this.tabFav.Location = new System.Drawing.Point(4, 22);
            this.tabFav.Name = "tabFav";
            this.tabFav.Padding = new System.Windows.Forms.Padding(3);
            this.tabFav.Size = new System.Drawing.Size(185, 514);
            this.tabFav.TabIndex = 1;
            this.tabFav.Text = "收藏夹";
            this.tabFav.UseVisualStyleBackColor = true;
            // 
            // btnEditFavDir
            // 
            this.btnEditFavDir.Location = new System.Drawing.Point(123, 485);
            this.btnEditFavDir.Name = "btnEditFavDir";
            this.btnEditFavDir.Size = new System.Drawing.Size(60, 23);
            this.btnEditFavDir.TabIndex = 6;
            this.btnEditFavDir.Text = "修改";
            this.btnEditFavDir.UseVisualStyleBackColor = true;
            this.btnEditFavDir.Click += new System.EventHandler(this.btnEditFavDir_Click);
            // 
            // btnDelFavDir
            // 
            this.btnDelFavDir.Location = new System.Drawing.Point(62, 485);
            this.btnDelFavDir.Name = "btnDelFavDir";
            this.btnDelFavDir.Size = new System.Drawing.Size(60, 23);
            this.btnDelFavDir.TabIndex = 5;
            this.btnDelFavDir.Text = "删除";
            this.btnDelFavDir.UseVisualStyleBackColor = true;
            this.btnDelFavDir.Click += new System.EventHandler(this.btnDelFavDir_Click);
            // 
            // btnNewFavDir
            // 
            this.btnNewFavDir.Location = new System.Drawing.Point(1, 485);
            this.btnNewFavDir.Name = "btnNewFavDir";
            this.btnNewFavDir.Size = new System.Drawing.Size(60, 23);
            this.btnNewFavDir.TabIndex = 4;
            this.btnNewFavDir.Text = "新建";
            this.btnNewFavDir.UseVisualStyleBackColor = true;
            this.btnNewFavDir.Click += new System.EventHandler(this.btnNewFavDir_Click);
            // 
            // tvFavCat
            // 
            this.tvFavCat.ContextMenuStrip = this.cmsFavCat;
            this.tvFavCat.Location = new System.Drawing.Point(0, 0);
            this.tvFavCat.Name = "tvFavCat";
            this.tvFavCat.Size = new System.Drawing.Size(185, 479);
            this.tvFavCat.TabIndex = 3;
            this.tvFavCat.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvFavCat_AfterSelect);
            // 
            // cmsFavCat
            // 
            this.cmsFavCat.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.popNewFavDir,
            this.popDelFavDir,
            this.popEditFavDir,
            this.toolStripSeparator11,
            this.popBatLoad});
            this.cmsFavCat.Name = "cmsFav";
            this.cmsFavCat.Size = new System.Drawing.Size(125, 98);
            // 
            // popNewFavDir
            // 
            this.popNewFavDir.Name = "popNewFavDir";
            this.popNewFavDir.Size = new System.Drawing.Size(124, 22);
            this.popNewFavDir.Text = "新建";
            this.popNewFavDir.Click += new System.EventHandler(this.popNewFavDir_Click);
            // 
            // popDelFavDir
            // 
            this.popDelFavDir.Name = "popDelFavDir";
            this.popDelFavDir.Size = new System.Drawing.Size(124, 22);
            this.popDelFavDir.Text = "删除";
            this.popDelFavDir.Click += new System.EventHandler(this.popDelFavDir_Click);
            // 
            // popEditFavDir
            // 
            this.popEditFavDir.Name = "popEditFavDir";
            this.popEditFavDir.Size = new System.Drawing.Size(124, 22);
            this.popEditFavDir.Text = "修改";
            this.popEditFavDir.Click += new System.EventHandler(this.popEditFavDir_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(121, 6);
            // 
            // popBatLoad
            // 
            this.popBatLoad.Name = "popBatLoad";
            this.popBatLoad.Size = new System.Drawing.Size(124, 22);
            this.popBatLoad.Text = "批量加载";
            this.popBatLoad.Click += new System.EventHandler(this.popBatLoad_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblFamily);
            this.groupBox2.Controls.Add(this.pgbFamily);
            this.groupBox2.Controls.Add(this.lvFamily);
            this.groupBox2.Location = new System.Drawing.Point(226, 44);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(633, 297);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "族列表";
            // 
            // lblFamily
            // 
            this.lblFamily.AutoSize = true;
            this.lblFamily.BackColor = System.Drawing.Color.Transparent;
            this.lblFamily.Location = new System.Drawing.Point(241, 135);
            this.lblFamily.Name = "lblFamily";
            this.lblFamily.Size = new System.Drawing.Size(119, 12);
            this.lblFamily.TabIndex = 2;
            this.lblFamily.Text = "正在加载，请稍候...";
            this.lblFamily.Visible = false;
            // 
            // pgbFamily
            // 
            this.pgbFamily.Location = new System.Drawing.Point(201, 154);
            this.pgbFamily.Name = "pgbFamily";
            this.pgbFamily.Size = new System.Drawing.Size(198, 17);
            this.pgbFamily.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pgbFamily.TabIndex = 1;
            this.pgbFamily.Visible = false;
            // 
            // lvFamily
            // 
            this.lvFamily.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7});
            this.lvFamily.ContextMenuStrip = this.cmsFav;
            this.lvFamily.FullRowSelect = true;
            this.lvFamily.GridLines = true;
            this.lvFamily.HideSelection = false;
            this.lvFamily.LargeImageList = this.ilFamilyLarge;
            this.lvFamily.Location = new System.Drawing.Point(6, 16);
            this.lvFamily.MultiSelect = false;
            this.lvFamily.Name = "lvFamily";
            this.lvFamily.Size = new System.Drawing.Size(621, 275);
            this.lvFamily.SmallImageList = this.ilFamily;
            this.lvFamily.TabIndex = 0;
            this.lvFamily.UseCompatibleStateImageBehavior = false;
            this.lvFamily.SelectedIndexChanged += new System.EventHandler(this.lvFamily_SelectedIndexChanged);
            this.lvFamily.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvFamily_MouseUp);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "名称";
            this.columnHeader1.Width = 160;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "版本";
            this.columnHeader2.Width = 40;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "日期";
            this.columnHeader3.Width = 70;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "所属分类";
            this.columnHeader4.Width = 80;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "下载次数";
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "价格";
            this.columnHeader6.Width = 40;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "备注";
            this.columnHeader7.Width = 130;
            // 
            // cmsFav
            // 
            this.cmsFav.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.popFav,
            this.popUnFav,
            this.toolStripSeparator6,
            this.popLoad,
            this.bonePointLay,
            this.blineLay,
            this.blineAverageLay,
            this.bretangleLay,
            this.bretangleAverageLay,
            this.barcLineLay,
            this.bsectorLay});
            this.cmsFav.Name = "cmsFav";
            this.cmsFav.Size = new System.Drawing.Size(125, 230);
            // 
            // popFav
            // 
            this.popFav.Name = "popFav";
            this.popFav.Size = new System.Drawing.Size(124, 22);
            this.popFav.Text = "收藏";
            this.popFav.Click += new System.EventHandler(this.popFav_Click);
            // 
            // popUnFav
            // 
            this.popUnFav.Name = "popUnFav";
            this.popUnFav.Size = new System.Drawing.Size(124, 22);
            this.popUnFav.Text = "取消收藏";
            this.popUnFav.Visible = false;
            this.popUnFav.Click += new System.EventHandler(this.popUnFav_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(121, 6);
            // 
            // popLoad
            // 
            this.popLoad.Name = "popLoad";
            this.popLoad.Size = new System.Drawing.Size(124, 22);
            this.popLoad.Text = "加载";
            this.popLoad.Click += new System.EventHandler(this.popLoad_Click);
            // 
            // bonePointLay
            // 
            this.bonePointLay.Name = "bonePointLay";
            this.bonePointLay.Size = new System.Drawing.Size(124, 22);
            this.bonePointLay.Text = "单点布置";
            this.bonePointLay.Click += new System.EventHandler(this.onePointLay_Click);
            // 
            // blineLay
            // 
            this.blineLay.Name = "blineLay";
            this.blineLay.Size = new System.Drawing.Size(124, 22);
            this.blineLay.Text = "直线布置";
            this.blineLay.Click += new System.EventHandler(this.lineLay_Click);
            // 
            // blineAverageLay
            // 
            this.blineAverageLay.Name = "blineAverageLay";
            this.blineAverageLay.Size = new System.Drawing.Size(124, 22);
            this.blineAverageLay.Text = "直线均布";
            this.blineAverageLay.Click += new System.EventHandler(this.lineAverageLay_Click);
            // 
            // bretangleLay
            // 
            this.bretangleLay.Name = "bretangleLay";
            this.bretangleLay.Size = new System.Drawing.Size(124, 22);
            this.bretangleLay.Text = "矩形布置";
            this.bretangleLay.Click += new System.EventHandler(this.retangleLay_Click);
            // 
            // bretangleAverageLay
            // 
            this.bretangleAverageLay.Name = "bretangleAverageLay";
            this.bretangleAverageLay.Size = new System.Drawing.Size(124, 22);
            this.bretangleAverageLay.Text = "矩形均布";
            this.bretangleAverageLay.Click += new System.EventHandler(this.retangleAverage_Click);
            // 
            // barcLineLay
            // 
            this.barcLineLay.Name = "barcLineLay";
            this.barcLineLay.Size = new System.Drawing.Size(124, 22);
            this.barcLineLay.Text = "弧线均布";
            this.barcLineLay.Click += new System.EventHandler(this.arcLay_Click);
            // 
            // bsectorLay
            // 
            this.bsectorLay.Name = "bsectorLay";
            this.bsectorLay.Size = new System.Drawing.Size(124, 22);
            this.bsectorLay.Text = "扇形均布";
            this.bsectorLay.Click += new System.EventHandler(this.sectorLay_Click);
            // 
            // ilFamilyLarge
            // 
            this.ilFamilyLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilFamilyLarge.ImageSize = new System.Drawing.Size(64, 64);
            this.ilFamilyLarge.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ilFamily
            // 
            this.ilFamily.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilFamily.ImageSize = new System.Drawing.Size(32, 32);
            this.ilFamily.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tabControl1);
            this.groupBox3.Controls.Add(this.lvTypeId);
            this.groupBox3.Location = new System.Drawing.Point(531, 347);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(328, 261);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(6, 14);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(316, 239);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.pg);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(308, 213);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "参数";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // pg
            // 
            this.pg.Location = new System.Drawing.Point(3, 3);
            this.pg.Name = "pg";
            this.pg.Size = new System.Drawing.Size(302, 207);
            this.pg.TabIndex = 1;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.picImg);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(308, 213);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "缩略图";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // picImg
            // 
            this.picImg.Location = new System.Drawing.Point(52, 6);
            this.picImg.Name = "picImg";
            this.picImg.Size = new System.Drawing.Size(200, 200);
            this.picImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picImg.TabIndex = 0;
            this.picImg.TabStop = false;
            // 
            // lvTypeId
            // 
            this.lvTypeId.FormattingEnabled = true;
            this.lvTypeId.ItemHeight = 12;
            this.lvTypeId.Location = new System.Drawing.Point(279, 251);
            this.lvTypeId.Name = "lvTypeId";
            this.lvTypeId.Size = new System.Drawing.Size(14, 16);
            this.lvTypeId.TabIndex = 11;
            this.lvTypeId.Visible = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lvType);
            this.groupBox4.Controls.Add(this.btnCancel);
            this.groupBox4.Location = new System.Drawing.Point(226, 347);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(299, 261);
            this.groupBox4.TabIndex = 5;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "规格";
            // 
            // lvType
            // 
            this.lvType.ContextMenuStrip = this.cmsRevit;
            this.lvType.FormattingEnabled = true;
            this.lvType.ItemHeight = 12;
            this.lvType.Location = new System.Drawing.Point(6, 21);
            this.lvType.Name = "lvType";
            this.lvType.Size = new System.Drawing.Size(287, 232);
            this.lvType.TabIndex = 1;
            this.lvType.SelectedIndexChanged += new System.EventHandler(this.lvType_SelectedIndexChanged);
            this.lvType.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvType_MouseUp);
            // 
            // cmsRevit
            // 
            this.cmsRevit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sonePointLay,
            this.slineLay,
            this.slineAverageLay,
            this.sretangleLay,
            this.sretangleAverageLay,
            this.sarcLineLay,
            this.ssectorLay});
            this.cmsRevit.Name = "cmsFav";
            this.cmsRevit.Size = new System.Drawing.Size(125, 158);
            // 
            // sonePointLay
            // 
            this.sonePointLay.Name = "sonePointLay";
            this.sonePointLay.Size = new System.Drawing.Size(124, 22);
            this.sonePointLay.Text = "单点布置";
            this.sonePointLay.Click += new System.EventHandler(this.onePointLay_Click);
            // 
            // slineLay
            // 
            this.slineLay.Name = "slineLay";
            this.slineLay.Size = new System.Drawing.Size(124, 22);
            this.slineLay.Text = "直线布置";
            this.slineLay.Click += new System.EventHandler(this.lineLay_Click);
            // 
            // slineAverageLay
            // 
            this.slineAverageLay.Name = "slineAverageLay";
            this.slineAverageLay.Size = new System.Drawing.Size(124, 22);
            this.slineAverageLay.Text = "直线均布";
            this.slineAverageLay.Click += new System.EventHandler(this.lineAverageLay_Click);
            // 
            // sretangleLay
            // 
            this.sretangleLay.Name = "sretangleLay";
            this.sretangleLay.Size = new System.Drawing.Size(124, 22);
            this.sretangleLay.Text = "矩形布置";
            this.sretangleLay.Click += new System.EventHandler(this.retangleLay_Click);
            // 
            // sretangleAverageLay
            // 
            this.sretangleAverageLay.Name = "sretangleAverageLay";
            this.sretangleAverageLay.Size = new System.Drawing.Size(124, 22);
            this.sretangleAverageLay.Text = "矩形均布";
            this.sretangleAverageLay.Click += new System.EventHandler(this.retangleAverage_Click);
            // 
            // sarcLineLay
            // 
            this.sarcLineLay.Name = "sarcLineLay";
            this.sarcLineLay.Size = new System.Drawing.Size(124, 22);
            this.sarcLineLay.Text = "弧线均布";
            this.sarcLineLay.Click += new System.EventHandler(this.arcLay_Click);
            // 
            // ssectorLay
            // 
            this.ssectorLay.Name = "ssectorLay";
            this.ssectorLay.Size = new System.Drawing.Size(124, 22);
            this.ssectorLay.Text = "扇形均布";
            this.ssectorLay.Click += new System.EventHandler(this.sectorLay_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(101, 88);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "关闭";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.cobDB);
            this.groupBox6.Location = new System.Drawing.Point(12, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(205, 41);
            this.groupBox6.TabIndex = 10;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "选择库";
            // 
            // cobDB
            // 
            this.cobDB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobDB.FormattingEnabled = true;
            this.cobDB.Location = new System.Drawing.Point(6, 14);
            this.cobDB.Name = "cobDB";
            this.cobDB.Size = new System.Drawing.Size(192, 20);
            this.cobDB.TabIndex = 0;
            this.cobDB.SelectedIndexChanged += new System.EventHandler(this.cobDB_SelectedIndexChanged);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miOp,
            this.miCloud,
            this.miRevit,
            this.miDisplay,
            this.miLay,
            this.miView,
            this.miHelp});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(871, 25);
            this.menuStrip1.TabIndex = 13;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // miOp
            // 
            this.miOp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miSearch,
            this.toolStripSeparator9,
            this.miFav,
            this.miUnFav,
            this.toolStripSeparator1,
            this.miExit});
            this.miOp.Name = "miOp";
            this.miOp.Size = new System.Drawing.Size(62, 21);
            this.miOp.Text = "操作(&O)";
            // 
            // miSearch
            // 
            this.miSearch.Image = global::WelviVio.EZu.Client.Properties.Resources.find;
            this.miSearch.Name = "miSearch";
            this.miSearch.Size = new System.Drawing.Size(141, 22);
            this.miSearch.Text = "搜索(&S)";
            this.miSearch.Click += new System.EventHandler(this.miSearch_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(138, 6);
            // 
            // miFav
            // 
            this.miFav.Image = global::WelviVio.EZu.Client.Properties.Resources.fav;
            this.miFav.Name = "miFav";
            this.miFav.Size = new System.Drawing.Size(141, 22);
            this.miFav.Text = "收藏(&F)";
            this.miFav.Click += new System.EventHandler(this.miFav_Click);
            // 
            // miUnFav
            // 
            this.miUnFav.Image = global::WelviVio.EZu.Client.Properties.Resources.favcancel;
            this.miUnFav.Name = "miUnFav";
            this.miUnFav.Size = new System.Drawing.Size(141, 22);
            this.miUnFav.Text = "取消收藏(&U)";
            this.miUnFav.Click += new System.EventHandler(this.miUnFav_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(138, 6);
            // 
            // miExit
            // 
            this.miExit.Image = global::WelviVio.EZu.Client.Properties.Resources.退出;
            this.miExit.Name = "miExit";
            this.miExit.Size = new System.Drawing.Size(141, 22);
            this.miExit.Text = "退出(&X)";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // miCloud
            // 
            this.miCloud.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miLogout,
            this.toolStripSeparator10,
            this.miSynchronous,
            this.miUploadRfa});
            this.miCloud.Name = "miCloud";
            this.miCloud.Size = new System.Drawing.Size(72, 21);
            this.miCloud.Text = "云功能(&C)";
            // 
            // miLogout
            // 
            this.miLogout.Image = global::WelviVio.EZu.Client.Properties.Resources.logout;
            this.miLogout.Name = "miLogout";
            this.miLogout.Size = new System.Drawing.Size(117, 22);
            this.miLogout.Text = "注销(&T)";
            this.miLogout.Click += new System.EventHandler(this.miLogout_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(114, 6);
            // 
            // miSynchronous
            // 
            this.miSynchronous.Image = global::WelviVio.EZu.Client.Properties.Resources.退出;
            this.miSynchronous.Name = "miSynchronous";
            this.miSynchronous.Size = new System.Drawing.Size(117, 22);
            this.miSynchronous.Text = "同步(&S)";
            this.miSynchronous.Click += new System.EventHandler(this.miSynchronous_Click);
            // 
            // miUploadRfa
            // 
            this.miUploadRfa.Image = global::WelviVio.EZu.Client.Properties.Resources.Upload;
            this.miUploadRfa.Name = "miUploadRfa";
            this.miUploadRfa.Size = new System.Drawing.Size(117, 22);
            this.miUploadRfa.Text = "上传(&U)";
            this.miUploadRfa.Click += new System.EventHandler(this.miUploadRfa_Click);
            // 
            // miRevit
            // 
            this.miRevit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miLoad,
            this.toolStripSeparator7,
            this.tsbBatLoad});
            this.miRevit.Name = "miRevit";
            this.miRevit.Size = new System.Drawing.Size(64, 21);
            this.miRevit.Text = "图形(&M)";
            // 
            // miLoad
            // 
            this.miLoad.Image = global::WelviVio.EZu.Client.Properties.Resources.load;
            this.miLoad.Name = "miLoad";
            this.miLoad.Size = new System.Drawing.Size(124, 22);
            this.miLoad.Text = "加载(&L)";
            this.miLoad.Click += new System.EventHandler(this.miLoad_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(121, 6);
            this.toolStripSeparator7.Visible = false;
            // 
            // tsbBatLoad
            // 
            this.tsbBatLoad.Name = "tsbBatLoad";
            this.tsbBatLoad.Size = new System.Drawing.Size(124, 22);
            this.tsbBatLoad.Text = "批量加载";
            this.tsbBatLoad.Visible = false;
            this.tsbBatLoad.Click += new System.EventHandler(this.tsbBatLoad_Click);
            // 
            // miDisplay
            // 
            this.miDisplay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miMyDownload,
            this.miMyUpload,
            this.miMyFavourite});
            this.miDisplay.Name = "miDisplay";
            this.miDisplay.Size = new System.Drawing.Size(61, 21);
            this.miDisplay.Text = "显示(&D)";
            this.miDisplay.Visible = false;
            // 
            // miMyDownload
            // 
            this.miMyDownload.Name = "miMyDownload";
            this.miMyDownload.Size = new System.Drawing.Size(165, 22);
            this.miMyDownload.Text = "我下载过的族(&D)";
            this.miMyDownload.Click += new System.EventHandler(this.miMyDownload_Click);
            // 
            // miMyUpload
            // 
            this.miMyUpload.Name = "miMyUpload";
            this.miMyUpload.Size = new System.Drawing.Size(165, 22);
            this.miMyUpload.Text = "我上传的族(&M)";
            this.miMyUpload.Click += new System.EventHandler(this.miMyUpload_Click);
            // 
            // miMyFavourite
            // 
            this.miMyFavourite.Name = "miMyFavourite";
            this.miMyFavourite.Size = new System.Drawing.Size(165, 22);
            this.miMyFavourite.Text = "我的收藏(&F)";
            this.miMyFavourite.Click += new System.EventHandler(this.miMyFavourite_Click);
            // 
            // miLay
            // 
            this.miLay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.onePointLay,
            this.lineLay,
            this.lineAverageLay,
            this.retangleLay,
            this.retangleAverage,
            this.arcLay,
            this.sectorLay});
            this.miLay.Name = "miLay";
            this.miLay.Size = new System.Drawing.Size(58, 21);
            this.miLay.Text = "布置(L)";
            // 
            // onePointLay
            // 
            this.onePointLay.Name = "onePointLay";
            this.onePointLay.Size = new System.Drawing.Size(124, 22);
            this.onePointLay.Text = "单点布置";
            this.onePointLay.Click += new System.EventHandler(this.onePointLay_Click);
            // 
            // lineLay
            // 
            this.lineLay.Name = "lineLay";
            this.lineLay.Size = new System.Drawing.Size(124, 22);
            this.lineLay.Text = "直线布置";
            this.lineLay.Click += new System.EventHandler(this.lineLay_Click);
            // 
            // lineAverageLay
            // 
            this.lineAverageLay.Name = "lineAverageLay";
            this.lineAverageLay.Size = new System.Drawing.Size(124, 22);
            this.lineAverageLay.Text = "直线均布";
            this.lineAverageLay.Click += new System.EventHandler(this.lineAverageLay_Click);
            // 
            // retangleLay
            // 
            this.retangleLay.Name = "retangleLay";
            this.retangleLay.Size = new System.Drawing.Size(124, 22);
            this.retangleLay.Text = "矩形布置";
            this.retangleLay.Click += new System.EventHandler(this.retangleLay_Click);
            // 
            // retangleAverage
            // 
            this.retangleAverage.Name = "retangleAverage";
            this.retangleAverage.Size = new System.Drawing.Size(124, 22);
            this.retangleAverage.Text = "矩形均布";
            this.retangleAverage.Click += new System.EventHandler(this.retangleAverage_Click);
            // 
            // arcLay
            // 
            this.arcLay.Name = "arcLay";
            this.arcLay.Size = new System.Drawing.Size(124, 22);
            this.arcLay.Text = "弧线均布";
            this.arcLay.Click += new System.EventHandler(this.arcLay_Click);
            // 
            // sectorLay
            // 
            this.sectorLay.Name = "sectorLay";
            this.sectorLay.Size = new System.Drawing.Size(124, 22);
            this.sectorLay.Text = "扇形均布";
            this.sectorLay.Click += new System.EventHandler(this.sectorLay_Click);
            // 
            // miView
            // 
            this.miView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miLargeIcon,
            this.miGrid});
            this.miView.Name = "miView";
            this.miView.Size = new System.Drawing.Size(60, 21);
            this.miView.Text = "视图(&V)";
            // 
            // miLargeIcon
            // 
            this.miLargeIcon.Image = global::WelviVio.EZu.Client.Properties.Resources.图标;
            this.miLargeIcon.Name = "miLargeIcon";
            this.miLargeIcon.Size = new System.Drawing.Size(117, 22);
            this.miLargeIcon.Text = "图标(&I)";
            this.miLargeIcon.Click += new System.EventHandler(this.miLargeIcon_Click);
            // 
            // miGrid
            // 
            this.miGrid.Image = global::WelviVio.EZu.Client.Properties.Resources.网格;
            this.miGrid.Name = "miGrid";
            this.miGrid.Size = new System.Drawing.Size(117, 22);
            this.miGrid.Text = "网格(&G)";
            this.miGrid.Click += new System.EventHandler(this.miGrid_Click);
            // 
            // miHelp
            // 
            this.miHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miViewHelp,
            this.miAbout});
            this.miHelp.Name = "miHelp";
            this.miHelp.Size = new System.Drawing.Size(61, 21);
            this.miHelp.Text = "帮助(&H)";
            // 
            // miViewHelp
            // 
            this.miViewHelp.Image = global::WelviVio.EZu.Client.Properties.Resources.Help;
            this.miViewHelp.Name = "miViewHelp";
            this.miViewHelp.Size = new System.Drawing.Size(140, 22);
            this.miViewHelp.Text = "查看帮助(&V)";
            this.miViewHelp.Click += new System.EventHandler(this.miViewHelp_Click);
            // 
            // miAbout
            // 
            this.miAbout.Name = "miAbout";
            this.miAbout.Size = new System.Drawing.Size(140, 22);
            this.miAbout.Text = "关于(&A)";
            this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.AutoScroll = true;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.groupBox4);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.toolStrip1);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.groupBox6);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.groupBox3);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.groupBox2);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.groupBox1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(871, 624);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(871, 649);
            this.toolStripContainer1.TabIndex = 15;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbLogout,
            this.toolStripSeparator2,
            this.tsbSearch,
            this.toolStripSeparator3,
            this.tsbFav,
            this.tsbUnFav,
            this.toolStripSeparator8,
            this.tsbSynchronous,
            this.tsbUploadRfa,
            this.toolStripSeparator4,
            this.tsbLoad,
            this.tsbPlace,
            this.toolStripSeparator5,
            this.tsbLargeIcon,
            this.tsbGrid});
            this.toolStrip1.Location = new System.Drawing.Point(226, 12);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(595, 25);
            this.toolStrip1.TabIndex = 14;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbLogout
            // 
            this.tsbLogout.Image = global::WelviVio.EZu.Client.Properties.Resources.logout;
            this.tsbLogout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLogout.Name = "tsbLogout";
            this.tsbLogout.Size = new System.Drawing.Size(52, 22);
            this.tsbLogout.Text = "注销";
            this.tsbLogout.Click += new System.EventHandler(this.tsbLogout_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbSearch
            // 
            this.tsbSearch.Image = global::WelviVio.EZu.Client.Properties.Resources.find;
            this.tsbSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSearch.Name = "tsbSearch";
            this.tsbSearch.Size = new System.Drawing.Size(52, 22);
            this.tsbSearch.Text = "搜索";
            this.tsbSearch.Click += new System.EventHandler(this.tsbSearch_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbFav
            // 
            this.tsbFav.Image = global::WelviVio.EZu.Client.Properties.Resources.fav;
            this.tsbFav.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFav.Name = "tsbFav";
            this.tsbFav.Size = new System.Drawing.Size(52, 22);
            this.tsbFav.Text = "收藏";
            this.tsbFav.Click += new System.EventHandler(this.tsbFav_Click);
            // 
            // tsbUnFav
            // 
            this.tsbUnFav.Image = global::WelviVio.EZu.Client.Properties.Resources.favcancel;
            this.tsbUnFav.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUnFav.Name = "tsbUnFav";
            this.tsbUnFav.Size = new System.Drawing.Size(76, 22);
            this.tsbUnFav.Text = "取消收藏";
            this.tsbUnFav.Click += new System.EventHandler(this.tsbUnFav_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbSynchronous
            // 
            this.tsbSynchronous.Image = global::WelviVio.EZu.Client.Properties.Resources.云同步;
            this.tsbSynchronous.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSynchronous.Name = "tsbSynchronous";
            this.tsbSynchronous.Size = new System.Drawing.Size(52, 22);
            this.tsbSynchronous.Text = "同步";
            this.tsbSynchronous.Click += new System.EventHandler(this.tsbSynchronous_Click);
            // 
            // tsbUploadRfa
            // 
            this.tsbUploadRfa.Image = global::WelviVio.EZu.Client.Properties.Resources.Upload;
            this.tsbUploadRfa.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUploadRfa.Name = "tsbUploadRfa";
            this.tsbUploadRfa.Size = new System.Drawing.Size(52, 22);
            this.tsbUploadRfa.Text = "上传";
            this.tsbUploadRfa.Click += new System.EventHandler(this.tsbUploadRfa_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbLoad
            // 
            this.tsbLoad.Image = global::WelviVio.EZu.Client.Properties.Resources.load;
            this.tsbLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLoad.Name = "tsbLoad";
            this.tsbLoad.Size = new System.Drawing.Size(52, 22);
            this.tsbLoad.Text = "加载";
            this.tsbLoad.Click += new System.EventHandler(this.tsbLoad_Click);
            // 
            // tsbPlace
            // 
            this.tsbPlace.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mpointLay,
            this.mlineLay,
            this.mlineAverageLay,
            this.mretangleLay,
            this.mretangleAverageLay,
            this.marcLineLay,
            this.msectorLay});
            this.tsbPlace.Image = global::WelviVio.EZu.Client.Properties.Resources.place;
            this.tsbPlace.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPlace.Name = "tsbPlace";
            this.tsbPlace.Size = new System.Drawing.Size(61, 22);
            this.tsbPlace.Text = "布置";
            // 
            // mpointLay
            // 
            this.mpointLay.Name = "mpointLay";
            this.mpointLay.Size = new System.Drawing.Size(124, 22);
            this.mpointLay.Text = "单点布置";
            this.mpointLay.Click += new System.EventHandler(this.onePointLay_Click);
            // 
            // mlineLay
            // 
            this.mlineLay.Name = "mlineLay";
            this.mlineLay.Size = new System.Drawing.Size(124, 22);
            this.mlineLay.Text = "直线布置";
            this.mlineLay.Click += new System.EventHandler(this.lineLay_Click);
            // 
            // mlineAverageLay
            // 
            this.mlineAverageLay.Name = "mlineAverageLay";
            this.mlineAverageLay.Size = new System.Drawing.Size(124, 22);
            this.mlineAverageLay.Text = "直线均布";
            this.mlineAverageLay.Click += new System.EventHandler(this.lineAverageLay_Click);
            // 
            // mretangleLay
            // 
            this.mretangleLay.Name = "mretangleLay";
            this.mretangleLay.Size = new System.Drawing.Size(124, 22);
            this.mretangleLay.Text = "矩形布置";
            this.mretangleLay.Click += new System.EventHandler(this.retangleLay_Click);
            // 
            // mretangleAverageLay
            // 
            this.mretangleAverageLay.Name = "mretangleAverageLay";
            this.mretangleAverageLay.Size = new System.Drawing.Size(124, 22);
            this.mretangleAverageLay.Text = "矩形均布";
            this.mretangleAverageLay.Click += new System.EventHandler(this.retangleAverage_Click);
            // 
            // marcLineLay
            // 
            this.marcLineLay.Name = "marcLineLay";
            this.marcLineLay.Size = new System.Drawing.Size(124, 22);
            this.marcLineLay.Text = "弧线均布";
            this.marcLineLay.Click += new System.EventHandler(this.arcLay_Click);
            // 
            // msectorLay
            // 
            this.msectorLay.Name = "msectorLay";
            this.msectorLay.Size = new System.Drawing.Size(124, 22);
            this.msectorLay.Text = "扇形均布";
            this.msectorLay.Click += new System.EventHandler(this.sectorLay_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbLargeIcon
            // 
            this.tsbLargeIcon.Image = global::WelviVio.EZu.Client.Properties.Resources.图标;
            this.tsbLargeIcon.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLargeIcon.Name = "tsbLargeIcon";
            this.tsbLargeIcon.Size = new System.Drawing.Size(52, 22);
            this.tsbLargeIcon.Text = "图标";
            this.tsbLargeIcon.Click += new System.EventHandler(this.tsbLargeIcon_Click);
            // 
            // tsbGrid
            // 
            this.tsbGrid.Image = global::WelviVio.EZu.Client.Properties.Resources.网格;
            this.tsbGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbGrid.Name = "tsbGrid";
            this.tsbGrid.Size = new System.Drawing.Size(52, 22);
            this.tsbGrid.Text = "网格";
            this.tsbGrid.Click += new System.EventHandler(this.tsbGrid_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(871, 649);
            this.Controls.Add(this.toolStripContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "鸿业云族360客户端";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmMain_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.tabCon.ResumeLayout(false);
            this.tabCat.ResumeLayout(false);
            this.tabFav.ResumeLayout(false);
            this.cmsFavCat.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.cmsFav.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picImg)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.cmsRevit.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ListView lvFamily;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ImageList ilFamily;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.ComboBox cobDB;
        private System.Windows.Forms.ListBox lvType;
        private System.Windows.Forms.ListBox lvTypeId;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem miOp;
        private System.Windows.Forms.ToolStripMenuItem miDisplay;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem miExit;
        private System.Windows.Forms.ToolStripMenuItem miMyDownload;
        private System.Windows.Forms.ToolStripMenuItem miMyUpload;
        private System.Windows.Forms.ToolStripMenuItem miMyFavourite;
        private System.Windows.Forms.ToolStripMenuItem miHelp;
        private System.Windows.Forms.ToolStripMenuItem miViewHelp;
        private System.Windows.Forms.ToolStripMenuItem miAbout;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.TabControl tabCon;
        private System.Windows.Forms.TabPage tabCat;
        private System.Windows.Forms.TabPage tabFav;
        private System.Windows.Forms.TreeView tvCat;
        private System.Windows.Forms.TreeView tvFavCat;
        private System.Windows.Forms.ToolStripMenuItem miFav;
        private System.Windows.Forms.ToolStripMenuItem miUnFav;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ToolStripMenuItem miSearch;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem miCloud;
        private System.Windows.Forms.ToolStripMenuItem miLogout;
        private System.Windows.Forms.ToolStripMenuItem miSynchronous;
        private System.Windows.Forms.ToolStripMenuItem miUploadRfa;
        private System.Windows.Forms.ToolStripMenuItem miRevit;
        private System.Windows.Forms.ToolStripMenuItem miLoad;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.PropertyGrid pg;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.PictureBox picImg;
        private System.Windows.Forms.ToolStripMenuItem miView;
        private System.Windows.Forms.ToolStripMenuItem miLargeIcon;
        private System.Windows.Forms.ToolStripMenuItem miGrid;
        private System.Windows.Forms.ImageList ilFamilyLarge;
        private System.Windows.Forms.Button btnEditFavDir;
        private System.Windows.Forms.Button btnDelFavDir;
        private System.Windows.Forms.Button btnNewFavDir;
        private System.Windows.Forms.ContextMenuStrip cmsFav;
        private System.Windows.Forms.ToolStripMenuItem popFav;
        private System.Windows.Forms.ToolStripMenuItem popUnFav;
        private System.Windows.Forms.ContextMenuStrip cmsRevit;
        private System.Windows.Forms.ToolStripMenuItem sonePointLay;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem popLoad;
        private System.Windows.Forms.ContextMenuStrip cmsFavCat;
        private System.Windows.Forms.ToolStripMenuItem popNewFavDir;
        private System.Windows.Forms.ToolStripMenuItem popDelFavDir;
        private System.Windows.Forms.ToolStripMenuItem popEditFavDir;
        private System.Windows.Forms.ToolStripMenuItem bonePointLay;
        private System.Windows.Forms.ProgressBar pgbFamily;
        private System.Windows.Forms.Label lblFamily;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem popBatLoad;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem tsbBatLoad;
        private System.Windows.Forms.ToolStripMenuItem miLay;
        private System.Windows.Forms.ToolStripMenuItem lineLay;
        private System.Windows.Forms.ToolStripMenuItem lineAverageLay;
        private System.Windows.Forms.ToolStripMenuItem retangleLay;
        private System.Windows.Forms.ToolStripMenuItem retangleAverage;
        private System.Windows.Forms.ToolStripMenuItem arcLay;
        private System.Windows.Forms.ToolStripMenuItem sectorLay;
        private System.Windows.Forms.ToolStripMenuItem onePointLay;
        private System.Windows.Forms.ToolStripMenuItem slineLay;
        private System.Windows.Forms.ToolStripMenuItem slineAverageLay;
        private System.Windows.Forms.ToolStripMenuItem sretangleLay;
        private System.Windows.Forms.ToolStripMenuItem sretangleAverageLay;
        private System.Windows.Forms.ToolStripMenuItem sarcLineLay;
        private System.Windows.Forms.ToolStripMenuItem ssectorLay;
        private System.Windows.Forms.ToolStripMenuItem blineLay;
        private System.Windows.Forms.ToolStripMenuItem blineAverageLay;
        private System.Windows.Forms.ToolStripMenuItem bretangleLay;
        private System.Windows.Forms.ToolStripMenuItem bretangleAverageLay;
        private System.Windows.Forms.ToolStripMenuItem barcLineLay;
        private System.Windows.Forms.ToolStripMenuItem bsectorLay;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbLogout;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbSearch;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbFav;
        private System.Windows.Forms.ToolStripButton tsbUnFav;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton tsbSynchronous;
        private System.Windows.Forms.ToolStripButton tsbUploadRfa;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton tsbLoad;
        private System.Windows.Forms.ToolStripDropDownButton tsbPlace;
        private System.Windows.Forms.ToolStripMenuItem mpointLay;
        private System.Windows.Forms.ToolStripMenuItem mlineLay;
        private System.Windows.Forms.ToolStripMenuItem mlineAverageLay;
        private System.Windows.Forms.ToolStripMenuItem mretangleLay;
        private System.Windows.Forms.ToolStripMenuItem mretangleAverageLay;
        private System.Windows.Forms.ToolStripMenuItem marcLineLay;
        private System.Windows.Forms.ToolStripMenuItem msectorLay;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton tsbLargeIcon;
        private System.Windows.Forms.ToolStripButton tsbGrid;
    }
}
