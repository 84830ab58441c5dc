/*
 * Defines three placement kinds and an extension method that turns a family instance's host code
 * into one of them.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace WelviVio.SynoFen.Tools.Bll
{
    /// <summary>
    /// 族的布置方式
    /// </summary>
    public enum FamilyLayoutPlace
    {
        点式构件,
        基于墙,
        基于面
    }

    public static class FamilyLayoutPlaceExtension
    {
        /// <summary>
        /// 由族的主体行为（HYRevitTools.GetFamilyHost：0 无主体，1 墙，其他为楼板、天花板、屋顶或面）得到布置方式
        /// </summary>
        public static FamilyLayoutPlace GetFamilyHost(this FamilyInstance fi)
        {
            switch (HYRevitTools.GetFamilyHost(fi))
            {
                case 0:
                    return FamilyLayoutPlace.点式构件;
                case 1:
                    return FamilyLayoutPlace.基于墙;
                // Any code other than 0 and 1, including unexpected ones, is treated as
                // face-based.
                default:
                    return FamilyLayoutPlace.基于面;
            }
        }
    }
}
