/*
 * Keeps lamp utilization-factor settings in static properties and forwards lookups to
 * DataPublicMethod. Most entry points first store the database type and connection string, which
 * the connection helpers later read from these shared statics, so calls depend on one another. The
 * table-name methods show LYXSTableForm modally and hand back LampName only when it closes with
 * Yes. DataUtilizationStruct and the enums carry values between these parts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LampUseFactorManager
{
    public class UtilizationFactor
    {
        private static string connStr;
        private static DatabaseType databaseType;
        private static int lampId;
        private static int editId;
        private static string lampName;

        public static string ConnStr
        {
            get { return connStr; }
            set { connStr = value; }
        }

        public static DatabaseType DatabaseType
        {
            get { return databaseType; }
            set { databaseType = value; }
        }

        public static int LampId
        {
            get { return lampId; }
            set { lampId = value; }
        }

        public static int EditId
        {
            get { return editId; }
            set { editId = value; }
        }

        public static string LampName
        {
            get { return lampName; }
            set { lampName = value; }
        }

        public UtilizationFactor()
        {
        }

        /// <summary>
        /// The constructor writes the static properties, so every instance shares them; eID is
        /// passed by ref but only read.
        /// </summary>
        public UtilizationFactor(DatabaseType dbType, string connStr, ref int eID)
        {
            DatabaseType = dbType;
            ConnStr = connStr;
            EditId = eID;
        }

        /// <summary>
        /// An empty id string from the lookup gives -1; non-numeric text makes Convert.ToInt32
        /// throw.
        /// </summary>
        public static int GetEidByLampName(DatabaseType dbType, string connStr, string lampName)
        {
            DatabaseType = dbType;
            ConnStr = connStr;
            string id = DataPublicMethod.GetLampIdByLampName(lampName);
            if (id != "")
            {
                return Convert.ToInt32(id);
            }
            return -1;
        }

        /// <summary>
        /// eID is passed by ref but only read here, as in GetRcr_Ri.
        /// </summary>
        public static List<DataGroup> GetFactorList(DatabaseType dbType, string connStr, ref int eID)
        {
            DatabaseType = dbType;
            ConnStr = connStr;
            return DataPublicMethod.GetFactorTable(eID);
        }

        public static string GetRcr_Ri(DatabaseType dbType, string connStr, ref int eID)
        {
            DatabaseType = dbType;
            ConnStr = connStr;
            return DataPublicMethod.GetRcr_ri(eID);
        }
        
        /// <summary>
        /// Any dialog result other than Yes, such as Cancel or closing the form, yields "".
        /// </summary>
        public static string GetUtilizationFactorTableName(DatabaseType dbType, string connStr)
        {
            DatabaseType = dbType;
            ConnStr = connStr;
            LYXSTableForm tableNameSelectForm = new LYXSTableForm();
            DialogResult sender = tableNameSelectForm.ShowDialog();

            if (sender == DialogResult.Yes)
            {
                return LampName;
            }
            return "";
        }
        /// <summary>
        /// Also stores lampId in the static LampId before the form is shown.
        /// </summary>
        public static string GetUtilizationFactorTableName(DatabaseType dbType, string connStr,int lampId)
        {
            DatabaseType = dbType;
            ConnStr = connStr;
            LampId = lampId;
            LYXSTableForm tableNameSelectForm = new LYXSTableForm();
            DialogResult sender = tableNameSelectForm.ShowDialog();

            if (sender == DialogResult.Yes)
            {
                return LampName;
            }
            return "";
        }
        /// <summary>
        /// Returns the static LampName as it stands; none of the arguments are read.
        /// </summary>
        public static string GetUtilizationFactor(DatabaseType dbType, string connStr, Guid familyGUID,ref int eID)
        {
            return LampName;
        }

        /// <summary>
        /// Forwards both connection descriptions unchanged and returns DataPublicMethod's bool; it
        /// does not set ConnStr or DatabaseType itself.
        /// </summary>
        public static bool DataDownloadServer(DatabaseType LocalDbType, string local,
        DatabaseType serverDbType,string server)
        {
            return DataPublicMethod.DataUpOrDownloadServer(LocalDbType, local, serverDbType, server);
        }
    }

    /// <summary>
    /// Bundles one RCR_RI string, a DataGroup and its value string, all set by the constructor.
    /// </summary>
    public class DataUtilizationStruct
    {
        #region property
        private string rCR_RI;
        public string RCR_RI
        {
            get { return rCR_RI; }
            set { rCR_RI = value; }
        }

        private DataGroup dataGroupValue;

        public DataGroup DataGroupValue
        {
            get { return dataGroupValue; }
            set { dataGroupValue = value; }
        }

        private string value;

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        private Dictionary<DataGroup, string> groupAndValueDic;

        #endregion
        public DataUtilizationStruct(DataGroup dg, string rcr_ri, string value)
        {
            RCR_RI = rcr_ri;
            DataGroupValue = dg;
            Value = value;
        }
    }

    public enum DatabaseType { Local, User, Server, LocalProject, Company } //数据库类型类型

    /// <summary>
    /// None is pinned to 0, so Add, Edit and Remove take 1, 2 and 3.
    /// </summary>
    public enum EditType { None=0, Add, Edit, Remove  } //操作类型

    public enum DatabaseUPDown { up, down } //数据上传下载

    public enum DBType { SQLITE, SQLSERVER }

}
