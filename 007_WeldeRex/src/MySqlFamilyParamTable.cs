/*
 * Saves and loads a family's parameter definitions in FamilyParamTable, one row per parameter
 * keyed by family GUID and parameter name. Add writes a list inside the caller's transaction. The
 * two indexers read one definition or all of them back, open and close the shared connection
 * themselves, and rebuild DbParamDefinition objects. The parameter kind is stored as a number in
 * ParamId. Revit enum values are stored by name and parsed back with Enum.Parse. Text fields go
 * through Escape before being formatted into SQL literals.
 */
using Autodesk.Revit.DB;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace WeldeRex
{
    public class MySqlFamilyParamTable : IFamilyParamTable
    {
        /// <summary>
        /// Shared database wrapper whose Connection state these methods open and close around their
        /// own queries.
        /// </summary>
        private FamilyLibDatabase mDatabase;

        public MySqlFamilyParamTable(FamilyLibDatabase db)
        {
            this.mDatabase = db;
        }

        //转义SQL字符串
        private static string Escape(string value)
        {
            // Passes null through unchanged; string.Format then renders that null as an empty
            // string, so a missing name is stored as ''. Other text has its quote and backslash
            // characters escaped, so a name such as Door's Width stays inside its quoted literal.
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        //将一个参数表(DbParamDefinition列表)添加到DbFamily实例的FamilyParamTable中
        public bool Add(DbFamily family, List<DbParamDefinition> pdList, DbTransaction tr)
        {
            try
            {
                // An empty list inserts nothing and returns true; a null list throws, and the
                // catch rethrows it.
                foreach (DbParamDefinition paramDef in pdList)//pdList参数列表
                {
                    int limit;//参数是否被锁定
                    // Limit is written as an unquoted 1 or 0 and read back with Convert.ToBoolean.
                    if (paramDef.Limit)
                        limit = 1;
                    else
                        limit = 0;

                    // ParamId records the kind as "0" for family, "1" for type and "2" for
                    // instance parameters. The indexers cast that number straight to
                    // ParamDefinitionType, so these digits must match that enum's numeric values.
                    // A definition of any other kind is skipped without an insert.
                    if (paramDef.ParamDefinitionType == ParamDefinitionType.FamilyParam)//判断是否是族参数  FamilyPara
                    {
                        // ParameterType, BuiltInParameterGroup and DisplayUnitType are formatted
                        // by enum member name, so the stored text must stay a valid name for
                        // Enum.Parse when read back. ParamOrder is stored quoted and read back
                        // with Convert.ToInt32.
                        this.mDatabase.ExecuteCommand(string.Format("insert into FamilyParamTable(FamilyGUID,ParamName,ParamId,CustomName,ParamOrder,Unit,`Limit`,ParamType,BuiltInParameterGroup,DisplayUnitType,Description) values ('{0}','{1}','{2}','{3}','{4}','{5}',{6},'{7}','{8}','{9}','{10}')",
                            family.Guid.ToString(), Escape(paramDef.Name), "0", Escape(paramDef.CustomName), paramDef.Order, Escape(paramDef.Unit), limit, paramDef.ParameterType, paramDef.BuiltInParameterGroup, paramDef.DisplayUnitType, Escape(paramDef.Description)), tr);
                    }
                    else if (paramDef.ParamDefinitionType == ParamDefinitionType.TypeParam)//判断是否是类型族参数 TypePara
                    {
                        this.mDatabase.ExecuteCommand(string.Format("insert into FamilyParamTable(FamilyGUID,ParamName,ParamId,CustomName,ParamOrder,Unit,`Limit`,ParamType,BuiltInParameterGroup,DisplayUnitType,Description) values ('{0}','{1}','{2}','{3}','{4}','{5}',{6},'{7}','{8}','{9}','{10}')",
                            family.Guid.ToString(), Escape(paramDef.Name), "1", Escape(paramDef.CustomName), paramDef.Order, Escape(paramDef.Unit), limit, paramDef.ParameterType, paramDef.BuiltInParameterGroup, paramDef.DisplayUnitType, Escape(paramDef.Description)), tr);
                    }
                    else if (paramDef.ParamDefinitionType == ParamDefinitionType.InstanceParam)//判断是否是实例族参数
                    {
                        // Instance parameters are stored with DisplayUnitType like the other kinds.
                        this.mDatabase.ExecuteCommand(string.Format("insert into FamilyParamTable(FamilyGUID,ParamName,ParamId,CustomName,ParamOrder,Unit,`Limit`,ParamType,BuiltInParameterGroup,DisplayUnitType,Description) values ('{0}','{1}','{2}','{3}','{4}','{5}',{6},'{7}','{8}','{9}','{10}')",
                            family.Guid.ToString(), Escape(paramDef.Name), "2", Escape(paramDef.CustomName), paramDef.Order, Escape(paramDef.Unit), limit, paramDef.ParameterType, paramDef.BuiltInParameterGroup, paramDef.DisplayUnitType, Escape(paramDef.Description)), tr);
                    }
                }
                // Returns true once every insert has run; any database error propagates out
                // through the rethrow instead.
                return true;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }

        //移除指定名称的参数
        public void Remove(DbParamDefinition paramDef, DbFamily family)
        {
            // Runs without a transaction, on a connection opened here if needed and closed again
            // on both success and failure.
            if (this.mDatabase.Connection.State == ConnectionState.Closed)
            {
                mDatabase.Connection.Open();
            }
            try
            {
                // Removes every row with this GUID and name, so duplicate rows for one parameter
                // go together.
                this.mDatabase.ExecuteCommand("delete from FamilyParamTable where FamilyGUID='" + family.Guid.ToString() + "' and ParamName='" + Escape(paramDef.Name) + "'");
                if (this.mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (this.mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw (ex);
            }
        }

        //移除指定DbFamily实例的数据表
        public void Remove(DbFamily family, DbTransaction tr)
        {
            try
            {
                this.mDatabase.ExecuteCommand("delete from FamilyParamTable where FamilyGUID='" + family.Guid.ToString() + "'", tr);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }

        //根据族guid和pName获取该族的参数数据表，表中没有数据时返回null
        public DbParamDefinition this[DbFamily family, string pName]
        {
            get
            {
                //检测连接状况
                if (this.mDatabase.Connection.State == ConnectionState.Closed)
                {
                    // The connection is closed right after the query, before the rows are parsed
                    // below, so a parse failure leaves it closed.
                    mDatabase.Connection.Open();
                }
                try
                {
                    DbParamDefinition paramDef = null;
                    // The name is escaped and quoted, while the GUID text is inlined as it is.
                    DataTable rowSet = mDatabase.ExecQuery(string.Format("select ParamName,ParamType,ParamId,ParamOrder,`Limit`,Description,CustomName,Unit,BuiltInParameterGroup,DisplayUnitType from FamilyParamTable where ParamName='{0}' and FamilyGUID='{1}'", Escape(pName), family.Guid.ToString()));
                    if (mDatabase.Connection.State == ConnectionState.Open)
                    {
                        mDatabase.Connection.Close();
                    }
                    //从读到的数据表中读取信息，并将信息依次添加到创建的相应参数表
                    if (rowSet != null && rowSet.Rows.Count > 0)
                    {
                        string name = rowSet.Rows[0]["ParamName"].ToString().Trim();
                        // ParamId holds the 0/1/2 code written by Add, cast straight to the enum.
                        ParamDefinitionType type = (ParamDefinitionType)Convert.ToInt32(rowSet.Rows[0]["ParamId"]);
                        string customName = rowSet.Rows[0]["CustomName"].ToString().Trim();
                        int order = Convert.ToInt32(rowSet.Rows[0]["ParamOrder"]);
                        string unit = rowSet.Rows[0]["Unit"].ToString().Trim();
                        bool limit = Convert.ToBoolean(rowSet.Rows[0]["Limit"]);
                        // Enum.Parse throws on a name the enum does not define, and the catch
                        // below then makes the whole lookup return null.
                        ParameterType paramType = (ParameterType)Enum.Parse(typeof(ParameterType), rowSet.Rows[0]["ParamType"].ToString());
                        BuiltInParameterGroup builtInParamGroup = (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), rowSet.Rows[0]["BuiltInParameterGroup"].ToString());
                        DisplayUnitType displayUnitType = (DisplayUnitType)Enum.Parse(typeof(DisplayUnitType), rowSet.Rows[0]["DisplayUnitType"].ToString());
                        string description = rowSet.Rows[0]["Description"].ToString().Trim();
                        // The kind, type and group go to the constructor; the order is applied
                        // through SetOrder, and the remaining fields are assigned afterwards.
                        paramDef = new DbParamDefinition(name, paramType, type, builtInParamGroup);
                        paramDef.CustomName = customName;
                        paramDef.SetOrder(order);
                        paramDef.Unit = unit;
                        paramDef.Limit = limit;
                        paramDef.DisplayUnitType = displayUnitType;
                        paramDef.Description = description;
                    }
                    return paramDef;
                }
                catch
                {
                    if (mDatabase.Connection.State == ConnectionState.Open)
                    {
                        mDatabase.Connection.Close();
                    }
                    // Any failure in the query or in the conversions gives null, the same result
                    // as a missing parameter.
                    return null;
                }
            }
        }

        //以列表形式返回族中所有参数
        public List<DbParamDefinition> this[DbFamily family]
        {
            get
            {
                //检测连接状况
                if (this.mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }
                List<DbParamDefinition> paramList = new List<DbParamDefinition>();//创建参数表对象
                // There is no ORDER BY, so the list follows the row order the database returns,
                // not ParamOrder.
                DataTable rowSet = mDatabase.ExecQuery(string.Format("select ParamName,ParamType,ParamId,CustomName,ParamOrder,Unit,`Limit`,BuiltInParameterGroup,DisplayUnitType,Description from FamilyParamTable where FamilyGUID='{0}'", family.Guid.ToString()));
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                // A null table or zero rows yields an empty list, never null.
                if (rowSet != null)
                {
                    for (int i = 0; i < rowSet.Rows.Count; i++)
                    {
                        string name = rowSet.Rows[i]["ParamName"].ToString().Trim();
                        // Same per-row conversions as the single-parameter indexer. Here there is
                        // no try/catch, though, so a bad stored value throws to the caller instead
                        // of returning null.
                        ParamDefinitionType type = (ParamDefinitionType)Convert.ToInt32(rowSet.Rows[i]["ParamId"]);
                        string customName = rowSet.Rows[i]["CustomName"].ToString().Trim();
                        int order = Convert.ToInt32(rowSet.Rows[i]["ParamOrder"]);
                        string unit = rowSet.Rows[i]["Unit"].ToString().Trim();
                        bool limit = Convert.ToBoolean(rowSet.Rows[i]["Limit"]);
                        ParameterType paramType = (ParameterType)Enum.Parse(typeof(ParameterType), rowSet.Rows[i]["ParamType"].ToString());
                        BuiltInParameterGroup builtInParamGroup = (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), rowSet.Rows[i]["BuiltInParameterGroup"].ToString());
                        DisplayUnitType displayUnitType = (DisplayUnitType)Enum.Parse(typeof(DisplayUnitType), rowSet.Rows[i]["DisplayUnitType"].ToString());
                        string description = rowSet.Rows[i]["Description"].ToString().Trim();
                        DbParamDefinition paramDef = new DbParamDefinition(name, paramType, type, builtInParamGroup);
                        paramDef.CustomName = customName;
                        paramDef.SetOrder(order);
                        paramDef.Unit = unit;
                        paramDef.Limit = limit;
                        paramDef.DisplayUnitType = displayUnitType;
                        paramDef.Description = description;
                        paramList.Add(paramDef);//将参数存入参数列表
                    }
                }
                // Each row becomes one new DbParamDefinition, added in the order read.
                return paramList;
            }
        }
    }
}
