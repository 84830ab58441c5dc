// Stand-in for the Revit host program (Revit.exe): only the host's part. It reads .addin
// manifests, starts each application (OnStartup), opens a document (the stand-in's XML file)
// or makes a new one, runs command classes or the commands behind ribbon buttons with
// ExternalCommandData, feeds picks and dialog answers from its command line, raises Idling,
// carries out posted commands and external events, saves the document and shuts the
// applications down (OnShutdown), printing each result and message.
//
//   Revit.exe [--addin FILE]... [--doc FILE | --new project|family] [--view ID] [--select ID,ID]
//             [--cmd ASSEMBLY.dll:Namespace.Class | --button NAME]... [--pick PICK]...
//             [--answer TaskDialogResult]... [--ui "Form: action; ..."]... [--run SECONDS]
//             [--save FILE] [--ribbon]
//   PICK: element:ID[@X,Y,Z] | elements:ID,ID,... | point:X,Y,Z | box:X,Y,Z:X,Y,Z  (feet)
//   --ui entries given before a --pick that are for an open modeless window act before that pick.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WinForms = System.Windows.Forms;

namespace RevitHost
{
    /// <summary>
    /// Run reads the arguments into queues and links each pick to the count of --ui entries given
    /// before it, so DialogDriver applies those entries first when the pick is awaited. It then
    /// starts the manifest applications, opens or creates the document, and runs each command
    /// followed by one Idle pass. After that it keeps idling every 50 ms, at least once, until the
    /// run time has passed and either no queued UI action remains or no form is visible. Finally it
    /// closes the remaining forms, saves, and calls OnShutdown on the started applications in the
    /// order they started.
    /// </summary>
    public class Host
    {
        private readonly Autodesk.Revit.ApplicationServices.Application m_app = new Autodesk.Revit.ApplicationServices.Application();
        private readonly UIControlledApplication m_uiControlled;
        private readonly UIApplication m_uiApp;
        private readonly List<IExternalApplication> m_started = new List<IExternalApplication>();

        public Host()
        {
            m_uiControlled = new UIControlledApplication(m_app);
            m_uiApp = new UIApplication(m_app);
        }

        public UIApplication UIApplication { get { return m_uiApp; } }
        public UIControlledApplication UIControlledApplication { get { return m_uiControlled; } }
        public static string BinFolder { get { return Path.GetDirectoryName(typeof(Host).Assembly.Location); } }

        [STAThread]
        public static int Main(string[] args)
        {
            var host = new Host();
            try { return host.Run(args); }
            catch (Exception ex)
            {
                Console.WriteLine("[host] error: " + ex);
                return 2;
            }
            finally { ChildProcesses.Wait(); }
        }

        private int Run(string[] args)
        {
            var addins = new List<string>();
            var commands = new List<string>();
            var ui = new List<string>();
            var uiBefore = new Dictionary<QueuedPick, int>();
            string docFile = null, newKind = null, saveFile = null, viewId = null, selection = null;
            double runSeconds = 0;
            bool printRibbon = false;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                Func<string> next = () => { if (++i >= args.Length) throw new ArgumentException(a + " needs a value"); return args[i]; };
                switch (a)
                {
                    case "--addin": addins.Add(next()); break;
                    case "--doc": docFile = next(); break;
                    case "--new": newKind = next(); break;
                    case "--view": viewId = next(); break;
                    case "--select": selection = next(); break;
                    case "--cmd": commands.Add("cmd:" + next()); break;
                    case "--button": commands.Add("button:" + next()); break;
                    case "--pick": var pick = ParsePick(next()); uiBefore[pick] = ui.Count; PickQueue.Enqueue(pick); break;
                    case "--answer": TaskDialog.Answers.Enqueue((TaskDialogResult)Enum.Parse(typeof(TaskDialogResult), next(), true)); break;
                    case "--ui": ui.Add(next()); break;
                    case "--run": runSeconds = double.Parse(next(), CultureInfo.InvariantCulture); break;
                    case "--save": saveFile = next(); break;
                    case "--ribbon": printRibbon = true; break;
                    default:
                        Console.WriteLine("[host] unknown argument " + a);
                        return 1;
                }
            }

            WinForms.Application.EnableVisualStyles();
            var driver = new DialogDriver(ui);
            PickQueue.Waiting = pick => driver.ApplyBefore(uiBefore[pick]);
            foreach (var addin in addins) StartAddIns(addin);
            if (printRibbon) PrintRibbon();

