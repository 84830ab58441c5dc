/*
 * Keeps each family's types in a database table named by the family's Guid, with one row per type
 * and one column per type-level parameter, and turns those rows into Revit family symbols. Create
 * builds the table, AddColumns widens it, Add, Update, Remove and Drop change it, and DataTable
 * and the two indexers read it, matching column names to definitions from SqliteFamilyParamTable.
 * CreateFamilySymbol loads the family into a project and then finds or creates the named type
 * through CreateNewType or UpdateType. Those two share an edited family document and a reLoad flag
 * by ref, and if anything changed the family is loaded back and the document closed. A second
 * class stores category parameter definitions in one shared CategoryParamTable, keyed by category
 * Guid.
 */
using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using WelviVio.Revit;
using Assist;

using System.Data;
using System.Windows.Forms;



namespace WeldeRex
{
    /// <summary>
    /// Every method builds its SQL as text and addresses a family's table as [Guid], so each call
    /// must pass a DbFamily whose Guid is the one Create used.
    /// </summary>
    internal class SqliteTypeTable : ITypeTable
    {
        /// <summary>
        /// The only state, shared by every method; each command and query runs through it, some
        /// inside the caller's DbTransaction and some with none.
        /// </summary>
        private FamilyLibDatabase mDatabase;
        public SqliteTypeTable(FamilyLibDatabase db)
        {
            mDatabase = db;
        }

