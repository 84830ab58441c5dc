/*
 * A project-management window that lists the projects stored in BimServerDB, shows the selected
 * one in a property grid, and lets the user create, edit, delete, view or apply to join projects.
 * It also opens the dialogs for users, roles, rights and messages. On load it first tries an
 * automatic login from two entries in Data\Config.xml, and otherwise shows the login dialog. Login
 * and logout both reset the project list, the grid and the welcome label. The currentUser field is
 * the shared state: initPermission reads its rights to turn controls on, and the timer re-runs it
 * while refreshing the unread-message count.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DataBase;
using MySql.Data.MySqlClient;
using Autodesk.Revit.UI;
using Assist;

namespace DBService
{
    public partial class DlgPM : Form
    {
        /// <summary>
        /// Shared instance handed out by GetInstance; it is replaced once disposed, which
        /// DlgPM_FormClosed does on every close.
        /// </summary>
        private static DlgPM dpm;
        //当前登录用户
        DbUser currentUser;
        private DateTime _LoginTime;

        /// <summary>
        /// 唯一实例对象
        /// </summary>
        public static DlgPM GetInstance()
        {
            // A closed window has already been disposed by DlgPM_FormClosed and cannot be shown
            // again, so a fresh form is built in that case.
            if (dpm == null || dpm.IsDisposed)
            {
                dpm = new DlgPM();
            }
            
            return dpm;
        }
        /// <summary>
        /// 获得当前登录的用户
        /// </summary>
        public DbUser CurrentUser
        {
            // Null until a login succeeds and again after cmdLogout, so callers such as the
            // message dialogs may receive null.
            get { return currentUser; }
        }

        public DateTime LoginTime
        {
            get { return _LoginTime; }
            set { _LoginTime = value; }
        }

        /// <summary>
        /// Group name handed to the registration, role and right dialogs.
        /// </summary>
        string mGroup = "PM";
        public DlgPM()
        {
            InitializeComponent();
         }

        private void button5_Click(object sender, EventArgs e)
        {
        }

        private void btnPM_Click(object sender, EventArgs e)
        {
           
        }

        private void tsmiRegiste_Click(object sender, EventArgs e)
        {

        }

        private void tsmiFindPW_Click(object sender, EventArgs e)
        {

        }

        private void tsmiChangePW_Click(object sender, EventArgs e)
        {

        }

        private void tsmiLogin_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds a separate modal window with new, not the shared one from GetInstance.
        /// </summary>
        private void tsmiPM_Click(object sender, EventArgs e)
        {
            DlgPM ff = new DlgPM();
            ff.ShowDialog(this);
        }

        private void tsmiRegiste_Click_1(object sender, EventArgs e)
        {
            DlgRegistrate ff = new DlgRegistrate(mGroup);
            ff.ShowDialog(this);
        }

        private void tsmiChangePW_Click_1(object sender, EventArgs e)
        {
            // Changing the password needs a logged-in user, because the dialog is given the
            // current user's name.
            if (currentUser != null)
            {
                DlgChangePassword ff = new DlgChangePassword(currentUser.Name);
                ff.ShowDialog(this);
            }
            else
            {
                MessageBox.Show("请先登录。");
            }
        }

        /// <summary>
        /// Shows the login dialog and, on OK with a non-null user, stores that user, clears the
        /// list and grid, writes the greeting and loads every project. An unverified account is
        /// rejected before currentUser changes, and that path returns without calling
        /// initPermission.
        /// </summary>
        private void cmdLogin()
        {
            DlgLogin ff = new DlgLogin();
            if (ff.ShowDialog(this) == DialogResult.OK)
            {
                if(ff.User!=null)
                {
                    if(ff.User.Status == DbUserStatus.UnVerified)
                    {
                        MessageBox.Show("您的账号未通过验证，请联系系统管理员。");
                        return;
                    }
                    // The count is raised before GetCount is read for the greeting below, so the
                    // greeting is built after the increment.
                    ff.User.IncreaseCount();
                    currentUser = ff.User;
                    tsslWelcom.Text = "";
                    lbxProject.Items.Clear();
                    propertyGrid1.SelectedObject = null;
                    MessageBox.Show("登录成功！");
                    this.tsslWelcom.Text = currentUser.ToString() + "你好！这是你第" + currentUser.GetCount().ToString() + "次登录。";
                    // Each DbProject object itself goes into the list box, so the grid and the
                    // update, delete and detail commands work on that same object.
                    List<DbProject> items = DbProject.GetFromDB(BimServerDB.Default);
                    foreach(DbProject item in items)
                    {
                        this.lbxProject.Items.Add(item);
                    }
                }
            }
            // Reached after a cancelled dialog or a null user as well, so the controls always
            // follow whatever currentUser holds now.
            this.initPermission();
        }
        private void tsmiLogin_Click_1(object sender, EventArgs e)
        {
            if (currentUser != null)
            {
                // Switching accounts logs out first, which also blanks the auto-login entries, and
                // only then shows the login dialog.
                if (MessageBox.Show("当前已登录的账户：" + currentUser.Name + "，是否注销并更改用户登录？", "注销", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    this.cmdLogout();
                    this.cmdLogin();
                }
            }
            else
            {
                cmdLogin();
            }
        }

        private void tsmiAddRole_Click(object sender, EventArgs e)
        {
            DlgAddRole ff = new DlgAddRole(mGroup);
            ff.ShowDialog(this);
        }

        private void tsmiRemove_Click(object sender, EventArgs e)
        {
            DlgRemoveRole ff = new DlgRemoveRole(mGroup);
            ff.ShowDialog(this);
        }

        private void tsmiSetRight_Click(object sender, EventArgs e)
        {
            DlgSetRight ff = new DlgSetRight(mGroup);
            ff.ShowDialog(this);
        }

        private void tsmiVerifyUser_Click(object sender, EventArgs e)
        {
            DlgVerifyUser ff = new DlgVerifyUser();
            ff.ShowDialog(this);
        }

        private void tsmiUnregUser_Click(object sender, EventArgs e)
        {
            DlgUnregisterUser ff = new DlgUnregisterUser();
            ff.ShowDialog(this);
        }

        private void tsmiSetRole_Click(object sender, EventArgs e)
        {
            DlgSetRole ff = new DlgSetRole(mGroup);
            ff.ShowDialog(this);
        }

        private void 连接ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DlgConfig ff = new DlgConfig();
            ff.ShowDialog(this);
        }

        private void 发信息ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DlgSendMessage ff = new DlgSendMessage(this.currentUser);
            ff.ShowDialog(this);
        }

        private void 收件箱ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DlgMessageBox ff = new DlgMessageBox(this.CurrentUser);
            ff.ShowDialog(this);
        }

        /// <summary>
        /// autoLogin runs first and the login dialog appears only if it left currentUser null. Any
        /// exception, including one rethrown from autoLogin, shows its message and closes the form.
        /// </summary>
        private void DlgPM_Load(object sender, EventArgs e)
        {
            try
            {
                autoLogin();
                this.initPermission();
                if (currentUser == null)
                {
                    this.cmdLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.Close();
            }
        }
        /// <summary>
        /// Accepts the user named by AutoUser only when the stored password equals ToMd5 of the
        /// AutoPwd value. Unlike cmdLogin, it does not check Status or call IncreaseCount.
        /// </summary>
        void autoLogin()
        {
            try
            {
                string conFigFile = AssistFunc.GetAppRootPath() + "\\Data\\Config.xml";
                string name = XmlUtils.GetDataFromConfigFile(conFigFile, "AutoUser", "value");
                DbUser user = DbUser.GetUser(name, BimServerDB.Default);
                if(user == null)
                {
                    // An unknown or empty name just leaves currentUser null, so DlgPM_Load falls
                    // back to the login dialog.
                    return;
                }
                else
                {
                    string password = XmlUtils.GetDataFromConfigFile(conFigFile, "AutoPwd", "value");
                    if(!user.Password.Equals(DbUser.ToMd5(password)))
                    {
                        return;
                    }
                }
                this.currentUser = user;
                tsslWelcom.Text = "";
                lbxProject.Items.Clear();
                propertyGrid1.SelectedObject = null;
                this.tsslWelcom.Text = currentUser.ToString() + "你好！这是你第" + currentUser.GetCount().ToString() + "次登录。";
                List<DbProject> items = DbProject.GetFromDB(BimServerDB.Default);
                foreach (DbProject item in items)
                {
                    this.lbxProject.Items.Add(item);
                }
            }
            catch(Exception ex)
            {
                // Passes the failure on to DlgPM_Load, whose handler shows the message and closes
                // the window.
                throw ex;
            }

        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            this.cmdAddProject();
        }

        /// <summary>
        /// Reloads the list from the database after the dialog closes, whatever its result, so a
        /// newly added project shows up. The grid keeps its previous object.
        /// </summary>
        private void cmdAddProject()
        {
            DlgAddProject ff = new DlgAddProject();
            ff.ShowDialog(this);
            this.lbxProject.Items.Clear();
            List<DbProject> items = DbProject.GetFromDB(BimServerDB.Default);
            foreach (DbProject item in items)
            {
                this.lbxProject.Items.Add(item);
            }
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            this.cmdDelProject();
        }
        /// <summary>
        /// The database row is removed first, and the list item and grid are cleared only if that
        /// succeeds; on failure the message is shown and the list is unchanged.
        /// </summary>
        private void cmdDelProject()
        {
            if (this.lbxProject.SelectedItem != null)
            {
                if (MessageBox.Show("是否需要删除选定项目？", "项目管理",MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        ((DbProject)this.lbxProject.SelectedItem).RemoveFromDb();
                        this.lbxProject.Items.Remove(this.lbxProject.SelectedItem);
                        propertyGrid1.SelectedObject = null;
                    }
                    catch(Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }


        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lbxProject.SelectedItem != null)
            {
                // The grid edits the very object held in the list, so changes in the grid alter
                // that object at once but reach the database only through cmdUpdate.
                propertyGrid1.SelectedObject = (DbProject)this.lbxProject.SelectedItem;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.cmdUpdate();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            cmdDetails();
        }
        /// <summary>
        /// Also reached by double-clicking the list, which the designer wires to button2_Click.
        /// </summary>
        private void cmdDetails()
        {
            if (this.lbxProject.SelectedItem != null)
            {
                if (this.lbxProject.SelectedItem != null)
                {
                    DlgProjectView ff = new DlgProjectView((DbProject)this.lbxProject.SelectedItem);
                    ff.ShowDialog(this);
                }
            }
        }
        private void tsmiCreate_Click(object sender, EventArgs e)
        {
            this.cmdAddProject();
        }

        private void tsmiDel_Click(object sender, EventArgs e)
        {
            this.cmdDelProject();
        }

        private void tsmiUpdate_Click(object sender, EventArgs e)
        {
            this.cmdUpdate();
        }

        /// <summary>
        /// Needs a selected project; the project and the current user, possibly null, go to
        /// DlgProjectUser.
        /// </summary>
        void cmdApproval()
        {
            if(this.lbxProject.SelectedItem == null)
            {
                MessageBox.Show("请先选择项目。");
                return;
            }
            DbProject project = (DbProject)this.lbxProject.SelectedItem;
            DlgProjectUser ff = new DlgProjectUser(project, this.currentUser);
            ff.ShowDialog(this);
        }

        /// <summary>
        /// Saves the object shown in the grid, which listBox1_SelectedIndexChanged set to the
        /// selected project. An empty Name is refused before writing. After saving, the list is
        /// refilled with fresh objects from the database.
        /// </summary>
        private void cmdUpdate()
        {
            if (this.lbxProject.SelectedItem != null)
            {
                if(((DbProject)this.propertyGrid1.SelectedObject).Name=="")
                {
                    System.Windows.Forms.MessageBox.Show("项目名不能为空！");
                    return;
                }
                ((DbProject)this.propertyGrid1.SelectedObject).UpdateToDb();
                this.lbxProject.Items.Clear();
                List<DbProject> items = DbProject.GetFromDB(BimServerDB.Default);
                foreach (DbProject item in items)
                {
                    this.lbxProject.Items.Add(item);
                }
            }
        }

        private void tsmiLogout_Click(object sender, EventArgs e)
        {
            this.cmdLogout();
        }

        /// <summary>
        /// Besides clearing the in-memory state, this blanks AutoUser and AutoPwd, so the next load
        /// will not log in automatically.
        /// </summary>
        void cmdLogout()
        {
            currentUser = null;
            tsslWelcom.Text = "";
            lbxProject.Items.Clear();
            propertyGrid1.SelectedObject = null;
            string conFigFile = AssistFunc.GetAppRootPath() + "\\Data\\Config.xml";
            XmlUtils.WriteConfigFile(conFigFile, "AutoUser", "value", "");
            XmlUtils.WriteConfigFile(conFigFile, "AutoPwd", "value", "");
            this.initPermission();
        }

        /// <summary>
        /// Disables every guarded control first and then enables them again from the user's rights.
        /// A control therefore stays enabled only while a matching right exists. Names are compared
        /// after Trim, and unknown names are ignored. For example, rights 创建项目 and 加入项目 enable the
        /// create button, the create item and the join item, while edit and delete stay disabled.
        /// Sending and inbox only need a logged-in user.
        /// </summary>
        void initPermission()
        {
            this.btnCreate.Enabled = false;
            this.btnEdit.Enabled = false;
            this.btnDel.Enabled = false;
            this.tsmiCreate.Enabled = false;
            this.tsmiDel.Enabled = false;
            this.tsmiUpdate.Enabled = false;
            this.tsmiApproval.Enabled = false;
            this.tsmiInbox.Enabled = false;
            this.tsmiSent.Enabled = false;
            this.tsmiAdmin.Visible = false;
            this.tsmiApproval.Enabled = false;
            if (this.currentUser != null)
            {
                this.tsmiInbox.Enabled = true;
                this.tsmiSent.Enabled = true;
                foreach (DbRight right in currentUser.GetRightList())
                {
                    if (right.Name.Trim() == "创建项目")
                    {
                        this.btnCreate.Enabled = true;
                        this.tsmiCreate.Enabled = true;
                    }
                    if (right.Name.Trim() == "删除项目")
                    {
                        this.btnDel.Enabled = true;
                        this.tsmiDel.Enabled = true;
                    }
                    if (right.Name.Trim() == "修改项目")
                    {
                        this.btnEdit.Enabled = true;
                        this.tsmiUpdate.Enabled = true;
                    }
                    if (right.Name.Trim() == "加入项目")
                    {
                        this.tsmiApproval.Enabled = true;
                    }
                    if (right.Name.Trim() == "项目管理")
                    {
                        // The whole admin menu, including project-user approval, depends on this
                        // single right.
                        this.tsmiAdmin.Visible = true;
                    }
                }
            }
        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {

        }

        private void tsmiDelUser_Click(object sender, EventArgs e)
        {
            DlgRemoveUser ff = new DlgRemoveUser();
            ff.ShowDialog(this);
        }

        /// <summary>
        /// Runs every 500000 ms as set in the designer, about 8.3 minutes. With 3 new messages the
        /// menus read 通讯(3) and 收件箱(3). Re-running initPermission applies rights changed since
        /// login.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (currentUser != null)
                {
                    if(currentUser.NewMessageCount>0)
                    {
                        tsmiCommunication.Text = "通讯(" + currentUser.NewMessageCount + ")";
                        this.tsmiInbox.Text = "收件箱(" + currentUser.NewMessageCount + ")";
                    }
                    else
                    {
                        tsmiCommunication.Text = "通讯";
                        this.tsmiInbox.Text = "收件箱";
                    }
                    this.initPermission();

                }
            }
            catch(Exception)
            {
                // Any exception turns the timer off for good, so neither counts nor permissions
                // refresh again until the form is rebuilt.
                timer1.Enabled = false;
            }
        }

        private void tsmiApproval_Click(object sender, EventArgs e)
        {
            this.cmdApproval();
        }

        /// <summary>
        /// Reached only from the admin menu, which initPermission shows only for the 项目管理 right.
        /// </summary>
        private void tsmiUPApproval_Click(object sender, EventArgs e)
        {
            DlgPorjectUserApproval ff = new DlgPorjectUserApproval();
            ff.ShowDialog(this);
        }

        private void 审批操作ToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void DlgPM_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposing on close makes GetInstance build a new window the next time it is called.
            this.Dispose();
        }
    }
}
