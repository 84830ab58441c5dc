/*
 * A Revit command that asks the user for a list of family files and loads each one into the active
 * document. It prepares the working folder and points the local SQLite database path there, then
 * shows frmBatchLoadFile. It splits the form's RFA string on semicolons and, for each path, builds
 * a DbFamily and a DbFamilySymbol and calls Create on the document. A progress window appears only
 * for more than five files. A file that fails is skipped silently, any other exception is shown in
 * a message box, and the command reports Succeeded in every case.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using Document = Autodesk.Revit.DB.Document;
using WelviVio.EZu.Client;

using WelviVio.EZu.Entity;
using WelviVio.EZu.Tools;
using WelviVio.Controls;
using WelviVio.EZu.Client.BLL;
using WelviVio.EZu.Client.FamilyLib;


namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 按照历史库中族批量加载。
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [JournalingAttribute(JournalingMode.NoCommandData)]
    public class BatchLoad : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData,
            ref string message, ElementSet elements)
        {
            try
            {
                Process p = System.Diagnostics.Process.GetCurrentProcess();
                // Returns Succeeded without doing anything if no current process is found.
                if (p == null) return Result.Succeeded;
                //获取rfa目录
                string workingLocation = InitFunction.GetWorkingLocation();
                //确认存放已下载文件的文件夹是否存在，不存在建立
                System.IO.Directory.CreateDirectory(workingLocation);
                // Sets the static database path before any data access in this command.
                DAL.SQLiteLocalPub.DBFile = workingLocation + "\\HYEZu.db";
                string clienticket = LocalHost.GetTicket();

                frmBatchLoadFile frm = new frmBatchLoadFile();
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // Threshold for showing progress: 6 files show the bar and 5 do not.
                    int showPGBCount = 5;

                    string[] rfas = frm.RFA.Split(';');

                    frmPgb pgb = new frmPgb("加载文件");
                    if (rfas.Length > showPGBCount)
                    {
                        //设最大值
                        pgb.SetPgbMax(rfas.Length);
                        pgb.Show();
                        Application.DoEvents();
                    }
                    for (int i = 0; i < rfas.Length; i++)
                    {
                        if (rfas.Length > showPGBCount)
                        {
                            //设置当前服为新值
                            pgb.StepPgbValue();
                        }

                        string rfaFileName = rfas[i];
                        //处理为路径
                        try
                        {
                            System.IO.FileInfo TheFileInfo2 = new FileInfo(rfaFileName);
                            // The symbol name is the file name without its extension, e.g.
                            // "Door.rfa" gives "Door".
                            string familyName = TheFileInfo2.Name.Replace(TheFileInfo2.Extension, "");

                            // Each file is handled in its own try block, so one bad path does not
                            // stop the rest.
                            DbFamily dbFamily = new DbFamily(rfaFileName);
                            DbFamilySymbol dbFamilySymbol = new DbFamilySymbol(dbFamily, familyName);
                            dbFamilySymbol.Create(commandData.Application.ActiveUIDocument.Document);
                        }
                        catch (Exception)
                        { }
                    }

                    // The progress window is closed even when it was never shown.
                    pgb.Close();
                    Application.DoEvents();
                    HYMessageBox.Show("加载结束！");
                }
            }
            catch (Exception ex)
            {
                HYMessageBox.Show(ex.Message);
            }

            return Result.Succeeded;
        }
    }
}