            if (docFile != null || newKind != null || commands.Count > 0)
            {
                var doc = docFile != null ? m_app.OpenDocumentFile(docFile) : newKind == "family" ? m_app.NewFamilyDocument(null) : m_app.NewProjectDocument((string)null);
                Console.WriteLine("[host] document " + (docFile ?? "(new " + (newKind ?? "project") + ")") + ": " + new FilteredElementCollector(doc).GetElementCount() + " elements");
                m_uiApp.ActiveUIDocument = new UIDocument(doc);
                if (viewId != null) m_uiApp.ActiveUIDocument.ActiveView = (View)doc.GetElement(new ElementId(int.Parse(viewId)));
                if (selection != null) m_uiApp.ActiveUIDocument.Selection.SetElementIds(selection.Split(',').Select(s => new ElementId(int.Parse(s))).ToList());
            }

            foreach (var command in commands)
            {
                RunCommand(command);
                Idle();
            }
            var until = DateTime.Now.AddSeconds(runSeconds);
            do
            {
                Idle();
                System.Threading.Thread.Sleep(50);
            } while (DateTime.Now < until || (driver.Remaining > 0 && OpenForms().Any()));
            foreach (var f in OpenForms().ToList())
            {
                Console.WriteLine("[host] closing " + f.GetType().Name);
                DialogDriver.CloseModeless(f);
            }
            driver.Stop();
            if (commands.Count > 0) PrintSelection();

            var uidoc = m_uiApp.ActiveUIDocument;
            if (saveFile != null && uidoc != null)
            {
                uidoc.Document.SaveAs(saveFile, new SaveAsOptions { OverwriteExistingFile = true });
                Console.WriteLine("[host] saved " + saveFile);
            }
            Shutdown();
            return 0;
        }

        private static IEnumerable<WinForms.Form> OpenForms() { return WinForms.Application.OpenForms.Cast<WinForms.Form>().Where(f => f.Visible).ToList(); }

        private static QueuedPick ParsePick(string text)
        {
            int colon = text.IndexOf(':');
            string kind = text.Substring(0, colon), value = text.Substring(colon + 1);
            var pick = new QueuedPick();
            switch (kind)
            {
                case "element":
                    var at = value.Split('@');
                    pick.Ids.Add(new ElementId(int.Parse(at[0])));
                    if (at.Length > 1) pick.Point = ParseXYZ(at[1]);
                    break;
                case "elements": pick.Ids.AddRange(value.Split(',').Select(s => new ElementId(int.Parse(s)))); break;
                case "point": pick.Point = ParseXYZ(value); break;
                case "box":
                    var corners = value.Split(':');
                    pick.BoxMin = ParseXYZ(corners[0]);
                    pick.BoxMax = ParseXYZ(corners[1]);
                    break;
                default: throw new ArgumentException("unknown pick " + text);
            }
            return pick;
        }

        private static XYZ ParseXYZ(string text)
        {
            var v = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new XYZ(v[0], v[1], v.Length > 2 ? v[2] : 0);
        }

        /// <summary>Starts every application of the manifest, as Revit does at its start.</summary>
        public void StartAddIns(string manifest)
        {
            var root = XElement.Load(manifest);
            foreach (var addin in root.Elements("AddIn"))
            {
                // Only entries whose Type is Application are started here; Command entries are
                // skipped, whereas Revit lists them under External Tools.
                if (!string.Equals((string)addin.Attribute("Type"), "Application", StringComparison.OrdinalIgnoreCase)) continue;
                var assembly = ResolveAssembly((string)addin.Element("Assembly"), Path.GetDirectoryName(Path.GetFullPath(manifest)));
                var className = (string)addin.Element("FullClassName");
                var app = (IExternalApplication)Activator.CreateInstance(Assembly.LoadFrom(assembly).GetType(className, true));
                Result result;
                try { result = app.OnStartup(m_uiControlled); }
                catch (Exception ex) { Console.WriteLine("[startup] " + className + " threw " + ex); result = Result.Failed; }
                Console.WriteLine("[startup] " + className + " -> " + result);
                if (result == Result.Succeeded || result == Result.Cancelled)
                {
                    m_started.Add(app);
                    UIApplication.StartedApplications.Add(app);
                }
            }
        }

