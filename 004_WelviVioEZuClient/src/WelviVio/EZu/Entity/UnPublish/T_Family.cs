/*
 * Holds 25 values in private fields, each exposed through a get/set property that reads or writes
 * its field with no checks or conversion. Nothing here is computed, so every value is whatever a
 * caller last set.
 */
using System;

namespace WelviVio.EZu.Entity.UnPublish
{
    /// <summary>
    /// With no access modifier the class is internal, usable only within its own assembly, and it
    /// has only the implicit default constructor.
    /// </summary>
    class T_Family
    {
        /// <summary>
        /// Integer fields start at 0 until assigned, so an unset Id or CategoryId reads as 0 rather
        /// than as missing.
        /// </summary>
        private int id;
        private int version;
        /// <summary>
        /// String fields start as null, not empty, so callers reading Name or the other text
        /// properties must allow for null.
        /// </summary>
        private string name;
        private string descreption;
        private int categoryId;
        private string imgFileName;
        private string gBClassNo;
        private string gBClassTitle;
        private string componentName;
        private string paramsDescription;
        /// <summary>
        /// DateTime fields default to DateTime.MinValue, and nothing ties LastModifyTime to
        /// CreateTime or keeps it the later of the two.
        /// </summary>
        private DateTime createTime;
        private DateTime lastModifyTime;
        private int userId;
        private string userName;
        private int examUserId;
        private string examUserName;
        private int downloadValue;
        private int downloadNumber;
        private string extendData;
        private int viewCount;
        /// <summary>
        /// Status and Stage are plain ints, and no range or set of allowed values is enforced here.
        /// </summary>
        private int status;
        private string advise;
        private int stage;
        private string manufacturer;
        private string brand;

        /// <summary>
        /// Setters store the value as given, with no validation, change notification or side
        /// effect, and getters return it unchanged.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public int Version
        {
            get { return version; }
            set { version = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Descreption
        {
            get { return descreption; }
            set { descreption = value; }
        }
        public int CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }
        public string ImgFileName
        {
            get { return imgFileName; }
            set { imgFileName = value; }
        }
        public string GBClassNo
        {
            get { return gBClassNo; }
            set { gBClassNo = value; }
        }
        public string GBClassTitle
        {
            get { return gBClassTitle; }
            set { gBClassTitle = value; }
        }
        public string ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }
        public string ParamsDescription
        {
            get { return paramsDescription; }
            set { paramsDescription = value; }
        }
        /// <summary>
        /// The DateTime is stored as given, including its Kind, and no conversion to local or UTC
        /// time happens here.
        /// </summary>
        public DateTime CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }
        public DateTime LastModifyTime
        {
            get { return lastModifyTime; }
            set { lastModifyTime = value; }
        }
        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }
        public int ExamUserId
        {
            get { return examUserId; }
            set { examUserId = value; }
        }
        public string ExamUserName
        {
            get { return examUserName; }
            set { examUserName = value; }
        }
        public int DownloadValue
        {
            get { return downloadValue; }
            set { downloadValue = value; }
        }
        /// <summary>
        /// DownloadValue and DownloadNumber are independent ints, and no setter keeps them in step
        /// or stops negative values.
        /// </summary>
        public int DownloadNumber
        {
            get { return downloadNumber; }
            set { downloadNumber = value; }
        }
        /// <summary>
        /// ExtendData is kept as one unparsed string, so any structure inside it is left to
        /// callers.
        /// </summary>
        public string ExtendData
        {
            get { return extendData; }
            set { extendData = value; }
        }
        public int ViewCount
        {
            get { return viewCount; }
            set { viewCount = value; }
        }
        public int Status
        {
            get { return status; }
            set { status = value; }
        }
        public string Advise
        {
            get { return advise; }
            set { advise = value; }
        }
        public int Stage
        {
            get { return stage; }
            set { stage = value; }
        }
        public string Manufacturer
        {
            get { return manufacturer; }
            set { manufacturer = value; }
        }
        public string Brand
        {
            get { return brand; }
            set { brand = value; }
        }
    }
}
