/*
 * Stores each family's types in a SQL table named after the family Guid, with an identity TypeId
 * key, a 规格名 name column and one column per type parameter. Create builds that table from the
 * family's parameter definitions or from a DataTable's columns. Add inserts rows and Update
 * rewrites them by TypeId. Reads go through DataTable, which asks SqliteFamilyParamTable for the
 * definitions that decide the selected columns. SQL text is assembled by concatenation: values
 * pass through escapeSqlValue, and names sit in square brackets. Per-row problems are shown in
 * message boxes rather than returned to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Autodesk.Revit.DB;

namespace WeldeRex
{
    class SqlServerTypeTable: ITypeTable
    {
        //实例化时必须赋值
        private FamilyLibDatabase mDatabase;
        //方便实例化
        public SqlServerTypeTable(FamilyLibDatabase db)
        {
            // Every command and query here goes through this instance, and the
            // SqliteFamilyParamTable lookups are built on it too.
            mDatabase = db;
        }

        //转义SQL字符串值中的单引号
        private static string escapeSqlValue(object value)
        {
            // Doubling single quotes keeps a value inside its '...' literal, so 5'x3 becomes
            // 5''x3. Null gives an empty string, as does DBNull through its ToString, so such
            // values are stored as '' rather than NULL.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        //接口实现
        public bool Add(System.Data.DataTable typeTable, DbFamily family, System.Data.Common.DbTransaction tr)
        {
            // TypeId is an identity column filled by the database, so it is removed from the
            // caller's DataTable itself before the column list is built.
            if (typeTable.Columns.Contains("TypeId"))
            {
                typeTable.Columns.Remove("TypeId");
            }

            // The column list is built once and shared by every row. With columns 规格名 and Length,
            // the prefix is insert into [guid]([规格名],[Length]) values (.
            String strsql = "insert into [" + family.Guid.ToString() + "](["
                    + typeTable.Columns[0].ColumnName + "]";

            for (int j = 1; j < typeTable.Columns.Count; j++)
            {
                strsql = strsql + ",[" + typeTable.Columns[j].ColumnName + "]";
            }

            strsql = strsql + ") values (";


            // Blank names are skipped with a message because Create makes 规格名 NOT NULL unique.
            // Each remaining row becomes its own INSERT, so one bad row does not stop the rest.
            for (int i = 0; i < typeTable.Rows.Count; i++)
            {
                if (typeTable.Rows[i]["规格名"].ToString().Trim() == "")
                {
                    System.Windows.Forms.MessageBox.Show(family.Name + "族，第" + (i + 1).ToString() + "条记录规格名为空,添加失败。"
                        , "族库管理");
                    continue;
                }
                String strsql2 = strsql;

                // Every value, numbers included, is sent as a quoted literal for the database to
                // convert. A row ("A1", 5) ends as ... values ('A1','5').
                strsql2 = strsql2 + "'" + escapeSqlValue(typeTable.Rows[i][0]) + "'";

                for (int j = 1; j < typeTable.Columns.Count; j++)
                {
                    strsql2 = strsql2 + ",'" + escapeSqlValue(typeTable.Rows[i][j]) + "'";
                }
                strsql2 = strsql2 + ")";
                // A failed insert is reported and skipped; the message blames a duplicate 规格名.
                // Nothing is rolled back here, so tr stays usable for the following rows.
                try
                {
                    mDatabase.ExecuteCommand(strsql2, tr);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(
                        family.Name + "族，第" + (i + 1).ToString() + "条记录添加失败，请检查规格名是否重名。",
                        "族库管理");
                }

            }
            // The caller's rows are cleared, and true comes back even when rows were skipped or
            // failed.
            typeTable.Rows.Clear();
            return true;

        }

        //更新实例
        public void Update(System.Data.DataTable typeTable, DbFamily family)
        {

            // Column 0 must be TypeId and is left out of SET; columns 1 onward are written, which
            // is the layout DataTable(family) returns. A row (7, "A1", 5) becomes UPDATE [guid]
            // SET [规格名]='A1',[Length]='5' WHERE [TypeId]='7'.
            for (int i = 0; i < typeTable.Rows.Count; i++)
            {
                if (typeTable.Rows[i]["规格名"].ToString().Trim() == "")
                {
                    System.Windows.Forms.MessageBox.Show("第" + (i + 1).ToString() + "条记录规格名为空,更新失败。"
                        , "族库管理");
                    continue;
                }
                String strsql = string.Format("UPDATE [{0}] SET [{1}]='{2}'", family.Guid.ToString(), 
                    typeTable.Columns[1].ColumnName, escapeSqlValue(typeTable.Rows[i][1]));
                for (int j = 2; j < typeTable.Columns.Count; j++)
                {
                    strsql = strsql + string.Format(",[{0}]='{1}'",typeTable.Columns[j].ColumnName,escapeSqlValue(typeTable.Rows[i][j]));
                }
                strsql = strsql + string.Format(" WHERE [TypeId]='{0}'",escapeSqlValue(typeTable.Rows[i]["TypeId"]));
                // Runs without a transaction, so each row's update stands or fails on its own.
                if (!mDatabase.ExecuteCommand(strsql))
                {
                    System.Windows.Forms.MessageBox.Show("第" + (i + 1).ToString() + "条记录修改失败");
                }
            }
        }

        public DbFamilySymbol this[DbFamily family, string name]
        {
            get
            {
                // If no row matches, this symbol is returned with an empty Params list, so the
                // result is never null.
                DbFamilySymbol typeIns = new DbFamilySymbol(family, name);
                typeIns.SetDatabase(mDatabase);
                String strsql = string.Format("select * from [{0}] where [规格名]='{1}'", family.Guid.ToString(),
                    escapeSqlValue(name.Trim()));
                //执行查询
                System.Data.DataTable dt = mDatabase.ExecQuery(strsql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // After the key and name columns are dropped, only parameter columns remain,
                    // and each ColumnName is used as the parameter name for lookup.
                    dt.Columns.Remove("规格名");
                    dt.Columns.Remove("TypeId");
                    IFamilyParamTable paramTable = new SqliteFamilyParamTable(mDatabase);
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        String paramName = dt.Columns[i].ColumnName;
                        // Columns without a stored definition, and instance parameters, are
                        // skipped. Only type-level values from the first matching row become
                        // DbParameters; 规格名 is unique, so at most one row matches.
                        DbParamDefinition paramDef = paramTable[family, paramName];//获取参数定义
                        //类型参数
                        if (paramDef == null) continue;
                        if (paramDef.ParamDefinitionType == ParamDefinitionType.InstanceParam) continue;

                        DbParameter param = new DbParameter(paramDef, dt.Rows[0][i]);
                        typeIns.Params.Add(param);
                    }
                    
                }
                return typeIns;
            }
        }
        //未实现
        System.Data.DataTable ITypeTable.SelectTypes(string SQL)
        {
            // Calls through ITypeTable to this method throw NotSupportedException.
            throw new NotSupportedException();
        }
        //未实现
        FamilySymbol ITypeTable.CreateFamilySymbol(DbFamily dbFamily, string name, Document doc)
        {
            throw new NotSupportedException();
        }

        //执行添加列
        public void AddColumns(DbFamily family, List<DbParamDefinition> paramDefs, System.Data.Common.DbTransaction tr)
        {
            for (int i = 0; i < paramDefs.Count; i++)
            {
                try
                {
                    // Every added column is varchar(50), whatever the parameter's storage type. A
                    // failing ALTER, such as one for a column that already exists, is ignored and
                    // the loop moves on.
                    mDatabase.ExecuteCommand("alter table [" + family.Guid.ToString() + "] add [" + paramDefs[i].Name + "] varchar(50)",tr);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 创建新的类型参数表格
        /// </summary>
        /// <param name="family"></param>
        /// <param name="tr"></param>
        /// <returns></returns>
        public bool Create(DbFamily family, System.Data.Common.DbTransaction tr)
        {
            try
            {
                //创建建表命令
                String strsql = string.Format("create table [{0}] ([TypeId] integer PRIMARY KEY identity,[规格名] varchar(100) NOT NULL unique"
                    , family.Guid.ToString());

                //遍历族参数定义
                for (int i = 0; i < family.ParamDefinitionList.Count; i++)
                {
                    StorageType stype = family.ParamDefinitionList[i].StorageType;
                    //转换成字符格式
                    String typeStr = getTypeStringFromStorageType(stype);
                    //向DAL代码追加定义列信息
                    if (family.ParamDefinitionList[i].ParamDefinitionType == ParamDefinitionType.CustomParam ||
                        family.ParamDefinitionList[i].ParamDefinitionType == ParamDefinitionType.TypeParam)
                    {
                        strsql += string.Format(",[{0}] {1}",
                            family.ParamDefinitionList[i].Name.Trim(), typeStr);
                    }
                }
                strsql += ");";
                //执行代码
                if (mDatabase.ExecuteCommand(strsql,tr))
                    return true;
                else
                    return false;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //根据StorageType转换成数据库数据类型字符串
        private string getTypeStringFromStorageType(StorageType storageType)
        {
            // None, String and ElementId map to varchar(100), Integer to integer, and Double to
            // real. Any other StorageType keeps the varchar(100) default.
            String sqlType = "varchar(100)";
            if (storageType == StorageType.None || storageType == StorageType.String || storageType == StorageType.ElementId)
            {
                sqlType = "varchar(100)";
            }
            else if (storageType == StorageType.Integer)
            {
                sqlType = "integer";
            }
            else if (storageType == StorageType.Double)
            {
                sqlType = "real";
            }
            return sqlType;
        }

        public bool Drop(DbFamily family, System.Data.Common.DbTransaction tr)
        {
            try
            {
                // Removes the family's whole type table within tr. The result is ExecuteCommand's
                // bool.
                if (mDatabase.ExecuteCommand("drop table [" + family.Guid.ToString() + "]", tr))
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable DataTable(DbFamily family)
        {

            //构造查询参数
            SqliteFamilyParamTable paramTable = new SqliteFamilyParamTable(mDatabase);
            List<DbParamDefinition> paramDefs = paramTable[family];
            // Sorting with ParamDefinitionComp makes the column order follow that comparer. TypeId
            // and 规格名 still lead, which Update's column positions depend on.
            paramDefs.Sort(new ParamDefinitionComp());
            string paramColumns = "[TypeId],[规格名]";
            for (int i = 0; i < paramDefs.Count; i++)
            {
                DbParamDefinition paramDef = paramDefs[i];
                //实例参数
                if (paramDef.ParamDefinitionType == ParamDefinitionType.InstanceParam)
                    continue;

                // For Width (type) and Mark (instance), the query is select [TypeId],[规格名],[Width]
                // from [guid].
                paramColumns += ",[" + paramDefs[i].Name + "]";
            }

            //执行查询
            DataTable dt = mDatabase.ExecQuery("select " + paramColumns + " from [" + family.Guid.ToString() + "]");
          
            return dt;
        }

        public List<string> this[DbFamily family]
        {
            get 
            {
                List<string> typeNames = new List<string>();
                // Reuses the full type query and keeps only 规格名, so names come back in the query's
                // row order.
                DataTable dt=DataTable(family);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    typeNames.Add(dt.Rows[i]["规格名"].ToString());
                }
                return typeNames;
            }
        }

        public bool Remove(int typeId,DbFamily family)
        {
            // Runs outside any transaction. The int typeId is quoted like every other value and
            // left to the database to convert.
            String cmdStr = "delete from [" + family.Guid.ToString() + "] where [TypeId]='" +typeId + "'";
            if (mDatabase.ExecuteCommand(cmdStr))
                return true;
            else
                return false;

        }

        //使用dataTable创建类型参数表格
        public bool Create(DbFamily family, System.Data.DataTable dt,System.Data.Common.DbTransaction tr)
        {
            //创建建表命令
            String strsql = string.Format("create table [{0}] ([{1}] integer PRIMARY KEY identity"
                , family.Guid.ToString(), dt.Columns[0].ColumnName.Trim());
            //遍历族参数定义
            
            for (int i = 1; i < dt.Columns.Count; i++)
            {
                // For columns TypeId, 规格名 (String) and Width (Double), the text is create table
                // [guid] ([TypeId] integer PRIMARY KEY identity,[规格名] varchar(50),[Width] real);
                Type t = dt.Columns[i].DataType;
                //转换成字符格式
                String typeStr = getTypeStringFromType(t);
                //向DAL代码追加定义列信息
                strsql += string.Format(",[{0}] {1}"
                    , dt.Columns[i].ColumnName.Trim(), typeStr);
            }
            strsql += ");";
            //执行代码
            try
            {
                if (mDatabase.ExecuteCommand(strsql, tr))
                    return true;
                else
                    return false;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //根据type类型转换成数据库数据类型字符串
        private string getTypeStringFromType(Type type)
        {
            // String maps to varchar(50), Int32 and Int64 to int, and Double to real. Any other
            // type keeps the varchar(50) default.
            String sqlType = "varchar(50)";
            if (type == typeof(String))
            {
                sqlType = "varchar(50)";
            }
            else if (type == typeof(Int32) || type == typeof(Int64))
            {
                sqlType = "int";
            }
            else if (type == typeof(Double))
            {
                sqlType = "real";
            }
            else if (type == null)
            {
                sqlType = "DBNull";
            }
            return sqlType;
        }
    }
}
