/*
 * Handles one named type from a family file. Create finds that type in the document, or loads it
 * from the file in a transaction. Place builds on Create: single-point placement goes through
 * Revit's interactive prompt, and the other layout ways activate the type and hand it to
 * LayoutWayFactory. GetTypeParameterInfo opens the file as a separate family document, reads every
 * type's parameter values as tab-separated lines, and always closes that document without saving.
 */
using System;
using System.Collections;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.EZu.Client.FamilyLib.Assist;
using WelviVio.EZu.Entity;
using WelviVio.EZu.Entity.UnPublish;
using WelviVio.EZu.Tools.Bll;

namespace WelviVio.EZu.Client.FamilyLib
{
    /// <summary>
    /// 族文件中的一个族类型：载入、布置、读取各类型的参数。
    /// </summary>
    internal class DbFamilySymbol
    {
        private readonly DbFamily m_family;
        private readonly string m_name;

        public DbFamilySymbol(DbFamily dbFamily, string name)
        {
            m_family = dbFamily;
            m_name = name;
        }

        /// <summary>
        /// 载入族类型到文档并返回它；文档中已有时直接返回；族文件中没有该类型时返回 null
        /// </summary>
        public FamilySymbol Create(Document doc)
        {
            // Types already in the document are matched by family name and then by type name,
            // which avoids a second load.
            Family family = ElementFiltering.FindFamily(doc, m_family.Name);
            if (family != null)
            {
                foreach (ElementId id in family.GetFamilySymbolIds())
                {
                    FamilySymbol fs = doc.GetElement(id) as FamilySymbol;
                    if (fs != null && fs.Name == m_name) return fs;
                }
            }
            FamilySymbol symbol;
            using (Transaction t = new Transaction(doc, "载入族类型"))
            {
                t.Start();
                // Only this one type is loaded from the file. If the file lacks it, symbol stays
                // null, and Place turns that into an exception.
                doc.LoadFamilySymbol(m_family.RfaFile, m_name, out symbol);
                t.Commit();
            }
            return symbol;
        }

        /// <summary>
        /// 按布置方式布置族类型：单点布置逐点放置（Esc 结束），其余激活类型后交给布置方式工厂
        /// </summary>
        public void Place(UIDocument uiDoc, Document doc, Selection sel, FamilyLayWays layWay)
        {
            FamilySymbol symbol = Create(doc);
            if (symbol == null) throw new Exception("族文件中没有类型：" + m_name);
            // Every layout way except OnePoint activates the type first, because Revit needs an
            // active symbol before it can create instances from it.
            if (layWay != FamilyLayWays.OnePoint)
            {
                using (Transaction t = new Transaction(doc, "激活族类型"))
                {
                    t.Start();
                    global::Assist.RevitVersionFuncs.FamilySymbolActivate(symbol);
                    t.Commit();
                }
                LayoutWayFactory.GetLayoutWay(sel, doc, symbol, layWay).CreateInstances();
                return;
            }
            try
            {
                // The prompt repeats placement until the user presses Esc, which raises
                // OperationCanceledException. That exception is caught and treated as a normal
                // end.
                uiDoc.PromptForFamilyInstancePlacement(symbol);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// 读取族文件中各类型的参数值（以类型名为键的 T_FamilyType，FamilyParams 每行"参数名\t值"），
        /// 参数说明每行一个参数（见 ParamsDescription）
        /// </summary>
        public Hashtable GetTypeParameterInfo(Document doc, out string paramsDescription)
        {
            // The family file is opened as its own document so its FamilyManager can be read. The
            // finally block closes it without saving, even when reading throws.
            Document famDoc = doc.Application.OpenDocumentFile(m_family.RfaFile);
            try
            {
                FamilyManager fm = famDoc.FamilyManager;
                StringBuilder sbDesc = new StringBuilder();
                foreach (FamilyParameter fp in fm.Parameters)
                {
                    // One description line per parameter: name, group and display unit joined by
                    // tabs, the format GetParamsDescriptions parses.
                    sbDesc.AppendLine(new ParamsDescription { Name = fp.Definition.Name, Group = fp.Definition.ParameterGroup.ToString(), Unit = fp.DisplayUnitType.ToString() }.ToString());
                }
                paramsDescription = sbDesc.ToString();

                Hashtable htTypes = new Hashtable();
                foreach (FamilyType ft in fm.Types)
                {
                    StringBuilder sbParams = new StringBuilder();
                    foreach (FamilyParameter fp in fm.Parameters)
                    {
                        // For example, a type with width 600 gives the line "宽度\t600" followed by
                        // a newline. Parameters without a value give an empty value after the tab.
                        sbParams.Append(fp.Definition.Name).Append('\t').AppendLine(GetValue(ft, fp));
                    }
                    // Keyed by type name, so two types with the same name would leave only the
                    // last one.
                    htTypes[ft.Name] = new T_FamilyType
                    {
                        Name = ft.Name,
                        FamilyParams = sbParams.ToString(),
                        Manufacturer = GetValue(ft, fm.get_Parameter(BuiltInParameter.ALL_MODEL_MANUFACTURER)),
                        FamilyCode = GetValue(ft, fm.get_Parameter(BuiltInParameter.UNIFORMAT_CODE))
                    };
                }
                return htTypes;
            }
            finally
            {
                famDoc.Close(false);
            }
        }

        private static string GetValue(FamilyType ft, FamilyParameter fp)
        {
            // If the family lacks a built-in parameter, get_Parameter yields null, so missing
            // parameters and unset values both come out as "".
            if (fp == null || !ft.HasValue(fp)) return "";
            // String parameters return their raw text. Other storage types use AsValueString,
            // which formats the value for display, units included.
            return fp.StorageType == StorageType.String ? ft.AsString(fp) ?? "" : ft.AsValueString(fp) ?? "";
        }
    }
}
