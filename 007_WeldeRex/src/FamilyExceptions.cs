namespace WeldeRex
{
    /// <summary>
    /// A problem that a check of family files found: the family's name and file path.
    /// </summary>
    public abstract class FamilyFileException
    {
        public string Name { get; private set; }
        public string Path { get; private set; }

        protected FamilyFileException(string name, string path)
        {
            Name = name;
            Path = path;
        }
    }

    /// <summary>版本问题</summary>
    public class VersionException : FamilyFileException
    {
        public VersionException(string name, string path) : base(name, path) { }
    }

    /// <summary>名称异常</summary>
    public class NameException : FamilyFileException
    {
        public NameException(string name, string path) : base(name, path) { }
    }

    /// <summary>参数问题</summary>
    public class ParamException : FamilyFileException
    {
        public ParamException(string name, string path) : base(name, path) { }
    }

    /// <summary>类别问题</summary>
    public class CategoryException : FamilyFileException
    {
        public CategoryException(string name, string path) : base(name, path) { }
    }
}
