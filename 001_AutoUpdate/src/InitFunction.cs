/*
 * Resolves the folders and configuration file the client uses and seeds a working directory from
 * bundled files. Every path is built from the parent of the folder holding the executing assembly.
 * The working directory is read from the INI file in that parent's Data folder, and it feeds both
 * UserDataLocation and CopyFiles.
 */
using System;
using WelviVio.LIB;
using System.Reflection;
using System.IO;
using Autodesk.RevitAddIns;

namespace WelviVio.EZu.Tools
{
    public class InitFunction
    {
        private static string installLocation = null;
        public static string GetAppDataPath()
        {
            //不要修改!配置文件的位置，要根据主程序自动判断
            string appDataPath = Path.GetDirectoryName(InitFunction.GetBinPath());
            return appDataPath;
        }

        public static string GetWorkingLocation()
        {
            string fileName = InitFunction.GetDefaultConfigFile();
            // The stored value may contain environment variables such as %APPDATA%, which the next
            // line expands into a real folder path.
            string workingLocation = IniHelper.GetSetting("System", "WorkingLocation", fileName, "");
            workingLocation = Environment.ExpandEnvironmentVariables(workingLocation);
            return workingLocation;
        }

        public static string UserDataLocation
        {
            get
            {
                return Path.Combine(InitFunction.GetWorkingLocation(), "UserData");
            }
        }

        public static string GetBinPath()
        {
            string appExe = Assembly.GetExecutingAssembly().Location;
            appExe = Path.GetDirectoryName(appExe);
            return appExe;
        }
        /// <summary>
        /// Get App Resource Path
        /// </summary>
        public static string GetResPath()
        {
            var resPath = string.Format("{0}\\Res", GetAppDataPath());
            return resPath;
        }
        /// <summary>
        /// Get Datapath
        /// </summary>
        public static string GetDataPath()
        {
            var dataPath = string.Format("{0}\\Data", GetAppDataPath());
            return dataPath;
        }

        public static string GetDefaultConfigFile()
        {
            // The INI file sits in the Data folder beside Res, both directly under the parent of
            // the bin folder.
            var defaultConfigFile = string.Format("{0}\\Data\\HYEZuClient.ini", GetAppDataPath());
            return defaultConfigFile;
        }

        /// <summary>
        /// 将族库客户端的文件（配置、本地族库、缩略图）复制到工作目录，已有的文件不覆盖。
        /// </summary>
        public static void CopyFiles(RevitProduct revitProduct)
        {
            string workingLocation = GetWorkingLocation();
            // CreateDirectory does nothing when the folder already exists, so CopyFiles can run on
            // every start.
            Directory.CreateDirectory(workingLocation);
            foreach (string file in new[] { "HYEZuClient.ini", "HYEZu.db", "rfa.jpg" })
            {
                string target = Path.Combine(workingLocation, file);
                // Existing targets are skipped, so a user's edited INI, database or thumbnail in
                // the working directory is never overwritten; only missing files are copied from
                // the Data folder.
                if (!File.Exists(target)) File.Copy(Path.Combine(GetDataPath(), file), target);
            }
        }

        /// <summary>
        /// 安装目录
        /// </summary>
        public static string InstallLocation
        {
            get
            {
                // The value is computed on first access and cached in the static field; it is the
                // same folder GetAppDataPath returns.
                if (installLocation == null)
                {
                    installLocation = Path.GetDirectoryName(InitFunction.GetBinPath());
                }
                return installLocation;
            }
        }


    }
}
