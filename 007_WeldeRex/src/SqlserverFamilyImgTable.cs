/*
 * Keeps per-family images in FamilyImgTable, in rows keyed by family GUID with large, small and 2D
 * picture columns. Every write encodes the Image as JPEG and sends it as a VarBinary parameter,
 * sending DBNull when the image is null. The Add methods join the caller's transaction, while the
 * Update methods run on the shared connection with no transaction. The readers decode stored bytes
 * back into Bitmaps and return null when there is no row or no bytes.
 */
using System;
using System.Data;
using System.IO;
using Assist;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data.Common;
namespace WeldeRex
{
    public class SqlserverFamilyImgTable : IFamilyImgTable
    {
        /// <summary>
        /// Its Connection is cast to SqlConnection for every write, and its ExecQuery and
        /// ExecuteCommand serve reads and deletes.
        /// </summary>
        private SqlServerDatabase mDatabase;
        public SqlserverFamilyImgTable(SqlServerDatabase db)
        {
            this.mDatabase = db;
        }
        /// <summary>
        /// 添加构件大图片
        /// </summary>
        public bool AddLargeImg(DbFamily family, Image img, DbTransaction tr)
        {
            // Stays null for a null image, which is stored as NULL in LargeImg.
            byte[] image_binary = null;
            if (img != null)
            {
                MemoryStream mStream = new MemoryStream();
                img.Save(mStream, ImageFormat.Jpeg);
                image_binary = mStream.ToArray();
            }
            SqlConnection coon = (SqlConnection)mDatabase.Connection;
            using (SqlCommand com = coon.CreateCommand())
            {
                com.Transaction = (SqlTransaction)tr;
                // Always inserts a new row and, unlike Add2DImg, does not look for an existing row
                // for the family first.
                com.CommandText = string.Format("insert into FamilyImgTable (FamilyGUID,LargeImg) values('{0}',{1})",
                    family.Guid.ToString(), "@img");
                SqlParameter par = new SqlParameter("@img", SqlDbType.VarBinary);
                par.Value = (object)image_binary ?? DBNull.Value;
                com.Parameters.Add(par);
                com.ExecuteNonQuery();
            }
            return true;
        }
        public bool Add2DImg(DbFamily family, Image img, DbTransaction tr)
        {
            byte[] image_binary = null;
            if (img != null)
            {
                MemoryStream mStream = new MemoryStream();
                img.Save(mStream, ImageFormat.Jpeg);
                image_binary = mStream.ToArray();
            }
            SqlConnection coon = (SqlConnection)mDatabase.Connection;
            using (SqlCommand com = coon.CreateCommand())
            {
                com.Transaction = (SqlTransaction)tr;
                // An existing row for the family receives the 2D image; a new row is inserted
                // only when the family has no row yet.
                com.CommandText = "update [FamilyImgTable] set [TwoDImg]=@img where [FamilyGUID]=@guid";
                SqlParameter par = new SqlParameter("@img", SqlDbType.VarBinary);
                par.Value = (object)image_binary ?? DBNull.Value;
                com.Parameters.Add(par);
                // The GUID goes in as a string parameter here, while the insert fallback below
                // formats it into the text.
                com.Parameters.AddWithValue("@guid", family.Guid.ToString());
                // ExecuteNonQuery returns 0 when no row matched. The fallback insert then reuses
                // this command, so the same @img bytes are sent again.
                if (com.ExecuteNonQuery() == 0)
                {
                    com.CommandText = string.Format("insert into FamilyImgTable (FamilyGUID,TwoDImg) values('{0}',{1})",
                        family.Guid.ToString(), "@img");
                    com.ExecuteNonQuery();
                }
            }
            return true;
        }
        /// <summary>
        /// 添加构件图片
        /// </summary>
        public bool Add(DbFamily family, Image largeImg, Image twoDImg, DbTransaction tr)
        {

            byte[] large_image_binary = null;
            if (largeImg != null)
            {
                MemoryStream mStream = new MemoryStream();
                largeImg.Save(mStream, ImageFormat.Jpeg);
                large_image_binary = mStream.ToArray();
            }

            byte[] twoD_image_binary = null;
            if (twoDImg != null)
            {
                MemoryStream mStream = new MemoryStream();
                twoDImg.Save(mStream, ImageFormat.Jpeg);
                twoD_image_binary = mStream.ToArray();
            }

            SqlConnection coon = (SqlConnection)mDatabase.Connection;
            using (SqlCommand com = coon.CreateCommand())
            {
                com.Transaction = (SqlTransaction)tr;
                // Fills LargeImg and TwoDImg in one new row and leaves SmallImg unset.
                com.CommandText = string.Format("insert into [FamilyImgTable] (FamilyGUID,LargeImg,TwoDImg) values('{0}',{1},{2})",
                    family.Guid.ToString(), "@largeImg", "@twoDImg");
                SqlParameter parLarge = new SqlParameter("@largeImg", SqlDbType.VarBinary);
                parLarge.Value = (object)large_image_binary ?? DBNull.Value;
                com.Parameters.Add(parLarge);
                SqlParameter parTwoD = new SqlParameter("@twoDImg", SqlDbType.VarBinary);
                parTwoD.Value = (object)twoD_image_binary ?? DBNull.Value;
                com.Parameters.Add(parTwoD);
                com.ExecuteNonQuery();
            }
            return true;
        }
        /// <summary>
        /// 获取大图片
        /// </summary>
        public Image GetLargeImg(DbFamily Family)
        {
            Image img = null;
            // Only the first matching row is read; when the family has several rows, the others
            // are ignored.
            DataTable dt = mDatabase.ExecQuery(string.Format("select [LargeImg] from [FamilyImgTable] where [FamilyGUID]='{0}'", Family.Guid.ToString()));
            if (dt != null && dt.Rows.Count > 0)
            {
                byte[] img_BYTE = dt.Rows[0]["LargeImg"] as byte[];
                if (img_BYTE != null)
                {
                    // The MemoryStream stays undisposed because GDI+ needs it for the bitmap's
                    // lifetime.
                    img = new Bitmap(new MemoryStream(img_BYTE));
                }
            }
            return img;
        }
        /// <summary>
        /// 获取2d图片
        /// </summary>
        public Image Get2DImg(DbFamily Family)
        {
            Image img = null;
            DataTable dt = mDatabase.ExecQuery(string.Format("select [TwoDImg] from [FamilyImgTable] where [FamilyGUID]='{0}'", Family.Guid.ToString()));
            if (dt != null && dt.Rows.Count > 0)
            {
                byte[] img_BYTE = dt.Rows[0]["TwoDImg"] as byte[];
                if (img_BYTE != null)
                {
                    img = new Bitmap(new MemoryStream(img_BYTE));
                }
            }
            return img;
        }
        /// <summary>
        /// 更新构件大图片
        /// </summary>
        public bool UpdateLargeImg(DbFamily family, Image img)
        {
            SqlConnection coon = (SqlConnection)mDatabase.Connection;
            using (SqlCommand com = coon.CreateCommand())
            {
                // Runs with no transaction. When the family has no row, nothing changes, but the
                // count of 0 still makes the method return true.
                com.CommandText = string.Format("update [FamilyImgTable] set [LargeImg]={0} where [FamilyGUID]='{1}'", "@img", family.Guid.ToString());
                SqlParameter par = new SqlParameter("@img", SqlDbType.VarBinary);
                byte[] bytes = null;
                if (img != null)
                {
                    MemoryStream mStream = new MemoryStream();
                    img.Save(mStream, ImageFormat.Jpeg);
                    bytes = mStream.ToArray();
                }
                par.Value = (object)bytes ?? DBNull.Value;
                com.Parameters.Add(par);
                if (com.ExecuteNonQuery() != -1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// 更新构件小图片
        /// </summary>
        public bool UpdateSmallImg(DbFamily family, Image img)
        {
            SqlConnection coon = (SqlConnection)mDatabase.Connection;
            using (SqlCommand com = coon.CreateCommand())
            {
                // Same flow as UpdateLargeImg, but it targets SmallImg, which none of the Add
                // methods fill.
                com.CommandText = string.Format("update [FamilyImgTable] set [SmallImg]={0} where [FamilyGUID]='{1}'", "@img", family.Guid.ToString());
                SqlParameter par = new SqlParameter("@img", SqlDbType.VarBinary);
                byte[] bytes = null;
                if (img != null)
                {
                    MemoryStream mStream = new MemoryStream();
                    img.Save(mStream, ImageFormat.Jpeg);
                    bytes = mStream.ToArray();
                }
                par.Value = (object)bytes ?? DBNull.Value;
                com.Parameters.Add(par);
                if (com.ExecuteNonQuery() != -1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        public bool Update2DImg(DbFamily family, Image img)
        {
            SqlConnection coon = (SqlConnection)mDatabase.Connection;
            using (SqlCommand com = coon.CreateCommand())
            {
                // Unlike Add2DImg, it never inserts, so a family without a row keeps no 2D image,
                // yet the method returns true.
                com.CommandText = string.Format("update [FamilyImgTable] set [TwoDImg]={0} where [FamilyGUID]='{1}'", "@img", family.Guid.ToString());
                SqlParameter par = new SqlParameter("@img", SqlDbType.VarBinary);
                byte[] bytes = null;
                if (img != null)
                {
                    MemoryStream mStream = new MemoryStream();
                    img.Save(mStream, ImageFormat.Jpeg);
                    bytes = mStream.ToArray();
                }
                par.Value = (object)bytes ?? DBNull.Value;
                com.Parameters.Add(par);
                if (com.ExecuteNonQuery() != -1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool Remove(DbFamily family, DbTransaction tr)
        {
            try
            {
                // Removes every image row for the family inside the caller's transaction, and
                // returns true even when there was none.
                mDatabase.ExecuteCommand("delete from [FamilyImgTable] where [FamilyGUID]='" + family.Guid.ToString() + "'", tr);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