        /// <summary>
        /// Makes a value fit inside a '...' SQL literal by doubling single quotes: a'b becomes
        /// a''b. Convert.ToString turns null and DBNull into "", so an empty cell is written as ''.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Quotes an identifier for use as a column name and doubles any inner double quote: a"b
        /// becomes "a""b". A null name throws.
        /// </summary>
        private static string SqlName(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Sends one INSERT per row of typeTable and leaves TypeId to the table's AUTOINCREMENT
        /// key. A row with a blank 规格名 or a failed insert is reported in a message box and skipped,
        /// so the method always returns true. typeTable is changed in place: its TypeId column is
        /// removed and its rows are cleared.
        /// </summary>
        public bool Add(System.Data.DataTable typeTable, DbFamily family,System.Data.Common.DbTransaction tr)
        {
            // If TypeId stayed in the column list, every row would supply its own key instead of
            // letting AUTOINCREMENT assign one.
            if (typeTable.Columns.Contains("TypeId"))
            {
                typeTable.Columns.Remove("TypeId");
            }
            
            // This shared prefix is built once. For columns 规格名 and A it is: insert into
            // [guid]("规格名","A") values (. At least one column must remain after TypeId is removed,
            // or Columns[0] throws.
            string Sql = "insert into [" + family.Guid.ToString()+"](" + SqlName(typeTable.Columns[0].ColumnName);
            for (int i = 1; i < typeTable.Columns.Count; i++)
            {
                Sql = Sql + "," + SqlName(typeTable.Columns[i].ColumnName);
            }
            Sql = Sql+ ") values (";
            // Each row gets its own statement, so a row that breaks the unique 规格名 constraint
            // fails alone and later rows are still tried.
            for (int i = 0; i < typeTable.Rows.Count; i++)
            {
                // typeTable must have a 规格名 column or this lookup throws; a DBNull name becomes ""
                // here and the row is skipped.
                if (typeTable.Rows[i]["规格名"].ToString().Trim()=="")
                {
                    MessageBox.Show(family.Name+"族，第" +(i+1).ToString()+"条记录规格名为空,添加失败。", "族库管理");
                    continue;
                }

                // Every value is written as a quoted text literal whatever its column type: a row
                // ("M12", 3.5) gives ('M12','3.5').
                string single_sql = Sql + "'" + SqlText(typeTable.Rows[i][0]) + "'";
                for (int j = 1; j < typeTable.Columns.Count; j++)
                {
                    single_sql = single_sql + ",'" + SqlText(typeTable.Rows[i][j])+"'";
                }
                single_sql = single_sql + ")";

                // Any exception from the insert is caught and reported; the message points to a
                // duplicate 规格名 because of the uk_name constraint set up in Create.
                try
                {
                    mDatabase.ExecuteCommand(single_sql,tr);
                }
                catch 
                {
                    MessageBox.Show(family.Name+"族，第"+(i+1).ToString()+"条记录添加失败，请检查规格名是否重名。", "族库管理");
                }
                
            }

            // Rows are cleared after every row has been tried, including skipped and failed ones,
            // so the caller cannot tell from typeTable which ones were stored.
            typeTable.Rows.Clear();

            return true;
        }

        /// <summary>
        /// Sends one UPDATE per row that sets every column of typeTable, TypeId included when
        /// present, and matches the row by its TypeId. It passes no transaction. A blank 规格名 or a
        /// false result from ExecuteCommand is reported, and the loop goes on.
        /// </summary>
        public void Update(System.Data.DataTable typeTable, DbFamily family)
        {
            for (int i = 0; i < typeTable.Rows.Count; i++)
            {
                if (typeTable.Rows[i]["规格名"].ToString().Trim() == "")
                {
                    MessageBox.Show("第" + (i + 1).ToString() + "条记录规格名为空,更新失败。", "族库管理");
                    continue;
                }

                // The first column opens the SET list and the loop adds the rest, giving for
                // example: UPDATE [guid] SET "规格名"='M12',"A"='3' followed by the WHERE part.
                string Sql = string.Format("UPDATE [{0}] SET {1}='{2}'", family.Guid.ToString(), SqlName(typeTable.Columns[0].ColumnName), SqlText(typeTable.Rows[i][0]));
                for (int j = 1; j < typeTable.Columns.Count; j++)
                {
                    Sql += string.Format(",{0}='{1}'", SqlName(typeTable.Columns[j].ColumnName), SqlText(typeTable.Rows[i][j]));
                }
                // typeTable must still carry a TypeId column, unlike the tables passed to Add,
                // which loses it there.
                Sql += string.Format(" WHERE [TypeId]='{0}'", SqlText(typeTable.Rows[i]["TypeId"]));

                if (!mDatabase.ExecuteCommand(Sql))
                {
                    MessageBox.Show("第" + (i + 1).ToString() + "条记录修改失败");
                }
            }
        }

        /// <summary>
        /// Builds a DbFamilySymbol for the type named name and fills its Params from that type's
        /// row. The trimmed name goes into the query with its double quotes doubled. Only Rows[0]
        /// is read, and uk_name allows at most one row per name. If there is no row, the symbol
        /// comes back with no parameters.
        /// </summary>
        public DbFamilySymbol this[DbFamily family, string name]
        {
            get
            {
                DbFamilySymbol fs =  new DbFamilySymbol(family,name);
                fs.SetDatabase(mDatabase);

                DataTable dt = mDatabase.ExecQuery("select * from [" + family.Guid.ToString() + "] where [规格名]=\"" + name.Trim().Replace("\"", "\"\"") + "\"");
                if (dt != null && dt.Rows.Count > 0)
                {
                    // After these two key columns are removed only parameter columns are left, so
                    // index i refers to the same field in dt.Columns and in Rows[0].
                    dt.Columns.Remove("规格名");
                    dt.Columns.Remove("TypeId");
                    SqliteFamilyParamTable paramTable = new SqliteFamilyParamTable(mDatabase);

                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        string columnName = dt.Columns[i].ColumnName;
                        // A column with no matching definition gives null and is skipped, as is an
                        // instance parameter, because instance values do not belong to a type.
                        DbParamDefinition pd = paramTable[family, columnName];
                        if (pd != null && pd.ParamDefinitionType!= ParamDefinitionType.InstanceParam)
                        {
                            DbParameter p = new DbParameter(pd, dt.Rows[0][i]);
                            fs.Params.Add(p);
                        }
                    }
                }

                return fs;
            }
        }

        /// <summary>
        /// Explicit interface member that always throws, so SelectTypes is unavailable through
        /// ITypeTable on this class.
        /// </summary>
        DataTable ITypeTable.SelectTypes(string SQL)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds one column per non-instance definition, typed from its StorageType, inside the
        /// caller's transaction. Any failing ALTER, for example one for a column that already
        /// exists, is swallowed, and the loop goes on with the next definition.
        /// </summary>
        public void AddColumns(DbFamily family, List<DbParamDefinition> paramDefs ,System.Data.Common.DbTransaction tr)
        {
            for (int i = 0; i < paramDefs.Count; i++)
            {
                if (paramDefs[i].ParamDefinitionType!=ParamDefinitionType.InstanceParam)
                {
                        try
                        {
                            string typeString = getTypeStringFromStorageType(paramDefs[i].StorageType);
                            mDatabase.ExecuteCommand("alter table [" + family.Guid.ToString() + "] add " + SqlName(paramDefs[i].Name) + " " + typeString,tr);
                        }
                        catch { }
                }
            }
        }


