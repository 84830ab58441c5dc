namespace LevelDatabase
{
    /// <summary>
    /// An object offered for import; Add tells whether it is taken.
    /// </summary>
    public class ObjectForAdd
    {
        public DbObject dbObject;
        public bool Add = true;

        public ObjectForAdd(DbObject dbObject)
        {
            this.dbObject = dbObject;
        }

        public override string ToString()
        {
            return dbObject.Name;
        }
    }
}
