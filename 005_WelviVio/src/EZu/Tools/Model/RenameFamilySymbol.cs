/*
 * Holds one family type row for renaming: its id as an int, its current type name, its family
 * name, its category name, and the new name shown in a grid. SymbolName and NewSymbolName are
 * separate fields, so editing the shown name leaves the current name unchanged. The class has no
 * logic of its own.
 */
namespace WelviVio.EZu.Tools.Model
{
    public class RenameFamilySymbol
    {
        private int symbolId;   //族类型ID
        public int SymbolId
        {
            get { return symbolId; }
            set { symbolId = value; }
        }
        private string symbolName;   //族类型名
        public string SymbolName
        {
            get { return symbolName; }
            set { symbolName = value; }
        }
        private string familyName;  //族名
        public string FamilyName
        {
            get { return familyName; }
            set { familyName = value; }

        }
        private string categoryName;  //类别
        public string CategoryName
        {
            get { return categoryName; }
            set { categoryName = value; }
        }
        
        private string newSymbolName;  //dgv展示的族类型名
        public string NewSymbolName
        {
            get { return newSymbolName; }
            set { newSymbolName = value; }
        }
    }
}
