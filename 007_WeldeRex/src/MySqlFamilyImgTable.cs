/*
 * Stores and reads a family's preview pictures (a large icon, a 2D view and a small icon) as JPEG
 * blobs in FamilyImgTable, one row keyed by the family GUID. The Add methods run on the caller's
 * transaction and leave the connection as they find it. The Get and Update methods open the shared
 * connection themselves if it is closed and close it again afterwards. Every image is turned into
 * bytes the same way, by saving it as JPEG into a MemoryStream. A null image is written as a null
 * blob, and unreadable or missing data reads back as a null image.
 */
using Autodesk.Revit.DB;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;

namespace WeldeRex
{
    public class MySqlFamilyImgTable : IFamilyImgTable
    {
        /// <summary>
        /// Shared database wrapper; its Connection is used directly for parameterised blob
        /// commands, and its ExecQuery and ExecuteCommand helpers run plain SQL text.
        /// </summary>
        private FamilyLibDatabase mDatabase;

        public MySqlFamilyImgTable(FamilyLibDatabase db)
        {
            this.mDatabase = db;
        }

        //新增大图标
        public bool AddLargeImg(DbFamily family, Image img, DbTransaction tr)
        {
            //转换成字节流
            byte[] bLargetImg = null;
            // A null image leaves the byte array null, so the blob parameter and then the LargeImg
            // column get no picture data.
            if (img != null)
            {
                MemoryStream ms = new MemoryStream();
                // Images are re-encoded as JPEG whatever their source format, so any transparency
                // is lost; the Get methods decode these bytes with Bitmap.
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                bLargetImg = ms.ToArray();
            }
            //将DbFamily实例插入到FamilyImgTable
            MySqlConnection con = this.mDatabase.Connection as MySqlConnection;
            // The connection is not opened here, so the caller must already hold it open with the
            // transaction passed in.
            using (MySqlCommand cmd = con.CreateCommand())
            {
                // The as cast yields null for a transaction of another provider type, and the
                // command then runs with no transaction.
                cmd.Transaction = tr as MySqlTransaction;
                // The GUID is formatted into the text, while the image goes through the ?img
                // parameter, because binary data cannot be written into the SQL string.
                cmd.CommandText = string.Format("insert into FamilyImgTable (FamilyGUID,LargeImg) values('{0}',{1})", family.Guid.ToString(), "?img");
                MySqlParameter parameter1 = new MySqlParameter("?img", MySqlDbType.Blob);
                parameter1.Value = bLargetImg;
                cmd.Parameters.Add(parameter1);
                cmd.ExecuteNonQuery();
            }
            // The result is true whenever the insert does not throw; a failed insert reaches the
            // caller as an exception instead of false.
            return true;
        }

        //新增2D视图图片
        public bool Add2DImg(DbFamily family, Image img, DbTransaction tr)
        {
            byte[] b2DImg = null;
            if (img != null)
            {
                MemoryStream ms = new MemoryStream();
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                b2DImg = ms.ToArray();
            }
            MySqlConnection con = this.mDatabase.Connection as MySqlConnection;
            using (MySqlCommand cmd = con.CreateCommand())
            {
                cmd.Transaction = tr as MySqlTransaction;
                // An existing row for the family receives the 2D image; a new row is inserted
                // only when the family has no row yet.
                cmd.CommandText = "update FamilyImgTable set TwoDImg=?img where FamilyGUID=?guid";
                MySqlParameter parameter1 = new MySqlParameter("?img", MySqlDbType.Blob);
                parameter1.Value = b2DImg;
                cmd.Parameters.Add(parameter1);
                cmd.Parameters.AddWithValue("?guid", family.Guid.ToString());
                // ExecuteNonQuery reports how many rows the update matched, so 0 means the family
                // has no row yet.
                if (cmd.ExecuteNonQuery() == 0)
                {
                    // The same command is reused, so the ?img parameter already attached supplies
                    // the blob; the ?guid parameter stays attached but the insert text inlines the
                    // GUID instead.
                    cmd.CommandText = string.Format("insert into FamilyImgTable (FamilyGUID,TwoDImg) values('{0}',{1})", family.Guid.ToString(), "?img");
                    cmd.ExecuteNonQuery();
                }
            }
            return true;
        }

