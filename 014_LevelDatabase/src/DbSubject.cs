using System;

namespace LevelDatabase
{
    /// <summary>
    /// The subject of a library, the root of its category tree.
    /// </summary>
    public class DbSubject : Parent
    {
        public string Version { get; set; }

        public DbSubject(string name, Guid id)
        {
            mName = name;
            mGuid = id;
        }
    }
}
