/*
 * Answers every duplicate-type-name conflict during a copy with UseDestinationTypes, so copied
 * elements take the target document's types.
 */
using Autodesk.Revit.DB;

namespace Assist
{
    /// <summary>
    /// 复制元素遇到同名类型时不提示，直接使用目标文档中的类型
    /// </summary>
    public class HideAndAcceptDuplicateTypeNamesHandler : IDuplicateTypeNamesHandler
    {
        public DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args)
        {
            return DuplicateTypeAction.UseDestinationTypes;
        }
    }
}
