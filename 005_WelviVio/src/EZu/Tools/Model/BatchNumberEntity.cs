/*
 * Holds the parts of a generated number and builds its zero-padded serial text, and also defines a
 * record of batch-numbering settings. BatchNumberEntity stores a prefix, suffix, join character,
 * number, digit count and an int element id. SerialNumber is rebuilt from Number and Digits on
 * each read, so prefix, suffix and join character are not part of it. LastInterfaceData_BatchNum
 * only stores values through its properties and has no logic.
 */
using Autodesk.Revit.DB;

namespace WelviVio.EZu.Tools.Model
{
    public class BatchNumberEntity
    {
        public BatchNumberEntity() {}
        /// <summary>
        /// Writes the backing fields directly; elemId is a plain int, not a Revit ElementId.
        /// </summary>
        public BatchNumberEntity(string pFix, string sFix, char connChar, int num, int length, int elemId)
        {
            this.profix = pFix;
            this.suffix = sFix;
            this.joinChar = connChar;
            this.number = num;
            this.digits = length;
            this.ElementId = elemId;
        }
        /// <summary>
        /// Copies each value; strings are immutable, so later changes to either object do not reach
        /// the other.
        /// </summary>
        public BatchNumberEntity(BatchNumberEntity bnEntity)
        {
            this.Profix = bnEntity.Profix;
            this.Suffix = bnEntity.Suffix;
            this.JoinChar = bnEntity.JoinChar;
            this.Number = bnEntity.Number;
            this.Digits = bnEntity.Digits;
            this.ElementId = bnEntity.ElementId;
        }
        private string profix;
        public string Profix
        {
            get { return profix; }
            set { profix = value; }
        }
        private string suffix;
        public string Suffix
        {
            get { return suffix; }
            set { suffix = value; }
        }
        private char joinChar;
        public char JoinChar
        {
            get { return joinChar; }
            set { joinChar = value; }
        }

        private int number;
        public int Number
        {
            get { return number; }
            set { number = value; }
        }
        private int digits;
        public int Digits
        {
            get { return digits; }
            set { digits = value; }
        }
        /// <summary>
        /// Computed on every read, so it always reflects the current Number and Digits.
        /// </summary>
        public string SerialNumber { get { return GetSerialNumber(); } }
        public int ElementId { get; set; }
        private string GetSerialNumber()
        {
            string serialnum = "";
            string num = this.Number.ToString();
            int length = num.Length;
            // A number wider than Digits yields an empty string; for example, Number 1234 with
            // Digits 3 gives "".
            if (length > this.Digits)
                return serialnum;
            if (length == this.Digits)
                serialnum = num;
            else
            {
                // For example, Number 7 with Digits 3 has length 1, so fillCount is 2 and the
                // result is "007".
                int fillCount = this.Digits - length;
                string fillNum = GetFillZero(fillCount);
                serialnum = fillNum + num;
            }
            return serialnum;
        }
        /// <summary>
        /// Builds a string of num zeros; zero or a negative count gives an empty string.
        /// </summary>
        private string GetFillZero(int num)
        {
            string fillNum = "";
            for (int i = 0; i < num; i++)
            {
                fillNum += "0";
            }
            return fillNum;
        }
    }
    /// <summary>
    /// Holds only values; the integer rule fields are codes that this class never interprets.
    /// </summary>
    public class LastInterfaceData_BatchNum
    {
        private string paramName;

        public string ParamName
        {
            get { return paramName; }
            set { paramName = value; }
        }
        private string profix;

        public string Profix
        {
            get { return profix; }
            set { profix = value; }
        }
        private string suffix;

        public string Suffix
        {
            get { return suffix; }
            set { suffix = value; }
        }
        private int startNum;

        public int StartNum
        {
            get { return startNum; }
            set { startNum = value; }
        }
        private int digits;

        public int Digits
        {
            get { return digits; }
            set { digits = value; }
        }
        private string sortRule;

        public string SortRule
        {
            get { return sortRule; }
            set { sortRule = value; }
        }
        private int firstRule;

        public int FirstRule
        {
            get { return firstRule; }
            set { firstRule = value; }
        }
        private int secondRule;

        public int SecondRule
        {
            get { return secondRule; }
            set { secondRule = value; }
        }
        private int threeRule;

        public int ThreeRule
        {
            get { return threeRule; }
            set { threeRule = value; }
        }
        private int joinRule;

        public int JoinRule
        {
            get { return joinRule; }
            set { joinRule = value; }
        }
    }
}
