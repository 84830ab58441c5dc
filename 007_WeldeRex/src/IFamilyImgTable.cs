/*
 * Declares storage of two images per family, a large one and a 2D one. Add and remove take the
 * caller's transaction, while single-image reads and updates do not.
 */
using System.Data.Common;
using System.Drawing;

namespace WeldeRex
{
    /// <summary>
    /// 族图片表接口
    /// </summary>
    public interface IFamilyImgTable
    {
        bool Add(DbFamily family, Image largeImg, Image twoDImg,DbTransaction tr);
        Image GetLargeImg(DbFamily Family);
        Image Get2DImg(DbFamily Family);
        bool UpdateLargeImg(DbFamily family, Image img);
        bool Update2DImg(DbFamily family, Image img);
        bool Remove(DbFamily family, DbTransaction tr);
        
    }
}
