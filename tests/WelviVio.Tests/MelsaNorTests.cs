/*
 * Drives MelsaNor commands and forms through the fake Revit host: automatic backups on idle, batch
 * upgrade of model files, the auto-save settings form, selection inversion and per-level .nwc
 * export. Each test builds its own files in a fresh temporary folder. Where a test needs dialog
 * answers, it scripts them with a driver that is stopped in a finally block. Tests assert on the
 * files left on disk or on the document afterwards. The auto-save tests touch static state, the
 * Idling handler and the posted-command list, and clear both before returning so that later tests
 * start clean.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MelsaNor;
using MelsaNor.ExportNavisworks;
using Xunit;

namespace WelviVio.Tests
{
    public class MelsaNorTests
    {
        /// <summary>
        /// Makes a new folder per call under the shared test root, so the directory listings
        /// asserted below hold only the files made by that test.
        /// </summary>
        static string TempDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "WelviVioTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void AutoSaveDatesTheBackupAndKeepsTheNewestCopies()
        {
            var dir = TempDir();
            var host = new RevitHost.Host();
            var doc = host.UIApplication.Application.NewProjectDocument((string)null);
            doc.SaveAs(Path.Combine(dir, "proj.rvt"));
            // The backup name expected below is built from this write time, field by field and
            // without zero padding: minute 5 and second 3 appear as .5.3, not .05.03.
            File.SetLastWriteTime(doc.PathName, new DateTime(2026, 2, 1, 9, 5, 3));
            // Four earlier backups of proj plus two files of another model. The loop dates them
            // one day apart in array order, so the fourth entry is the newest of proj's old
            // copies.
            string[] older = { "proj_HY(2026.1.1.8.0.0).rvt", "proj_HY(2026.1.2.8.0.0).rvt", "proj_HY(2026.1.3.8.0.0).rvt", "proj_HY(2026.1.4.8.0.0).rvt", "other.rvt", "other_HY(2026.1.6.8.0.0).rvt" };
            for (int i = 0; i < older.Length; i++)
            {
                File.WriteAllText(Path.Combine(dir, older[i]), "");
                File.SetLastWriteTime(Path.Combine(dir, older[i]), new DateTime(2026, 1, 1 + i, 8, 0, 0));
            }
            host.UIApplication.ActiveUIDocument = new UIDocument(doc);

            var app = new AutoSaveApp();
            app.OnStartup(host.UIControlledApplication);
            // With a count of 2, only the new backup and the single newest old copy survive. The
            // first three proj backups are expected to be deleted, while other.rvt and its backup,
            // which belong to a different model, stay.
            app.SetFileCount(2);
            app.SetTimerInterval(300);
            app.SetAutoSaveMark(true);
            var backup = Path.Combine(dir, "proj_HY(2026.2.1.9.5.3).rvt");
            try
            {
                // Polls at most 300 idle passes 10 ms apart and stops as soon as the dated backup
                // appears. If it never appears, the final assert fails and shows the folder
                // listing.
                for (int i = 0; i < 300 && !File.Exists(backup); i++) { host.Idle(); Thread.Sleep(10); }
            }
            finally
            {
                // The idle handler and the posted-command list are static, so they are removed
                // here explicitly, even when the wait throws. Otherwise they would carry over into
                // the tests that run after this one.
                app.OnShutdown(host.UIControlledApplication);
                host.UIApplication.Idling -= AutoSaveApp.UIAppEvent_Idling_Handler;
                UIApplication.PostedCommands.Clear();
            }

            // An ordinal sort gives a fixed order to compare against, independent of culture and
            // of the order the file system lists files in.
            Assert.Equal(new[] { "other.rvt", "other_HY(2026.1.6.8.0.0).rvt", "proj.rvt", "proj_HY(2026.1.4.8.0.0).rvt", "proj_HY(2026.2.1.9.5.3).rvt" },
                Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
        }

        [Fact]
        public void AutoSaveRenamesRevitsBackupAndNotAnotherFileNamedAlike()
        {
            // proj_link.rvt, another model of the folder, was written after the backup's time.
            var dir = TempDir();
            var host = new RevitHost.Host();
            var doc = host.UIApplication.Application.NewProjectDocument((string)null);
            doc.SaveAs(Path.Combine(dir, "proj.rvt"));
            File.SetLastWriteTime(doc.PathName, new DateTime(2026, 2, 1, 9, 5, 3));
            // proj_link.rvt starts with the model's name and an underscore and is newer than
            // proj.rvt. The assert expects it untouched, and the backup named from proj.rvt's own
            // write time instead.
            File.WriteAllText(Path.Combine(dir, "proj_link.rvt"), "");
            File.SetLastWriteTime(Path.Combine(dir, "proj_link.rvt"), new DateTime(2026, 2, 1, 10, 0, 0));
            host.UIApplication.ActiveUIDocument = new UIDocument(doc);

            var app = new AutoSaveApp();
            app.OnStartup(host.UIControlledApplication);
            app.SetFileCount(2);
            app.SetTimerInterval(300);
            app.SetAutoSaveMark(true);
            try
            {
                // Here the wait ends on any proj_HY file, since the test only checks which file
                // received that name.
                for (int i = 0; i < 300 && Directory.GetFiles(dir, "proj_HY*").Length == 0; i++) { host.Idle(); Thread.Sleep(10); }
            }
            finally
            {
                app.OnShutdown(host.UIControlledApplication);
                host.UIApplication.Idling -= AutoSaveApp.UIAppEvent_Idling_Handler;
                UIApplication.PostedCommands.Clear();
            }

            Assert.Equal(new[] { "proj.rvt", "proj_HY(2026.2.1.9.5.3).rvt", "proj_link.rvt" },
                Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
        }

        [Fact]
        public void UpgradeFileReportsAFileThatCouldNotBeSaved()
        {
            // The target folder holds a folder named a.rvt, so a.rvt cannot be saved there.
            var source = TempDir();
            var target = TempDir();
            foreach (var name in new[] { "a.rvt", "b.rvt" })
                File.WriteAllText(Path.Combine(source, name), "<RevitDocument kind='Project' />");
            // A directory carrying the file's name makes saving a.rvt into the target fail, while
            // b.rvt can still be saved.
            Directory.CreateDirectory(Path.Combine(target, "a.rvt"));
            var uiApp = new UIApplication(new Application());

            // The first entry fills the source and target boxes, ticks the .rvt option and starts
            // the run. The second entry then answers the form with Cancel.
            var driver = TestEnv.Dialogs("UpgradeFileForm: tbSPath=" + source + "; tbDPath=" + target + "; chbRVT=true; btnStart", "UpgradeFileForm: =Cancel");
            string output;
            try
            {
                using (var form = new UpgradeFileForm(new ExternalCommandData(uiApp)))
                {
                    form.ShowDialog();
                    // The output box is read before the using block disposes of the form.
                    output = form.Controls.Find("tbOutput", true)[0].Text;
                }
            }
            finally { driver.Stop(); }

            // The saved b.rvt shows the run goes on past the failed file, and the output text must
            // report the failure next to a.rvt's name.
            Assert.True(File.Exists(Path.Combine(target, "b.rvt")));
            Assert.Contains("a.rvt保存失败", output);
        }

        [Fact]
        public void AutoSaveSettingsRefuseAnIntervalThatIsNotPositive()
        {
            // The settings file sits in the install's Data folder, which every run shares, so its
            // bytes are kept both for comparison and for restoring.
            var settings = TestEnv.Data("AutoSaveSettingFile.xml");
            var before = File.ReadAllBytes(settings);
            // Auto-save on with an interval of 0, then OK. The second entry cancels the form when
            // the refused OK leaves it open.
            var driver = TestEnv.Dialogs("AutoSaveForm: chkAutoSave=true; tbInterval=0; btnOk", "AutoSaveForm: =Cancel");
            try
            {
                // A Cancel result shows OK did not close the form, and the unchanged bytes show
                // nothing was written.
                using (var form = new AutoSaveForm())
                    Assert.Equal(System.Windows.Forms.DialogResult.Cancel, form.ShowDialog());
                Assert.Equal(before, File.ReadAllBytes(settings));
            }
            finally
            {
                driver.Stop();
                // Restored even when an assert fails, so a write made here cannot change later
                // runs.
                File.WriteAllBytes(settings, before);
            }
        }

        [Fact]
        public void InvertSelectionTakesTheViewsOtherElementsButSystems()
        {
            // A 3D view that hides wall 14, four walls and a piping system.
            var path = TestEnv.TempFile(".rvt");
            File.WriteAllText(path, "<RevitDocument kind='Project'>"
                + "<Element class='Autodesk.Revit.DB.View3D' id='1' name='{三维}' category='OST_Views'><Data key='ViewType' t='i' v='8' /><Data key='Hidden' t='ids' v='14' /></Element>"
                + string.Concat(Enumerable.Range(11, 4).Select(i => "<Element class='Autodesk.Revit.DB.Wall' id='" + i + "' name='w' category='OST_Walls' />"))
                + "<Element class='Autodesk.Revit.DB.Plumbing.PipingSystem' id='20' name='s' category='OST_PipingSystem' />"
                + "</RevitDocument>");
            var uiApp = new UIApplication(new Application());
            uiApp.ActiveUIDocument = new UIDocument(uiApp.Application.OpenDocumentFile(path));
            var selection = uiApp.ActiveUIDocument.Selection;
            // Wall 14 is both selected and hidden in the active view; wall 11 is selected and
            // visible.
            selection.SetElementIds(new[] { new ElementId(11), new ElementId(14) });

            string message = "";
            Assert.Equal(Result.Succeeded, new CmdInvertSelection().Execute(new ExternalCommandData(uiApp), ref message, new ElementSet()));
            // Inversion keeps the visible, unselected elements: 11 was selected, 14 is hidden and
            // piping system 20 is left out, which leaves 12 and 13.
            Assert.Equal(new[] { 12, 13 }, selection.GetElementIds().Select(id => id.IntegerValue).OrderBy(i => i));
        }

        [Fact]
        public void ExportNwcBoxesEachLevelWithItsOffsets()
        {
            var dir = TempDir();
            var seed = Path.Combine(dir, "seed.rvt");
            File.WriteAllText(seed, "<RevitDocument kind='Project'>"
                + "<Element class='Autodesk.Revit.DB.ViewFamilyType' id='1' name='三维视图' category='OST_Views'><Data key='ViewFamily' t='i' v='1' /></Element>"
                + "<Element class='Autodesk.Revit.DB.ViewFamilyType' id='2' name='楼层平面' category='OST_Views'><Data key='ViewFamily' t='i' v='10' /></Element>"
                + "<Element class='Autodesk.Revit.DB.WallType' id='3' name='200' category='OST_Walls'><Data key='LayerWidths' t='ds' v='0.656' /></Element>"
                + "</RevitDocument>");
            var uiApp = new UIApplication(new Application());
            var doc = uiApp.Application.OpenDocumentFile(seed);
            // 4000 mm in feet at 304.8 mm per foot, about 13.12 ft. It serves as both the level
            // spacing and the wall height, so each storey's walls reach exactly to the next level.
            double storey = 4000 / 304.8;
            using (var t = new Transaction(doc, "levels"))
            {
                t.Start();
                // Level i gets i + 1 walls, 10 ft apart, each named after its level plus an index:
                // 1F0 on 1F; 2F0 and 2F1 on 2F.
                for (int i = 0; i < 2; i++)
                {
                    var level = Level.Create(doc, i * storey);
                    level.Name = (i + 1) + "F";
                    // Each level gets its plan from view family type 2 of the seed file.
                    ViewPlan.Create(doc, new ElementId(2), level.Id);
                    for (int k = 0; k <= i; k++)
                        Wall.Create(doc, Line.CreateBound(new XYZ(0, k * 10, 0), new XYZ(20, k * 10, 0)), new ElementId(3), level.Id, storey, 0, false, false).Name = level.Name + k;
                }
                t.Commit();
            }
            uiApp.ActiveUIDocument = new UIDocument(doc);
            var output = Path.Combine(dir, "nwc");
            Directory.CreateDirectory(output);

            // Each storey's box runs from 10 mm above its level to 10 mm below the next: the walls
            // of the other storey, which touch its bounds, stay out.
            var driver = TestEnv.Dialogs("ExportSettingForm: tbBottomOffset=10; tbTopOffset=-10; 应用; 确定", "Browse For Folder: SelectedPath=" + output + "; OK");
            try { new ExportManager(new ExternalCommandData(uiApp)).Export(); }
            finally { driver.Stop(); }

            // Reads each .nwc line as tab-separated fields and takes the element name from the
            // third field.
            Func<string, string[]> names = f => File.ReadAllLines(Path.Combine(output, f)).Select(l => l.Split('\t')[2]).ToArray();
            Assert.Equal(new[] { "1F.nwc", "2F.nwc" }, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal(new[] { "1F0" }, names("1F.nwc"));
            Assert.Equal(new[] { "2F0", "2F1" }, names("2F.nwc"));
            // The seed has no 3D view, so any 3D view made for the export must be gone again
            // afterwards.
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(View3D)));
        }
    }
}
