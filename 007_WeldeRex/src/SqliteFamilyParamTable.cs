/*
 * Saves and loads the parameter definitions of each family in FamilyParamTable, keyed by the
 * family Guid. Enums are stored by member name, and the definition kind is stored as its integer
 * value. Read turns them back with Enum.Parse and a cast, so a stored name that is no longer a
 * member makes reading throw. Add skips any definition that is not a family, type or instance
 * parameter. Only the quoting of the Limit column changes with the connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Autodesk.Revit.DB;
using MySql.Data.MySqlClient;

namespace WeldeRex
{
    /// <summary>
    /// The parameter definitions of the families, one row per family and parameter name; ParamId
    /// is the kind (0 family, 1 type, 2 instance parameter). The type tables of every library read
    /// it through this class, so its statements suit SQLite, MySQL and SQL Server alike.
    /// </summary>
    public class SqliteFamilyParamTable : IFamilyParamTable
    {
        private FamilyLibDatabase mDatabase;

        public SqliteFamilyParamTable(FamilyLibDatabase db)
        {
            mDatabase = db;
        }

        /// <summary>
        /// Only family, type and instance parameters are kept.
        /// </summary>
        public bool Add(DbFamily family, List<DbParamDefinition> pdList, DbTransaction tr)
        {
            // Limit is a reserved word in MySQL and SQLite, so it must be quoted. MySQL takes
            // backticks, not brackets.
            string limit = mDatabase.Connection is MySqlConnection ? "`Limit`" : "[Limit]";
            foreach (DbParamDefinition pd in pdList)
            {
                // Category parameters and any other kind are dropped without notice, and Add still
                // returns true.
                if (pd.ParamDefinitionType != ParamDefinitionType.FamilyParam && pd.ParamDefinitionType != ParamDefinitionType.TypeParam && pd.ParamDefinitionType != ParamDefinitionType.InstanceParam)
                {
                    continue;
                }
                // One insert per definition; with tr, they all join the caller's transaction.
                // Order is stored as it is, so definitions never given SetOrder all save as 0.
                mDatabase.ExecParamCommand("insert into FamilyParamTable(FamilyGUID,ParamName,ParamId,CustomName,ParamOrder,Unit," + limit + ",ParamType,BuiltInParameterGroup,DisplayUnitType,Description) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10)", tr,
                    family.Guid.ToString(), pd.Name, (int)pd.ParamDefinitionType, pd.CustomName ?? "", pd.Order, pd.Unit ?? "", pd.Limit ? 1 : 0,
                    pd.ParameterType.ToString(), pd.BuiltInParameterGroup.ToString(), pd.DisplayUnitType.ToString(), pd.Description ?? "");
            }
            return true;
        }

        public void Remove(DbParamDefinition paramDef, DbFamily family)
        {
            // Runs without a transaction; if the name is stored twice, every matching row is
            // removed.
            mDatabase.ExecParamCommand("delete from FamilyParamTable where FamilyGUID=@p0 and ParamName=@p1", null, family.Guid.ToString(), paramDef.Name);
        }

        public void Remove(DbFamily family, DbTransaction tr)
        {
            mDatabase.ExecParamCommand("delete from FamilyParamTable where FamilyGUID=@p0", tr, family.Guid.ToString());
        }

        /// <summary>
        /// The first definition of that name; null when there is none or it cannot be read.
        /// </summary>
        public DbParamDefinition this[DbFamily family, string pName]
        {
            get
            {
                // Any failure, in the query or in parsing a row, returns null instead of throwing.
                try
                {
                    List<DbParamDefinition> list = Read(mDatabase.ExecParamQuery("select * from FamilyParamTable where ParamName=@p0 and FamilyGUID=@p1", pName, family.Guid.ToString()));
                    return list.Count > 0 ? list[0] : null;
                }
                catch
                {
                    return null;
                }
            }
        }

        public List<DbParamDefinition> this[DbFamily family]
        {
            // Rows come back in the query's order, not sorted by ParamOrder; sort them with
            // ParamDefinitionComp to get column order.
            get { return Read(mDatabase.ExecParamQuery("select * from FamilyParamTable where FamilyGUID=@p0", family.Guid.ToString())); }
        }

        private List<DbParamDefinition> Read(DataTable dt)
        {
            List<DbParamDefinition> list = new List<DbParamDefinition>();
            for (int i = 0; dt != null && i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                // Enum.Parse throws on a name that is not a member. ParamId is cast without a
                // check, so an unknown number becomes an unnamed enum value.
                DbParamDefinition pd = new DbParamDefinition(row["ParamName"].ToString().Trim(),
                    (ParameterType)Enum.Parse(typeof(ParameterType), row["ParamType"].ToString()),
                    (ParamDefinitionType)Convert.ToInt32(row["ParamId"]),
                    (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), row["BuiltInParameterGroup"].ToString()));
                pd.CustomName = row["CustomName"].ToString().Trim();
                pd.SetOrder(Convert.ToInt32(row["ParamOrder"]));
                pd.Unit = row["Unit"].ToString().Trim();
                pd.Limit = Convert.ToBoolean(row["Limit"]);
                pd.DisplayUnitType = (DisplayUnitType)Enum.Parse(typeof(DisplayUnitType), row["DisplayUnitType"].ToString());
                pd.Description = row["Description"].ToString().Trim();
                list.Add(pd);
            }
            return list;
        }
    }

    /// <summary>
    /// SQL Server's family parameter table: the same statements.
    /// </summary>
    public class SqlServerFamilyParamTable : SqliteFamilyParamTable
    {
        /// <summary>
        /// Accepts only a SqlServerDatabase, but reads and writes exactly as the base class does.
        /// </summary>
        public SqlServerFamilyParamTable(SqlServerDatabase db) : base(db)
        {
        }
    }
}
