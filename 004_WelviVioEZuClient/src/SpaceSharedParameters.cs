/*
 * Adds a shared parameter to a family document and fills in its value for every family type. Each
 * step runs in its own transaction, so neither method may be called while another transaction is
 * open on the document.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 族文档的共享参数
    /// </summary>
    internal static class SpaceSharedParameters
    {
        /// <summary>
        /// 把共享参数文件中的参数（EZuId）作为类型参数加入族文档；文件中没有参数时返回null
        /// </summary>
        public static FamilyParameter AddSharedParam(string sharedParamFile, UIApplication uiApp, Document doc)
        {
            // This changes the application-wide shared parameter file setting, and that setting
            // stays in effect after this call.
            uiApp.Application.SharedParametersFilename = sharedParamFile;
            DefinitionFile file = uiApp.Application.OpenSharedParameterFile();
            if (file == null) return null;
            // Takes the first external definition from any group in the file, so a file is
            // expected to hold the single intended parameter.
            ExternalDefinition definition = file.Groups.SelectMany(g => g.Definitions).OfType<ExternalDefinition>().FirstOrDefault();
            if (definition == null) return null;
            using (Transaction tran = new Transaction(doc, "添加共享参数"))
            {
                tran.Start();
                // Passing false for isInstance makes it a type parameter, which is why the value
                // is set per type below.
                FamilyParameter fp = doc.FamilyManager.AddParameter(definition, BuiltInParameterGroup.PG_IDENTITY_DATA, false);
                tran.Commit();
                return fp;
            }
        }

        /// <summary>
        /// 给族的每个类型设置参数值
        /// </summary>
        public static void RawSetFamilyParameterValue(Document doc, FamilyManager familyMgr, FamilyParameter fp, string value)
        {
            using (Transaction tran = new Transaction(doc, "设置参数值"))
            {
                tran.Start();
                foreach (FamilyType type in familyMgr.Types)
                {
                    // FamilyManager.Set writes to the current type, so each type has to be made
                    // current before its value is set.
                    familyMgr.CurrentType = type;
                    familyMgr.Set(fp, value);
                }
                tran.Commit();
            }
        }
    }
}