        /// <summary>
        /// Maps Integer to INT and Double to DOUBLE; every other storage type, including None and
        /// ElementId, becomes CHAR.
        /// </summary>
        private string getTypeStringFromStorageType(StorageType storageType)
        {
            string typeString = "CHAR";
            switch (storageType)
            {
                case StorageType.None:
                    typeString = "CHAR";
                    break;
                case StorageType.String:
                    typeString = "CHAR";
                    break;
                case StorageType.ElementId:
                    typeString = "CHAR";
                    break;

                case StorageType.Integer:
                    typeString = "INT";
                    break;
                case StorageType.Double:
                    typeString = "DOUBLE";
                    break;
                default:
                    typeString = "CHAR";
                    break;
            }
            return typeString;
        }

        /// <summary>
        /// Maps a .NET column type to a column type for Create(family, dt, tr): string to CHAR, int
        /// or long to INT, double to DOUBLE, and a null type to the text DBNull. Any other type,
        /// such as decimal or DateTime, falls back to CHAR.
        /// </summary>
        private string getTypeStringFromType(Type type)
        {
            string typeString = "CHAR";
            if (type == typeof(string))
            {
                typeString = "CHAR";
            }
            else if (type == typeof(int) || type == typeof(long))
            {
                typeString = "INT";
            }
            else if (type == typeof(double))
            {
                typeString = "DOUBLE";
            }
            else if (type == null)
            {
                typeString = "DBNull";
            }
            return typeString;
        }
        
