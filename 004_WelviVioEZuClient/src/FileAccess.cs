/*
 * Static file helpers for the client: INI reads and writes through WelviVio.LIB.IniHelper, with
 * the kernel32 profile functions also declared; whole-file reads into a byte array; binary and
 * text writes that create the target folder when needed; and emptying a directory. Most methods
 * report failure by return value instead of throwing: ReadINI gives an empty string,
 * GetByteFromFile an empty array, and WriteINI, CreatINIFile and DeleteDir false. T_FamilyBLL
 * caches thumbnails with the binary WriteFile, and its false result for null or empty data
 * triggers the rfa.jpg fallback there.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 全局类
    /// </summary>
    class FileAccess
    {
        /// <summary>
        /// 读INI相关文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="def"></param>
        /// <param name="retVal"></param>
        /// <param name="size"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size,
            string filePath);

        /// <summary>
        /// 写入INI相关文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport("kernel32")]
        public static extern int WritePrivateProfileString(string section, string key, string val, string filePath);


        /// <summary>
        /// 读取INI
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string ReadINI(string section, string key, string filePath)
        {
            // Returns an empty string when the file is missing, the key is absent or anything
            // throws.
            try
            {
                string val = "";
                if (File.Exists(filePath))
                {
                    val = WelviVio.LIB.IniHelper.GetSetting(section, key, filePath, val);
                }
                return val;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 写INI
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool WriteINI(string section, string key, string val, string filePath)
        {
            try
            {
                bool res = false;
                // Creates an empty INI file first. False means the write threw.
                if (!File.Exists(filePath))
                {
                    // If creation fails, WriteSetting still runs, and any exception it throws is
                    // what turns into false.
                    CreatINIFile(filePath);
                }
                WelviVio.LIB.IniHelper.WriteSetting(section, key, val, filePath);
                res = true;
                return res;
            }
            catch
            {
                return false;
            }

        }


        /// <summary>
        /// 创建INI
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool CreatINIFile(string filePath)
        {
            try
            {
                // Creates missing parent folders, then creates or truncates the file to zero
                // bytes, since FileMode.Create overwrites an existing file.
                FileInfo finfo = new FileInfo(filePath);

                if (!Directory.Exists(finfo.DirectoryName))
                    Directory.CreateDirectory(finfo.DirectoryName);

                FileStream fs = new FileStream(filePath, FileMode.Create);
                StreamWriter sw = new StreamWriter(fs);
                sw.Write("");
                sw.Close();
                fs.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 读取保存文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static byte[] GetByteFromFile(string path)
        {
            //转换后返回的数据流
            FileStream fs = null;
            //判断文件是否存在
            if (File.Exists(path))
            {
                try
                {
                    // Copies byte by byte into a MemoryStream until ReadByte returns -1 at end of
                    // file.
                    fs = File.OpenRead(path);
                    int len;
                    MemoryStream ms = new MemoryStream();
                    while ((len = fs.ReadByte()) != -1)
                    {
                        ms.WriteByte((Byte)len);
                    }
                    return ms.ToArray();
                }
                catch
                {
                    // A read error, a missing file and an empty file all give an empty array, so
                    // callers cannot tell them apart.
                    return new byte[0];
                }
                finally
                {
                    // Runs on success and on error alike, so the stream is closed either way.
                    if (fs != null) fs.Close();
                }
            }
            return new byte[0];
        }

        /// <summary>
        /// 写文件（二进制格式）
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        public static bool WriteFile(byte[] fs, string path, string fileName)
        {
            // Null or empty data writes nothing and returns false; SaveSmallFamilyImg treats that
            // as "no thumbnail".
            if (fs == null || fs.Length == 0) return false;

            // Any existing file is deleted first and FileMode.Create then writes the bytes. IO
            // errors here are not caught and reach the caller.
            string oldPath = Path.Combine(path, fileName);//原始保存路径
            if (File.Exists(oldPath))
            {
                File.Delete(oldPath);//如果已经存在就删除原始文件
            }

            //保存文件到保存路径
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);//如果没有就创建相应文件夹
            }

            // The whole array goes to the file in one WriteTo call.
            var ms = new MemoryStream(fs);
            var fo = new FileStream(oldPath, FileMode.Create);
            ms.WriteTo(fo);
            ms.Close();
            fo.Close();

            fo = null;
            ms = null;
            return true;
        }

        /// <summary>
        /// 写文件（文本格式）
        /// </summary>
        /// <param name="content"></param>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        public static bool WriteFile(string content, string path, string fileName)
        {
            //判断是不是有数据返回
            if (content.Length == 0) return false;

            //保存文件到保存路径
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);//如果没有就创建相应文件夹
            }

            // Unlike the binary overload, this one never overwrites: an existing file makes it
            // return false without writing. New text is written as UTF-16 through
            // Encoding.Unicode.
            string file = Path.Combine(path, fileName);
            if (File.Exists(file))
            {
                return false;
            }

            File.AppendAllText(file, content, Encoding.Unicode);
            return true;
        }




        /// <summary>
        /// 删除目录下所有文件和文件夹
        /// </summary>
        /// <param name="strPath">目录路径</param>
        /// <returns></returns>
        public static bool DeleteDir(string strPath)
        {
            bool rb;
            try
            {
                // Only the contents are removed and the directory itself stays. A missing
                // directory still counts as success.
                strPath = strPath.Trim();
                if (Directory.Exists(strPath))
                {
                    //取得当前路径下所有文件夹的集合
                    string[] srcDirList = Directory.GetDirectories(strPath);
                    //取得当前路径下所有文件的集合
                    string[] srcFileList = Directory.GetFiles(strPath);
                    //逐一删除当前目录下的文件
                    foreach (string str in srcFileList) File.Delete(str);
                    //递归整个方法删除文件夹
                    foreach (string str in srcDirList) Directory.Delete(str, true);
                }
                rb = true;
            }
            catch (Exception)
            {
                // A failure part way returns false, and entries deleted before it stay deleted.
                rb = false;
            }
            return rb;
        }
    }
}
