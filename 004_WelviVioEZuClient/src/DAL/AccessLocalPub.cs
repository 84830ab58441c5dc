/*
 * Static helpers for the client's local database. InitClass fills the shared state: a server-style
 * connection string in Conn, its template, and the database-name prefixes in dbPrefix. The
 * self-contained OLE DB helpers each open a new connection from the strConn property, which points
 * at an .mdb file, and most close it in finally; the overloads taking an IDbConnection and
 * IDbTransaction leave opening, committing and closing to the caller. Insert and update helpers
 * assemble SQL from a Hashtable and bind non-null values as parameters, and most helpers rethrow
 * an OleDbException as a plain Exception carrying only its message. The rest copy BLOB and file
 * bytes to and from disk.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Text;

namespace WelviVio.EZu.Client.DAL
{
    /// <summary>
    /// 提供公共的方法
    /// </summary>
    public class AccessLocalPub
    {
        //当前机器标识.
        private static string LocalID = "";

        //默认数据库连接参数
        private static string Conn = "";

        /// <summary>
        /// 获取服务名称
        /// </summary>
        /// <returns></returns>
        public static string GetDBServiceName()
        {
            // Splits Conn into key=value pairs and compares each key, upper-cased, with DATA
            // SOURCE, so a key written with a leading space, as in ' Data Source', does not match.
            // Before InitClass runs, Conn is empty, Split yields one empty entry and the method
            // returns null.
            var parms = Conn.Split(';');
            string dbName = null;
            foreach (var item in parms)
            {
                var temp = item.Split('=');
                switch (temp[0].ToUpper())
                {
                    case "DATA SOURCE":
                        // Each match overwrites dbName, so if several pairs name a data source the
                        // last one wins.
                        dbName = temp[1];
                        break;
                }
            }
            return dbName;
        }

        /// <summary>
        /// Connection string with a {0} slot for the database name; null until InitClass runs, and
        /// GetConnectStringTemplet returns it as is.
        /// </summary>
        private static string ConnectStringTemplet = null;

        /// <summary>
        /// Creating an instance re-runs InitClass, rebuilding all shared static state; static
        /// callers can prime that state by calling InitClass directly instead.
        /// </summary>
        public AccessLocalPub()
        {
            InitClass();
        }

        /// <summary>
        /// 初始化类
        /// </summary>
        public static void InitClass()
        {
            string LocalID = "";
            // Until this runs, DBPrefix returns a default DBName whose four fields are all null.
            dbPrefix = new DBName(LocalID);

            // In an interpolated verbatim string the doubled braces become a literal {0}, so the
            // template reads Database={0};Data Source='localhost';... and String.Format below
            // fills in the name.
            ConnectStringTemplet = $@"Database={{0}};"
                                 + $@"Data Source='localhost';"
                                 + $@"User Id='root';"
                                 + $@"Password='<password>';"
                                 + $@"Port=3336;"
                                 + $@"charset='utf8'";

            var dbName = $@"ElvaNix";

            // The result starts "Database=ElvaNix;Data Source='localhost';...", so
            // GetDBServiceName returns 'localhost' with its quotes.
            Conn = String.Format(ConnectStringTemplet, dbName);
        }

        /// <summary>
        /// 获取本机标识ID
        /// </summary>
        public static string strLocalID
        {
            get { return LocalID; }
        }

        /// <summary> 
        /// 数据库连接字符串
        /// </summary> 
        public static string strConn
        {
            // Rebuilt on every read; every self-contained OLE DB helper in this class connects
            // through this string, not through Conn or the template.
            get
            {
                string user = "admin";
                string pwd = "";
                string lockmode = "0";
                // A path that begins with a backslash and has no drive letter is resolved by
                // Windows against the root of the current drive.
                string dataPath = @"\ElvaNix.mdb";
                string str =
                    "Provider=Microsoft.ACE.OLEDB.12.0; " +
                    @"Data Source= " + dataPath +
                    "; User Id=" + user +
                    "; Password=" + pwd +
                    "; Jet OLEDB:Database Locking Mode=" + lockmode;
                return str;
            }
        }

        /// <summary>
        /// 获取数据库连接字符串模板.
        /// </summary>
        /// <returns></returns>
        public static string GetConnectStringTemplet()
        {
            return ConnectStringTemplet;
        }

        /// <summary>
        /// 获取本地机器标识.
        /// </summary>
        /// <returns></returns>
        public static string GetLocalID()
        {
            return LocalID;
        }

        /// <summary>
        /// 保存数据库名称.
        /// </summary>
        private static DBName dbPrefix;

        /// <summary>
        /// Because DBName is a struct, callers get a copy, so changing one held in a local variable
        /// leaves the stored prefixes unchanged.
        /// </summary>
        public static DBName DBPrefix
        {
            get { return dbPrefix; }
        }

        /// <summary>
        /// Returns an already opened connection that the caller owns and must close, as CreateFile
        /// does. An OleDbException while opening becomes a plain Exception with the same message,
        /// so callers cannot catch OleDbException from here.
        /// </summary>
        public static OleDbConnection GetConnection()
        {
            try
            {
                OleDbConnection sqlCn = new OleDbConnection(strConn);
                sqlCn.Open();
                return sqlCn;
            }
            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="strSQL">正文</param>
        public static int ExecuteNonQuery(string strSQL)
        {
            // Returns 0 whatever the affected row count; ExecuteNonQueryEx returns the count
            // instead. The finally block disposes the command and closes the connection after
            // success or failure.
            OleDbConnection sqlCn = new OleDbConnection(strConn);
            OleDbCommand cmd = new OleDbCommand(strSQL, sqlCn);
            try
            {
                sqlCn.Open();
                cmd.ExecuteNonQuery();
                return 0;
            }
            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cmd.Dispose();
                sqlCn.Close();
            }
        }

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="strSQL">正文</param>
        public static int ExecuteNonQueryEx(string strSQL)
        {
            // Identical to ExecuteNonQuery except that it returns the affected row count reported
            // by OleDbCommand.ExecuteNonQuery.
            OleDbConnection sqlCn = new OleDbConnection(strConn);
            OleDbCommand cmd = new OleDbCommand(strSQL, sqlCn);
            try
            {
                sqlCn.Open();
                return cmd.ExecuteNonQuery();
            }
            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cmd.Dispose();
                sqlCn.Close();
            }
        }

        /// <summary>
        /// 执行插入语句
        /// </summary>
        /// <param name="strSQL">不完整的SQL正文（只有"insert into table(field1,field2....)"）</param>
        /// <param name="FieldValues">fieldName,field Value(只能是字符或者数字)</param>
        public static int ExecuteInsertSQL(string strSQL, Hashtable FieldValues)
        {
            // strSQL must stop at the table name, as in insert into t; the method appends the
            // column list and a values list. For {a=1, b=null} it builds insert into t(a,b)
            // values(@a,null) and binds only @a. Hashtable order is unspecified, but columns,
            // placeholders and parameters all come from one enumeration, so they stay aligned.
            StringBuilder strSql = new StringBuilder(strSQL);
            StringBuilder strValues = new StringBuilder(" values(");

            OleDbConnection Cn = new OleDbConnection(strConn);
            OleDbCommand cmd = new OleDbCommand();

            try
            {
                // An empty table is rejected before any SQL is built; this exception passes the
                // OleDbException catch unchanged, though finally still disposes the command and
                // closes the connection.
                if (FieldValues.Count == 0) throw new Exception("没有要更新的数据!");
                IDictionaryEnumerator emu = FieldValues.GetEnumerator();

                strSql.Append("(");
                while (emu.MoveNext())
                {
                    strSql.Append(emu.Key);
                    strSql.Append(",");

                    // Only a true null becomes the literal null; unlike the transactional
                    // overload, an empty string is bound as a parameter.
                    if (emu.Value == null || emu.Value.Equals(null))
                        strValues.Append("null");
                    else
                    {
                        strValues.Append("@");
                        strValues.Append(emu.Key);
                        // OLE DB binds parameters by position, not by name, so the order of
                        // AddWithValue calls must match the order of @ placeholders; building both
                        // in this one loop keeps them in step, and null entries add neither.
                        cmd.Parameters.AddWithValue("@" + emu.Key, emu.Value);
                    }
                    strValues.Append(",");
                }
                // Starting at Length-1 with a count of 1 limits the replacement to the trailing
                // comma: a,b, becomes a,b) while the inner commas stay.
                strSql.Replace(",", ")", strSql.Length - 1, 1);
                strValues.Replace(",", ")", strValues.Length - 1, 1);

                strSql.Append(strValues.ToString());
                cmd.CommandText = strSql.ToString();
                cmd.Connection = Cn;

                Cn.Open();
                cmd.ExecuteNonQuery();
                return 0;
            }

            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cmd.Dispose();
                Cn.Close();
            }
        }

        /// <summary>
        /// 执行插入语句
        /// </summary>
        /// <param name="strSQL">不完整的SQL正文（只有insert into table(field1,field2....)）</param>
        /// <param name="FieldValues">fieldName, field Value(只能是字符或者数字)</param>
        /// <param name="Cn">数据库连接</param>
        /// <param name="Trans">事务</param>
        public static bool ExecuteInsertSQL(string strSQL, Hashtable FieldValues, IDbConnection Cn,
            IDbTransaction Trans)
        {
            // Builds the statement as the two-argument overload does but runs it on the caller's
            // open connection inside the caller's transaction. The method never opens, commits or
            // closes anything; it returns true or throws. Objects from another provider make the
            // casts below throw InvalidCastException.
            StringBuilder strSql = new StringBuilder(strSQL);
            StringBuilder strValues = new StringBuilder(" values(");

            OleDbConnection cn = (OleDbConnection) Cn;
            OleDbTransaction trans = (OleDbTransaction) Trans;

            OleDbCommand cmd = new OleDbCommand();
            try
            {
                if (FieldValues.Count == 0)
                    throw new Exception("没有要更新的数据!");

                IDictionaryEnumerator emu = FieldValues.GetEnumerator();

                strSql.Append("(");
                while (emu.MoveNext())
                {
                    strSql.Append(emu.Key);
                    strSql.Append(",");

                    // A null value or an empty string is stored as null.
                    if (emu.Value == null || emu.Value.ToString().Length == 0)
                        strValues.Append("null");
                    else
                    {
                        strValues.Append("@");
                        strValues.Append(emu.Key);
                        cmd.Parameters.AddWithValue("@" + emu.Key, emu.Value);
                    }
                    strValues.Append(",");
                }
                strSql.Replace(",", ")", strSql.Length - 1, 1);
                strValues.Replace(",", ")", strValues.Length - 1, 1);

                strSql.Append(strValues.ToString());
                cmd.CommandText = strSql.ToString();
                cmd.Connection = cn;
                cmd.Transaction = trans;
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cmd.Dispose();
                //不可以关闭连接对象.
                //因为需要接着处理下面的代码
            }
        }

        /// <summary>
        /// 执行修改语句
        /// </summary>
        /// <param name="strSQL">未完整的SQL:(update tablename set )fieldName=fieldValue(字符或者数字）</param>
        /// <param name="FieldValues">fieldName, field Value(只能是字符或者数字)</param>
        /// <param name="strConditon">条件</param>
        /// <param name="Cn">连接对象</param>
        /// <param name="Trans">事务</param>
        public static bool ExecuteUpdateSQL(string strSQL, Hashtable FieldValues, string strConditon,
            IDbConnection Cn, IDbTransaction Trans)
        {
            // strSQL must stop at the table name, as in update t. For a=1, b set to an empty
            // string and condition Id=5, the text becomes update t  set a=@a,b=null Where Id=5,
            // with only @a bound. The caller's connection must be open; the command joins the
            // caller's transaction, which this method neither commits nor rolls back.
            StringBuilder strSql = new StringBuilder(strSQL);
            StringBuilder strValues = new StringBuilder(" ");

            OleDbConnection cn = (OleDbConnection) Cn;
            OleDbTransaction trans = (OleDbTransaction) Trans;

            OleDbCommand cmd = new OleDbCommand();

            try
            {
                if (FieldValues.Count == 0)
                    throw new Exception("没有要更新的数据!");

                IDictionaryEnumerator emu = FieldValues.GetEnumerator();

                strSql.Append("  set ");

                while (emu.MoveNext())
                {
                    strSql.Append(emu.Key);
                    // A null value or an empty string becomes "=null".
                    if (emu.Value == null || emu.Value.ToString().Length == 0)
                        strSql.Append("=null");
                    else
                    {
                        strSql.Append("=@");
                        strSql.Append(emu.Key);
                        cmd.Parameters.AddWithValue("@" + emu.Key, emu.Value);
                    }
                    strSql.Append(",");
                }

                // Drops the comma left after the last assignment.
                strSql.Remove(strSql.Length - 1, 1);

                // Any case-insensitive occurrence of where in the condition, as in ' where Id=5',
                // suppresses the added keyword, so a condition may be passed with or without it.
                if (strConditon.ToLower().IndexOf("where") >= 0)
                    strSql.Append(" ");
                else
                    strSql.Append(" Where ");

                strSql.Append(strConditon);

                cmd.CommandText = strSql.ToString();
                cmd.Connection = cn;
                cmd.Transaction = trans;

                cmd.ExecuteNonQuery();

                return true;
            }

            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>
        /// 执行修改语句
        /// </summary>
        /// <param name="strSQL">未完整的SQL:(update tablename set )fieldName=fieldValue(字符或者数字）</param>
        /// <param name="FieldValues">fieldName, field Value(只能是字符或者数字)</param>
        /// <param name="strConditon">条件</param>
        public static int ExecuteUpdateSQL(string strSQL, Hashtable FieldValues, string strConditon)
        {
            // Builds the same UPDATE text as the transactional overload, then opens its own
            // connection from strConn, runs the statement outside any transaction and closes the
            // connection in finally; it returns 0 however many rows matched.
            StringBuilder strSql = new StringBuilder(strSQL);
            StringBuilder strValues = new StringBuilder(" ");

            OleDbConnection Cn = new OleDbConnection(strConn);
            OleDbCommand cmd = new OleDbCommand();


            try
            {
                if (FieldValues.Count == 0)
                    throw new Exception("没有要更新的数据!");

                IDictionaryEnumerator emu = FieldValues.GetEnumerator();

                strSql.Append("  set ");

                while (emu.MoveNext())
                {
                    strSql.Append(emu.Key);
                    // As in the transaction overload, both null and empty values become "=null".
                    if (emu.Value == null || emu.Value.ToString().Length == 0)
                        strSql.Append("=null");
                    else
                    {
                        strSql.Append("=@");
                        strSql.Append(emu.Key);
                        cmd.Parameters.AddWithValue("@" + emu.Key, emu.Value);
                    }
                    strSql.Append(",");
                }

                strSql.Remove(strSql.Length - 1, 1);

                if (strConditon.ToLower().IndexOf("where") >= 0)
                    strSql.Append(" ");
                else
                    strSql.Append(" Where ");

                strSql.Append(strConditon);
                cmd.CommandText = strSql.ToString();
                cmd.Connection = Cn;

                Cn.Open();
                cmd.ExecuteNonQuery();

                return 0;
            }

            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cmd.Dispose();
                Cn.Close();
            }
        }

        /// <summary>
        /// 执行SQL语句，返回SqlDataReader
        /// </summary>
        /// <param name="strSQL">正文</param>
        public static IDataReader ExecuteReader(string strSQL)
        {
            // No finally closes the connection here: CommandBehavior.CloseConnection hands it to
            // the returned reader, which the caller must close or dispose to release the
            // connection.
            OleDbConnection sqlCn = new OleDbConnection(strConn);
            OleDbCommand cmd = new OleDbCommand(strSQL, sqlCn);
            try
            {
                sqlCn.Open();
                IDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                return reader;
            }
            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 执行SQL语句，返回SqlDataReader
        /// </summary>
        /// <param name="strSQL">正文</param>
        public static DataSet ExecuteSQLToDataSet(string strSQL)
        {
            // Fill loads each result set into the DataSet named ds, as tables named Table, Table1
            // and so on; the connection is closed in finally, so the data is fully in memory when
            // returned.
            OleDbConnection sqlCn = new OleDbConnection(strConn);
            try
            {
                sqlCn.Open();
                OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSQL, sqlCn);
                DataSet ds = new DataSet("ds");
                myDataAdapter.Fill(ds);
                return ds;
            }
            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                sqlCn.Close();
            }
        }

        /// <summary>
        /// 执行SQL语句数组
        /// </summary>
        /// <param name="strSQLs">strSQLs</param>
        public static int ExecuteSqls(string[] strSQLs)
        {
            // Runs the statements in array order inside one transaction: an OleDbException from
            // any of them rolls back all of them and rethrows its message; otherwise all are
            // committed together. An empty array commits an empty transaction and returns 0. A
            // failure to open is reported before any transaction is begun.
            OleDbConnection sqlCn = new OleDbConnection(strConn);
            OleDbCommand cmd = new OleDbCommand();
            try
            {
                sqlCn.Open();
            }
            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }

            OleDbTransaction myTrans = sqlCn.BeginTransaction();
            try
            {
                cmd.Connection = sqlCn;
                cmd.Transaction = myTrans;
                foreach (string sql in strSQLs)
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
                myTrans.Commit();
                return 0;
            }
            catch (OleDbException ex)
            {
                myTrans.Rollback();
                throw new Exception(ex.Message);
            }
            finally
            {
                cmd.Dispose();
                sqlCn.Close();
            }
        }

        /// <summary>
        /// 执行返回Dataview
        /// </summary>
        /// <param name="strSQL">正文</param>
        public static DataView GetDataView(string strSQL)
        {
            try
            {
                // Only the first table's default view is returned; a statement with no result set
                // leaves Tables empty, and indexing it throws.
                return ExecuteSQLToDataSet(strSQL).Tables[0].DefaultView;
            }
            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 执行SQL语句，返回
        /// </summary>
        /// <param name="strSQL">正文</param>
        public static object ExecuteScalar(string strSQL)
        {
            // ExecuteScalar yields the first column of the first row: null when no row comes back
            // and DBNull.Value when that cell is empty, so callers should test for both.
            OleDbConnection sqlCn = new OleDbConnection(strConn);
            OleDbCommand cmd = new OleDbCommand(strSQL, sqlCn);
            try
            {
                sqlCn.Open();
                object obj = cmd.ExecuteScalar();
                return obj;
            }
            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cmd.Dispose();
                sqlCn.Close();
            }
        }

        /// <summary>
        /// 执行SQL语句，返回结果的第1行第列.不用关闭连接
        /// </summary>
        /// <param name="strSQL">正文</param>
        /// <param name="oraCn">连接对象</param>
        /// <returns>object</returns>
        public static object ExecuteScalar(string strSQL, OleDbConnection oraCn)
        {
            // The caller supplies an open connection and keeps ownership of it: only the command
            // is disposed, leaving the connection usable for further calls.
            OleDbCommand cmd = new OleDbCommand(strSQL, oraCn);
            try
            {
                object oResult = cmd.ExecuteScalar();
                return oResult;
            }
            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>
        /// 事务处理
        /// </summary>
        /// <param name="strSQL">正文</param>
        /// <param name="Cn">连接对象</param>
        /// <param name="Trans">事务</param>
        /// <returns>执行成功标志</returns>
        public static bool ExecuteSQLWithTrans(string strSQL, IDbConnection Cn, IDbTransaction Trans)
        {
            // The casts require OLE DB objects; any others throw InvalidCastException. The command
            // runs inside the caller's transaction, which the caller commits or rolls back.
            OleDbConnection cn = (OleDbConnection) Cn;
            OleDbTransaction trans = (OleDbTransaction) Trans;
            OleDbCommand cmd = new OleDbCommand(strSQL, cn, trans);
            try
            {
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (OleDbException ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>
        /// 从二进制文件存储生成文件
        /// </summary>
        public static bool CreateFile(string strSQL, string filePath)
        {
            // Writes column 0 of the first row to filePath and returns true, or returns false
            // without creating the file when the query returns no row. GetConnection supplies the
            // open connection, which this method closes and disposes at the end.
            OleDbConnection Cn = GetConnection();
            OleDbDataReader Reader = null;
            OleDbCommand Cmd = new OleDbCommand(strSQL, Cn);
            bool bCreate = false;

            FileStream fs = null;
            BinaryWriter bWriter = null;
            int BLOCKSIZE = 4096;

            //只能用SequentialAccess模式.BLOB字段必须是结果集的最后字段
            //这样对BLOB不用给fileSize,可以用Read方式读取
            Reader = Cmd.ExecuteReader(CommandBehavior.SequentialAccess);
            if (Reader.Read())
            {
                fs = new FileStream(filePath, FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                bWriter = new BinaryWriter(fs);
                //此处不预先知道二进制文字的位数，不能按缓冲区的方式读取，只能一次读取所有内容
                byte[] Buffer = new byte[Reader.GetBytes(0, 0, null, 0, Int32.MaxValue)];
                Reader.GetBytes(0, 0, Buffer, 0, Buffer.Length);
                bWriter.Write(Buffer);
                bWriter.Flush();
                bWriter.Close();
                fs.Close();
                bCreate = true;
            }

            Reader.Close();
            Cmd.Dispose();
            Cn.Close();
            Cn.Dispose();

            return bCreate;
        }

        /// <summary>
        /// 获得系统时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetDBServerDate()
        {
            // Any failure, whether in the query or in converting its result to a date, falls back
            // to the local clock through DateTime.Now, so callers cannot tell which source
            // produced the value.
            try
            {
                DateTime dt = Convert.ToDateTime(ExecuteScalar(@" select sysdate from dual "));
                return dt;
            }
            catch
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// 得到某一序列的下一个值
        /// </summary>
        /// <param name="DBName">数据库名称</param>
        /// <param name="SequenceName">序列名称</param>
        /// <returns></returns>
        public static int GetSequenceNextVal(string DBName, string SequenceName)
        {
            try
            {
                // DBName and SequenceName are joined with nothing between them, so DBName must end
                // with its own separator: S. and Q give select S.Q.Nextval from dual.
                String sSQL = "select " + DBName + SequenceName + ".Nextval from dual";
                int id = Convert.ToInt32(ExecuteScalar(sSQL));
                return id;
            }
            catch (Exception msg)
            {
                // Using ToString rather than Message puts the original exception type and stack
                // trace into the new message.
                throw new Exception(msg.ToString());
            }
        }

        /// <summary>
        /// 获得某个字段的最大值
        /// </summary>
        /// <param name="strTableName">表名</param>
        /// <param name="strFieldName">字段名</param>
        /// <returns>字段最大值</returns>
        public static int GetMaxID(string strTableName, string strFieldName)
        {
            try
            {
                int id = 0;
                // For table T and field Id the query is select max(Id) from T; an empty table
                // yields DBNull and 0 is returned, while a maximum of 17 returns 17.
                String sSQL = "select max(" + strFieldName + ") from " + strTableName;
                object retObj = ExecuteScalar(sSQL);
                if (retObj != DBNull.Value)
                {
                    // int.Parse on the text throws for a fractional or out-of-range maximum, and
                    // the catch rewraps that exception.
                    id = int.Parse(retObj.ToString());
                }
                return id;
            }
            catch (Exception msg)
            {
                throw new Exception(msg.ToString());
            }
        }

        /// <summary>
        /// BLOB字段生成文件
        /// </summary>
        /// <returns>字段最大值</returns>
        public static bool CreateFileFromFileData(Object fileData, string filePath)
        {
            // Only a byte array passes the type-name check; other types throw the invalid-data
            // message, and a null fileData throws NullReferenceException from GetType first.
            if (fileData.GetType().ToString() == "System.Byte[]")
            {
                try
                {
                    byte[] byteData = (byte[]) fileData;
                    FileStream fs = new FileStream(filePath, FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                    BinaryWriter bWriter = new BinaryWriter(fs);

                    bWriter.Write(byteData);
                    bWriter.Flush();
                    bWriter.Close();
                    fs.Close();

                    return true;
                }
                catch (Exception msg)
                {
                    throw new Exception(msg.Message);
                }
            }
            else
            {
                throw new Exception("不是有效的文件数据");
            }
        }

        /// <summary>
        /// 获取文件内容
        /// </summary>
        /// <returns>字段最大值</returns>
        public static byte[] GetFileData(string filePath)
        {
            try
            {
                // A missing file throws the not-found message, which the catch below rethrows as a
                // new Exception with the same text.
                if (File.Exists(filePath))
                {
                    FileStream fs = new FileStream(filePath, FileMode.Open, System.IO.FileAccess.Read);
                    BinaryReader bReader = new BinaryReader(fs);
                    // The array is sized from the stream length and filled one ReadByte call at a
                    // time, so an empty file returns a zero-length array.
                    byte[] fileData = new byte[fs.Length];
                    for (int i = 0; i < fs.Length; i++)
                    {
                        fileData[i] = bReader.ReadByte();
                    }
                    bReader.Close();
                    fs.Close();

                    return fileData;
                }
                else
                    throw new Exception("文件不存在");
            }
            catch (Exception msg)
            {
                throw new Exception(msg.Message);
            }
        }

        /// <summary>
        /// 系统数据库类
        /// </summary>
        public struct DBName
        {
            /// <summary>
            /// Each prefix ends in two dots, so appending a table name forms a database..table
            /// reference.
            /// </summary>
            public string SysInfo;
            public string Publish;
            public string UnPublish;
            public string History;

            public DBName(string LocalID)
            {
                SysInfo = @"Ezu_SysInfo..";
                // 历史库
                History = "Ezu_BIMFamily_History..";
                // 资源库
                Publish = @"Ezu_BIMFamily_Publish..";
                // 资源库
                UnPublish = @"Ezu_BIMFamily_UnPublish..";
            }
        }
    }
}
