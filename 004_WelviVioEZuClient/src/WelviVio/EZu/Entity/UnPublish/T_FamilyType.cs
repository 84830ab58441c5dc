/*
 * Holds eight values in private fields, each behind a get/set property that stores and returns it
 * unchanged. Ints start at 0 and strings at null until set.
 */
using System;

namespace WelviVio.EZu.Entity.UnPublish
{
    class T_FamilyType
    {
        private int id;
        private string name;
        private string descreption;
        private int version;
        private int familyId;
        private string familyParams;
        private string manufacturer;
        private string familyCode;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Descreption
        {
            get { return descreption; }
            set { descreption = value; }
        }

        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// FamilyId is a plain int and holds no reference to another object, so nothing here checks
        /// that a matching record exists.
        /// </summary>
        public int FamilyId
        {
            get { return familyId; }
            set { familyId = value; }
        }

        /// <summary>
        /// FamilyParams is kept as one unparsed string, so callers handle any format inside it.
        /// </summary>
        public string FamilyParams
        {
            get { return familyParams; }
            set { familyParams = value; }
        }

        public string Manufacturer
        {
            get { return manufacturer; }
            set { manufacturer = value; }
        }

        public string FamilyCode
        {
            get { return familyCode; }
            set { familyCode = value; }
        }
    }
}