        /// <summary>
        /// Creates the family's table with TypeId as the AUTOINCREMENT key and 规格名 NOT NULL, then
        /// one column per Default or TypeParam definition. Other definition kinds get no column
        /// here, whereas AddColumns accepts any non-instance kind. Returns ExecuteCommand's result,
        /// and exceptions are rethrown.
        /// </summary>
        public bool Create(DbFamily family, System.Data.Common.DbTransaction tr)
        {
            try
            {
                string Sql;
                Sql = string.Format("create table [{0}] ([TypeId] INTEGER PRIMARY KEY AUTOINCREMENT,[规格名] CHAR NOT NULL",family.Guid.ToString());
                for (int i = 0; i < family.ParamDefinitionList.Count; i++)
                {
                    string typeString = getTypeStringFromStorageType(family.ParamDefinitionList[i].StorageType);
                    if (family.ParamDefinitionList[i].ParamDefinitionType == ParamDefinitionType.Default|| family.ParamDefinitionList[i].ParamDefinitionType == ParamDefinitionType.TypeParam)
                    {
                        Sql += string.Format(",{0} {1}", SqlName(family.ParamDefinitionList[i].Name.Trim()), typeString);
                    }
                }
                // The named unique constraint allows only one row per 规格名; Add and the lookups by
                // name depend on this.
                Sql = Sql + ",constraint uk_name unique ([规格名]));";
                if (mDatabase.ExecuteCommand(Sql, tr)) return true;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Creates the table from dt's layout: the first column, whatever its name, becomes the
        /// integer AUTOINCREMENT key, and the rest are typed by getTypeStringFromType. dt must
        /// contain a 规格名 column, or the unique constraint refers to a missing column and the
        /// statement fails.
        /// </summary>
        public bool Create(DbFamily family, System.Data.DataTable dt, System.Data.Common.DbTransaction tr)
        {
            try
            {
                string Sql;
                Sql = string.Format("create table [{0}] ({1} integer PRIMARY KEY autoincrement",family.Guid.ToString(),SqlName(dt.Columns[0].ColumnName.Trim()));
                for (int i = 1; i < dt.Columns.Count; i++)
                {
                    string typeString = getTypeStringFromType(dt.Columns[i].DataType);
                    Sql += string.Format(",{0} {1}", SqlName(dt.Columns[i].ColumnName.Trim()), typeString);
                }
                Sql = Sql + ",constraint uk_name unique ([规格名]));";
                if (mDatabase.ExecuteCommand(Sql,tr)) return true;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Drops the whole family table, all types included, inside the caller's transaction;
        /// exceptions are rethrown.
        /// </summary>
        public bool Drop(DbFamily family, System.Data.Common.DbTransaction tr)
        {
            try
            {
                if (mDatabase.ExecuteCommand("drop table [" + family.Guid.ToString() + "]", tr)) return true;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Reads all types of the family, but only the columns named by its non-instance parameter
        /// definitions, in ParamDefinitionComp order. Any column in the table without such a
        /// definition is left out of the result.
        /// </summary>
        public DataTable DataTable(DbFamily family)
        {
            SqliteFamilyParamTable paramTable = new SqliteFamilyParamTable(mDatabase);
            List<DbParamDefinition> dbp = paramTable[family];
            dbp.Sort(new ParamDefinitionComp());

            // TypeId and 规格名 always come first, so they are columns 0 and 1 of the result whatever
            // the definitions are.
            string fileds = "[TypeId],[规格名]";
            for (int i = 0; i < dbp.Count; i++)
            {
                DbParamDefinition tdb = (dbp[i] as DbParamDefinition);
                if (tdb.ParamDefinitionType != ParamDefinitionType.InstanceParam)
                {
                    fileds = fileds + "," + SqlName(dbp[i].Name);
                }
            }
            DataTable dt = mDatabase.ExecQuery("select " + fileds + " from [" + family.Guid.ToString() + "]");
            return dt;
        }

        /// <summary>
        /// 获取类型列表
        /// </summary>
        public List<string> this[DbFamily family]
        {
            // Returns the 规格名 of each row in the order the query gives; if DataTable returns null,
            // the list is empty.
            get 
            {
                List<string> types = new List<string>();
                DataTable categoryTypeTable = DataTable(family);
                if (categoryTypeTable != null)
                {
                    for (int i = 0; i < categoryTypeTable.Rows.Count; i++)
                    {
                        types.Add(categoryTypeTable.Rows[i]["规格名"].ToString());
                    }
                }
                return types;
            }
        }

        /// <summary>
        /// Deletes the one row whose TypeId matches and returns ExecuteCommand's result; the
        /// deletion runs with no transaction.
        /// </summary>
        public bool Remove(int typeId, DbFamily family)
        {
            string sql = "delete from [" + family.Guid.ToString() + "] where [TypeId]='"+typeId+"'";
            if (mDatabase.ExecuteCommand(sql)) return true;
            return false;
        }

        /// <summary>
        /// Returns the first symbol whose name equals symbolName exactly, in upper case or in lower
        /// case, or null if none does. For example "m12" matches a symbol named "M12", but "Ab"
        /// does not match "aB".
        /// </summary>
        private FamilySymbol FindSymbol(Autodesk.Revit.DB.Family family, string symbolName)
        {
            FamilySymbol fs = null;
            List<FamilySymbol> list = family.GetSymbols();

            foreach(FamilySymbol s in list)
            {
                if(s.Name==symbolName|| s.Name == symbolName.ToUpper() || s.Name == symbolName.ToLower())
                {
                    fs = s;
                    break;
                }
            }

            return fs;
        }

        /// <summary>
        /// Loads the family into doc, then either creates the missing type or adds the GUID and any
        /// missing parameters to an existing one, timing each step with Watch. familyDoc starts as
        /// null and is filled in by the helper that opens the family for editing. The returned
        /// symbol is the one found after any reload, or null if no symbol of that name can be
        /// found.
        /// </summary>
        public FamilySymbol CreateFamilySymbol(DbFamily dbFamily, string name, Autodesk.Revit.DB.Document doc)
        {
            bool reLoad = false;
            Autodesk.Revit.DB.Document familyDoc = null;

            Watch watch = new Watch();
            watch.Start("查找或加载族");
            Family family = dbFamily.Load(doc);
            watch.Stop();

            watch.Start("查找规格");
            FamilySymbol fs = FindSymbol(family, name);
            watch.Stop();

            if (fs == null)//新建类型
            {
                watch.Start("创建规格");
                CreateNewType(dbFamily, name, doc, ref reLoad, ref familyDoc, family);
                watch.Stop();
            }
            else
            {
                watch.Start("对比创建GUID及已有参数");
                UpdateType(dbFamily, name, doc, ref reLoad, ref familyDoc, family, fs);
                watch.Stop();
            }

            // Both helpers set reLoad only after familyDoc has been opened, so familyDoc is not
            // null in this branch.
            if (reLoad)
            {
                watch.Start("重新加载族");
                //如果创建GUID参数或者创建新的类型则，重新加载族文件。
                family = familyDoc.LoadFamily(doc, new FamilyOptions());
                // The symbol found before the edit belongs to the family as it was before loading,
                // so it is looked up again in the family that LoadFamily returned.
                fs = FindSymbol(family, name);
                watch.Stop();
            }

            // familyDoc can be open without reLoad being set, for example when CreateNewType opens
            // a non-family document, so it is closed here in all cases. Passing false closes it
            // without saving, and its changes reach the project only through LoadFamily.
            if (familyDoc!=null)
            {
                familyDoc.Close(false);
                familyDoc.Dispose();
            }
            return fs;
        }

        /// <summary>
        /// 更新规格
        /// </summary>
        /// <param name="dbFamily">族指标数据</param>
        /// <param name="name">规格名</param>
        /// <param name="doc">所在项目</param>
        /// <param name="reLoad">是否修改了族文件</param>
        /// <param name="familyDoc">文档实例为null时获取 并且修改后不关闭</param>
        /// <param name="family">定位到GUID后的族实例</param>
        /// <param name="fs">族规格实例</param>
        private void UpdateType(DbFamily dbFamily, string name, Autodesk.Revit.DB.Document doc,ref bool reLoad, ref Autodesk.Revit.DB.Document familyDoc, Autodesk.Revit.DB.Family family, FamilySymbol fs)
        {
            //检查GUID是是否存在或者是否为空 如果为空则创建GUID参数
            Parameter p = fs.GetParameter("GUID");
            // The family is edited only when the symbol has no GUID parameter or its value is "".
            if (p==null||p.AsString() == "")
            {
                // Reuses a family document that the caller already opened, so one edit session
                // covers the GUID and any parameters added below.
                if (familyDoc == null)
                {
                    familyDoc = doc.EditFamily(family);
                }
                Autodesk.Revit.DB.FamilyManager manager = familyDoc.FamilyManager;
                Autodesk.Revit.DB.Transaction trans = new Autodesk.Revit.DB.Transaction(familyDoc, "CreateGUID");
                trans.Start();
                try
                {
                    // reLoad is set before any change is known to have committed. When GUID
                    // already exists only its value is written.
                    if (familyDoc.IsFamilyDocument)
                    {
                        reLoad = true;//设置族需要重新导入项目，才能生效。
                        // FamilyManager.Set writes to the current type, so the type with fs's name
                        // is selected first; if none matches, the value goes to whichever type is
                        // current.
                        foreach (Autodesk.Revit.DB.FamilyType t in manager.Types)
                        {
                            if (t.Name == fs.Name)
                            {
                                manager.CurrentType = t;//将当前类型设置为要编辑的类型
                                break;
                            }
                        }

                        Autodesk.Revit.DB.FamilyParameter para = manager.get_Parameter("GUID");
                        if (para == null)
                        {
                            // GUID is added as a type parameter (isInstance false) of type Text
                            // and then given this family's Guid.
                            Autodesk.Revit.DB.FamilyParameter paraGUID = manager.AddParameter("GUID", BuiltInParameterGroup.PG_TEXT, ParameterType.Text, false);
                            manager.Set(paraGUID, dbFamily.Guid.ToString());//设置Guid参数的值
                            trans.Commit();
                        }
                        else
                        {
                            manager.Set(para, dbFamily.Guid.ToString());//设置Guid参数的值
                            trans.Commit();
                        }
                    }
                }
                catch
                {
                    // Any failure rolls back only the GUID change and is not rethrown, so the
                    // parameter pass below still runs.
                    trans.RollBack();
                }
            }

            // Adds to the family every Default column with a non-empty value that the symbol has
            // no parameter for. Parameters that already exist are not changed.
            DataTable dt = mDatabase.ExecQuery("select * from [" + dbFamily.Guid.ToString() + "] where [规格名]=\"" + name.Trim().Replace("\"", "\"\"") + "\"");
            if (dt != null && dt.Rows.Count > 0)
            {
                dt.Columns.Remove("规格名");
                dt.Columns.Remove("TypeId");
                SqliteFamilyParamTable paramTable = new SqliteFamilyParamTable(mDatabase);

                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    string columnName = dt.Columns[i].ColumnName;
                    DbParamDefinition pd = paramTable[dbFamily, columnName];
                    // Only Default definitions get through here, so the TypeParam test below is
                    // always true.
                    if (pd != null && pd.ParamDefinitionType==ParamDefinitionType.Default && dt.Rows[0][i] != null && Convert.ToString(dt.Rows[0][i]) != "")
                    {
                        DbParameter p1 = new DbParameter(pd, dt.Rows[0][i]);
                        if (p1.ParamDefinition.ParamDefinitionType != ParamDefinitionType.TypeParam)
                        {
                            if (p1.ParamDefinition.ParamDefinitionType == ParamDefinitionType.Default)
                            {
                                Parameter tp = fs.GetParameter(p1.ParamDefinition.Name);
                                if (tp == null)
                                {
                                    if (familyDoc == null)
                                    {
                                        familyDoc = doc.EditFamily(family);
                                    }

                                    // Each missing parameter gets its own transaction on the
                                    // shared family document, and a failure rolls back that
                                    // parameter alone.
                                    Autodesk.Revit.DB.FamilyManager manager = familyDoc.FamilyManager;
                                    Autodesk.Revit.DB.Transaction t = new Autodesk.Revit.DB.Transaction(familyDoc, "CreateCustomParam");
                                    t.Start();
                                    try
                                    {
                                        reLoad = true;//设置族需要重新导入项目，才能生效。
                                        // The new parameter is always a text type parameter in the
                                        // text group, so its StorageType is String and the value
                                        // is stored with Convert.ToString.
                                        Autodesk.Revit.DB.FamilyParameter thisParam = manager.AddParameter(p1.ParamDefinition.Name, BuiltInParameterGroup.PG_TEXT, ParameterType.Text, false);
                                        switch (thisParam.StorageType)
                                        {
                                            case StorageType.None:
                                                break;
                                            case StorageType.String:
                                                manager.Set(thisParam, Convert.ToString(p1.Value));
                                                break;
                                            case StorageType.ElementId:
                                                break;
                                            case StorageType.Integer:
                                                manager.Set(thisParam, Convert.ToInt32(p1.Value));
                                                break;
                                            case StorageType.Double:
                                                // Double values from the database are passed through
                                                // AssistFunc.mmToFeet before they are set.
                                                manager.Set(thisParam, AssistFunc.mmToFeet(Convert.ToDouble(p1.Value)));
                                                break;
                                            default:
                                                break;
                                        }
                                        t.Commit();
                                    }
                                    catch
                                    {
                                        t.RollBack();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 创建新的规格
        /// </summary>
        /// <param name="dbFamily">族指标数据</param>
        /// <param name="name">规格名</param>
        /// <param name="doc">所在项目</param>
        /// <param name="reLoad">是否修改了族文件</param>
        /// <param name="familyDoc">文档实例为null时获取 并且修改后不关闭</param>
        /// <param name="family">定位到GUID后的族实例</param>
        private void CreateNewType(DbFamily dbFamily ,string name, Autodesk.Revit.DB.Document doc,ref bool reLoad,ref Autodesk.Revit.DB.Document familyDoc, Autodesk.Revit.DB.Family family)
        {
            // Opens the family for editing whatever familyDoc held before; the caller closes it.
            familyDoc = doc.EditFamily(family);
                        
            if (familyDoc != null&&familyDoc.IsFamilyDocument)
            {
                Autodesk.Revit.DB.FamilyManager manager = familyDoc.FamilyManager;
                Autodesk.Revit.DB.Transaction trans = new Autodesk.Revit.DB.Transaction(familyDoc, "CreateTypeTransaction");
                trans.Start();
                // One outer transaction holds a sub-transaction for the GUID and one
                // sub-transaction per parameter, so one bad value rolls back only its own change.
                // An exception that escapes, for example from NewType, rolls back everything and
                // is rethrown.
                try
                {
                    using (SubTransaction t = new SubTransaction(familyDoc))
                    {
                        t.Start();
                        try
                        {
                            // GUID is added and set only when the family has no such parameter; an
                            // existing GUID parameter is left as it is.
                            FamilyParameter para = manager.get_Parameter("GUID");
                            if (para==null)
                            {
                                reLoad = true;
                                Autodesk.Revit.DB.FamilyParameter paraGUID = manager.AddParameter("GUID", BuiltInParameterGroup.PG_TEXT, ParameterType.Text, false);
                                manager.Set(paraGUID, dbFamily.Guid.ToString());
                            }
                            t.Commit();
                        }
                        catch { t.RollBack(); }

                        // NewType makes the new type current, so every manager.Set below writes to
                        // this type.
                        FamilyType fType = manager.NewType(name);
                        reLoad = true;
                        DataTable dt = mDatabase.ExecQuery("select * from [" + dbFamily.Guid.ToString() + "] where [规格名]=\"" + name.Trim().Replace("\"", "\"\"") + "\"");
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            dt.Columns.Remove("规格名");
                            dt.Columns.Remove("TypeId");
                            SqliteFamilyParamTable paramTable = new SqliteFamilyParamTable(mDatabase);
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                string columnName = dt.Columns[i].ColumnName;
                                DbParamDefinition pd = paramTable[dbFamily, columnName];
                                // Instance definitions and empty values are skipped, so those
                                // parameters keep the values the new type was created with.
                                if(pd != null && pd.ParamDefinitionType!=ParamDefinitionType.InstanceParam && dt.Rows[0][i] != null && Convert.ToString(dt.Rows[0][i]) != "")
                                {
                                    DbParameter p = new DbParameter(pd, dt.Rows[0][i]);
                                    // A type parameter is only set if the family already has it
                                    // and it is writable; none is created here. Doubles are
                                    // converted with UnitConvert.CovertToAPI using the
                                    // definition's DisplayUnitType, and ElementId values are not
                                    // written.
                                    if (p.ParamDefinition.ParamDefinitionType == ParamDefinitionType.TypeParam)
                                    {
                                        using (SubTransaction t_type = new SubTransaction(familyDoc))
                                        {
                                            t_type.Start();
                                            try
                                            {
                                                FamilyParameter thisParam = manager.get_Parameter(p.ParamDefinition.Name);
                                                if (thisParam != null&&!thisParam.IsReadOnly)
                                                {
                                                    switch(thisParam.StorageType)
                                                    {
                                                        case StorageType.None:
                                                            break;
                                                        case StorageType.Integer:
                                                            manager.Set(thisParam, Convert.ToInt32(p.Value));
                                                            break;
                                                        case StorageType.Double:
                                                            manager.Set(thisParam, UnitConvert.CovertToAPI(Convert.ToDouble(p.Value), p.ParamDefinition.DisplayUnitType));
                                                            break;
                                                        case StorageType.ElementId:
                                                            object llx = p.Value;
                                                            break;
                                                        case StorageType.String:
                                                            manager.Set(thisParam, Convert.ToString(p.Value));
                                                            break;
                                                    }
                                                }
                                                t_type.Commit();
                                            }
                                            catch {t_type.RollBack(); }
                                        }
                                    }
                                    else if (p.ParamDefinition.ParamDefinitionType==ParamDefinitionType.Default)
                                    {                                        
                                        {
                                            using (SubTransaction t_instance = new SubTransaction(familyDoc))
                                            {
                                                t_instance.Start();
                                                try
                                                {
                                                    FamilyParameter thisParam = manager.get_Parameter(p.ParamDefinition.Name);
                                                    if (thisParam == null)
                                                        thisParam = manager.AddParameter(p.ParamDefinition.Name, BuiltInParameterGroup.PG_TEXT, ParameterType.Text, false);
                                                    if (thisParam != null && !thisParam.IsReadOnly)
                                                    {
                                                        switch (thisParam.StorageType)
                                                        {
                                                            case StorageType.None:
                                                                break;
                                                            case StorageType.Integer:
                                                                manager.Set(thisParam, Convert.ToInt32(p.Value));
                                                                break;
                                                            case StorageType.Double:
                                                                manager.Set(thisParam, AssistFunc.mmToFeet(Convert.ToDouble(p.Value)));
                                                                break;
                                                            case StorageType.ElementId:
                                                                break;
                                                            case StorageType.String:
                                                                manager.Set(thisParam, Convert.ToString(p.Value));
                                                                break;
                                                        }
                                                    }
                                                    t_instance.Commit();
                                                }
                                                catch { t_instance.RollBack(); }
                                            }
                                        }
                                    }
                                }
                                
                            }
                        }
                    }
                    // Committed only if nothing above escaped its own sub-transaction; the finally
                    // block disposes trans on both paths.
                    trans.Commit();
                }
                catch(Exception ex)
                {
                    trans.RollBack(); 
                    throw ex;
                }
                finally
                {
                    trans.Dispose();
                }
                
            }
        }

        /// <summary>
        /// Same steps as the other CreateFamilySymbol without timing, and host is also set to the
        /// loaded family's ALL_MODEL_HOST_ID as an integer. If the family has no such parameter,
        /// host keeps the caller's value.
        /// </summary>
        public FamilySymbol CreateFamilySymbol(DbFamily dbFamily, string name, Autodesk.Revit.DB.Document doc,ref int host)
        {            
            Family family = dbFamily.Load(doc);
            Parameter hostP = family.get_Parameter(BuiltInParameter.ALL_MODEL_HOST_ID);
            if(hostP!=null)
            {
                host = hostP.AsInteger();
            }

            bool reLoad = false;
            Autodesk.Revit.DB.Document familyDoc = null;

            FamilySymbol fs = FindSymbol(family, name);

            if (fs == null)//新建类型
            {
                CreateNewType(dbFamily, name, doc, ref reLoad, ref familyDoc, family);
            }
            else
            {
                UpdateType(dbFamily, name, doc, ref reLoad, ref familyDoc, family, fs);
            }

            if (reLoad)
            {
                //如果创建GUID参数或者创建新的类型则，重新加载族文件。
                family = familyDoc.LoadFamily(doc, new FamilyOptions());
                fs = FindSymbol(family, name);
            }

            if (familyDoc != null)
            {
                familyDoc.Close(false);
                familyDoc.Dispose();
            }

            return fs;
        }

        /// <summary>
        /// Returns true when the Revit parameter and the database value agree: None always matches,
        /// Integer and ElementId are compared as ints, and Double is compared exactly after
        /// mmToFeet. A String matches either its raw value or its display string, so "12" matches
        /// an Integer parameter holding 12. A non-numeric database value for a numeric parameter
        /// makes Convert throw.
        /// </summary>
        private bool CompareParameter(Parameter param, DbParameter dbParam)
        {
            bool flag = false;
            switch (param.StorageType)
                {
                    case StorageType.None:
                        flag = true;
                        break;
                    case StorageType.Integer:
                        int value = param.AsInteger();
                        int dbvalue = Convert.ToInt32(dbParam.Value);
                        if (value == dbvalue)
                        {
                            flag = true;
                        }
                        break;
                    case StorageType.Double:
                        double value1 = param.AsDouble();
                        double dbvalue1 = AssistFunc.mmToFeet(Convert.ToDouble(dbParam.Value));
                        if (value1 == dbvalue1)
                        {
                            flag = true;
                        }
                        break;
                    case StorageType.ElementId:
                        int value2 = param.AsElementId().IntegerValue;
                        int dbvalue2 = Convert.ToInt32(dbParam.Value);
                        if (value2 == dbvalue2)
                        {
                            flag = true;
                        }
                        break;
                    case StorageType.String:
                        string value3 = param.AsString();
                        string display = param.AsValueString();
                        string dbvalue3 = Convert.ToString(dbParam.Value);
                        if (value3 == dbvalue3||display==dbvalue3)
                        {
                            flag = true;
                        }
                        break;
                    default:
                        break;
            }
            return flag;
        }
    }

    /// <summary>
    /// Stores category parameter definitions as rows of the shared CategoryParamTable, one row per
    /// definition with name, unit and description, keyed by the category's Guid.
    /// </summary>
    public class SqlServerCategoryParamTable : ICategoryParamTable
    {
        private FamilyLibDatabase mDatabase;
        public SqlServerCategoryParamTable(FamilyLibDatabase db)
        {
            mDatabase = db;
        }

        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Inserts one row per definition with no transaction, ignoring each result; duplicates are
        /// not checked, so calling it twice stores every definition twice.
        /// </summary>
        public void Add(DbCategory category, List<DbParamDefinition> cpdl)
        {
            for (int i = 0; i < cpdl.Count; i++)
            {
                mDatabase.ExecuteCommand(string.Format("insert into [CategoryParamTable]([ParamName],[CategoryGUID],[Unit],[Description]) values('{0}','{1}','{2}','{3}')"
                        , SqlText(cpdl[i].Name),category.Guid.ToString(),SqlText(cpdl[i].Unit),SqlText(cpdl[i].Description)));
            }
        }

        /// <summary>
        /// Rebuilds definitions from the stored name, unit and description only; the type is always
        /// Invalid, the kind CaregoryParam and the group INVALID. The rows come in the order the
        /// query returns them, and a null result gives an empty list.
        /// </summary>
        public List<DbParamDefinition> this[DbCategory category]
        {
            get 
            {
                List<DbParamDefinition> paramDefs = new List<DbParamDefinition>();

                DataTable dt = mDatabase.ExecQuery("select [ParamName],[Unit],[Description] from [CategoryParamTable] where [CategoryGUID]='" + category.Guid.ToString() + "'");
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DbParamDefinition pd = new DbParamDefinition(dt.Rows[i][0].ToString().Trim(), ParameterType.Invalid, ParamDefinitionType.CaregoryParam, BuiltInParameterGroup.INVALID);
                        pd.Unit = dt.Rows[i][1].ToString().Trim();
                        pd.Description = dt.Rows[i][2].ToString().Trim();
                        paramDefs.Add(pd);
                    }
                }
                return paramDefs;
            }
        }

        /// <summary>
        /// Deletes every parameter row of the category at once; no transaction is used and the
        /// result is not checked.
        /// </summary>
        public void Remove(DbCategory category)
        {
            mDatabase.ExecuteCommand("delete from [CategoryParamTable] where [CategoryGUID]='" + category.Guid.ToString() + "'");
        }
    }
}
