/*
 * Holds eight values in private fields behind get/set properties that store and return them
 * unchanged, with no validation.
 */
using System;

namespace WelviVio.EZu.Entity.UnPublish
{
    class T_File
    {
        private int id;
        private string fileName;
        private int fileType;
        private string version;
        private int familyId;
        private int categoryId;
        private int fileSize;
        private string oriName;


        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
        public int FileType
        {
            get { return fileType; }
            set { fileType = value; }
        }
        /// <summary>
        /// Version is a string here, unlike the int Version properties of T_Family and
        /// T_FamilyType, so it is stored and compared as text.
        /// </summary>
        public string Version
        {
            get { return version; }
            set { version = value; }
        }
        public int FamilyId
        {
            get { return familyId; }
            set { familyId = value; }
        }
        public int CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }
        /// <summary>
        /// FileSize is an int, so it cannot exceed 2,147,483,647.
        /// </summary>
        public int FileSize
        {
            get { return fileSize; }
            set { fileSize = value; }
        }
        public string OriName
        {
            get { return oriName; }
            set { oriName = value; }
        }
    }
}
