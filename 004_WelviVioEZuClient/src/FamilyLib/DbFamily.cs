/*
 * Loads the families stored in .rfa files into a Revit document, naming each family after its
 * file. A family already in the document with the same name is reused, so the file is read only
 * when no such family exists. The load runs inside its own transaction, so the document must not
 * already have one open.
 */
using System.IO;
using Autodesk.Revit.DB;
using WelviVio.EZu.Client.FamilyLib.Assist;

namespace WelviVio.EZu.Client.FamilyLib
{
    /// <summary>
    /// 族文件（*.rfa），族名为文件名。
    /// </summary>
    internal class DbFamily
    {
        public string RfaFile { get; private set; }

        public string Name
        {
            get { return Path.GetFileNameWithoutExtension(RfaFile); }
        }

        public DbFamily(string rfaFile)
        {
            RfaFile = rfaFile;
        }

        /// <summary>
        /// 载入族到文档；文档中已有同名的族时返回该族
        /// </summary>
        public Family Load(Document doc)
        {
            Family family = ElementFiltering.FindFamily(doc, Name);
            if (family != null) return family;
            using (Transaction t = new Transaction(doc, "载入族"))
            {
                t.Start();
                // The loaded family comes back through the out parameter.
                doc.LoadFamily(RfaFile, out family);
                t.Commit();
            }
            return family;
        }
    }
}
