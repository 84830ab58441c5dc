/*
 * Stores per-family images as JPEG-encoded blobs in the FamilyImgTable table, keyed by the text
 * form of the family's GUID, and turns those blobs back into Bitmap objects. Each write encodes
 * the Image to JPEG in memory. It then binds the bytes to a DbParameter that the database wrapper
 * creates by reflection from the SQLite provider's parameter type name. The Add and Remove methods
 * run inside the caller's transaction, while the Update methods set no transaction on their
 * commands. Readers query through the wrapper's ExecQuery and decode only the first returned row.
 */
using System;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

namespace WeldeRex
{
    public class SqliteFamilyImgTable : IFamilyImgTable
    {
        /// <summary>
        /// Wrapper that supplies the connection, the reflective provider handle used to build
        /// parameters, and the query and command helpers that every method here goes through; it is
        /// set once by the constructor and not checked for null.
        /// </summary>
        private SqliteDatabase mDatabase;

        public SqliteFamilyImgTable(SqliteDatabase db)
        {
            this.mDatabase = db;
        }

        /// <summary>
        /// 向数据库添加图片
        /// </summary>
        /// <param name="family">族</param>
        /// <param name="img">图片</param>
        /// <returns></returns>
        public bool AddLargeImg(DbFamily family, Image img, DbTransaction tr)
        {
            // A null image leaves the bytes null, so the parameter carries a null value and the
            // row is still inserted with no large image.
            byte[] imgBytes = null;
            if (img != null)
            {
                MemoryStream bmpStream = new System.IO.MemoryStream();
                // The image is re-encoded as JPEG whatever its source format, so transparency is
                // not kept; the readers decode these bytes with Bitmap.
                img.Save(bmpStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                imgBytes = bmpStream.ToArray();
            }
            using (DbCommand comd = mDatabase.Connection.CreateCommand())
            {
                comd.Transaction = tr;
                // Inserts a new row without checking for an existing one for this family; the
                // readers use whichever matching row the query returns first.
                comd.CommandText = string.Format("insert into FamilyImgTable (FamilyGUID,LargeImg) values('{0}',{1})", family.Guid.ToString(), "@img");
                // Builds the provider's parameter object by reflection. The type named by
                // SqliteDatabase.SQLiteParameter is created with constructor arguments (name,
                // value), and the result is cast to DbParameter, which gives null if the created
                // object is not one.
                System.Data.Common.DbParameter para = mDatabase.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, System.Reflection.BindingFlags.CreateInstance, null, new object[] { "@img", imgBytes }, null, new object[] { }) as System.Data.Common.DbParameter;
                comd.Parameters.Add(para);
                comd.ExecuteNonQuery();
            }
            // Reports true whenever the insert returns; a failing insert throws out of the method
            // instead of returning false.
            return true;
        }

        public bool Add2DImg(DbFamily family, Image img, DbTransaction tr)
        {
            byte[] imgBytes = null;
            if (img != null)
            {
                MemoryStream bmpStream = new System.IO.MemoryStream();
                img.Save(bmpStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                imgBytes = bmpStream.ToArray();
            }
            using (DbCommand comd = mDatabase.Connection.CreateCommand())
            {
                comd.Transaction = tr;
                // An existing row for the family receives the 2D image; a new row is inserted
                // only when the family has no row yet.
                comd.CommandText = "update FamilyImgTable set TwoDImg=@img where FamilyGUID=@guid";
                System.Data.Common.DbParameter para = mDatabase.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, System.Reflection.BindingFlags.CreateInstance, null, new object[] { "@img", imgBytes }, null, new object[] { }) as System.Data.Common.DbParameter;
                comd.Parameters.Add(para);
                comd.Parameters.Add(mDatabase.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, System.Reflection.BindingFlags.CreateInstance, null, new object[] { "@guid", family.Guid.ToString() }, null, new object[] { }) as System.Data.Common.DbParameter);
                // Zero affected rows means no row exists for this GUID. The same command object is
                // reused for the insert, so the bound @img parameter carries over, while @guid
                // stays attached even though the insert text places the GUID inline.
                if (comd.ExecuteNonQuery() == 0)
                {
                    comd.CommandText = string.Format("insert into FamilyImgTable (FamilyGUID,TwoDImg) values('{0}',{1})", family.Guid.ToString(), "@img");
                    comd.ExecuteNonQuery();
                }
            }
            return true;
        }

