/*
 * Stores and reads the parameter definitions attached to a category in CategoryParamTable, keyed
 * by the category's GUID. Each operation opens the database's connection if it is closed, runs its
 * SQL through the database helper, and closes the connection again before returning.
 */
namespace WeldeRex
{
    using MySql.Data.MySqlClient;
    using System;
    using System.Collections.Generic;
    using System.Data;

    public class MySqlCategoryParamTable : ICategoryParamTable
    {
        private MySqlDatabase mDatabase;

        public MySqlCategoryParamTable(MySqlDatabase db)
        {
            this.mDatabase = db;
        }

        public void Add(DbCategory category, List<DbParamDefinition> cpdl)
        {
            if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }
            for (int i = 0; i < cpdl.Count; i++)
            {
                // Inserts one row per definition. A null name, unit or description is escaped and
                // stored as an empty string. An empty list inserts nothing, but the connection is
                // still opened and closed.
                this.mDatabase.ExecuteCommand(string.Format("insert into CategoryParamTable(ParamName,CategoryGUID,Unit,Description) values('{0}','{1}','{2}','{3}')", new object[] { MySqlHelper.EscapeString(cpdl[i].Name ?? string.Empty), category.Guid.ToString(), MySqlHelper.EscapeString(cpdl[i].Unit ?? string.Empty), MySqlHelper.EscapeString(cpdl[i].Description ?? string.Empty) }));
            }
            if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
            {
                this.mDatabase.Connection.Close();
            }
        }

        public List<DbParamDefinition> this[DbCategory category]
        {
            get
            {
                DbParamDefinition table;
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
                {
                    this.mDatabase.Connection.Open();
                }
                List<DbParamDefinition> list = new List<DbParamDefinition>();
                DataTable table2 = this.mDatabase.ExecQuery("select ParamName,Unit,Description from CategoryParamTable where CategoryGUID='" + category.Guid.ToString() + "'");
                // The connection is closed before the rows are walked, so the returned DataTable
                // must already hold the results.
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }
                if (table2 != null)
                {
                    for (int i = 0; i < table2.Rows.Count; i++)
                    {
                        // Only name, unit and description are stored, so each definition is
                        // rebuilt with an Invalid parameter type and group and is marked as a
                        // category parameter.
                        table = new DbParamDefinition(table2.Rows[i][0].ToString().Trim(), Autodesk.Revit.DB.ParameterType.Invalid, ParamDefinitionType.CaregoryParam, Autodesk.Revit.DB.BuiltInParameterGroup.INVALID) {
                            Unit = table2.Rows[i][1].ToString().Trim(),
                            Description = table2.Rows[i][2].ToString().Trim()
                        };
                        list.Add(table);
                    }
                }
                // When no rows match, or the query returns null, the result is an empty list
                // rather than null.
                return list;
            }
        }

        public void Remove(DbCategory category)
        {
            if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }
            // One statement deletes every parameter row of the category. The category row itself
            // is left in place.
            this.mDatabase.ExecuteCommand("delete from CategoryParamTable where CategoryGUID='" + category.Guid.ToString() + "'");
            if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
            {
                this.mDatabase.Connection.Close();
            }
        }
    }
}
