/*
 * Reads and writes key=value pairs in INI text files without the Windows profile API. GetSetting
 * scans the file line by line and tracks the current [section]. WriteSetting loads every line,
 * replaces the key in place or inserts it at the end of its section, and rewrites the whole file
 * as UTF-8 without a byte order mark. GetIntSetting and the int overload of WriteSetting convert
 * through these string methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WelviVio.LIB
{
    /// <summary>
    /// INI文件读写（托管实现，规则同 GetPrivateProfileString/WritePrivateProfileString：
    /// 节和键不区分大小写，文件、节或键不存在时返回默认值，写入时自动创建）
    /// </summary>
    public static class IniHelper
    {
        public static string GetSetting(string section, string key, string file, string def)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return def;
            string current = null;
            foreach (var raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                var line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Header names are trimmed, so a header written as [ A ] matches section A.
                    current = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                int eq = line.IndexOf('=');
                // Skips lines that have no '=' or begin with '=', comment lines starting with ';',
                // and every line outside the requested section, including lines before the first
                // header.
                if (eq <= 0 || line.StartsWith(";") || !string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
                    continue;
                // The first matching key wins, and its value is returned trimmed.
                if (string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(eq + 1).Trim();
            }
            return def;
        }

        public static int GetIntSetting(string section, string key, string file, int def)
        {
            int value;
            // Text that is not an integer yields def, just like a missing key.
            return int.TryParse(GetSetting(section, key, file, def.ToString()), out value) ? value : def;
        }

        public static void WriteSetting(string section, string key, int value, string file)
        {
            WriteSetting(section, key, value.ToString(), file);
        }

        public static void WriteSetting(string section, string key, string value, string file)
        {
            var lines = File.Exists(file) ? new List<string>(File.ReadAllLines(file, Encoding.UTF8)) : new List<string>();
            int sectionLine = -1, end = lines.Count;
            for (int i = 0; i < lines.Count; i++)
            {
                var line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // A header that follows the found section ends that section; end then marks
                    // where a new key goes.
                    if (sectionLine >= 0) { end = i; break; }
                    if (string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
                        sectionLine = i;
                    continue;
                }
                int eq = line.IndexOf('=');
                if (sectionLine >= 0 && eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    // Rewrites the whole line using the caller's spelling of the key, which drops
                    // any indentation.
                    lines[i] = key + "=" + value;
                    File.WriteAllLines(file, lines, new UTF8Encoding(false));
                    return;
                }
            }
            if (sectionLine < 0)
            {
                // A missing section is appended as a new header at the end of the file.
                lines.Add("[" + section + "]");
                end = lines.Count;
            }
            // Steps back over blank lines. Example: for [A], x=1, a blank line, [B], end goes from
            // 3 to 2, so y=2 lands right after x=1 and the blank line stays before [B].
            while (end > sectionLine + 1 && lines[end - 1].Trim().Length == 0)
                end--;
            lines.Insert(end, key + "=" + value);
            var folder = Path.GetDirectoryName(Path.GetFullPath(file));
            // The folder is created first so that a new file can be written into a directory that
            // does not exist yet.
            Directory.CreateDirectory(folder);
            File.WriteAllLines(file, lines, new UTF8Encoding(false));
        }
    }
}