        /// <summary>
        /// Writes both images into one new row; either may be null, and its column then receives a
        /// null value. Like AddLargeImg, it does not look for an existing row first.
        /// </summary>
        public bool Add(DbFamily family, Image largeImg,Image twoDImg, DbTransaction tr)
        {
            byte[] largeImgBytes = null;
            if (largeImg != null)
            {
                MemoryStream bmpStream = new System.IO.MemoryStream();
                largeImg.Save(bmpStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                largeImgBytes = bmpStream.ToArray();
            }
            byte[] twoDImgBytes = null;
            if (twoDImg != null)
            {
                MemoryStream bmpStream = new MemoryStream();
                twoDImg.Save(bmpStream, ImageFormat.Jpeg);
                twoDImgBytes = bmpStream.ToArray();
            }
            using (DbCommand comd = mDatabase.Connection.CreateCommand())
            {
                comd.Transaction = tr;
                comd.CommandText = string.Format("insert into FamilyImgTable (FamilyGUID,LargeImg,TwoDImg) values('{0}',{1},{2})", family.Guid.ToString(), "@largeImg","@twoDImg");
                System.Data.Common.DbParameter para = mDatabase.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, System.Reflection.BindingFlags.CreateInstance, null, new object[] { "@largeImg", largeImgBytes }, null, new object[] { }) as System.Data.Common.DbParameter;
                comd.Parameters.Add(para);
                System.Data.Common.DbParameter para1 = mDatabase.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, BindingFlags.CreateInstance, null, new object[] { "@twoDImg", twoDImgBytes }, null, new object[] { }) as System.Data.Common.DbParameter;
                comd.Parameters.Add(para1);
                comd.ExecuteNonQuery();
            }
            return true;
        }

        /// <summary>
        /// 从数据库获得大图片
        /// </summary>
        /// <param name="Family"></param>
        /// <returns></returns>
        public Image GetLargeImg(DbFamily Family)
        {
            // Stays null when no row matches, when the column holds no byte array, or when
            // decoding fails.
            Image img = null;
            
            System.Data.DataTable dt = mDatabase.ExecQuery(string.Format("select [LargeImg] from [FamilyImgTable] where [FamilyGUID]='{0}'", Family.Guid.ToString()));
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first row is read, so if several rows share the GUID the others are
                // ignored.
                object obj = dt.Rows[0]["LargeImg"];
                if (obj != null)
                {
                    try
                    {
                        // A NULL column arrives as DBNull.Value, which passes the null check but
                        // fails the byte[] cast, so img stays null.
                        byte[] imgBytes = obj as byte[];

                        if (imgBytes != null)
                        {
                            // The MemoryStream is handed to the Bitmap and not closed here, since
                            // a Bitmap built from a stream relies on that stream for its lifetime.
                            img = new Bitmap(new System.IO.MemoryStream(imgBytes));
                        }
                    }
                    catch
                    {
                        // Bytes that are not a decodable image make Bitmap construction throw; the
                        // caller then receives null, the same as for a missing image.
                        return null;
                    }
                }
            }
            return img;
        }

        /// <summary>
        /// 从数据库获得平面图
        /// </summary>
        /// <param name="Family"></param>
        /// <returns></returns>
        public Image Get2DImg(DbFamily Family)
        {
            Image img = null;
            // Mirrors GetLargeImg for the TwoDImg column: it reads the first row only and returns
            // null for a missing row, a NULL column or undecodable bytes.
            System.Data.DataTable dt = mDatabase.ExecQuery(string.Format("select [TwoDImg] from [FamilyImgTable] where [FamilyGUID]='{0}'", Family.Guid.ToString()));
            if (dt != null && dt.Rows.Count > 0)
            {
                object obj = dt.Rows[0]["TwoDImg"];
                if (obj != null)
                {
                    try
                    {
                        byte[] imgBytes = obj as byte[];
                        if (imgBytes != null)
                        {
                            img = new Bitmap(new System.IO.MemoryStream(imgBytes));
                        }
                    }
                    catch
                    {
                        return null;
                    }
                    
                }
            }
            return img;
        }

        /// <summary>
        /// 更新大图片
        /// </summary>
        /// <param name="family"></param>
        /// <param name="img"></param>
        /// <returns></returns>
        public bool UpdateLargeImg(DbFamily family, Image img)
        {
            // No transaction is assigned to this command, unlike the Add methods, so the update is
            // not tied to a transaction the caller holds.
            using (DbCommand comd = mDatabase.Connection.CreateCommand())
            {
                comd.CommandText = string.Format("update [FamilyImgTable] set [LargeImg]={0} where [FamilyGUID]='{1}'", "@img", family.Guid.ToString());
                byte[] imgBytes = null;
                if (img != null)
                {
                    MemoryStream bmpStream = new System.IO.MemoryStream();
                    img.Save(bmpStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    imgBytes = bmpStream.ToArray();
                }
                System.Data.Common.DbParameter para = mDatabase.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, System.Reflection.BindingFlags.CreateInstance, null, new object[] { "@img", imgBytes }, null, new object[] { }) as System.Data.Common.DbParameter;
                comd.Parameters.Add(para);
                // Any count other than -1 is treated as success, including 0. For example, a
                // family with no row gets no image written and no row inserted, yet the method
                // returns true.
                if (comd.ExecuteNonQuery() != -1)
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
        /// 更新小图
        /// </summary>
        /// <param name="family"></param>
        /// <param name="img"></param>
        /// <returns></returns>
        public bool UpdateSmallImg(DbFamily family, Image img)
        {
            using (DbCommand comd = mDatabase.Connection.CreateCommand())
            {
                // Writes the SmallImg column, which no insert or read method in this class
                // touches; the row must already exist for anything to be written.
                comd.CommandText = string.Format("update [FamilyImgTable] set [SmallImg]={0} where [FamilyGUID]='{1}'", "@img", family.Guid.ToString());
                byte[] imgBytes = null;
                if (img != null)
                {
                    MemoryStream bmpStream = new System.IO.MemoryStream();
                    img.Save(bmpStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    imgBytes = bmpStream.ToArray();
                }
                System.Data.Common.DbParameter para = mDatabase.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, System.Reflection.BindingFlags.CreateInstance, null, new object[] { "@img", imgBytes }, null, new object[] { }) as System.Data.Common.DbParameter;
                comd.Parameters.Add(para);
                if (comd.ExecuteNonQuery() != -1)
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
        /// 更新平面图
        /// </summary>
        /// <param name="family"></param>
        /// <param name="img"></param>
        /// <returns></returns>
        public bool Update2DImg(DbFamily family, Image img)
        {
            using (DbCommand comd = mDatabase.Connection.CreateCommand())
            {
                // Unlike Add2DImg, this does not insert a row when none matches, so a family
                // without a row still has none afterwards.
                comd.CommandText = string.Format("update [FamilyImgTable] set [TwoDImg]={0} where [FamilyGUID]='{1}'", "@img", family.Guid.ToString());
                byte[] imgBytes = null;
                if (img != null)
                {
                    MemoryStream bmpStream = new System.IO.MemoryStream();
                    img.Save(bmpStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    imgBytes = bmpStream.ToArray();
                }
                System.Data.Common.DbParameter para = mDatabase.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, System.Reflection.BindingFlags.CreateInstance, null, new object[] { "@img", imgBytes }, null, new object[] { }) as System.Data.Common.DbParameter;
                comd.Parameters.Add(para);
                if (comd.ExecuteNonQuery() != -1)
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
        /// Deletes every row carrying the family's GUID within the caller's transaction, so the
        /// delete is undone if that transaction is rolled back.
        /// </summary>
        public bool Remove(DbFamily family, DbTransaction tr)
        {
            try
            {
                mDatabase.ExecuteCommand("delete from [FamilyImgTable] where [FamilyGUID]='" + family.Guid.ToString() + "'",tr);
                return true;
            }
            catch(Exception ex)
            {
                // Any failure from the command reaches the caller as an exception, so the method
                // returns true or throws and never returns false.
                throw ex;
            }
        }
    }
}
