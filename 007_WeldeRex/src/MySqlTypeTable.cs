/*
 * Keeps family types (规格) in step between a MySQL database and Revit families. Each family has its
 * own table, named by its Guid, with an auto-increment TypeId, a unique 规格名 and one column per
 * non-instance parameter. Create, AddColumns and Drop shape that table, while Add, Update, Remove,
 * DataTable and the indexers read and write its rows; values are escaped with
 * MySqlHelper.EscapeString and column names are wrapped by QuoteIdentifier. CreateFamilySymbol
 * loads the family into a document, finds the symbol by name, and either builds a new type from
 * the database row or adds a GUID and missing family parameters to the existing type; whenever the
 * family document was edited, the family is reloaded and the symbol is looked up again. Many
 * methods open the shared connection when it is closed and close it afterwards.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using System.Data.Common;
using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace WeldeRex
{
	/// <summary>
	/// 驱动模块，MySQL数据库的类型表操作类
	/// </summary>
	class MySqlTypeTable : ITypeTable
	{
		/// <summary>
		/// Database that runs every SQL statement here; its single Connection is opened and closed
		/// by the individual methods, not held open between calls.
		/// </summary>
		private FamilyLibDatabase mDatabase;
		public MySqlTypeTable(FamilyLibDatabase db)
		{
			this.mDatabase = db;
		}

		#region ITypeTable 成员

		/// <summary>
		/// Builds one INSERT per row; TypeId is dropped first so MySQL generates the key. A row
		/// with a blank 规格名 is reported and skipped, and a failed insert is reported and skipped
		/// too. The method still returns true, and typeTable must contain a 规格名 column. It does not
		/// open the connection and relies on tr.
		/// </summary>
		public bool Add(DataTable typeTable, DbFamily family, DbTransaction tr)
		{
			// Removing the column changes the caller's table schema as well, not just this
			// statement.
			if(typeTable.Columns.Contains("TypeId"))
				typeTable.Columns.Remove("TypeId");//去掉"TypeId"列

			// For columns 规格名 and 长度 the prefix is "insert into `guid` (`规格名`,`长度`) values (", and
			// a row then adds "'A','100')". Every value is sent as a quoted string.
			string cmdAdd = string.Format("insert into `{0}` ({1}", family.Guid.ToString(), QuoteIdentifier(typeTable.Columns[0].ColumnName));
			for(int i = 1; i < typeTable.Columns.Count; i++)
			{
				cmdAdd += "," + QuoteIdentifier(typeTable.Columns[i].ColumnName);
			}
			cmdAdd += ") values (";
			for(int i = 0; i < typeTable.Rows.Count; i++)
			{
				if(typeTable.Rows[i]["规格名"].ToString().Trim() == "")
				{
					MessageBox.Show(family.Name + "族，第" + (i + 1).ToString() + "条记录规格名为空,添加失败。", "族库管理");
					continue;
				}
				else
				{
					string cmd = cmdAdd + "'" + MySqlHelper.EscapeString(typeTable.Rows[i][0].ToString()) + "'";
					for(int j = 1; j < typeTable.Columns.Count; j++)
					{
						cmd = cmd + ",'" + MySqlHelper.EscapeString(typeTable.Rows[i][j].ToString()) + "'";
					}
					cmd += ")";
					try
					{
						mDatabase.ExecuteCommand(cmd, tr);
					}
					catch
					{
						MessageBox.Show(family.Name + "族，第" + (i + 1).ToString() + "条记录添加失败，请检查规格名是否重名。", "族库管理");
					}
				}
			}

			// Rows are cleared even when some of them were skipped or failed, so the caller cannot
			// retry them from this table.
			typeTable.Rows.Clear();
			return true;
		}

		/// <summary>
		/// Sends one UPDATE per row that writes every column of typeTable and matches the row by
		/// its TypeId value, so typeTable must carry a TypeId column. Rows with a blank 规格名 are
		/// skipped, and a false result from ExecuteCommand is reported per row.
		/// </summary>
		public void Update(DataTable typeTable, DbFamily family)
		{
			if(mDatabase.Connection.State == ConnectionState.Closed)
				mDatabase.Connection.Open();
			for(int i = 0; i < typeTable.Rows.Count; i++)
			{
				if(typeTable.Rows[i]["规格名"].ToString().Trim() == "")
				{
					MessageBox.Show("第" + (i + 1).ToString() + "条记录规格名为空,更新失败。", "族库管理");
					continue;
				}

				//构造SQL语句
				string SQL = string.Format("UPDATE `{0}` SET {1}='{2}'", family.Guid.ToString(), QuoteIdentifier(typeTable.Columns[0].ColumnName), MySqlHelper.EscapeString(typeTable.Rows[i][0].ToString()));
				for(int j = 1; j < typeTable.Columns.Count; j++)
				{
					SQL += string.Format(",{0}='{1}'", QuoteIdentifier(typeTable.Columns[j].ColumnName), MySqlHelper.EscapeString(typeTable.Rows[i][j].ToString()));
				}
				// The WHERE clause uses the row's own TypeId, so a row whose TypeId is missing
				// from the table changes nothing.
				SQL += string.Format(" WHERE `TypeId`='{0}'", MySqlHelper.EscapeString(typeTable.Rows[i]["TypeId"].ToString()));

				//执行更新操作
				if(!mDatabase.ExecuteCommand(SQL))
				{
					MessageBox.Show("第" + (i + 1).ToString() + "条记录修改失败");
				}
			}
			if(mDatabase.Connection.State == ConnectionState.Open)
				mDatabase.Connection.Close();
		}

		/// <summary>
		/// Builds a DbFamilySymbol for name from the table row whose 规格名 equals the trimmed name.
		/// Each remaining column whose parameter definition is found and is not an instance
		/// parameter becomes a DbParameter holding the first row's value. When no row matches, the
		/// symbol comes back without parameters.
		/// </summary>
		public DbFamilySymbol this[DbFamily family, string name]
		{
			get
			{
				DbFamilySymbol symbol = new DbFamilySymbol(family, name);
				symbol.SetDatabase(this.mDatabase);

				if(mDatabase.Connection.State == ConnectionState.Closed)
					mDatabase.Connection.Open();
				DataTable dt = mDatabase.ExecQuery(string.Format("select * from `{0}` where `规格名`='{1}'", family.Guid.ToString(), MySqlHelper.EscapeString(name.Trim())));
				if(mDatabase.Connection.State == ConnectionState.Open)
					mDatabase.Connection.Close();
				if(dt != null && dt.Rows.Count > 0)//查询到有记录
				{
					// After these removals the column indexes line up with parameter columns only,
					// which the loop below relies on when reading dt.Rows[0][i].
					dt.Columns.Remove("规格名");
					dt.Columns.Remove("TypeId");

					//创建ParamDefinitionTable实例
					IFamilyParamTable fpt = new SqliteFamilyParamTable(mDatabase);

					for(int i = 0; i < dt.Columns.Count; i++)
					{
						string columnName = dt.Columns[i].ColumnName;
						DbParamDefinition pd = fpt[family, columnName];
						if(pd != null)//参数定义符合要求
							if(pd.ParamDefinitionType != ParamDefinitionType.InstanceParam)
							{
								//构造DbParameter
								DbParameter p = new DbParameter(pd, dt.Rows[0][i]);
								symbol.Params.Add(p);
							}
					}
				}
				return symbol;
			}
		}

		DataTable ITypeTable.SelectTypes(string SQL)
		{
			return null;
		}

		/// <summary>
		/// Adds one column per non-instance definition, typed from its storage type. Any exception
		/// for one definition is swallowed and the loop moves on. The connection is opened here but
		/// not closed.
		/// </summary>
		public void AddColumns(DbFamily family, List<DbParamDefinition> paramDefs, DbTransaction tr)
		{
			for(int i = 0; i < paramDefs.Count; i++)
			{
				if(paramDefs[i].ParamDefinitionType == ParamDefinitionType.InstanceParam)
					continue;

				try
				{
					string paramType = this.getTypeStringFromStorageType(paramDefs[i].StorageType);
					if(mDatabase.Connection.State == ConnectionState.Closed)
						mDatabase.Connection.Open();
					mDatabase.ExecuteCommand("alter table `" + family.Guid.ToString() + "` add " + QuoteIdentifier(paramDefs[i].Name) + " " + paramType, tr);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Doubles any backtick inside the name, so a`b becomes `a``b`.
		/// </summary>
		private static string QuoteIdentifier(string name)
		{
			return "`" + name.Replace("`", "``") + "`";
		}

		/// <summary>
		/// 根据参数的存储类型得到参数数据类型
		/// </summary>
		/// <param name="storageType"></param>
		/// <returns></returns>
		private string getTypeStringFromStorageType(StorageType storageType)
		{
			// Any storage type not listed below keeps varchar(200).
			string paramType = "varchar(200)";
			switch(storageType)
			{
				case StorageType.None:
				case StorageType.String:
				case StorageType.ElementId:
					paramType = "varchar(200)";
					break;
				case StorageType.Integer:
					paramType = "INT";
					break;
				case StorageType.Double:
					paramType = "DOUBLE";
					break;
			}
			return paramType;
		}

		/// <summary>
		/// 从.net类型得到数据库类型字符串
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		private string getTypeStringFromType(Type type)
		{
			// Maps string to varchar(200), int and long to INT and double to DOUBLE; a null type
			// yields the text DBNull, and any other type falls back to varchar(200).
			string paramType = "varchar(200)";
			if(type == typeof(string))
				paramType = "varchar(200)";
			else if(type == typeof(int) || type == typeof(long))
				paramType = "INT";
			else if(type == typeof(double))
				paramType = "DOUBLE";
			else if(type == null)
				paramType = "DBNull";
			return paramType;
		}

		/// <summary>
		/// Creates the family table with TypeId as the auto-increment key and 规格名 as a required
		/// unique name. Columns are added only for FamilyParam and TypeParam definitions, with
		/// trimmed names. The unique constraint is what makes Add fail on a repeated 规格名.
		/// Exceptions are rethrown.
		/// </summary>
		public bool Create(DbFamily family, DbTransaction tr)
		{
			try
			{
				string cmd = string.Format("create table `{0}` " +//SQL语句
				"(`TypeId` INT NOT NULL AUTO_INCREMENT," +
				"`规格名` varchar(200) NOT NULL", family.Guid.ToString());
				for(int i = 0; i < family.ParamDefinitionList.Count; i++)
				{
					//得到数据库类型字符串
					string paramType = this.getTypeStringFromStorageType(family.ParamDefinitionList[i].StorageType);
					//规格参数和共有参数创建类型字符串
					if(family.ParamDefinitionList[i].ParamDefinitionType == ParamDefinitionType.FamilyParam ||
						family.ParamDefinitionList[i].ParamDefinitionType == ParamDefinitionType.TypeParam)
						cmd += string.Format(",{0} {1}", QuoteIdentifier(family.ParamDefinitionList[i].Name.Trim()), paramType);
				}
				cmd += ",KEY `Id` (`TypeId`),CONSTRAINT `uk_name` unique (`规格名`));";

				if(mDatabase.ExecuteCommand(cmd, tr))
					return true;
				else
					return false;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// The first column of dt becomes the INT AUTO_INCREMENT column and the others are typed
		/// from their .NET DataType. Because the closing clause names TypeId and 规格名 literally,
		/// dt's first column must be TypeId and dt must contain 规格名, or the statement fails.
		/// </summary>
		public bool Create(DbFamily family, DataTable dt, DbTransaction tr)
		{
			try
			{
				string cmd = string.Format("create table `{0}` " +//SQL语句
					"({1} INT NOT NULL AUTO_INCREMENT", family.Guid.ToString(), QuoteIdentifier(dt.Columns[0].ColumnName.Trim()));

				for(int i = 1; i < dt.Columns.Count; i++)
				{
					//得到数据库类型字符串
					string paramType = this.getTypeStringFromType(dt.Columns[i].DataType);
					cmd += string.Format(",{0} {1}", QuoteIdentifier(dt.Columns[i].ColumnName.Trim()), paramType);
				}
				cmd += ",KEY `Id` (`TypeId`),CONSTRAINT `uk_name` unique (`规格名`));";

				if(mDatabase.ExecuteCommand(cmd, tr))
					return true;
				else
					return false;
			}
			catch(Exception e)
			{
				throw e;
			}

		}

		/// <summary>
		/// Drops the family's whole table inside tr and returns the result of ExecuteCommand;
		/// exceptions are rethrown.
		/// </summary>
		public bool Drop(DbFamily family, DbTransaction tr)
		{
			try
			{
				if(mDatabase.ExecuteCommand(string.Format("DROP TABLE `{0}`", family.Guid.ToString()), tr))
					return true;
				else
					return false;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Selects TypeId, 规格名 and then every non-instance parameter column, in the order set by
		/// ParamDefinitionComp, so the result's column order is fixed. The result may be null when
		/// ExecQuery returns nothing.
		/// </summary>
		public DataTable DataTable(DbFamily family)
		{
			//创建ParamDefinitionTable实例
			MySqlFamilyParamTable fpt = new MySqlFamilyParamTable(mDatabase);

			List<DbParamDefinition> paramDefinitionList = fpt[family];
			paramDefinitionList.Sort(new ParamDefinitionComp());
			string exp = "`TypeId`,`规格名`";

			for(int i = 0; i < paramDefinitionList.Count; i++)
			{
				DbParamDefinition pd = paramDefinitionList[i];
				if(pd.ParamDefinitionType != ParamDefinitionType.InstanceParam)
				{
					exp += "," + QuoteIdentifier(paramDefinitionList[i].Name);
				}
			}

			if(mDatabase.Connection.State == ConnectionState.Closed)
				mDatabase.Connection.Open();

			DataTable dt = mDatabase.ExecQuery("select " + exp + " from `" + family.Guid.ToString() + "`");

			if(mDatabase.Connection.State == ConnectionState.Open)
				mDatabase.Connection.Close();
			return dt;
		}

		/// <summary>
		/// Returns every 规格名 in the order DataTable yields them; the list is empty when that query
		/// returns null.
		/// </summary>
		public List<string> this[DbFamily family]
		{
			get
			{
				List<string> list = new List<string>();
				DataTable dt = this.DataTable(family);
				if(dt != null)
				{
					for(int i = 0; i < dt.Rows.Count; i++)
					{
						list.Add(dt.Rows[i]["规格名"].ToString());
					}
				}
				return list;
			}
		}

		/// <summary>
		/// Deletes the row with this TypeId and closes the connection on both the success and the
		/// failure path. Because typeId is an int, only digits are concatenated into the statement.
		/// </summary>
		public bool Remove(int typeId, DbFamily family)
		{
			if(mDatabase.Connection.State == ConnectionState.Closed)
				mDatabase.Connection.Open();

			string cmd = "delete from `" + family.Guid.ToString() + "` where TypeId='" + typeId + "'";
			if(mDatabase.ExecuteCommand(cmd))
			{
				if(mDatabase.Connection.State == ConnectionState.Open)
					mDatabase.Connection.Close();
				return true;
			}
			else
			{
				if(mDatabase.Connection.State == ConnectionState.Open)
					mDatabase.Connection.Close();
				return false;
			}
		}

		/// <summary>
		/// Returns the first symbol whose name equals symbolName exactly, in all upper case or in
		/// all lower case, or null if none does. For "Ab" it matches "Ab", "AB" and "ab" but not
		/// "aB".
		/// </summary>
		private FamilySymbol FindSymbol(Family family, string symbolName)
		{
			FamilySymbol symbol = null;
			var typeIds = family.GetSymbols();
			foreach(FamilySymbol fs in typeIds)
			{
				if(fs.Name == symbolName || fs.Name == symbolName.ToUpper() || fs.Name == symbolName.ToLower())
				{
					symbol = fs;
					break;
				}
			}
			return symbol;
		}

		/// <summary>
		/// Each step is timed with Watch. reLoad and familyDoc are passed by ref to CreateNewType
		/// or UpdateType. familyDoc is opened only when the family needs editing, and reLoad
		/// becomes true once it has been changed.
		/// </summary>
		public FamilySymbol CreateFamilySymbol(DbFamily dbFamily, string name, Document doc)
		{
			if(mDatabase.Connection.State == ConnectionState.Closed)
				mDatabase.Connection.Open();

			bool reLoad = false;
			Document familyDoc = null;

			Watch w = new Watch();
			w.Start("查找或加载族");

			var family = dbFamily.Load(doc);

			w.Stop();

			w.Start("查找规格");

			//得到族规格
			FamilySymbol fs = this.FindSymbol(family, name);

			w.Stop();

			if(fs == null)//如果没有找到该规格
			{
				w.Start("创建规格");
				this.CreateNewType(dbFamily, name, doc, ref reLoad, ref familyDoc, family);
				w.Stop();
			}
			else
			{
				w.Start("对比创建GUID及已有参数");
				this.UpdateType(dbFamily, name, doc, ref reLoad, ref familyDoc, family, fs);
				w.Stop();
			}

			if(reLoad == true)
			{
				w.Start("重新加载族");
				// Both helpers set reLoad only after familyDoc has been opened, so familyDoc is
				// non-null here. The symbol is looked up again in the reloaded family so that a
				// newly created type is found.
				family = familyDoc.LoadFamily(doc, new Assist.FamilyOptions());
				fs = this.FindSymbol(family, name);
				w.Stop();
			}

			if(familyDoc != null)
			{
				// Closed without saving; the edits reach the project only through the LoadFamily
				// call above.
				familyDoc.Close(false);
				familyDoc.Dispose();
			}

			if(mDatabase.Connection.State == System.Data.ConnectionState.Open)
				mDatabase.Connection.Close();
			return fs;
		}

		/// <summary>
		/// First, if the symbol's GUID parameter is missing or empty, it opens the family document
		/// and writes dbFamily.Guid into the GUID parameter for the matching type, adding the
		/// parameter if needed. Then, for each FamilyParam column with a non-empty value that the
		/// symbol lacks, it adds a text parameter and sets it. Parameters that already exist are
		/// left unchanged.
		/// </summary>
		private void UpdateType(DbFamily dbFamily, string name, Document doc, ref bool reLoad,
			ref Document familyDoc, Family family, FamilySymbol fs)
		{
			Parameter gp = fs.GetParameter("GUID");
			if(gp == null || gp.AsString() == "")
			{
				if(familyDoc == null)
				{
					familyDoc = doc.EditFamily(family);
				}
				FamilyManager manager = familyDoc.FamilyManager;
				Transaction ct = new Transaction(familyDoc, "CreateGUID");
				ct.Start();
				try
				{
					if(familyDoc.IsFamilyDocument == true)
					{
						reLoad = true;
						foreach(FamilyType ft in manager.Types)
						{
							if(ft.Name == fs.Name)
							{
								// Making the matching type current is what directs the following
								// Set calls to this type.
								manager.CurrentType = ft;
								break;
							}
						}
						FamilyParameter fpGUID = manager.get_Parameter("GUID");
						if(fpGUID == null)
						{
							// Added as a type (not instance) text parameter in the text group,
							// then filled with the family's Guid string.
							FamilyParameter fm = manager.AddParameter("GUID", BuiltInParameterGroup.PG_TEXT, ParameterType.Text, false);
							manager.Set(fm, dbFamily.Guid.ToString());
						}
						else
						{
							manager.Set(fpGUID, dbFamily.Guid.ToString());
						}
					}
					// The transaction is committed whether or not the GUID parameter was added.
					ct.Commit();
				}
				catch
				{
					ct.RollBack();
				}
			}

			if(mDatabase.Connection.State == ConnectionState.Closed)
				mDatabase.Connection.Open();

			DataTable dt = mDatabase.ExecQuery("select * from `" + dbFamily.Guid.ToString()
				+ "` where `规格名`='" + MySqlHelper.EscapeString(name.Trim()) + "'");

			if(mDatabase.Connection.State == ConnectionState.Open)
				mDatabase.Connection.Close();
			if(dt != null && dt.Rows.Count > 0)//查询到有记录
			{
				dt.Columns.Remove("规格名");
				dt.Columns.Remove("TypeId");

				//创建ParamDefinitionTable实例
				IFamilyParamTable fpt = new SqliteFamilyParamTable(mDatabase);

				for(int i = 0; i < dt.Columns.Count; i++)
				{
					string columnName = dt.Columns[i].ColumnName;
					DbParamDefinition pd = fpt[dbFamily, columnName];
					if(pd != null && pd.ParamDefinitionType == ParamDefinitionType.FamilyParam)//共有参数
						if(dt.Rows[0][i] != null && System.Convert.ToString(dt.Rows[0][i]) != "")
						{

							//构造DbParameter
							DbParameter p = new DbParameter(pd, dt.Rows[0][i]);

							if(p.ParamDefinition.ParamDefinitionType != ParamDefinitionType.TypeParam &&
								p.ParamDefinition.ParamDefinitionType == ParamDefinitionType.FamilyParam)
							{
								Parameter param = fs.GetParameter(p.ParamDefinition.Name);
								if(param == null)
								{
									if(familyDoc == null)
									{
										familyDoc = doc.EditFamily(family);
									}
									FamilyManager manager = familyDoc.FamilyManager;
									Transaction ct = new Transaction(familyDoc, "CreateCustomParam");
									ct.Start();
									try
									{
										reLoad = true;
										// Because the parameter is created as Text, its storage
										// type is String, so the value is written as its string
										// form.
										FamilyParameter fm = manager.AddParameter(p.ParamDefinition.Name, BuiltInParameterGroup.PG_TEXT, ParameterType.Text, false);

										switch(fm.StorageType)
										{
											case StorageType.Integer:
												manager.Set(fm, System.Convert.ToInt32(p.Value));
												break;
											case StorageType.Double:
												manager.Set(fm, Assist.AssistFunc.mmToFeet(System.Convert.ToDouble(p.Value)));
												break;
											case StorageType.ElementId:
												break;
											case StorageType.String:
												manager.Set(fm, System.Convert.ToString(p.Value));
												break;
											case StorageType.None:
												break;
										}
										ct.Commit();
									}
									catch
									{
										ct.RollBack();
									}
								}
							}
						}
				}
			}
		}

		/// <summary>
		/// Opens the family document and, within one transaction, ensures the GUID parameter
		/// exists, creates a type named name, and fills it from the database row. TypeParam values
		/// go only to existing writable parameters, while FamilyParam values are added as text
		/// parameters when missing. Each parameter gets its own SubTransaction so a failure undoes
		/// only that parameter. Any other failure rolls back the whole transaction and is rethrown.
		/// </summary>
		private void CreateNewType(DbFamily dbFamily, string name, Document doc, ref bool reLoad,
			ref Document familyDoc, Family family)
		{
			familyDoc = doc.EditFamily(family);
			if(familyDoc != null && familyDoc.IsFamilyDocument == true)
			{
				var familyManager = familyDoc.FamilyManager;
				var ct = new Transaction(familyDoc, "CreateTypeTransaction");
				ct.Start();
				try
				{
					//添加GUID参数
					SubTransaction stGUID = new SubTransaction(familyDoc);
					stGUID.Start();
					try
					{
						FamilyParameter fpGUID = familyManager.get_Parameter("GUID");
						if(fpGUID == null)
						{
							reLoad = true;
							FamilyParameter famParam = familyManager.AddParameter("GUID", BuiltInParameterGroup.PG_TEXT, ParameterType.Text, false);
							familyManager.Set(famParam, dbFamily.Guid.ToString());
						}
						stGUID.Commit();
					}
					catch
					{
						stGUID.RollBack();
					}

					// NewType makes the new type current in the FamilyManager, so every later Set
					// in this method writes into it.
					FamilyType fType = familyManager.NewType(name);
					reLoad = true;

					if(mDatabase.Connection.State == ConnectionState.Closed)
						mDatabase.Connection.Open();

					DataTable dt = mDatabase.ExecQuery("select * from `" + dbFamily.Guid.ToString()
						+ "` where `规格名`='" + MySqlHelper.EscapeString(name.Trim()) + "'");

					if(mDatabase.Connection.State == ConnectionState.Open)
						mDatabase.Connection.Close();
					if(dt != null && dt.Rows.Count > 0)//查询到有记录
					{
						dt.Columns.Remove("规格名");
						dt.Columns.Remove("TypeId");

						//创建ParamDefinitionTable实例
						IFamilyParamTable fpt = new SqliteFamilyParamTable(mDatabase);

						for(int i = 0; i < dt.Columns.Count; i++)
						{
							string columnName = dt.Columns[i].ColumnName;
							DbParamDefinition pd = fpt[dbFamily, columnName];
							if(pd != null && pd.ParamDefinitionType != ParamDefinitionType.InstanceParam)//共有参数
								if(dt.Rows[0][i] != null && System.Convert.ToString(dt.Rows[0][i]) != "")
								{

									//构造DbParameter
									DbParameter p = new DbParameter(pd, dt.Rows[0][i]);

									if(p.ParamDefinition.ParamDefinitionType == ParamDefinitionType.TypeParam)
									{
										SubTransaction st = new SubTransaction(familyDoc);
										st.Start();
										try
										{
											var param = familyManager.get_Parameter(p.ParamDefinition.Name);
											if(param != null && param.IsReadOnly == false)
											{
												switch(param.StorageType)
												{
													case StorageType.Integer:
														familyManager.Set(param, System.Convert.ToInt32(p.Value));
														break;
													case StorageType.Double:
														// TypeParam doubles are converted from the
														// definition's DisplayUnitType through UnitConvert.
														// FamilyParam doubles below are instead treated as
														// millimetres and converted with mmToFeet.
														double val = UnitConvert.CovertToAPI(System.Convert.ToDouble(p.Value),
															p.ParamDefinition.DisplayUnitType);
														familyManager.Set(param, val);
														break;
													case StorageType.ElementId:
														break;
													case StorageType.String:
														familyManager.Set(param, System.Convert.ToString(p.Value));
														break;
													case StorageType.None:
														break;
												}
											}
											st.Commit();
										}
										catch
										{
											st.RollBack();
											continue;
										}
									}
									else if(p.ParamDefinition.ParamDefinitionType == ParamDefinitionType.FamilyParam)
									{
										SubTransaction st = new SubTransaction(familyDoc);
										st.Start();
										try
										{
											var famParam = familyManager.get_Parameter(p.ParamDefinition.Name);
											if(famParam == null)
												famParam = familyManager.AddParameter(p.ParamDefinition.Name, BuiltInParameterGroup.PG_TEXT, ParameterType.Text, false);
											if(famParam != null && famParam.IsReadOnly == false)
											{
												switch(famParam.StorageType)
												{
													case StorageType.Integer:
														familyManager.Set(famParam, System.Convert.ToInt32(p.Value));
														break;
													case StorageType.Double:
														familyManager.Set(famParam, Assist.AssistFunc.mmToFeet(System.Convert.ToDouble(p.Value)));
														break;
													case StorageType.ElementId:
														break;
													case StorageType.String:
														familyManager.Set(famParam, System.Convert.ToString(p.Value));
														break;
													case StorageType.None:
														break;
												}
											}
											st.Commit();
										}
										catch
										{
											st.RollBack();
										}
									}
								}
						}
					}
					ct.Commit();
				}
				catch(Exception e)
				{
					ct.RollBack();
					throw e;
				}
				finally
				{
					ct.Dispose();
				}
			}
		}

		/// <summary>
		/// Works like the other CreateFamilySymbol but also returns the family's host-concept
		/// integer through host, leaving host unchanged when that parameter is absent. It does not
		/// time its steps or open the connection itself, though the helpers open and close it.
		/// </summary>
		public FamilySymbol CreateFamilySymbol(DbFamily dbFamily, string name, Document doc, ref int host)
		{
			var family = dbFamily.Load(doc);
			var para = family.get_Parameter(BuiltInParameter.FAMILY_HOST_CONCEPT_PARAM);
			if(para != null)
			{
				host = para.AsInteger();
			}

			bool reLoad = false;
			Document familyDoc = null;

			//得到族规格
			FamilySymbol fs = this.FindSymbol(family, name);
			if(fs == null)//如果没有找到该规格
			{
				CreateNewType(dbFamily, name, doc, ref reLoad, ref familyDoc, family);
			}
			else
			{
				UpdateType(dbFamily, name, doc, ref reLoad, ref familyDoc, family, fs);
			}

			if(reLoad == true)
			{
				family = familyDoc.LoadFamily(doc, new Assist.FamilyOptions());
				fs = this.FindSymbol(family, name);
			}

			if(familyDoc != null)
			{
				familyDoc.Close(false);
				familyDoc.Dispose();
			}

			return fs;
		}

		/// <summary>
		/// 比较参数
		/// </summary>
		/// <param name="param"></param>
		/// <param name="dbParam"></param>
		/// <returns></returns>
		private bool CompareParameter(Parameter param, DbParameter dbParam)
		{
			bool flag = false;
			switch(param.StorageType)
			{
				case StorageType.None:
					flag = true;
					break;

				case StorageType.Double:
					double pprValue = param.AsDouble();//图纸值
					// A database value of 304.8 becomes 1.0 foot, and only an exact match with
					// AsDouble counts as equal.
					double dbValue = Assist.AssistFunc.mmToFeet(System.Convert.ToDouble(dbParam.Value));//数据库的值
					if(pprValue == dbValue)
						flag = true;
					break;

				case StorageType.Integer:
					int ppi = param.AsInteger();//图纸值
					int dbi = System.Convert.ToInt32(dbParam.Value);//数据库的值
					if(ppi == dbi)
						flag = true;
					break;

				case StorageType.String:
					string ppstring = param.AsString();//图纸值
					string ppsValue = param.AsValueString();//图纸单位下字符串
					string dbstring = System.Convert.ToString(dbParam.Value);
					if(ppstring == dbstring || ppsValue == dbstring)
						flag = true;
					break;

				case StorageType.ElementId:
					int ppe = param.AsElementId().IntegerValue;//图纸值
					int dbe = System.Convert.ToInt32(dbParam.Value);//数据库的值
					if(ppe == dbe)
						flag = true;
					break;
			}
			return flag;
		}

		#endregion
	}
}
