/*
 * Lists every family type in a document for renaming and writes the chosen new names back.
 * GetAllRenameFamilySymbols turns each FamilySymbol into a RenameFamilySymbol whose NewSymbolName
 * starts equal to the current name, then sorts the list by category name. It returns null and sets
 * Message when no type is found. GetCategoryNameList and GetRenameSymbolsByCategoryName let a
 * caller narrow that list by category, and RenameFamilySymbols assigns each NewSymbolName inside
 * one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using WelviVio.EZu.Tools.Model;
using WelviVio.Revit;
using WelviVio.Controls;

namespace WelviVio.EZu.Tools.Bll
{
    public class BatchRenameLogic
    {
        /// <summary>
        /// 消息提示
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 文档变量
        /// </summary>
        private Document doc;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="document"></param>
        public BatchRenameLogic(Document document)
        {
            doc = document;
        }
        /// <summary>
        /// 获取文档中全部族类型
        /// </summary>
        /// <returns></returns>
        public List<RenameFamilySymbol> GetAllRenameFamilySymbols()
        {
            List<RenameFamilySymbol> listFamilySymbol = new List<RenameFamilySymbol>();
            IList<Element> listElem = this.GetAllFamilySymbols();
            listFamilySymbol = this.GetAllRenameEntityList(listElem);
            // A null list means nothing was found and Message holds the reason, so callers have to
            // check for null rather than for an empty list.
            if (listFamilySymbol == null)
            {
                return null;
            }
            // List.Sort is not stable, so types within one category may come out in any order.
            listFamilySymbol.Sort(new SortRenameSymbolAscending());
            return listFamilySymbol;
        }
        /// <summary>
        /// 获取重命名族类型
        /// </summary>
        /// <param name="allSymbols"></param>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        public List<RenameFamilySymbol> GetRenameSymbolsByCategoryName(List<RenameFamilySymbol> allSymbols, string categoryName)
        {
            List<RenameFamilySymbol> listRenameSymbol = new List<RenameFamilySymbol>();
            foreach (RenameFamilySymbol rs in allSymbols)
            {
                // Matching is by exact, case-sensitive category name, and the input order is kept.
                if (rs.CategoryName.Equals(categoryName))
                {
                    listRenameSymbol.Add(rs);
                }
            }
            return listRenameSymbol;
        }
        /// <summary>
        /// 获取文档中全部族类型
        /// </summary>
        /// <returns></returns>
        private IList<Element> GetAllFamilySymbols()
        {
            return HYElementFilter.GetElementByClass(typeof(FamilySymbol), this.doc);
        }
        /// <summary>
        /// 创建重命名实体集
        /// </summary>
        /// <param name="listFamilySymbol"></param>
        /// <returns></returns>
        private List<RenameFamilySymbol> GetAllRenameEntityList(IList<Element> listFamilySymbol)
        {
            if (listFamilySymbol == null || listFamilySymbol.Count < 1)
            {
                Message = "未搜索到任何FamilySymbol实体！";
                return null;
            }
            List<RenameFamilySymbol> listRenSymbol = new List<RenameFamilySymbol>();
            FamilySymbol fs;
            RenameFamilySymbol renSymbol;
            foreach (Element item in listFamilySymbol)
            {
                fs = item as FamilySymbol;
                renSymbol = new RenameFamilySymbol();
                // Only the integer id is stored; RenameFamilySymbols looks the type up again by
                // it.
                renSymbol.SymbolId = fs.Id.IntegerValue;
                renSymbol.SymbolName = fs.Name;
                renSymbol.FamilyName = fs.Family.Name;
                renSymbol.CategoryName = fs.Category.Name;
                // The new name starts equal to the current name, so an entry the user leaves alone
                // is assigned the name it already has.
                renSymbol.NewSymbolName = fs.Name;
                listRenSymbol.Add(renSymbol);
            }
            return listRenSymbol;
        }
        /// <summary>
        /// 获取族类型类别集
        /// </summary>
        /// <param name="reSymbols"></param>
        /// <returns></returns>
        public List<string> GetCategoryNameList(List<RenameFamilySymbol> reSymbols)
        {
            List<string> listStrCategoryName = new List<string>();
            foreach (var item in reSymbols)
            {
                listStrCategoryName.Add(item.CategoryName);
            }
            // Duplicates are removed before sorting; for example Doors, Walls, Doors gives Doors,
            // Walls.
            listStrCategoryName = listStrCategoryName.Distinct().ToList();
            listStrCategoryName.Sort(new SortStringAscending());
            return listStrCategoryName;
        }
        /// <summary>
        /// 重命名族类型
        /// </summary>
        /// <param name="reSymbols"></param>
        public bool RenameFamilySymbols(List<RenameFamilySymbol> reSymbols)
        {
            // The return value stays true in every case; a failure shows up only as the error box
            // in the catch.
            bool b = true;
            Transaction ctrans = new Transaction(doc, "修改族类型名称");
            try
            {
                ctrans.Start();
                foreach (RenameFamilySymbol rfs in reSymbols)
                {
                    ElementId eId = new ElementId(rfs.SymbolId);
                    FamilySymbol fs = doc.GetElementById(eId) as FamilySymbol;
                    // A lookup that does not give a FamilySymbol throws here, and the catch
                    // reports it.
                    fs.Name = rfs.NewSymbolName;
                }
            }
            catch (Exception ex)
            {
                // An error ends the loop, so entries after the failing one are not renamed.
                HYMessageBox.Error(ex.Message);
            }
            finally
            {
                if (ctrans != null)
                {
                    TransactionStatus status = TransactionStatus.Uninitialized;
                    status = ctrans.GetStatus();
                    // A transaction still Started is committed even after a caught error, so
                    // renames applied before the error are kept; the Error or RolledBack states
                    // are sent to RollBack.
                    if (status == TransactionStatus.Started)
                    {
                        ctrans.Commit();
                    }
                    else if (status == TransactionStatus.Error || status == TransactionStatus.RolledBack)
                    {
                        ctrans.RollBack();
                    }
                }
            }
            return b;
        }
    }
    /// <summary>
    /// 按照首字母A-Z排列
    /// </summary>
    public class SortStringAscending : IComparer<string>
    {
        public int Compare(string first, string second)
        {
            // Uses the culture-aware comparison of string.CompareTo.
            return first.CompareTo(second);
        }
    }
    /// <summary>
    /// 按照类别的首字母A-Z排列
    /// </summary>
    public class SortRenameSymbolAscending : IComparer<RenameFamilySymbol>
    {
        public int Compare(RenameFamilySymbol first, RenameFamilySymbol second)
        {
            return first.CategoryName.CompareTo(second.CategoryName);
        }
    }
}
