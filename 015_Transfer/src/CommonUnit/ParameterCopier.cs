/*
 * Copies a family instance's double, integer and string parameter values by name onto another
 * instance.
 */
using Autodesk.Revit.DB;

namespace Transfer.CommonUnit
{
    /// <summary>
    /// 复制族实例的参数值
    /// </summary>
    public static class ParameterCopier
    {
        /// <summary>
        /// 源实例的数值、文字参数按名称抄到目标实例的同名可写参数；标高等图元参数属于原位置，不抄
        /// </summary>
        public static void CopyParameters(FamilyInstance source, ref FamilyInstance target)
        {
            foreach (Parameter parameter in source.Parameters)
            {
                Parameter targetParameter = target.LookupParameter(parameter.Definition.Name);
                // A parameter is skipped when the target has no writable parameter of that name,
                // the source has no value, or the storage types differ, so Set is never given a
                // mismatched type.
                if (targetParameter == null || targetParameter.IsReadOnly || !parameter.HasValue || targetParameter.StorageType != parameter.StorageType)
                    continue;
                // Storage types other than the three below fall through, and the target keeps its
                // own value for them.
                if (parameter.StorageType == StorageType.Double)
                    targetParameter.Set(parameter.AsDouble());
                else if (parameter.StorageType == StorageType.Integer)
                    targetParameter.Set(parameter.AsInteger());
                else if (parameter.StorageType == StorageType.String)
                    targetParameter.Set(parameter.AsString());
            }
        }
    }
}
