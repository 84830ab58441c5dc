/*
 * Derives the product folders and configuration files from where the executing assembly lives, and
 * reads product settings from two INI files. Each property is recomputed on every access, so
 * WorkingLocation and ConfigFile re-read the default INI each time. A setting is looked up in the
 * user file first, then in the default file, and finally falls back to the caller's default. Every
 * Save method writes only to the user file.
 */
using System;
using System.IO;
using System.Reflection;

namespace WelviVio.LIB
{
    /// <summary>
    /// 产品信息：安装目录（程序集所在目录的上一级）下的 Bin、Data、Res，
    /// 默认配置 Data\WelviVio.ini，用户配置在工作目录下的 WelviVioUser.ini。
    /// </summary>
    public static class Product
    {
        public static string InstallLocation
        {
            // Goes two levels up from the assembly: a library at X\Bin\lib.dll gives X.
            get { return Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)); }
        }

        public static string BinLocation { get { return Path.Combine(InstallLocation, "Bin"); } }

        public static string DataLocation { get { return Path.Combine(InstallLocation, "Data"); } }

        public static string ResLocation { get { return Path.Combine(InstallLocation, "Res"); } }

        public static string FamilyLocation { get { return Path.Combine(InstallLocation, "Family"); } }

        public static string DefaultConfigFile { get { return Path.Combine(DataLocation, "WelviVio.ini"); } }

        /// <summary>
        /// 工作目录：默认配置 [System] WorkingLocation（可含环境变量），为空时为 Data 目录
        /// </summary>
        public static string WorkingLocation
        {
            get
            {
                // Read from DefaultConfigFile, never from the user file, because the user file's
                // own path depends on this location.
                var location = Environment.ExpandEnvironmentVariables(IniHelper.GetSetting("System", "WorkingLocation", DefaultConfigFile, ""));
                return string.IsNullOrEmpty(location) ? DataLocation : location;
            }
        }

        public static string ConfigFile { get { return Path.Combine(WorkingLocation, "WelviVioUser.ini"); } }

        private static string GetProductSetting(string key, string def)
        {
            // The inner call supplies the fallback, giving the user value, else the default-file
            // value, else def; both files are read on every call.
            return IniHelper.GetSetting("Product", key, ConfigFile, IniHelper.GetSetting("Product", key, DefaultConfigFile, def));
        }

        private static int GetProductInt(string key, int def)
        {
            int value;
            // A stored value that is not an integer falls back to def instead of throwing.
            return int.TryParse(GetProductSetting(key, def.ToString()), out value) ? value : def;
        }

        /// <summary>
        /// 软件类型：1 试用版，2 单机锁，3 网络锁
        /// </summary>
        public static int GetSoftWareType() { return GetProductInt("SoftWareType", 2); }

        /// <summary>
        /// The user file is read first, so this value overrides the default file on the next read.
        /// </summary>
        public static void SaveSoftWareType(int type) { IniHelper.WriteSetting("Product", "SoftWareType", type, ConfigFile); }

        public static string GetSoftWareName() { return GetProductSetting("SoftWareName", ""); }

        public static string GetSoftWareVer() { return GetProductSetting("SoftWareVer", ""); }

        public static string GetSoftWareBuildVer() { return GetProductSetting("BuildVer", ""); }

        public static int GetEncryptType() { return GetProductInt("EncryptType", 0); }

        public static int GetLockType() { return GetProductInt("LockType", 1); }

        /// <summary>
        /// 产品种类 [Product] ProductType：Architecture、FamilyLeader、EDD、Decoration，其余为机电
        /// </summary>
        private static bool IsProductType(string type)
        {
            // The comparison ignores case, and a missing ProductType makes every check false.
            return string.Equals(GetProductSetting("ProductType", ""), type, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsArchitecture() { return IsProductType("Architecture"); }

        public static bool IsFamliyLeader() { return IsProductType("FamilyLeader"); }

        public static bool IsEDD() { return IsProductType("EDD"); }

        public static bool IsDec() { return IsProductType("Decoration"); }

        public static void SaveTrialExecutionDays(int days) { IniHelper.WriteSetting("Product", "TrialExecutionDays", days, ConfigFile); }

        public static void SaveTrialExpirationType(int type) { IniHelper.WriteSetting("Product", "TrialExpirationType", type, ConfigFile); }
    }
}
