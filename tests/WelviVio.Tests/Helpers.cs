using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelviVio.Tests
{
    /// <summary>Shared setup: the install folder, temporary files, the host's dialog driver.</summary>
    static class TestEnv
    {
        public static string Root { get { return Path.GetDirectoryName(Path.GetDirectoryName(typeof(TestEnv).Assembly.Location)); } }
        public static string Data(string name) { return Path.Combine(Root, "Data", name); }

        public static string TempFile(string extension)
        {
            var dir = Path.Combine(Path.GetTempPath(), "WelviVioTests");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>Answers dialogs as the host does, with the given script entries.</summary>
        public static RevitHost.DialogDriver Dialogs(params string[] script) { return new RevitHost.DialogDriver(script); }
    }
}
