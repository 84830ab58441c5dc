/*
 * Compares a remote update list with the version recorded in the client ini file under Data, and
 * fetches newer files into the install directory. GetUpdateFiles reads the source URL and the
 * installed version from the ini, downloads the list and collects the newer entries into a table.
 * DownloadFile fetches each file relative to the same URL, and SaveVersion writes the highest
 * listed version back. Callers download every file before calling SaveVersion, because afterwards
 * those entries no longer count as newer.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using WelviVio.LIB;
using WelviVio.EZu.Tools;

namespace AutoUpdate.BLL
{
    /// <summary>
    /// 更新源与已装版本取自安装目录下 Data\HYEZuClient.ini 的 [Update] Url、Version。
    /// Url（file:// 或 http://）指向的目录中 UpdateList.txt 每行为"版本 文件"，
    /// 文件为相对安装目录的路径；版本高于已装版本的文件需要更新。
    /// </summary>
    public class AutoUpdateBLL
    {
        private const string ListFile = "UpdateList.txt";
        private readonly string m_installLocation;
        private readonly string m_configFile;

        public AutoUpdateBLL() : this(InitFunction.InstallLocation)
        {
        }

        public AutoUpdateBLL(string installLocation)
        {
            m_installLocation = installLocation;
            m_configFile = Path.Combine(installLocation, "Data", "HYEZuClient.ini");
        }

        private Uri UpdateUri
        {
            get
            {
                var url = IniHelper.GetSetting("Update", "Url", m_configFile, "");
                return url == "" ? null : new Uri(url.TrimEnd('/') + "/");
            }
        }

        private Version CurrentVersion
        {
            // When no version is recorded, "0.0" is used, so every listed entry with a positive
            // version counts as new.
            get { return new Version(IniHelper.GetSetting("Update", "Version", m_configFile, "0.0")); }
        }

        public bool NeedUpdate()
        {
            return GetUpdateFiles() != null;
        }

        /// <summary>
        /// 需要更新的文件（列 File、Version），没有更新源或没有更新时为 null
        /// </summary>
        public DataTable GetUpdateFiles()
        {
            var uri = UpdateUri;
            if (uri == null)
            {
                return null;
            }
            var dt = new DataTable();
            dt.Columns.Add("File");
            dt.Columns.Add("Version");
            string list;
            using (var client = new WebClient())
            {
                list = client.DownloadString(new Uri(uri, ListFile));
            }
            var current = CurrentVersion;
            // Splitting on '\n' and then trimming also handles CRLF lines. A version token that
            // Version cannot parse throws out of this method.
            foreach (var line in list.Split('\n'))
            {
                // With a count of 2, everything after the first space or tab stays in the second
                // part, so paths that contain spaces survive (the extra whitespace is trimmed when
                // the row is added). Blank lines, and lines without a file part, give fewer than
                // two parts and are skipped.
                var parts = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2 && new Version(parts[0]) > current)
                {
                    dt.Rows.Add(parts[1].Trim(), parts[0]);
                }
            }
            // Null, not an empty table, means nothing to update; NeedUpdate and the form test for
            // null.
            return dt.Rows.Count == 0 ? null : dt;
        }

        /// <summary>
        /// 把一个文件从更新源下载到安装目录
        /// </summary>
        public void DownloadFile(string file)
        {
            var target = Path.Combine(m_installLocation, file);
            // Creates any subfolders named in the relative path before writing the file.
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            using (var client = new WebClient())
            {
                client.DownloadFile(new Uri(UpdateUri, file), target);
            }
        }

        /// <summary>
        /// 记录更新后的版本：列表中最高的版本
        /// </summary>
        public void SaveVersion(DataTable dt)
        {
            // Starting from the installed version means a table with no rows writes that same
            // version back unchanged.
            var version = CurrentVersion;
            foreach (DataRow row in dt.Rows)
            {
                var rowVersion = new Version((string)row["Version"]);
                if (rowVersion > version)
                {
                    version = rowVersion;
                }
            }
            IniHelper.WriteSetting("Update", "Version", version.ToString(), m_configFile);
        }
    }
}
