/*
 * Holds one t_Family record in memory as plain get and set properties over private fields, with no
 * validation or other logic. Until a value is assigned, int fields read 0, string fields read
 * null, and the two DateTime fields read DateTime.MinValue. A freshly created object therefore
 * cannot be told apart from one loaded with those same values.
 */
using System;

namespace WelviVio.EZu.Entity.Publish
{
    /// <summary>
    /// Local T_Family的实体类。
    /// </summary>
    internal class T_Family
    {
        /// <summary>
        /// Each field backs exactly one property below; being private, they are read and written
        /// only through those properties.
        /// </summary>
        private int id;
        private int version;
        private string name;
        private string descreption;
        private int categoryId;
        private string imgFileName;
        private string gBClassNo;
        private string gBClassTitle;
        private string componentName;
        private string paramsDescription;
        /// <summary>
        /// Both times are stored exactly as given, including their DateTimeKind; nothing here
        /// converts between local time and UTC.
        /// </summary>
        private DateTime createTime;
        private DateTime lastModifyTime;
        private int userId;
        private string userName;
        private int examUserId;
        private string examUserName;
        private int downloadValue;
        private int downloadNumber;
        /// <summary>
        /// Kept as an opaque string; nothing in this class parses or checks its contents.
        /// </summary>
        private string extendData;
        private int viewCount;
        private int stage;
        private string manufacturer;
        private string brand;


        /// <summary>
        /// 主键。
        /// </summary>
        public int Id
        {
            get { return id; }
            // The setter accepts any int, including 0 and negative numbers; nothing here checks
            // that Id is unique.
            set { id = value; }
        }

        /// <summary>
        /// 版本。
        /// </summary>
        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// 名称。
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 描述。
        /// </summary>
        public string Descreption
        {
            get { return descreption; }
            set { descreption = value; }
        }

        /// <summary>
        /// 类型Id。
        /// </summary>
        public int CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }

        /// <summary>
        /// 图片文件名。
        /// </summary>
        public string ImgFileName
        {
            get { return imgFileName; }
            set { imgFileName = value; }
        }

        /// <summary>
        /// GB分类号。
        /// </summary>
        public string GBClassNo
        {
            get { return gBClassNo; }
            set { gBClassNo = value; }
        }

        /// <summary>
        /// GB分类名称。
        /// </summary>
        public string GBClassTitle
        {
            get { return gBClassTitle; }
            set { gBClassTitle = value; }
        }

        /// <summary>
        /// 构件名称。
        /// </summary>
        public string ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }

        /// <summary>
        /// 参数编辑器。
        /// </summary>
        public string ParamsDescription
        {
            get { return paramsDescription; }
            set { paramsDescription = value; }
        }

        /// <summary>
        /// 创建时间。
        /// </summary>
        public DateTime CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }

        /// <summary>
        /// 最后修改时间。
        /// </summary>
        public DateTime LastModifyTime
        {
            get { return lastModifyTime; }
            set { lastModifyTime = value; }
        }

        /// <summary>
        /// 用户Id。
        /// </summary>
        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        /// <summary>
        /// 用户名称。
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        /// <summary>
        /// 上传审核员Id。
        /// </summary>
        public int ExamUserId
        {
            get { return examUserId; }
            set { examUserId = value; }
        }

        /// <summary>
        /// 上传审核员名称。
        /// </summary>
        public string ExamUserName
        {
            get { return examUserName; }
            set { examUserName = value; }
        }

        /// <summary>
        /// 下载价值值。
        /// </summary>
        public int DownloadValue
        {
            // No bounds are enforced; any int, negative ones included, is stored as given.
            get { return downloadValue; }
            set { downloadValue = value; }
        }

        /// <summary>
        /// 下载次数。
        /// </summary>
        public int DownloadNumber
        {
            // A plain int counter: adding to it past int.MaxValue wraps to a negative number
            // unless the caller uses checked arithmetic.
            get { return downloadNumber; }
            set { downloadNumber = value; }
        }

        /// <summary>
        /// 扩展属性。
        /// </summary>
        public string ExtendData
        {
            get { return extendData; }
            set { extendData = value; }
        }

        /// <summary>
        /// 浏览次数。
        /// </summary>
        public int ViewCount
        {
            // Like DownloadNumber, an unbounded int that the caller must keep in range when
            // incrementing.
            get { return viewCount; }
            set { viewCount = value; }
        }

        /// <summary>
        /// 状态。
        /// </summary>
        public int Stage
        {
            // Any int is accepted; this class defines no set of allowed states.
            get { return stage; }
            set { stage = value; }
        }

        /// <summary>
        /// 生产厂家。
        /// </summary>
        public string Manufacturer
        {
            get { return manufacturer; }
            set { manufacturer = value; }
        }

        /// <summary>
        /// 品牌。
        /// </summary>
        public string Brand
        {
            // Manufacturer and Brand are independent strings; nothing here ties one to the other
            // or rejects null.
            get { return brand; }
            set { brand = value; }
        }
    }
}
