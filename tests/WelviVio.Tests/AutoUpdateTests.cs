/*
 * Tests the auto-updater two ways: by calling AutoUpdateBLL on a temporary install that reads its
 * source from a file: URI folder, and by running AutoUpdate.exe under mono in silent mode. In the
 * first, the test checks which listed files are fetched, that they are copied in, and that the
 * recorded version moves on. In the second, it requires an empty or unreachable source to end the
 * process with exit code 0 within a minute.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using AutoUpdate.BLL;
using WelviVio.LIB;
using Xunit;

namespace WelviVio.Tests
{
    public class AutoUpdateTests
    {
        /// <summary>A temporary install folder whose Data\HYEZuClient.ini names the update source and version 1.0.0.</summary>
        private static string Install(string url)
        {
            var root = TestEnv.TempFile("");
            Directory.CreateDirectory(Path.Combine(root, "Data"));
            File.WriteAllText(Path.Combine(root, "Data", "HYEZuClient.ini"), "[Update]\nUrl=" + url + "\nVersion=1.0.0\n");
            return root;
        }

        [Fact]
        public void UpdateFromAFolderCopiesTheNewerFilesAndRecordsTheVersion()
        {
            var source = TestEnv.TempFile("");
            Directory.CreateDirectory(Path.Combine(source, "Data"));
            File.WriteAllText(Path.Combine(source, "Data", "New.txt"), "new");
            // Each UpdateList.txt line is "version path". With the install at 1.0.0, the test
            // expects the 1.0.0 entry to be left out and only the 1.2.0 file returned.
            File.WriteAllText(Path.Combine(source, "UpdateList.txt"), "1.0.0 Data/Old.txt\n1.2.0 Data/New.txt\n");
            // A file: URI lets the BLL read the source folder with no server running.
            var install = Install(new Uri(source).AbsoluteUri);
            var bll = new AutoUpdateBLL(install);

            Assert.True(bll.NeedUpdate());
            var dt = bll.GetUpdateFiles();
            var row = Assert.Single(dt.Rows.Cast<DataRow>());
            Assert.Equal("Data/New.txt", row["File"]);
            bll.DownloadFile((string)row["File"]);
            // SaveVersion gets the same table that listed the files. Afterwards the ini must hold
            // 1.2.0, the version of the one returned row, so a second NeedUpdate reports nothing
            // to do.
            bll.SaveVersion(dt);

            Assert.Equal("new", File.ReadAllText(Path.Combine(install, "Data", "New.txt")));
            Assert.Equal("1.2.0", IniHelper.GetSetting("Update", "Version", Path.Combine(install, "Data", "HYEZuClient.ini"), ""));
            Assert.False(bll.NeedUpdate());
        }

        [Fact]
        public void SilentStartWithNoSourceOrAnUnreachableOneExitsAtOnce()
        {
            // Two sources that offer nothing: an empty Url, and a loopback port the test expects
            // to be unreachable.
            foreach (var url in new[] { "", "http://127.0.0.1:9/" })
            {
                var install = Install(url);
                Directory.CreateDirectory(Path.Combine(install, "Bin"));
                // The exe and the library are copied from the built Bin into the temporary
                // install's own Bin, beside the Data folder that Install wrote.
                foreach (var file in new[] { "AutoUpdate.exe", "WelviVioLIB.dll" })
                    File.Copy(Path.Combine(TestEnv.Root, "Bin", file), Path.Combine(install, "Bin", file));
                var process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(install, "Bin", "AutoUpdate.exe") + "\" /s") { UseShellExecute = false });
                // The 60 s limit keeps a hung updater from stalling the suite. The process is then
                // killed, and the assertion fails with the url as its message.
                var exited = process.WaitForExit(60000);
                if (!exited) process.Kill();
                Assert.True(exited, url);
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
