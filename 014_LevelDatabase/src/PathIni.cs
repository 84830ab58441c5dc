using WelviVio.LIB;

namespace LevelDatabase
{
    /// <summary>
    /// The local library folder of a Revit version, kept in the user settings (WelviVioUser.ini,
    /// [FamilyLib] version=folder); "" when none is set.
    /// </summary>
    public static class PathIni
    {
        public static string ReadPath(string version)
        {
            return IniHelper.GetSetting("FamilyLib", version, Product.ConfigFile, "");
        }
    }
}
