using System.Collections.Generic;

namespace WeldeRex
{
    /// <summary>
    /// A type (规格) of a library family: the values of its row in the family's type table.
    /// </summary>
    public class DbFamilySymbol
    {
        private FamilyLibDatabase mDatabase;

        public DbFamily Family { get; private set; }
        public string Name { get; private set; }
        public List<DbParameter> Params { get; } = new List<DbParameter>();

        public DbFamilySymbol(DbFamily family, string name)
        {
            Family = family;
            Name = name;
        }

        public void SetDatabase(FamilyLibDatabase db)
        {
            mDatabase = db;
        }
    }

    /// <summary>
    /// A parameter value of a type, with its definition.
    /// </summary>
    public class DbParameter
    {
        public DbParamDefinition ParamDefinition { get; private set; }
        public object Value { get; set; }

        public DbParameter(DbParamDefinition paramDefinition, object value)
        {
            ParamDefinition = paramDefinition;
            Value = value;
        }
    }
}
