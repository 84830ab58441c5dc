/*
 * Wraps a LevelDatabase DbCategory and builds WinForms TreeView menus of categories and their
 * rooms. GetTree puts one database in a list for FillTree, which clears the tree and calls
 * DataBaseFillTree once per database. DataBaseFillTree makes a root node for the database's first
 * subject. SetChildNode then recursively hangs categories under it by ParentId, with each
 * category's objects wrapped as DbStandardRoom leaves. Room lists can come from one category, or
 * from a database's first subject using the opposite GetAllObject flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using LevelDatabase;


namespace PrisaLin
{
    public class StandardRoomCategory
    {
        /// <summary>
        /// 数据表类型
        /// </summary>
        public DbCategory Category;

        /// <summary>
        /// Creates a new DbCategory holding only the given name and the Resource1._null image;
        /// nothing here adds it to a database.
        /// </summary>
        public StandardRoomCategory(string name)
        {
            Category = new DbCategory();
            Category.Name = name;

            Category.Image = Resource1._null;
        }
        /// <summary>
        /// 构造函数（已有数据表）
        /// </summary>
        /// <param name="category">数据库中已有的category</param>
        public StandardRoomCategory(DbCategory category)
        {
            Category = new DbCategory();
            // The wrapper keeps the caller's own instance, so changes made through Category reach
            // that same object.
            Category = category;
        }

        /// <summary>
        /// 类别下的所有房间
        /// </summary>
        /// <returns></returns>
        public List<DbStandardRoom> GetAllRoom()
        {
            var result = new List<DbStandardRoom>();
            // Each object the category returns with flag false becomes one DbStandardRoom; an
            // empty category yields an empty list.
            foreach (var item in Category.GetAllObject(false))
            {
                var legend = new DbStandardRoom(item);
                result.Add(legend);
            }
            return result;
        }

        /// <summary>
        /// 数据库中所有的房间
        /// </summary>
        /// <param name="database">数据库</param>
        /// <returns>房间集合</returns>
        public static List<DbStandardRoom> GetAllRoom(RelationDatabase database)
        {
            var result = new List<DbStandardRoom>();
            // Only the first subject from AllSubject is read, so indexing [0] requires the
            // database to hold at least one subject.
            foreach (var item in database.SubjectTable.AllSubject()[0].GetAllObject(true))
            {
                var legend = new DbStandardRoom(item);
                result.Add(legend);
            }
            return result;
        }

        /// <summary>
        /// 绘图树形菜单
        /// </summary>
        /// <param name="database">数据库文件</param>
        /// <returns>绘图树形菜单</returns>
        public static TreeView GetTree(RelationDatabase database)
        {
            // The returned TreeView is a new control with no ImageList and no parent form; the
            // caller must place it.
            var result = new TreeView();
            var dbs = new List<RelationDatabase>();

            dbs.Add(database);
            FillTree(result, dbs);
            return result;
        }

        /// <summary>
        /// 将类别，图块信息储存到TreeView中
        /// </summary>
        /// <param name="tree">TreeView容器</param>
        /// <param name="dbs">类别数据库</param>
        public static void FillTree(TreeView tree, List<RelationDatabase> dbs)
        {
            try
            {
                // Clearing first makes each call a rebuild rather than an append; with several
                // databases, roots are added in list order.
                tree.Nodes.Clear();
                for (int i = 0; i < dbs.Count(); i++)
                {
                    //拾取当前数据库下的所有图块与类别文件
                    DataBaseFillTree(dbs[i], tree);
                }
            }
            catch (Exception )
            {

                throw;
            }
            
        }

        /// <summary>
        /// 将数据库中的信息储存到TreeView的Node里
        /// </summary>
        /// <param name="db">类别数据库文件</param>
        /// <param name="tree">树形菜单容器</param>
        private static void DataBaseFillTree(RelationDatabase db, TreeView tree)
        {
            try
            {
                List<DbCategory> cates = db.CategoryTable.GetAll();

                // The root is tagged with the subject so SetChildNode can match top-level
                // categories, whose ParentId equals the subject's Guid.
                var subject = db.SubjectTable.AllSubject()[0];
                TreeNode tn = new TreeNode(subject + "");
                tn.Name = subject.Name;
                tn.Tag = subject;

                // The full category list is passed down and filtered by parent at every level.
                SetChildNode(tn, cates);

                tree.Nodes.Add(tn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
          

        }

        /// <summary>
        /// 确定子节点的名字和图片信息
        /// </summary>
        /// <param name="tn">父节点</param>
        /// <param name="cl">类别集合</param>
        private static void SetChildNode(TreeNode tn, List<DbCategory> cl)
        {
            foreach (var item in cl)
            {
                // The tag's type decides which Guid is compared: a category node collects its
                // child categories, the subject root collects top-level ones, and any other tag
                // adds nothing.
                if (tn.Tag is DbCategory)
                {
                    if (item.ParentId == ((DbCategory)tn.Tag).Guid)
                    {
                        TreeNode ctn = new TreeNode(item + "");
                        ctn.Name = item.Name;
                        ctn.Tag = item;
                        // Image index 1 only shows once an ImageList is assigned to the tree.
                        ctn.ImageIndex = 1;

                        // Categories with Limit set are drawn in red to mark them apart.
                        if (item.Limit)
                        {
                            ctn.ForeColor = System.Drawing.Color.Red;
                        }
                        //类别下的单个图块
                        foreach (var ibase in item.GetAllObject(false))
                        {
                            var legend = new DbStandardRoom(ibase);

                            TreeNode ltn = new TreeNode(legend.DbObject.Name);
                            ltn.Tag = legend;
                            ctn.Nodes.Add(ltn);
                        }

                        //类别下的第二层次的所有单个图块
                        SetChildNode(ctn, cl);

                        // The node is attached to its parent only after its full subtree has been
                        // built.
                        tn.Nodes.Add(ctn);
                    }
                }
                else if (tn.Tag is DbSubject)
                {
                    DbSubject tagSubject = (DbSubject)tn.Tag;
                    // This branch repeats the category branch but matches against the subject's
                    // Guid.
                    if (item.ParentId == tagSubject.Guid)
                    {
                        TreeNode ctn = new TreeNode(item + "");
                        ctn.Name = item.Name;
                        ctn.Tag = item;
                        ctn.ImageIndex = 1;

                        if (item.Limit)
                        {
                            ctn.ForeColor = System.Drawing.Color.Red;
                        }
                        //类别下的单个图块
                        foreach (var ibase in item.GetAllObject(false))
                        {
                            var legend = new DbStandardRoom(ibase);

                            TreeNode ltn = new TreeNode(legend.DbObject.Name);
                            ltn.Tag = legend;
                            ctn.Nodes.Add(ltn);
                        }

                        //类别下的第二层次的所有单个图块
                        SetChildNode(ctn, cl);

                        tn.Nodes.Add(ctn);
                    }
                }
            }
        }
    }
}