        //新增图标
        //新增2D视图图片
        public bool Add(DbFamily family, Image largeImg, Image twoDImg, DbTransaction tr)
        {
            byte[] bLargetImg = null;
            if (largeImg != null)
            {
                MemoryStream ms = new MemoryStream();
                largeImg.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                bLargetImg = ms.ToArray();
            }
            byte[] b2DImg = null;
            if (twoDImg != null)
            {
                MemoryStream ms = new MemoryStream();
                twoDImg.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                b2DImg = ms.ToArray();
            }
            MySqlConnection con = this.mDatabase.Connection as MySqlConnection;
            using (MySqlCommand cmd = con.CreateCommand())
            {
                cmd.Transaction = tr as MySqlTransaction;
                // Both pictures go into one new row in a single statement, and either blob may be
                // null on its own.
                cmd.CommandText = string.Format("insert into FamilyImgTable (FamilyGUID,LargeImg,TwoDImg) values('{0}',{1},{2})", family.Guid.ToString(), "?largeImg", "?twoDImg");
                MySqlParameter parameter1 = new MySqlParameter("?largeImg", MySqlDbType.Blob);
                parameter1.Value = bLargetImg;
                cmd.Parameters.Add(parameter1);
                MySqlParameter parameter2 = new MySqlParameter("?twoDImg", MySqlDbType.Blob);
                parameter2.Value = b2DImg;
                cmd.Parameters.Add(parameter2);
                cmd.ExecuteNonQuery();
            }
            return true;
        }

        //获取大图标图片
        public Image GetLargeImg(DbFamily Family)
        {
            //打开MySql连接
            if (this.mDatabase.Connection.State == ConnectionState.Closed)
            {
                // The connection is opened only if it is closed, but it is closed after the query
                // in every case, so a caller that had it open finds it closed.
                this.mDatabase.Connection.Open();
            }
            Image image = null;
            // Only the first matching row is read below, so duplicate rows for one GUID would be
            // ignored.
            DataTable table = this.mDatabase.ExecQuery(string.Format("select LargeImg from FamilyImgTable where FamilyGUID='{0}'", Family.Guid.ToString()));
            //关闭MySql连接
            if (this.mDatabase.Connection.State == ConnectionState.Open)
            {
                this.mDatabase.Connection.Close();
            }
            if ((table != null) && (table.Rows.Count > 0))
            {
                try
                {
                    // A NULL column becomes DBNull, and the as cast turns that into null; new
                    // MemoryStream(null) then throws and the catch returns null. Bytes that are
                    // not a valid image also make Bitmap throw and end up as null.
                    byte[] bytes = table.Rows[0]["LargeImg"] as byte[];
                    image = new Bitmap(new MemoryStream(bytes));
                }
                catch
                {
                    return null;
                }
            }
            // Stays null when the query returned no table or no rows for the family.
            return image;
        }

        //获取2D图标图片
        public Image Get2DImg(DbFamily Family)
        {
            //打开MySql连接
            if (this.mDatabase.Connection.State == ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }
            Image image = null;
            DataTable table = this.mDatabase.ExecQuery(string.Format("select TwoDImg from FamilyImgTable where FamilyGUID='{0}'", Family.Guid.ToString()));
            //关闭MySql连接
            if (this.mDatabase.Connection.State == ConnectionState.Open)
            {
                this.mDatabase.Connection.Close();
            }
            if ((table != null) && (table.Rows.Count > 0))
            {
                try
                {
                    byte[] bytes = table.Rows[0]["TwoDImg"] as byte[];
                    image = new Bitmap(new MemoryStream(bytes));
                }
                catch
                {
                    return null;
                }
            }
            return image;
        }

