/*
 * Wraps table queries for a SQLite file on top of the static SQLiteDataOperate class. Constructing
 * an instance points that shared connection at the given file. Each method then builds SQL text
 * from the table name and its arguments and passes it to ExecQuery or ExecuteCommand. Queries
 * return a DataTable, or null when SQLite reports an error such as a missing table or column; the
 * update returns a boolean.
 */
using System;


using System.Data;
using System.Data.SQLite;
using System.Data.Common;

namespace WelviVio.LIB
{
    /// <summary>
    /// SQLite数据库访问操作类
    /// </summary>
    public class SQLiteDataBaseHelper
    {
        String filePath = "";
        /// <summary>
        /// private无参构造函数，不允许使用此方法初始化
        /// </summary>
        private SQLiteDataBaseHelper()
        { }
        /// <summary>
        /// 函数说明：构造函数初始化
        /// </summary>
        /// <param name="filePath">数据库文件名待路径</param>
        public SQLiteDataBaseHelper(string filePath)
        {
            this.filePath = filePath;
            // The connection is static, so the last helper constructed decides which file every
            // helper, and every direct SQLiteDataOperate caller, uses.
            SQLiteDataOperate.SetDataSource(filePath);
        }
        ///<summary>
        ///函数说明：返加表结构（没有数据）
        ///</summary>
        ///<param name="tableName">表名</param>
        ///<returns>返加表结构（没有数据）</returns>
        public DataTable GetTableSchema(string tableName)
        {
            // select * returns every column and every row of the table, or null if SQLite rejects
            // the table name.
            string sql = "select * from " + tableName;
            return SQLiteDataOperate.ExecQuery(sql);
        }
        ///<summary>
        ///函数说明：取出所有记录，只返加ID、名称,type,Family
        ///</summary>
        ///<param name="tableName">表名</param>
        ///<returns>只返加的记录ID、名称,type,Family</returns>
        public DataTable GetAllName(string tableName)
        {
            // If the table lacks any of the listed columns, SQLite raises an error and the result
            // is null.
            string sql = "select id,[Name],Family,Image,Image2D from " + tableName;
            return SQLiteDataOperate.ExecQuery(sql);
        }
        ///<summary>
        ///函数说明：取出所有记录，只返加ID、名称,Image2D,键值
        ///</summary>
        ///<param name="tableName">表名</param>
        ///<param name="type">type==0，返回全部数据。type!=0,返回某个分类类的数据</param>
        ///<returns>只返加的记录ID、名称,Image2D</returns>
        public DataTable GetAllNameAndImage2DByCategory(string tableName,int type)
        {
            //type==0，返回全部数据。
            string sqlconditon = "";
            // For example, table T with type 0 selects all rows of T, while type 3 appends where
            // Category=3.
            if (type == 0)
            {
                sqlconditon = "select id,[Name],Image2D,Image from " + tableName;
            }
            else
            {
                sqlconditon = "select id,[Name],Image2D,Image from " + tableName+" where Category="+type;
            }

            return SQLiteDataOperate.ExecQuery(sqlconditon);
        }

        ///<summary>
        ///函数说明：取出所有记录，只返加ID、名称,type,Family,分组类别
        ///</summary>
        ///<param name="tableName">表名</param>
        ///<returns>只返加的记录ID、名称,type,Family,分组类别</returns>
        public DataTable GetAllNameAndCategory(string tableName)
        {
            string sql = "select id,[Name],Family,Image,Image2D,Category from " + tableName;
            return SQLiteDataOperate.ExecQuery(sql);
        }
        ///<summary>
        ///函数描述：根据ID，取出：此ID所对应的一行数据
        ///</summary>
        ///<param name="tableName">表名</param>
        ///<param name="id">记录ID</param>
        ///<returns>返加此ID所对应的一行数据</returns>
        public DataTable GetInfoById(string tableName, int id)
        {
            // The id is written into the SQL as a number, so id 12 gives where id=12. No match
            // returns an empty table, not null.
            string sql = "select * from " + tableName + " where id=" + id;
            return SQLiteDataOperate.ExecQuery(sql);
        }
        ///<summary>
        ///函数描述：根据名称，取出数据
        ///</summary>
        ///<param name="tableName">表名</param>
        ///<param name="name">记录名称</param>
        ///<returns>返加此ID所对应的一行数据</returns>
        public DataTable GetInfoByName(string tableName, string name)
        {
            string sql = "select * from " + tableName + " where [Name]=@name";
            // The name is bound as @name rather than spliced into the SQL, and a null name is sent
            // as an empty string, so it matches rows whose Name is empty.
            return SQLiteDataOperate.ExecQuery(sql, new SQLiteParameter("@name", name ?? ""));
        }
        ///<summary>
        ///函数：根据ID，修改此表格中的记录
        ///</summary>
        ///<param name="tableName">表名</param>
        ///<param name="id">ID</param>
        ///<param name="sqlcondition">sql条件</param>
        ///<returns>true修改成功false失败</returns>
        public bool SetInfoById(string tableName,int id,string sqlcondition)
        {
            // sqlcondition is inserted verbatim after SET: "Name='A'" with id 5 gives UPDATE T SET
            // Name='A' WHERE Id=5. The result is true only when at least one row is affected, so a
            // missing id gives false, the same as an error.
            string sql = "UPDATE " + tableName +" SET "+sqlcondition  + " WHERE Id=" + id;
            Boolean re = SQLiteDataOperate.ExecuteCommand(sql);
            return re;
        }
        /// <summary>
        /// 函数：根据二维码缩略图名称GetCategoryInfoByName，To CategoryInfo
        /// </summary>
        /// <param name="name">图片名称</param>
        /// <returns>数据集</returns>
        public DataTable GetCategoryInfoByName(string name)
        {
            // Each CategoryInfo row with the given name is paired with every Category row whose
            // ParentId equals its id. Since only columns of a are selected, one name can come back
            // as several identical rows or as none.
            string sql = "select a.Id,a.Name,a.CategoryId,a.Image2D,a.Image,a.Family from CategoryInfo a right join Category b where a.Name=@name and a.id=b.ParentId";
            return SQLiteDataOperate.ExecQuery(sql, new SQLiteParameter("@name", name ?? ""));
        
        }
        /// <summary>
        /// 函数说明：取出所有分类记录，只返加ID、名称,type,Family,parentid
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>只返加的记录ID、名称,type,Family,parentid</returns>
        public DataTable GetAllNameAndParentId(string tableName)
        {
            string sql = "select id,[Name],Family,ParentId from " + tableName;
            return SQLiteDataOperate.ExecQuery(sql);
        }
        /// <summary>
        /// 函数说明：根据parentid返回子分类记录
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="parentId">parentId</param>
        /// <returns>只返加的记录</returns>

        public DataTable GetInfoByParentId(string tableName, int parentId)
        {
            string sql = "select * from " + tableName +" where ParentId="+parentId;
            return SQLiteDataOperate.ExecQuery(sql);
        }

    }
}
