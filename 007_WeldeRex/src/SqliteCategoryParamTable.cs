/*
 * Stores and reads the parameter names of a category, keyed by the category's Guid, through the
 * library's parameterized command and query helpers. Only the name, unit and description survive a
 * round trip. The indexer rebuilds each definition with ParameterType.Invalid and
 * BuiltInParameterGroup.INVALID, so its StorageType comes back as None.
 */
using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;

namespace WeldeRex
{
    /// <summary>
    /// The parameter definitions of the categories of a SQLite library: name, unit and description.
    /// </summary>
    public class SqliteCategoryParamTable : ICategoryParamTable
    {
        private FamilyLibDatabase mDatabase;

        public SqliteCategoryParamTable(FamilyLibDatabase db)
        {
            mDatabase = db;
        }

        public void Add(DbCategory category, List<DbParamDefinition> cpdl)
        {
            foreach (DbParamDefinition pd in cpdl)
            {
                // Each definition is a separate insert with no transaction; a null Unit or
                // Description is stored as an empty string.
                mDatabase.ExecParamCommand("insert into [CategoryParamTable]([ParamName],[CategoryGUID],[Unit],[Description]) values(@p0,@p1,@p2,@p3)", null,
                    pd.Name, category.Guid.ToString(), pd.Unit ?? "", pd.Description ?? "");
            }
        }

        public List<DbParamDefinition> this[DbCategory category]
        {
            get
            {
                List<DbParamDefinition> list = new List<DbParamDefinition>();
                DataTable dt = mDatabase.ExecParamQuery("select [ParamName],[Unit],[Description] from [CategoryParamTable] where [CategoryGUID]=@p0", category.Guid.ToString());
                // A null table from the query yields an empty list.
                for (int i = 0; dt != null && i < dt.Rows.Count; i++)
                {
                    DbParamDefinition pd = new DbParamDefinition(dt.Rows[i][0].ToString().Trim(), ParameterType.Invalid, ParamDefinitionType.CaregoryParam, BuiltInParameterGroup.INVALID);
                    pd.Unit = dt.Rows[i][1].ToString().Trim();
                    pd.Description = dt.Rows[i][2].ToString().Trim();
                    list.Add(pd);
                }
                return list;
            }
        }

        public void Remove(DbCategory category)
        {
            // Deletes every parameter row of the category at once.
            mDatabase.ExecParamCommand("delete from [CategoryParamTable] where [CategoryGUID]=@p0", null, category.Guid.ToString());
        }
    }
}
