/*
 * Plain data holder for an id, name, numeric type id, parent id and password; the constructor sets
 * all five properties, which stay publicly settable afterwards.
 */
namespace DBService
{
    public class AdModel
    {
        /// <summary>
        /// The pwd argument is stored in Password; no property is checked, so null or empty strings
        /// are kept as given.
        /// </summary>
        public AdModel(string id, string name,int typeId, string parentId,string pwd)
        {
            Id = id;
            Name = name;
            TypeId = typeId;
            ParentId = parentId;
            Password = pwd;
        }

        public string Id
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public int TypeId
        {
            get;
            set;
        }
        public string ParentId
        {
            get;
            set;
        }
        public string Password
        {
            get;
            set;
        }
    }
}
