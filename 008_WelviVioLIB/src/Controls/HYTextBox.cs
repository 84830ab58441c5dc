/*
 * Restricts what a WinForms text box accepts and repairs its text when focus leaves. OnKeyPress
 * checks each keystroke against a regular expression built from the sign, integer/decimal and
 * decimal-place settings. When IsRecord is set, OnTextChanged keeps the last fully valid text in
 * OldValue. OnLeave puts that value back if the text is invalid, can strip trailing zeros, and
 * then re-adds Prefix. Both IsValid and the keystroke check look at the text with Prefix removed.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WelviVio.Controls
{
    /// <summary>
    /// 数值类型（同一含义有多种写法）
    /// </summary>
    public enum NumberType
    {
        String = 0,
        Int = 1, Integer = 1, 正整数或负整数 = 1,
        Double = 2, Decimal = 2, 分数 = 2,
        PositiveInt = 3
    }

    /// <summary>
    /// 是否只能输入数字
    /// </summary>
    public enum InputSelection
    {
        NoLimit = 0,
        Number = 1, OnlyNumber = 1, Yes = 1, YinYes = 1, 数字限制 = 1
    }

    /// <summary>
    /// 正负号限制
    /// </summary>
    public enum SymbolSelect
    {
        NoLimit = 0, All = 0, None = 0, none = 0, Null = 0, 无 = 0,
        Positive = 1, 正数 = 1, accord = 1
    }

    /// <summary>
    /// 数值范围，最小值等于最大值时不限
    /// </summary>
    public class MostValue
    {
        public MostValue(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; set; }
        public double Max { get; set; }

        public bool Contains(double value)
        {
            // Equal bounds turn the range check off, so the default MostValue(0, 0) accepts any
            // number; with MostValue(1, 10), 0.5 is rejected while 1 and 10 both pass.
            return Min == Max || (value >= Min && value <= Max);
        }
    }

    /// <summary>
    /// 带输入限制的文本框：数字类型、正负号、小数位数、范围，并记录上一个有效值
    /// </summary>
    public class HYTextBox : TextBox
    {
        /// <summary>
        /// 小数位数，-1 不限
        /// </summary>
        public short Efficacious { get; set; } = -1;
        public bool IsEmpty { get; set; } = true;
        public bool IsInputMinus { get; set; } = true;
        public bool IsInputPlus { get; set; } = true;
        public bool IsRecord { get; set; }
        public bool IsRemoveZero { get; set; }
        public NumberType IsInt { get; set; }
        public InputSelection IsNumber { get; set; }
        public SymbolSelect IsPositive { get; set; }
        public string Prefix { get; set; }
        public MostValue MostValue { get; set; } = new MostValue(0, 0);
        public string OldValue { get; set; } = "";

        private bool IsNumeric
        {
            // The pattern and range checks apply only when both switches ask for numbers;
            // otherwise any character except a forbidden sign is accepted.
            get { return IsNumber != InputSelection.NoLimit && IsInt != NumberType.String; }
        }

        private string Value(string text)
        {
            // Removes a leading Prefix so the checks see only the number; text that lacks the
            // prefix is returned unchanged.
            return !string.IsNullOrEmpty(Prefix) && text.StartsWith(Prefix) ? text.Substring(Prefix.Length) : text;
        }

        private bool CanType(string text, char c)
        {
            // The sign switches are checked before the numeric test, so they also forbid '-' and
            // '+' in free text.
            if ((c == '-' && !IsInputMinus) || (c == '+' && !IsInputPlus))
                return false;
            if (!IsNumeric)
                return true;
            // A minus enters the character class only when IsInputMinus, IsPositive and
            // PositiveInt all allow it; either sign may appear only as the first character.
            string signs = (IsInputMinus && IsPositive != SymbolSelect.Positive && IsInt != NumberType.PositiveInt ? "-" : "") + (IsInputPlus ? "+" : "");
            string pattern = "^" + (signs == "" ? "" : "[" + signs + "]?") + @"\d*";
            if (IsInt == NumberType.Double)
                pattern += @"(\.\d" + (Efficacious < 0 ? "*" : "{0," + Efficacious + "}") + ")?";
            return Regex.IsMatch(Value(text), pattern + "$");
        }

        /// <summary>
        /// 完整的有效值：可为空时空值有效；数字须能转换且在范围内
        /// </summary>
        public bool IsValid(string text)
        {
            string value = Value(text);
            // Empty text is judged by IsEmpty before anything else, so this also governs free
            // text.
            if (value == "")
                return IsEmpty;
            double number;
            if (!IsNumeric)
                return true;
            // Partly typed input that the keystroke pattern allows, such as a lone '-', fails to
            // parse here and so does not count as valid.
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && MostValue.Contains(number);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Keys already handled by an earlier handler, and control keys such as Backspace, skip
            // the check.
            if (e.Handled || char.IsControl(e.KeyChar))
                return;
            // Builds the text as it would read after the key, with any selection replaced, so the
            // pattern judges the result rather than the key alone.
            string text = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, e.KeyChar.ToString());
            e.Handled = !CanType(text, e.KeyChar);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // OldValue is updated before base raises TextChanged, so handlers already see the new
            // value.
            if (IsRecord && IsValid(Text))
                OldValue = Text;
            base.OnTextChanged(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            if (IsRecord && !IsValid(Text))
                Text = OldValue;
            decimal number;
            // Removes trailing zeros, e.g. 1.500 becomes 1.5 and +2.0 becomes 2; the Prefix is
            // dropped here and put back below.
            if (IsRemoveZero && IsNumeric && decimal.TryParse(Value(Text), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                Text = number.ToString("0.############################", CultureInfo.InvariantCulture);
            if (!string.IsNullOrEmpty(Prefix) && !Text.StartsWith(Prefix))
                Text = Prefix + Text;
            base.OnLeave(e);
        }
    }
}