        private static string ResolveAssembly(string path, string manifestFolder)
        {
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            foreach (var candidate in new[] { path, Path.Combine(manifestFolder, path), Path.Combine(BinFolder, Path.GetFileName(path)) })
                if (File.Exists(candidate)) return Path.GetFullPath(candidate);
            throw new FileNotFoundException("add-in assembly not found: " + path);
        }

        public void PrintRibbon()
        {
            foreach (var tab in RibbonInspector.TabNames)
            {
                Console.WriteLine("[ribbon] " + tab);
                foreach (var panel in RibbonInspector.GetPanels(tab))
                {
                    Console.WriteLine("[ribbon]   " + panel.Name);
                    foreach (var b in RibbonInspector.PushButtons(panel))
                        Console.WriteLine("[ribbon]     " + b.ItemText.Replace(Environment.NewLine, " ") + " -> " + Path.GetFileName(b.AssemblyName.Replace('\\', '/')) + ":" + b.ClassName);
                }
            }
        }

        private void RunCommand(string command)
        {
            string assembly, className;
            if (command.StartsWith("button:"))
            {
                var name = command.Substring(7);
                var button = RibbonInspector.TabNames.SelectMany(t => RibbonInspector.GetPanels(t).SelectMany(p => RibbonInspector.PushButtons(p)))
                    .FirstOrDefault(b => b.Name == name || b.ItemText.Replace(Environment.NewLine, "") == name);
                if (button == null) { Console.WriteLine("[command] no ribbon button " + name); return; }
                assembly = button.AssemblyName.Replace('\\', '/');
                className = button.ClassName;
            }
            else
            {
                var spec = command.Substring(4);
                int colon = spec.LastIndexOf(':');
                assembly = spec.Substring(0, colon);
                className = spec.Substring(colon + 1);
            }
            var path = ResolveAssembly(assembly, BinFolder);
            var cmd = (IExternalCommand)Activator.CreateInstance(Assembly.LoadFrom(path).GetType(className, true));
            RunCommand(cmd);
        }

        /// <summary>Runs one command as Revit does, then carries out what it posted.</summary>
        public Result RunCommand(IExternalCommand cmd)
        {
            string message = "";
            var elements = new ElementSet();
            Result result;
            try { result = cmd.Execute(new ExternalCommandData(m_uiApp), ref message, elements); }
            catch (Exception ex)
            {
                Console.WriteLine("[command] " + cmd.GetType().FullName + " threw " + ex);
                result = Result.Failed;
            }
            // When a command returns Failed, Revit shows the message in an error dialog and
            // highlights the returned elements; this stub prints the message for any result and
            // never reads the element set.
            Console.WriteLine("[command] " + cmd.GetType().FullName + " -> " + result + (string.IsNullOrEmpty(message) ? "" : " (" + message + ")"));
            PrintSelection();
            return result;
        }

        private void PrintSelection()
        {
            var selected = m_uiApp.ActiveUIDocument == null ? new List<ElementId>() : m_uiApp.ActiveUIDocument.Selection.GetElementIds();
            if (selected.Count > 0) Console.WriteLine("[host] selection " + string.Join(",", selected));
        }

        /// <summary>What Revit does when idle: window messages, Idling, external events and posted commands.</summary>
        public void Idle()
        {
            WinForms.Application.DoEvents();
            UIControlledApplication.RaiseIdling(m_uiApp);
            ExternalEvent.RunPending(m_uiApp);
            while (UIApplication.PostedCommands.Count > 0)
            {
                var posted = UIApplication.PostedCommands.Dequeue();
                var uidoc = m_uiApp.ActiveUIDocument;
                Console.WriteLine("[host] posted " + posted.Name);
                // Revit carries out each posted command once the current command or event has
                // finished; this stub only prints them and acts on Save alone, and only for a
                // document that already has a path.
                if (uidoc != null && posted.Id == (int)PostableCommand.Save && !string.IsNullOrEmpty(uidoc.Document.PathName))
                    uidoc.Document.Save();
            }
        }

        public void Shutdown()
        {
            foreach (var app in m_started)
            {
                Result result;
                try { result = app.OnShutdown(m_uiControlled); }
                catch (Exception ex) { Console.WriteLine("[shutdown] " + app.GetType().FullName + " threw " + ex); result = Result.Failed; }
                Console.WriteLine("[shutdown] " + app.GetType().FullName + " -> " + result);
            }
            m_started.Clear();
            UIApplication.StartedApplications.Clear();
        }
    }
}
