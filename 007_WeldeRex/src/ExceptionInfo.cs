/*
 * Collects problems found by a check into four lists: version, name, parameter and category
 * problems. Each Add method wraps a name and a path in the matching problem type and appends it,
 * so duplicates are kept. IsException reports whether any list holds an entry.
 */
using System.Collections.Generic;

namespace WeldeRex
{
    /// <summary>
    /// 检索出来的错误信息结果
    /// </summary>
    public class ExceptionInfo
    {
       /// <summary>
       /// Returns true as soon as one of the four lists is non-empty, checking them in declaration
       /// order; a new instance returns false.
       /// </summary>
       public bool IsException()
        {
            if (vers.Count > 0)
                return true;
            if (names.Count > 0)
                return true;
            if (paramExceptions.Count > 0)
                return true;
            if (categorys.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// 版本问题
        /// </summary>
        public List<VersionException> vers = new List<VersionException>();

        /// <summary>
        /// 名称异常
        /// </summary>
        public List<NameException> names = new List<NameException>();

        /// <summary>
        /// 参数问题
        /// </summary>
        public List<ParamException> paramExceptions = new List<ParamException>();

        /// <summary>
        /// 类别问题
        /// </summary>
        public List<CategoryException> categorys = new List<CategoryException>();

        /// <summary>
        /// The lists are public fields, so callers may also add to them directly.
        /// </summary>
        public void AddVersionException(string name,string path)
        {
            vers.Add(new VersionException(name, path));
        }

        public void AddNameException(string name,string path)
        {
            names.Add(new NameException(name, path));
        }

        public void AddParamException(string name,string path)
        {
            paramExceptions.Add(new ParamException(name, path));
        }

        public void AddCategoryException(string name,string path)
        {
            categorys.Add(new CategoryException(name, path));
        }
    }
}
