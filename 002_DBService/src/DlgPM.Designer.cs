namespace DBService
{
    partial class DlgPM
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgPM));
            this.menuStrip2 = new System.Windows.Forms.MenuStrip();
            this.审批操作ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiApproval = new System.Windows.Forms.ToolStripMenuItem();
            this.连接ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAdmin = new System.Windows.Forms.ToolStripMenuItem();
            this.添加职位ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddRole = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSetRight = new System.Windows.Forms.ToolStripMenuItem();
            this.删除职位ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiVerifyUser = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUnregUser = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDelUser = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSetRole = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUPApproval = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCommunication = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSent = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiInbox = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslWelcome = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiRegiste = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiChangePW = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLogin = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLogout = new System.Windows.Forms.ToolStripMenuItem();
            this.tsslWelcom = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsspWelcome = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.lbxProject = new System.Windows.Forms.ListBox();
            this.btnEdit = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.btnCancel = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip2
            // 
            this.menuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.审批操作ToolStripMenuItem,
            this.连接ToolStripMenuItem,
            this.tsmiAdmin,
            this.tsmiCommunication,
            this.toolStripTextBox1,
            this.toolStripMenuItem1});
            this.menuStrip2.Location = new System.Drawing.Point(0, 0);
            this.menuStrip2.Name = "menuStrip2";
            this.menuStrip2.Size = new System.Drawing.Size(637, 25);
            this.menuStrip2.TabIndex = 10;
            this.menuStrip2.Text = "menuStrip2";
            // 
            // 审批操作ToolStripMenuItem
            // 
            this.审批操作ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCreate,
            this.tsmiDel,
            this.tsmiUpdate,
            this.tsmiApproval});
            this.审批操作ToolStripMenuItem.Name = "审批操作ToolStripMenuItem";
            this.审批操作ToolStripMenuItem.Size = new System.Drawing.Size(68, 21);
            this.审批操作ToolStripMenuItem.Text = "项目管理";
            this.审批操作ToolStripMenuItem.Click += new System.EventHandler(this.审批操作ToolStripMenuItem_Click);
            // 
            // tsmiCreate
            // 
            this.tsmiCreate.Name = "tsmiCreate";
            this.tsmiCreate.Size = new System.Drawing.Size(124, 22);
            this.tsmiCreate.Text = "创建";
            this.tsmiCreate.Click += new System.EventHandler(this.tsmiCreate_Click);
            // 
            // tsmiDel
            // 
            this.tsmiDel.Name = "tsmiDel";
            this.tsmiDel.Size = new System.Drawing.Size(124, 22);
            this.tsmiDel.Text = "删除";
            this.tsmiDel.Click += new System.EventHandler(this.tsmiDel_Click);
            // 
            // tsmiUpdate
            // 
            this.tsmiUpdate.Name = "tsmiUpdate";
            this.tsmiUpdate.Size = new System.Drawing.Size(124, 22);
            this.tsmiUpdate.Text = "更新";
            this.tsmiUpdate.Click += new System.EventHandler(this.tsmiUpdate_Click);
            // 
            // tsmiApproval
            // 
            this.tsmiApproval.Name = "tsmiApproval";
            this.tsmiApproval.Size = new System.Drawing.Size(124, 22);
            this.tsmiApproval.Text = "申请加入";
            this.tsmiApproval.Click += new System.EventHandler(this.tsmiApproval_Click);
            // 
            // 连接ToolStripMenuItem
            // 
            this.连接ToolStripMenuItem.Name = "连接ToolStripMenuItem";
            this.连接ToolStripMenuItem.Size = new System.Drawing.Size(68, 23);
            this.连接ToolStripMenuItem.Text = "连接配置";
            this.连接ToolStripMenuItem.Visible = false;
            this.连接ToolStripMenuItem.Click += new System.EventHandler(this.连接ToolStripMenuItem_Click);
            // 
            // tsmiAdmin
            // 
            this.tsmiAdmin.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.添加职位ToolStripMenuItem,
            this.删除职位ToolStripMenuItem,
            this.tsmiUPApproval});
            this.tsmiAdmin.Name = "tsmiAdmin";
            this.tsmiAdmin.Size = new System.Drawing.Size(68, 23);
            this.tsmiAdmin.Text = "权限管理";
            this.tsmiAdmin.Visible = false;
            // 
            // 添加职位ToolStripMenuItem
            // 
            this.添加职位ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAddRole,
            this.tsmiRemove,
            this.tsmiSetRight});
            this.添加职位ToolStripMenuItem.Name = "添加职位ToolStripMenuItem";
            this.添加职位ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.添加职位ToolStripMenuItem.Text = "职位管理";
            this.添加职位ToolStripMenuItem.Visible = false;
            // 
            // tsmiAddRole
            // 
            this.tsmiAddRole.Name = "tsmiAddRole";
            this.tsmiAddRole.Size = new System.Drawing.Size(124, 22);
            this.tsmiAddRole.Text = "添加职位";
            this.tsmiAddRole.Click += new System.EventHandler(this.tsmiAddRole_Click);
            // 
            // tsmiRemove
            // 
            this.tsmiRemove.Name = "tsmiRemove";
            this.tsmiRemove.Size = new System.Drawing.Size(124, 22);
            this.tsmiRemove.Text = "删除职位";
            this.tsmiRemove.Click += new System.EventHandler(this.tsmiRemove_Click);
            // 
            // tsmiSetRight
            // 
            this.tsmiSetRight.Name = "tsmiSetRight";
            this.tsmiSetRight.Size = new System.Drawing.Size(124, 22);
            this.tsmiSetRight.Text = "权限设置";
            this.tsmiSetRight.Click += new System.EventHandler(this.tsmiSetRight_Click);
            // 
            // 删除职位ToolStripMenuItem
            // 
            this.删除职位ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiVerifyUser,
            this.tsmiUnregUser,
            this.tsmiDelUser,
            this.tsmiSetRole});
            this.删除职位ToolStripMenuItem.Name = "删除职位ToolStripMenuItem";
            this.删除职位ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.删除职位ToolStripMenuItem.Text = "用户管理";
            this.删除职位ToolStripMenuItem.Visible = false;
            // 
            // tsmiVerifyUser
            // 
            this.tsmiVerifyUser.Name = "tsmiVerifyUser";
            this.tsmiVerifyUser.Size = new System.Drawing.Size(124, 22);
            this.tsmiVerifyUser.Text = "审核用户";
            this.tsmiVerifyUser.Visible = false;
            this.tsmiVerifyUser.Click += new System.EventHandler(this.tsmiVerifyUser_Click);
            // 
            // tsmiUnregUser
            // 
            this.tsmiUnregUser.Name = "tsmiUnregUser";
            this.tsmiUnregUser.Size = new System.Drawing.Size(124, 22);
            this.tsmiUnregUser.Text = "注销用户";
            this.tsmiUnregUser.Visible = false;
            this.tsmiUnregUser.Click += new System.EventHandler(this.tsmiUnregUser_Click);
            // 
            // tsmiDelUser
            // 
            this.tsmiDelUser.Name = "tsmiDelUser";
            this.tsmiDelUser.Size = new System.Drawing.Size(124, 22);
            this.tsmiDelUser.Text = "删除用户";
            this.tsmiDelUser.Click += new System.EventHandler(this.tsmiDelUser_Click);
            // 
            // tsmiSetRole
            // 
            this.tsmiSetRole.Name = "tsmiSetRole";
            this.tsmiSetRole.Size = new System.Drawing.Size(124, 22);
            this.tsmiSetRole.Text = "职位设置";
            this.tsmiSetRole.Click += new System.EventHandler(this.tsmiSetRole_Click);
            // 
            // tsmiUPApproval
            // 
            this.tsmiUPApproval.Name = "tsmiUPApproval";
            this.tsmiUPApproval.Size = new System.Drawing.Size(148, 22);
            this.tsmiUPApproval.Text = "项目用户审批";
            this.tsmiUPApproval.Click += new System.EventHandler(this.tsmiUPApproval_Click);
            // 
            // tsmiCommunication
            // 
            this.tsmiCommunication.BackColor = System.Drawing.SystemColors.Control;
            this.tsmiCommunication.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSent,
            this.tsmiInbox});
            this.tsmiCommunication.Name = "tsmiCommunication";
            this.tsmiCommunication.Size = new System.Drawing.Size(44, 21);
            this.tsmiCommunication.Text = "通讯";
            // 
            // tsmiSent
            // 
            this.tsmiSent.Name = "tsmiSent";
            this.tsmiSent.Size = new System.Drawing.Size(112, 22);
            this.tsmiSent.Text = "发信息";
            this.tsmiSent.Click += new System.EventHandler(this.发信息ToolStripMenuItem_Click);
            // 
            // tsmiInbox
            // 
            this.tsmiInbox.BackColor = System.Drawing.SystemColors.Control;
            this.tsmiInbox.Name = "tsmiInbox";
            this.tsmiInbox.Size = new System.Drawing.Size(112, 22);
            this.tsmiInbox.Text = "收件箱";
            this.tsmiInbox.Click += new System.EventHandler(this.收件箱ToolStripMenuItem_Click);
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(100, 23);
            this.toolStripTextBox1.Visible = false;
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(44, 21);
            this.toolStripMenuItem1.Text = "搜索";
            this.toolStripMenuItem1.Visible = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslWelcome,
            this.toolStripDropDownButton1,
            this.tsslWelcom,
            this.tsspWelcome});
            this.statusStrip1.Location = new System.Drawing.Point(0, 268);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(637, 22);
            this.statusStrip1.TabIndex = 11;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsslWelcome
            // 
            this.tsslWelcome.Name = "tsslWelcome";
            this.tsslWelcome.Size = new System.Drawing.Size(0, 17);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiRegiste,
            this.tsmiChangePW,
            this.tsmiLogin,
            this.tsmiLogout});
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(29, 20);
            this.toolStripDropDownButton1.Text = "toolStripDropDownButton1";
            // 
            // tsmiRegiste
            // 
            this.tsmiRegiste.Name = "tsmiRegiste";
            this.tsmiRegiste.Size = new System.Drawing.Size(124, 22);
            this.tsmiRegiste.Text = "注册";
            this.tsmiRegiste.Click += new System.EventHandler(this.tsmiRegiste_Click_1);
            // 
            // tsmiChangePW
            // 
            this.tsmiChangePW.Name = "tsmiChangePW";
            this.tsmiChangePW.Size = new System.Drawing.Size(124, 22);
            this.tsmiChangePW.Text = "修改密码";
            this.tsmiChangePW.Click += new System.EventHandler(this.tsmiChangePW_Click_1);
            // 
            // tsmiLogin
            // 
            this.tsmiLogin.Name = "tsmiLogin";
            this.tsmiLogin.Size = new System.Drawing.Size(124, 22);
            this.tsmiLogin.Text = "登录";
            this.tsmiLogin.Click += new System.EventHandler(this.tsmiLogin_Click_1);
            // 
            // tsmiLogout
            // 
            this.tsmiLogout.Name = "tsmiLogout";
            this.tsmiLogout.Size = new System.Drawing.Size(124, 22);
            this.tsmiLogout.Text = "注销";
            this.tsmiLogout.Click += new System.EventHandler(this.tsmiLogout_Click);
            // 
            // tsslWelcom
            // 
            this.tsslWelcom.Name = "tsslWelcom";
            this.tsslWelcom.Size = new System.Drawing.Size(0, 17);
            // 
            // tsspWelcome
            // 
            this.tsspWelcome.Name = "tsspWelcome";
            this.tsspWelcome.Size = new System.Drawing.Size(0, 17);
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(63, 3);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(53, 23);
            this.btnDel.TabIndex = 15;
            this.btnDel.Text = "删除";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(4, 3);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(53, 23);
            this.btnCreate.TabIndex = 14;
            this.btnCreate.Text = "创建";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(393, 243);
            this.propertyGrid1.TabIndex = 13;
            // 
            // lbxProject
            // 
            this.lbxProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbxProject.FormattingEnabled = true;
            this.lbxProject.ItemHeight = 12;
            this.lbxProject.Location = new System.Drawing.Point(0, 0);
            this.lbxProject.Name = "lbxProject";
            this.lbxProject.Size = new System.Drawing.Size(240, 210);
            this.lbxProject.TabIndex = 12;
            this.lbxProject.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            this.lbxProject.DoubleClick += new System.EventHandler(this.button2_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(122, 2);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(53, 23);
            this.btnEdit.TabIndex = 18;
            this.btnEdit.Text = "保存";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.button1_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel1MinSize = 240;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.propertyGrid1);
            this.splitContainer1.Size = new System.Drawing.Size(637, 243);
            this.splitContainer1.SplitterDistance = 240;
            this.splitContainer1.TabIndex = 20;
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.lbxProject);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.btnCancel);
            this.splitContainer2.Panel2.Controls.Add(this.btnCreate);
            this.splitContainer2.Panel2.Controls.Add(this.btnEdit);
            this.splitContainer2.Panel2.Controls.Add(this.btnDel);
            this.splitContainer2.Size = new System.Drawing.Size(240, 243);
            this.splitContainer2.SplitterDistance = 210;
            this.splitContainer2.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(181, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(53, 23);
            this.btnCancel.TabIndex = 20;
            this.btnCancel.Text = "退出";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // DlgPM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(637, 290);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DlgPM";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "协同项目管理";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DlgPM_FormClosed);
            this.Load += new System.EventHandler(this.DlgPM_Load);
            this.menuStrip2.ResumeLayout(false);
            this.menuStrip2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip2;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsslWelcome;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem tsmiRegiste;
        private System.Windows.Forms.ToolStripMenuItem tsmiChangePW;
        private System.Windows.Forms.ToolStripMenuItem tsmiLogin;
        private System.Windows.Forms.ToolStripMenuItem tsmiLogout;
        private System.Windows.Forms.ToolStripStatusLabel tsslWelcom;
        private System.Windows.Forms.ToolStripStatusLabel tsspWelcome;
        private System.Windows.Forms.ToolStripMenuItem 审批操作ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiCreate;
        private System.Windows.Forms.ToolStripMenuItem tsmiDel;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsmiCommunication;
        private System.Windows.Forms.ToolStripMenuItem tsmiSent;
        private System.Windows.Forms.ToolStripMenuItem tsmiInbox;
        private System.Windows.Forms.ToolStripMenuItem tsmiAdmin;
        private System.Windows.Forms.ToolStripMenuItem 添加职位ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除职位ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiAddRole;
        private System.Windows.Forms.ToolStripMenuItem tsmiRemove;
        private System.Windows.Forms.ToolStripMenuItem tsmiSetRight;
        private System.Windows.Forms.ToolStripMenuItem tsmiVerifyUser;
        private System.Windows.Forms.ToolStripMenuItem tsmiUnregUser;
        private System.Windows.Forms.ToolStripMenuItem tsmiSetRole;
        private System.Windows.Forms.ToolStripMenuItem 连接ToolStripMenuItem;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.ListBox lbxProject;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ToolStripMenuItem tsmiUpdate;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelUser;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripMenuItem tsmiApproval;
        private System.Windows.Forms.ToolStripMenuItem tsmiUPApproval;
    }
}
