/*
 * Reads an Active Directory domain over LDAP into a flat list of AdModel entries. ReadDomain binds
 * through IsConnected with the given credentials, then SyncAll hands the bound entry to
 * SyncRootOU. SyncRootOU adds the domain root, and SyncSubOU walks the tree recursively, adding
 * organizational units as type 1 and users as type 2, each with its parent's id. Ids are
 * objectGUID bytes written as hex text, which links every child to its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;

namespace DBService
{
    class DomainUtils
    {        
        /// <summary>
        /// IsConnected either returns true or throws, so a failed bind reaches the caller as an
        /// exception rather than as an empty list.
        /// </summary>
        public static List<AdModel> ReadDomain(string domainName, string userName, string userPwd)
        {
            List<AdModel> list = new List<AdModel>();
            DirectoryEntry entry = new DirectoryEntry();
            if (IsConnected(domainName, userName, userPwd, out entry))
            {
                list = SyncAll(entry);
            }
            return list;
        }

        public static Boolean IsConnected(String domainName, String userName, String userPwd, out DirectoryEntry domain)
        {
            domain = new DirectoryEntry();
            try
            {
                domain.Path = String.Format("LDAP://{0}", domainName);
                domain.Username = userName;
                domain.Password = userPwd;
                domain.AuthenticationType = AuthenticationTypes.Secure;
                // RefreshCache forces the bind with the given credentials; any failure while
                // setting up or binding is replaced by a generic exception with its own message,
                // and the original is discarded.
                domain.RefreshCache();
                return true;
            }
            catch (Exception)
            {
                throw new Exception("连接域失败。");
            }
        }

        public static List<AdModel> SyncAll(DirectoryEntry entryOU)
        {
            List<AdModel> list = new List<AdModel>();
            // The searcher runs no search; only its SearchRoot is used, and that is entryOU
            // itself.
            DirectorySearcher ouSearcher = new DirectorySearcher(entryOU, "(objectclass=organizationalUnit)");
            DirectoryEntry root = ouSearcher.SearchRoot;
            list = SyncRootOU(root);
            return list;
        }

        public static List<AdModel> SyncRootOU(DirectoryEntry entry)
        {
            //先获取根节点，获取域名
            List<AdModel> result = new List<AdModel>();
            // A root without dc or objectGUID yields an empty list; otherwise the root is added
            // with type 1 and parent id "0" before its children are walked.
            if (entry.Properties.Contains("dc") && entry.Properties.Contains("objectGUID"))
            {
                String treeName = entry.Properties["dc"][0].ToString();
                Byte[] dn = (Byte[])entry.Properties["objectGUID"][0];
                // BitConverter renders the GUID bytes as hyphen-separated hex pairs, e.g. bytes 1A
                // 2B become "1A-2B"; this string is the root's id and its children's parent id.
                String strGuid = BitConverter.ToString(dn);
                result.Add(new AdModel(strGuid, treeName, 1, "0", ""));
                SyncSubOU(entry, strGuid, result);
            }
            return result;
        }

        public static void SyncSubOU(DirectoryEntry entry,String parentId ,List<AdModel> list)
        {
            foreach (DirectoryEntry child in entry.Children)
            {
                //先判断当前节点的类型
                String ouProType = child.SchemaClassName;

                // OU=ArchD,OU=StructD,OU=MPDesign;名称
                String[] strNameArr = child.Name.Split('=');
                // Takes the text after the first '=', so "OU=ArchD" gives ArchD; a name with no
                // '=' throws, and a value holding another '=' is cut off there.
                String strName = strNameArr[1];

                //获取guide
                String id = string.Empty;
                if (child.Properties.Contains("objectGUID"))
                {
                    Byte[] dn = (Byte[])child.Properties["objectGUID"][0];
                    id = BitConverter.ToString((Byte[])dn);
                }

                // Entries without objectGUID all get the empty id, so once one such entry is in
                // the list, later ones are not added.
                Boolean isexist = list.Exists(d => { return d.Id == id; });
                switch (ouProType)
                {
                    case "organizationalUnit":
                        if (!isexist)
                        {
                            list.Add(new AdModel(id, strName, 1, parentId, ""));
                        }
                        // Only organizational units are descended into; children of any other
                        // class, together with everything beneath them, are skipped.
                        SyncSubOU(child, id, list);
                        break;
                    case "user":
                        String strAcountName = string.Empty;
                        if (child.Properties.Contains("samaccountName"))
                        {
                            // Users are named by their account name, or by an empty string when it
                            // is missing.
                            strAcountName = child.Properties["samaccountName"][0].ToString();                            
                        }
                        if (!isexist)
                        {
                            list.Add(new AdModel(id, strAcountName, 2, parentId, ""));
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
