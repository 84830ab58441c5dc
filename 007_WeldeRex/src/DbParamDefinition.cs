/*
 * Describes one parameter of a category or family and maps its Revit ParameterType to the
 * StorageType Revit uses for its value. Order can only be set through SetOrder, and
 * ParamDefinitionComp sorts definitions by it, so a list sorted with that comparer follows the
 * stored order.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace WeldeRex
{
    /// <summary>
    /// A parameter definition of a category or a family; a family's parameters become the columns of
    /// its type table, in Order.
    /// </summary>
    public class DbParamDefinition
    {
        /// <summary>
        /// Stays 0 until SetOrder is called; SqliteFamilyParamTable sets it from the ParamOrder
        /// column.
        /// </summary>
        private int mOrder;

        public string Name { get; set; }
        public ParameterType ParameterType { get; set; }
        public ParamDefinitionType ParamDefinitionType { get; set; }
        public BuiltInParameterGroup BuiltInParameterGroup { get; set; }
        /// <summary>
        /// Defaults to DUT_UNDEFINED; SqliteFamilyParamTable stores the member name with ToString
        /// and parses it back with Enum.Parse.
        /// </summary>
        public DisplayUnitType DisplayUnitType { get; set; } = DisplayUnitType.DUT_UNDEFINED;
        public string CustomName { get; set; }
        public string Unit { get; set; }
        public string Description { get; set; }
        public bool Limit { get; set; }

        public int Order
        {
            get { return mOrder; }
        }

        /// <summary>
        /// How Revit stores a value of the parameter type.
        /// </summary>
        public StorageType StorageType
        {
            get
            {
                // Only the listed types map to None, String, Integer or ElementId; every other
                // type, such as a length, falls to Double.
                switch (ParameterType)
                {
                    case ParameterType.Invalid:
                        return StorageType.None;
                    case ParameterType.Text:
                    case ParameterType.URL:
                        return StorageType.String;
                    case ParameterType.Integer:
                    case ParameterType.YesNo:
                    case ParameterType.NumberOfPoles:
                        return StorageType.Integer;
                    case ParameterType.Material:
                        return StorageType.ElementId;
                    default:
                        return StorageType.Double;
                }
            }
        }

        /// <summary>
        /// Unit, CustomName, Description and Limit are left for the caller to set after
        /// construction.
        /// </summary>
        public DbParamDefinition(string name, ParameterType parameterType, ParamDefinitionType paramDefinitionType, BuiltInParameterGroup group)
        {
            Name = name;
            ParameterType = parameterType;
            ParamDefinitionType = paramDefinitionType;
            BuiltInParameterGroup = group;
        }

        public void SetOrder(int order)
        {
            mOrder = order;
        }
    }

    /// <summary>
    /// Orders definitions by Order.
    /// </summary>
    public class ParamDefinitionComp : IComparer<DbParamDefinition>
    {
        /// <summary>
        /// Neither argument may be null. Equal Orders compare as 0, and List.Sort is not stable, so
        /// definitions that share an Order can end up in any order.
        /// </summary>
        public int Compare(DbParamDefinition x, DbParamDefinition y)
        {
            return x.Order.CompareTo(y.Order);
        }
    }
}