        //修改大图标图片
        public bool UpdateLargeImg(DbFamily family, Image img)
        {
            //打开MySql连接
            if (this.mDatabase.Connection.State == ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }
            MySqlConnection con = this.mDatabase.Connection as MySqlConnection;
            using (MySqlCommand cmd = con.CreateCommand())
            {
                // This runs outside any transaction, on the connection opened just above.
                cmd.CommandText = string.Format("update FamilyImgTable set LargeImg={0} where FamilyGUID='{1}'", "?img", family.Guid.ToString());
                MySqlParameter parameter1 = new MySqlParameter("?img", MySqlDbType.Blob);
                byte[] buffer = null;
                if (img != null)
                {
                    MemoryStream ms = new MemoryStream();
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    buffer = ms.ToArray();
                }
                parameter1.Value = buffer;
                cmd.Parameters.Add(parameter1);
                // An UPDATE reports the number of matched rows, never -1, so a GUID with no row (0
                // rows) still returns true; -1 is what a statement that changes no rows, such as a
                // query, reports.
                if (cmd.ExecuteNonQuery() != -1)
                {
                    //关闭MySql连接
                    if (this.mDatabase.Connection.State == ConnectionState.Open)
                    {
                        // The connection is closed on success as well as on the fall-through path
                        // below, whether or not it was open on entry.
                        this.mDatabase.Connection.Close();
                    }
                    return true;
                }
            }
            //关闭MySql连接
            if (this.mDatabase.Connection.State == ConnectionState.Open)
            {
                this.mDatabase.Connection.Close();
            }
            return false;
        }

        //修改小图标图片
        public bool UpdateSmallImg(DbFamily family, Image img)
        {
            //打开MySql连接
            if (this.mDatabase.Connection.State == ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }
            MySqlConnection con = this.mDatabase.Connection as MySqlConnection;
            using (MySqlCommand cmd = con.CreateCommand())
            {
                // Same open, update and close sequence as UpdateLargeImg, but it targets the
                // SmallImg column.
                cmd.CommandText = string.Format("update FamilyImgTable set SmallImg={0} where FamilyGUID='{1}'", "?img", family.Guid.ToString());
                MySqlParameter parameter1 = new MySqlParameter("?img", MySqlDbType.Blob);
                byte[] buffer = null;
                if (img != null)
                {
                    // Convert image to byte[]
                    MemoryStream ms = new MemoryStream();
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    buffer = ms.ToArray();
                }
                parameter1.Value = buffer;
                cmd.Parameters.Add(parameter1);
                // As in UpdateLargeImg, zero matched rows still counts as success here.
                if (cmd.ExecuteNonQuery() != -1)
                {
                    //关闭MySql连接
                    if (this.mDatabase.Connection.State == ConnectionState.Open)
                    {
                        this.mDatabase.Connection.Close();
                    }
                    return true;
                }
            }
            //关闭MySql连接
            if (this.mDatabase.Connection.State == ConnectionState.Open)
            {
                this.mDatabase.Connection.Close();
            }
            return false;
        }

        //修改2D视图图片
        public bool Update2DImg(DbFamily family, Image img)
        {

            //打开MySql连接
            if (this.mDatabase.Connection.State == ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }
            MySqlConnection con = this.mDatabase.Connection as MySqlConnection;
            using (MySqlCommand cmd = con.CreateCommand())
            {
                // Replaces only the TwoDImg blob; unlike Add2DImg, it inserts no row when the
                // family has none.
                cmd.CommandText = string.Format("update FamilyImgTable set TwoDImg={0} where FamilyGUID='{1}'", "?img", family.Guid.ToString());
                MySqlParameter parameter1 = new MySqlParameter("?img", MySqlDbType.Blob);
                byte[] buffer = null;
                if (img != null)
                {
                    // Convert image to byte[]
                    MemoryStream ms = new MemoryStream();
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    buffer = ms.ToArray();
                }
                parameter1.Value = buffer;
                cmd.Parameters.Add(parameter1);
                // True for any row count, including 0 when the GUID has no row.
                if (cmd.ExecuteNonQuery() != -1)
                {
                    //关闭MySql连接
                    if (this.mDatabase.Connection.State == ConnectionState.Open)
                    {
                        this.mDatabase.Connection.Close();
                    }
                    return true;
                }
            }
            //关闭MySql连接
            if (this.mDatabase.Connection.State == ConnectionState.Open)
            {
                this.mDatabase.Connection.Close();
            }
            return false;
        }

        //移除
        public bool Remove(DbFamily family, DbTransaction tr)
        {
            try
            {
                // Deletes every image row for the family inside the caller's transaction. Any
                // failure is rethrown to the caller, so false is never returned.
                mDatabase.ExecuteCommand("delete from FamilyImgTable where FamilyGUID='" + family.Guid.ToString() + "'", tr);
                return true;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
    }
}
