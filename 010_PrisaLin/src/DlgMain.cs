/*
 * Keeps one shared dialog that shows and edits a standard-room library stored in SQLite or MySQL.
 * Each time GetInstance is called, it binds the Revit application and reopens the library.
 * OpenLibrary reads the configured connection, copies it into the controls and fills the tree.
 * Each edit button checks the selection and txtName, then runs its change through Change, which
 * reports errors and rebuilds the tree. Changes that touch two tables go through InTransaction.
 * btnLibrary saves the chosen connection to the config file and reopens the library from it.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LevelDatabase;

namespace PrisaLin
{
    /// <summary>
    /// The standard-room library that Data\StandardRoomConfig.xml names (a local file, or
    /// StandardRoom&lt;version&gt; on the MySQL server): its tree of categories and rooms. The current
    /// saved project is added as a room under the chosen category; 打开 opens a room and closes
    /// the dialog with OK, so that CmdStandardRoom shows it again.
    /// </summary>
    public class DlgMain : Form
    {
        private static DlgMain mInstance;
        private Autodesk.Revit.UI.UIApplication mUiApp;
        /// <summary>
        /// Owned by this dialog: OpenLibrary disposes it before opening another, and it stays null
        /// while no library could be opened.
        /// </summary>
        private RelationDatabase mDatabase;
        private TreeView tvRoom;
        private TextBox txtName;
        private RadioButton rbLocal;
        private RadioButton rbServer;
        private TextBox txtPath;
        private TextBox txtServer;
        private TextBox txtUser;
        private TextBox txtPassword;

        public static DlgMain GetInstance(Autodesk.Revit.UI.UIApplication uiApp)
        {
            // A disposed form cannot be shown again, so a disposed instance is replaced rather
            // than reused.
            if (mInstance == null || mInstance.IsDisposed)
            {
                mInstance = new DlgMain();
            }
            mInstance.mUiApp = uiApp;
            // Reopening on every call means the dialog follows the current config file and the
            // bound application's version.
            mInstance.OpenLibrary();
            return mInstance;
        }

        private DlgMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the fixed-size layout in code, with the tree on the left, the name field and edit
        /// buttons at the top right, and the library choice below. btnClose has no click handler;
        /// its Cancel DialogResult and its role as CancelButton close a modal dialog on a click or
        /// on Esc.
        /// </summary>
        private void InitializeComponent()
        {
            this.tvRoom = Add(new TreeView(), "tvRoom", "", 12, 12, 260);
            this.tvRoom.Height = 380;
            this.tvRoom.HideSelection = false;
            Add(new Label(), "lblName", "名称", 284, 15, 40);
            this.txtName = Add(new TextBox(), "txtName", "", 330, 12, 178);
            AddButton("btnAddCategory", "新建类别", 284, 44, this.btnAddCategory_Click);
            AddButton("btnAddRoom", "添加房间", 400, 44, this.btnAddRoom_Click);
            AddButton("btnRename", "重命名", 284, 76, this.btnRename_Click);
            AddButton("btnDelete", "删除", 400, 76, this.btnDelete_Click);
            AddButton("btnOpen", "打开", 284, 108, this.btnOpen_Click);
            this.rbLocal = Add(new RadioButton(), "rbLocal", "本地文件", 284, 160, 224);
            this.txtPath = Add(new TextBox(), "txtPath", "", 284, 186, 224);
            this.rbServer = Add(new RadioButton(), "rbServer", "服务器", 284, 218, 224);
            Add(new Label(), "lblServer", "地址", 284, 247, 40);
            this.txtServer = Add(new TextBox(), "txtServer", "", 330, 244, 178);
            Add(new Label(), "lblUser", "用户", 284, 275, 40);
            this.txtUser = Add(new TextBox(), "txtUser", "", 330, 272, 178);
            Add(new Label(), "lblPassword", "密码", 284, 303, 40);
            this.txtPassword = Add(new TextBox(), "txtPassword", "", 330, 300, 178);
            this.txtPassword.PasswordChar = '*';
            AddButton("btnLibrary", "选择库", 400, 332, this.btnLibrary_Click);
            this.CancelButton = AddButton("btnClose", "关闭", 400, 367, null);
            ((Button)this.CancelButton).DialogResult = DialogResult.Cancel;
            this.ClientSize = new Size(520, 404);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgMain";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "标准房间库";
        }

        /// <summary>
        /// Sets the name, text, position and width, adds the control to the form, and returns it
        /// with its own type so a field can be assigned in one line.
        /// </summary>
        private T Add<T>(T control, string name, string text, int x, int y, int width) where T : Control
        {
            control.Name = name;
            control.Text = text;
            control.Location = new Point(x, y);
            control.Width = width;
            this.Controls.Add(control);
            return control;
        }

        private Button AddButton(string name, string text, int x, int y, EventHandler click)
        {
            Button button = Add(new Button(), name, text, x, y, 108);
            button.Height = 25;
            if (click != null)
            {
                button.Click += click;
            }
            return button;
        }

        /// <summary>
        /// Opens the library that the settings name and fills the tree; a library that cannot be
        /// opened leaves the tree empty.
        /// </summary>
        private void OpenLibrary()
        {
            // The old connection is released first, so a failed open never leaves the previous
            // library in use.
            if (mDatabase != null)
            {
                mDatabase.Dispose();
                mDatabase = null;
            }
            // Appended to StandardRoom to name both the server database and the default SQLite
            // file, which gives each Revit version its own library.
            string version = mUiApp.Application.VersionNumber;
            try
            {
                DbData data = ConfigUtils.ReadStandardRoomXmlFile("数据库类型");
                // The controls are filled before the database opens, so they show the configured
                // values even when opening fails.
                if (data is ServerDbData)
                {
                    ConnectData cd = ((ServerDbData)data).ConnectData;
                    rbServer.Checked = true;
                    txtServer.Text = cd.IP;
                    txtUser.Text = cd.UserName;
                    txtPassword.Text = cd.Password;
                    mDatabase = RelationDatabase.GetMySqlDb(cd, "StandardRoom" + version);
                }
                else
                {
                    string path = ((LocalDbData)data).DatabasePath;
                    rbLocal.Checked = true;
                    txtPath.Text = path;
                    // An empty path selects the default database by name, while a non-empty path
                    // must point to an existing file.
                    if (path != "" && !File.Exists(path))
                    {
                        throw new Exception("没有检测到本地族库，请安装族库。");
                    }
                    mDatabase = path == "" ? RelationDatabase.GetSqliteDB("StandardRoom" + version + ".db", version) : new SqliteDatabase(path);
                }
            }
            catch (Exception ex)
            {
                // The error is only shown; mDatabase then stays null, and FillTree leaves the tree
                // empty.
                MessageBox.Show(ex.Message, "鸿业提示");
            }
            FillTree();
        }

        private void FillTree()
        {
            tvRoom.Nodes.Clear();
            if (mDatabase == null)
            {
                return;
            }
            try
            {
                // StandardRoomCategory.FillTree builds the nodes from a list of databases, and
                // this dialog passes only its own.
                StandardRoomCategory.FillTree(tvRoom, new List<RelationDatabase> { mDatabase });
                tvRoom.ExpandAll();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "鸿业提示");
            }
        }

        /// <summary>
        /// The node of the selected subject or category; for a selected room, that of its category.
        /// </summary>
        private TreeNode SelectedParentNode()
        {
            TreeNode node = tvRoom.SelectedNode;
            return node != null && node.Tag is DbStandardRoom ? node.Parent : node;
        }

        /// <summary>
        /// Runs a change of the library, shows its error if any and fills the tree again.
        /// </summary>
        private void Change(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "鸿业提示");
            }
            // The tree is refilled whether or not the action failed, so it shows what the database
            // holds after a partial change; TreeNode references taken earlier become stale.
            FillTree();
        }

        private void InTransaction(Action<DbTransaction> action)
        {
            // Commits only after the whole action has run; any exception rolls back and is
            // rethrown so that Change can report it.
            DbTransaction tr = mDatabase.StartTransaction();
            try
            {
                action(tr);
                mDatabase.CommitTransaction(tr);
            }
            catch
            {
                mDatabase.RollbackTransaction(tr);
                throw;
            }
        }

        private void btnAddCategory_Click(object sender, EventArgs e)
        {
            TreeNode node = SelectedParentNode();
            string name = txtName.Text.Trim();
            // The parent can be a subject or a category, and its Tag is passed on as Parent.
            if (node == null || name == "")
            {
                MessageBox.Show("请选择上级类别并输入类别名称", "鸿业提示");
                return;
            }
            Change(() => mDatabase.CategoryTable.Add((Parent)node.Tag, new StandardRoomCategory(name).Category));
        }

        private void btnAddRoom_Click(object sender, EventArgs e)
        {
            TreeNode node = SelectedParentNode();
            // A subject node's Tag is not a DbCategory, so rooms can be added only under
            // categories.
            DbCategory category = node == null ? null : node.Tag as DbCategory;
            if (category == null)
            {
                MessageBox.Show("请选择类别", "鸿业提示");
                return;
            }
            Autodesk.Revit.DB.Document doc = mUiApp.ActiveUIDocument.Document;
            // The name falls back to the document title; the room's file comes from the document's
            // PathName, which Revit leaves empty for a document that was never saved.
            DbStandardRoom room = new DbStandardRoom(txtName.Text.Trim() == "" ? doc.Title : txtName.Text.Trim(), doc.PathName);
            // The object row and the file row are written in one transaction, so a failure leaves
            // neither.
            Change(() => InTransaction(tr =>
            {
                mDatabase.ObjectTable.Add(category, room.DbObject, tr);
                mDatabase.ObjectFileTable.Add(room.DbObject, room.File, tr);
            }));
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            TreeNode node = tvRoom.SelectedNode;
            string name = txtName.Text.Trim();
            // Subjects cannot be renamed, and a category or room needs a non-empty new name.
            if (node == null || node.Tag is DbSubject || name == "")
            {
                MessageBox.Show("请选择类别或房间并输入新名称", "鸿业提示");
                return;
            }
            Change(() =>
            {
                // A room is renamed through its DbObject, while a category is renamed through
                // CategoryTable.Update after its name changes.
                if (node.Tag is DbStandardRoom)
                {
                    ((DbStandardRoom)node.Tag).DbObject.Rename(name);
                }
                else
                {
                    DbCategory category = (DbCategory)node.Tag;
                    category.Name = name;
                    mDatabase.CategoryTable.Update(category);
                }
            });
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            TreeNode node = tvRoom.SelectedNode;
            if (node == null || node.Tag is DbSubject)
            {
                return;
            }
            if (MessageBox.Show("确定删除“" + node.Text + "”？", "鸿业提示", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            Change(() =>
            {
                if (node.Tag is DbStandardRoom)
                {
                    // The file rows are removed before the object row, both in one transaction.
                    DbObject room = ((DbStandardRoom)node.Tag).DbObject;
                    InTransaction(tr =>
                    {
                        mDatabase.ObjectFileTable.Remove(room, tr);
                        mDatabase.ObjectTable.Remove(room, tr);
                    });
                }
                else if (node.Nodes.Count > 0)
                {
                    // node.Nodes counts the children shown in the tree, and this exception becomes
                    // Change's message box.
                    throw new Exception("类别不为空，不能删除。");
                }
                else
                {
                    mDatabase.CategoryTable.Remove((DbCategory)node.Tag);
                }
            });
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            DbStandardRoom room = tvRoom.SelectedNode == null ? null : tvRoom.SelectedNode.Tag as DbStandardRoom;
            if (room == null)
            {
                MessageBox.Show("请选择房间", "鸿业提示");
                return;
            }
            try
            {
                // Opens the room's rvt file. Setting DialogResult to OK closes a modal dialog so
                // the caller can react; a failure leaves the dialog open.
                mUiApp.OpenAndActivateDocument(room.DbObject.GetObjectFile("rvt").FullName);
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "鸿业提示");
            }
        }

        private void btnLibrary_Click(object sender, EventArgs e)
        {
            DbData data = rbServer.Checked ? (DbData)new ServerDbData(txtServer.Text.Trim(), txtUser.Text.Trim(), txtPassword.Text)
                : new LocalDbData(txtPath.Text.Trim());
            // The choice is saved to the config file first and OpenLibrary reads it back, so that
            // file remains the only source of the connection settings.
            ConfigUtils.WriteStandardRoomXmlFile(ConfigUtils.GetStandardRoomConfigFileName(), data);
            OpenLibrary();
        }
    }
}
