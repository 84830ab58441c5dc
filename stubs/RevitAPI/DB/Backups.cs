// Stand-in for Revit's backups of a saved file: before Save writes over the file, the old file
// becomes NAME.0001.EXT (the number after the highest one there), and of these numbered
// backups the newest three stay (Revit's default maximum).
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        internal void KeepBackup()
        {
            if (!File.Exists(PathName)) return;
            string dir = Path.GetDirectoryName(PathName), name = Path.GetFileNameWithoutExtension(PathName), ext = Path.GetExtension(PathName);
            var pattern = new Regex("^" + Regex.Escape(name) + @"\.(\d{4})" + Regex.Escape(ext) + "$", RegexOptions.IgnoreCase);
            var numbers = Directory.GetFiles(dir).Select(f => pattern.Match(Path.GetFileName(f))).Where(m => m.Success).Select(m => int.Parse(m.Groups[1].Value)).OrderBy(n => n).ToList();
            numbers.Add(numbers.Count == 0 ? 1 : numbers.Last() + 1);
            File.Move(PathName, Path.Combine(dir, name + "." + numbers.Last().ToString("0000") + ext));
            foreach (var n in numbers.Take(numbers.Count - 3)) File.Delete(Path.Combine(dir, name + "." + n.ToString("0000") + ext));
        }
    }
}
