// Stand-in for the desktop session that outlives Revit: a program that an add-in starts (004 starts
// Bin\AutoUpdate.exe /s when Revit closes) keeps its display after Revit has ended. The host waits for
// the processes it started (at most a minute) before it ends, so that xvfb-run keeps the display for them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace RevitHost
{
    internal static class ChildProcesses
    {
        public static void Wait()
        {
            string self = Process.GetCurrentProcess().Id.ToString();
            var until = DateTime.Now.AddMinutes(1);
            var seen = new HashSet<string>();
            for (List<string> running; (running = Running(self)).Count > 0; Thread.Sleep(100))
            {
                foreach (var p in running)
                    if (seen.Add(p)) Console.WriteLine("[host] waiting for " + p);
                if (DateTime.Now > until) { Console.WriteLine("[host] still running: " + string.Join(", ", running)); return; }
            }
            foreach (var p in seen) Console.WriteLine("[host] ended: " + p);
        }

        private static List<string> Running(string parent)
        {
            var list = new List<string>();
            if (!Directory.Exists("/proc")) return list;
            foreach (var dir in Directory.GetDirectories("/proc"))
            {
                try
                {
                    string stat = File.ReadAllText(dir + "/stat");
                    string[] f = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
                    if (f[1] == parent && f[0] != "Z")
                        list.Add(Path.GetFileName(dir) + " " + File.ReadAllText(dir + "/cmdline").Replace('\0', ' ').Trim());
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            return list;
        }
    }
}
