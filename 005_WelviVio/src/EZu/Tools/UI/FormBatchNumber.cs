/*
 * Shows a dialog for batch-numbering settings for one category, and saves them when the user
 * accepts. The user picks one parameter, enters a prefix, suffix, start number and digit count,
 * chooses a joiner, and chooses to sort by creation order or by position with an X/Y/Z priority.
 * On Load the last saved settings are read through UserSetting and copied into the controls. On OK
 * the input is validated in order, gathered into a new LastInterfaceData_BatchNum, written back
 * through UserSetting, and the dialog closes with DialogResult.OK. The radio-button handlers set
 * setParamName, which validation and saving then read.
 */
using WelviVio.Controls;
using WelviVio.EZu.Tools.Bll;
using WelviVio.EZu.Tools.Model;
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

#nullable disable
namespace WelviVio.EZu.Tools.UI
{
  public class FormBatchNumber : Form
  {
    /// <summary>
    /// Set by the two-argument constructor. It is only displayed, in the read-only category box.
    /// </summary>
    private string categoryName;
    private IList<string> paramNameList;
    /// <summary>
    /// Last saved settings, loaded once in GetUserSetting before any control is filled from them.
    /// </summary>
    private LastInterfaceData_BatchNum batchNum;
    /// <summary>
    /// The parameter name chosen in the flow panel. An empty value means nothing has been chosen
    /// yet.
    /// </summary>
    private string setParamName;
    private IContainer components;
    private GroupBox groupBox1;
    private Label label1;
    private TextBox txtCategory;
    private Label label2;
    private GroupBox groupBox2;
    private Label label3;
    private Label label4;
    private Label label5;
    private Label label6;
    private HYTextBox txtPrefix;
    private HYTextBox txtSuffix;
    private HYTextBox txtStartNum;
    private NumericUpDown nudTotalNum;
    private GroupBox groupBox3;
    private RadioButton rdoCreatTime;
    private RadioButton rdoCreatPoint;
    private ComboBox cmbFirst;
    private Label label7;
    private Label label9;
    private Label label8;
    private ComboBox cmbSecond;
    private Button btnSure;
    private Button btnCancel;
    private ComboBox cmdEnd;
    private ComboBox cmdRepeat;
    private FlowLayoutPanel flPanel;
    private Panel panel1;
    private Label label11;
    private ComboBox cmbJoin;
    private ComboBox cmbLast;

    /// <summary>
    /// Leaves paramNameList null, so InitialListView throws when this form loads.
    /// </summary>
    public FormBatchNumber() => this.InitializeComponent();

    public FormBatchNumber(string cName, IList<string> listParamName)
    {
      this.InitializeComponent();
      this.Icon = Resource.WelviVioIcon;
      this.categoryName = cName;
      this.paramNameList = listParamName;
    }

    private void FromBatchNumber_Load(object sender, EventArgs e)
    {
      // Cleared before the radio buttons are built; checking one of them raises CheckedChanged,
      // which sets this field again.
      this.setParamName = "";
      this.InitializeInterface();
    }

    private void InitializeInterface()
    {
      this.SetCategoryText();
      // Must run before the three calls below, since each of them reads batchNum.
      this.GetUserSetting();
      this.InitialListView();
      this.SetComboxsSelectItem();
      this.SetDefaultValue();
    }

    private void SetDefaultValue()
    {
      this.txtPrefix.Text = this.batchNum.Profix;
      this.txtSuffix.Text = this.batchNum.Suffix;
      this.txtStartNum.Text = this.batchNum.StartNum.ToString();
      // NumericUpDown throws if Digits is outside the 2–10 range set in InitializeComponent.
      this.nudTotalNum.Value = (Decimal) this.batchNum.Digits;
      // Any other value, null included, selects position sorting. Checking that button enables the
      // X/Y/Z combos through rdoCreatPoint_CheckedChanged.
      if (this.batchNum.SortRule == "time")
        this.rdoCreatTime.Checked = true;
      else
        this.rdoCreatPoint.Checked = true;
    }

    private void GetUserSetting()
    {
      this.batchNum = new UserSetting().GetBatchNumInterfaceData();
    }

    private void SetCategoryText()
    {
      this.txtCategory.Text = this.categoryName;
      this.txtCategory.Enabled = false;
    }

    /// <summary>
    /// Adds one radio button per parameter name and checks the one equal to the saved ParamName, or
    /// the first button when none matches. An empty list adds nothing, so setParamName stays empty
    /// and OK reports that a parameter must be chosen.
    /// </summary>
    private void InitialListView()
    {
      int count = this.paramNameList.Count;
      if (count < 1)
        return;
      bool flag = true;
      for (int index = 0; index < count; ++index)
      {
        string paramName = this.paramNameList[index];
        RadioButton radioButton = new RadioButton()
        {
          Text = paramName
        };
        radioButton.CheckedChanged += new EventHandler(this.ParamRadioButtonCheckedChanged);
        // String.Equals is an ordinal, case-sensitive comparison.
        if (paramName.Equals(this.batchNum.ParamName))
        {
          radioButton.Checked = true;
          flag = false;
        }
        this.flPanel.Controls.Add((Control) radioButton);
      }
      if (!flag)
        return;
      (this.flPanel.Controls[0] as RadioButton).Checked = true;
    }

    /// <summary>
    /// Runs on both check and uncheck and records the sender's text either way.
    /// </summary>
    private void ParamRadioButtonCheckedChanged(object sender, EventArgs e)
    {
      RadioButton radioButton = sender as RadioButton;
      if (radioButton == null)
        return;
      this.setParamName = radioButton.Text;
    }

    /// <summary>
    /// Attached to both sort radio buttons. The axis combos are enabled only while position sorting
    /// is checked.
    /// </summary>
    private void rdoCreatPoint_CheckedChanged(object sender, EventArgs e)
    {
      if (this.rdoCreatPoint.Checked)
      {
        this.cmbFirst.Enabled = true;
        this.cmbSecond.Enabled = true;
        this.cmbLast.Enabled = true;
      }
      else
      {
        this.cmbFirst.Enabled = false;
        this.cmbSecond.Enabled = false;
        this.cmbLast.Enabled = false;
      }
    }

    private void SetComboxsSelectItem()
    {
      int firstRule = this.batchNum.FirstRule;
      int secondRule = this.batchNum.SecondRule;
      int threeRule = this.batchNum.ThreeRule;
      this.SelectDefaultItem(this.cmbFirst, firstRule);
      this.SelectDefaultItem(this.cmbSecond, secondRule);
      this.SelectDefaultItem(this.cmbLast, threeRule);
      this.SelectDefaultItem(this.cmbJoin, this.batchNum.JoinRule);
    }

    /// <summary>
    /// The SelectedIndex setter throws for indexes outside -1..Count-1. The axis combos hold 3
    /// items and cmbJoin holds 2.
    /// </summary>
    private void SelectDefaultItem(ComboBox cmBox, int index) => cmBox.SelectedIndex = index;

    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
    }

    private void btnSure_Click(object sender, EventArgs e)
    {
      if (!this.VerificationInterfaceInfo())
        return;
      LastInterfaceData_BatchNum interfaceInfo = this.GetInterfaceInfo();
      if (interfaceInfo == null)
        return;
      // Persists only after validation passed and a non-null result was built. Setting
      // DialogResult closes the modal dialog.
      new UserSetting().WriteBatchNumInterfaceData(interfaceInfo);
      this.DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Stops at the first field that fails, shows a message and returns false. When all three pass,
    /// the final expression is true.
    /// </summary>
    private bool CheckTextValue()
    {
      bool flag = true;
      bool flag1 = this.CheckProAndSuffix((TextBox) this.txtPrefix);
      if (!flag1)
      {
        HYMessageBox.Information("前缀只能为字母和数字，\n请重新填写！");
        return flag1;
      }
      bool flag2 = this.CheckProAndSuffix((TextBox) this.txtSuffix);
      if (!flag2)
      {
        HYMessageBox.Information("后缀只能为字母和数字，\n请重新填写！");
        return flag2;
      }
      bool flag3 = this.CheckIsNumber((TextBox) this.txtStartNum);
      if (!flag3)
      {
        HYMessageBox.Information("起始序号只能为数字，\n请重新填写！");
        return flag3;
      }
      return (flag1 || flag2 || flag3) && flag;
    }

    /// <summary>
    /// Checks run in order: parameter chosen, then the text fields, then the axis order. Each
    /// failing check shows its own message.
    /// </summary>
    private bool VerificationInterfaceInfo()
    {
      bool flag = this.CheckBeSelectParam();
      if (!flag)
        return flag;
      bool flag1 = this.CheckTextValue();
      if (!flag1)
        return flag1;
      return this.CheckPointRule() & flag & flag1;
    }

    private bool CheckPointRule()
    {
      int selectedIndex1 = this.cmbFirst.SelectedIndex;
      int selectedIndex2 = this.cmbSecond.SelectedIndex;
      int selectedIndex3 = this.cmbLast.SelectedIndex;
      // Indices from -1 to 2 that are pairwise distinct and sum to 3 can only be a permutation of
      // 0, 1 and 2; for example 2, 0, 1 passes, and -1, 2, 1 fails on the sum. This check also
      // runs when creation-order sorting is chosen.
      if (selectedIndex1 + selectedIndex2 + selectedIndex3 == 3 && selectedIndex1 != selectedIndex2 && selectedIndex1 != selectedIndex3 && selectedIndex2 != selectedIndex3)
        return true;
      HYMessageBox.Information("位置排序其三个规则X、Y、Z不能有重复！");
      return false;
    }

    /// <summary>
    /// An empty box passes. Otherwise only ASCII letters and digits are allowed. On failure the
    /// text is selected and the box focused.
    /// </summary>
    private bool CheckProAndSuffix(TextBox textBox)
    {
      bool flag = true;
      string input = textBox.Text;
      if (string.IsNullOrEmpty(input))
        return true;
      bool success = Regex.IsMatch(input, "^[a-zA-Z0-9]*$");
      if (!success)
      {
        textBox.SelectAll();
        textBox.Focus();
        return success;
      }
      return success && flag;
    }

    private bool CheckBeSelectParam()
    {
      bool flag = true;
      if (string.IsNullOrEmpty(this.setParamName))
      {
        flag = false;
        HYMessageBox.Information("必须选择一个参数，\n以对编号进行存储！");
      }
      return flag;
    }

    /// <summary>
    /// Allows no sign, no leading zero and no empty text: "0" and "12" pass, "012", "" and "-1"
    /// fail. Length is not limited, so overflow is caught in GetInterfaceInfo.
    /// </summary>
    private bool CheckIsNumber(TextBox textBox)
    {
      bool flag = true;
      string input = textBox.Text;
      bool success = Regex.IsMatch(input, "^([1-9]\\d*|0)$");
      if (!success)
      {
        textBox.SelectAll();
        textBox.Focus();
        return success;
      }
      return success && flag;
    }

    /// <summary>
    /// Returns null when a conversion fails, and btnSure_Click then keeps the dialog open. A start
    /// number such as "99999999999" passes CheckIsNumber but overflows Int32, which shows the
    /// warning and refocuses the box.
    /// </summary>
    public LastInterfaceData_BatchNum GetInterfaceInfo()
    {
      LastInterfaceData_BatchNum interfaceInfo = new LastInterfaceData_BatchNum();
      try
      {
        interfaceInfo.ParamName = this.setParamName;
        interfaceInfo.Profix = this.txtPrefix.Text;
        interfaceInfo.Suffix = this.txtSuffix.Text;
        interfaceInfo.StartNum = Convert.ToInt32(this.txtStartNum.Text);
        interfaceInfo.Digits = Convert.ToInt32(this.nudTotalNum.Value);
        interfaceInfo.JoinRule = this.cmbJoin.SelectedIndex;
        // Stored as "time" or "point", matching the test in SetDefaultValue.
        interfaceInfo.SortRule = !this.rdoCreatTime.Checked ? "point" : "time";
        interfaceInfo.FirstRule = this.cmbFirst.SelectedIndex;
        interfaceInfo.SecondRule = this.cmbSecond.SelectedIndex;
        interfaceInfo.ThreeRule = this.cmbLast.SelectedIndex;
      }
      catch (OverflowException)
      {
        HYMessageBox.Warning("起始编号过大，请重新填写！");
        this.txtStartNum.Focus();
        this.txtStartNum.SelectAll();
        return (LastInterfaceData_BatchNum) null;
      }
      catch (Exception)
      {
        return (LastInterfaceData_BatchNum) null;
      }
      return interfaceInfo;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Sets the digit range to 2–10 by building the Decimal values from their low words, binds
    /// Enter and Esc to the OK and Cancel buttons, and hooks Load to FromBatchNumber_Load.
    /// </summary>
    private void InitializeComponent()
    {
      this.groupBox1 = new GroupBox();
      this.panel1 = new Panel();
      this.flPanel = new FlowLayoutPanel();
      this.label2 = new Label();
      this.txtCategory = new TextBox();
      this.label1 = new Label();
      this.groupBox2 = new GroupBox();
      this.cmbJoin = new ComboBox();
      this.label11 = new Label();
      this.nudTotalNum = new NumericUpDown();
      this.txtStartNum = new HYTextBox();
      this.txtSuffix = new HYTextBox();
      this.label5 = new Label();
      this.label6 = new Label();
      this.txtPrefix = new HYTextBox();
      this.label4 = new Label();
      this.label3 = new Label();
      this.groupBox3 = new GroupBox();
      this.cmbLast = new ComboBox();
      this.label9 = new Label();
      this.label8 = new Label();
      this.cmbSecond = new ComboBox();
      this.label7 = new Label();
      this.cmbFirst = new ComboBox();
      this.rdoCreatPoint = new RadioButton();
      this.rdoCreatTime = new RadioButton();
      this.btnSure = new Button();
      this.btnCancel = new Button();
      this.cmdEnd = new ComboBox();
      this.cmdRepeat = new ComboBox();
      this.groupBox1.SuspendLayout();
      this.panel1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.nudTotalNum.BeginInit();
      this.groupBox3.SuspendLayout();
      this.SuspendLayout();
      this.groupBox1.Controls.Add((Control) this.panel1);
      this.groupBox1.Controls.Add((Control) this.label2);
      this.groupBox1.Controls.Add((Control) this.txtCategory);
      this.groupBox1.Controls.Add((Control) this.label1);
      this.groupBox1.Location = new Point(12, 12);
      this.groupBox1.Name = nameof (groupBox1);
      this.groupBox1.Size = new Size(286, 177);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "目标对象信息";
      this.panel1.BorderStyle = BorderStyle.FixedSingle;
      this.panel1.Controls.Add((Control) this.flPanel);
      this.panel1.Location = new Point(8, 55);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(270, 116);
      this.panel1.TabIndex = 3;
      this.flPanel.AccessibleRole = AccessibleRole.ScrollBar;
      this.flPanel.AutoScroll = true;
      this.flPanel.BackColor = SystemColors.Control;
      this.flPanel.FlowDirection = FlowDirection.TopDown;
      this.flPanel.Location = new Point(3, 6);
      this.flPanel.Name = "flPanel";
      this.flPanel.Size = new Size(265, 105);
      this.flPanel.TabIndex = 3;
      this.flPanel.WrapContents = false;
      this.label2.AutoSize = true;
      this.label2.Location = new Point(6, 40);
      this.label2.Name = "label2";
      this.label2.Size = new Size(245, 12);
      this.label2.TabIndex = 2;
      this.label2.Text = "编号可填写参数列表如下(选其中一个参数)：";
      this.txtCategory.Location = new Point(101, 13);
      this.txtCategory.Name = "txtCategory";
      this.txtCategory.Size = new Size(179, 21);
      this.txtCategory.TabIndex = 1;
      this.label1.AutoSize = true;
      this.label1.Location = new Point(6, 17);
      this.label1.Name = "label1";
      this.label1.Size = new Size(89, 12);
      this.label1.TabIndex = 0;
      this.label1.Text = "目标对象类别：";
      this.groupBox2.Controls.Add((Control) this.cmbJoin);
      this.groupBox2.Controls.Add((Control) this.label11);
      this.groupBox2.Controls.Add((Control) this.nudTotalNum);
      this.groupBox2.Controls.Add((Control) this.txtStartNum);
      this.groupBox2.Controls.Add((Control) this.txtSuffix);
      this.groupBox2.Controls.Add((Control) this.label5);
      this.groupBox2.Controls.Add((Control) this.label6);
      this.groupBox2.Controls.Add((Control) this.txtPrefix);
      this.groupBox2.Controls.Add((Control) this.label4);
      this.groupBox2.Controls.Add((Control) this.label3);
      this.groupBox2.Location = new Point(12, 195);
      this.groupBox2.Name = nameof (groupBox2);
      this.groupBox2.Size = new Size(286, 96);
      this.groupBox2.TabIndex = 1;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "编号设置";
      this.cmbJoin.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cmbJoin.FlatStyle = FlatStyle.Flat;
      this.cmbJoin.FormattingEnabled = true;
      this.cmbJoin.Items.AddRange(new object[2]
      {
        (object) "横杆\"-\"",
        (object) "下划线\"_\""
      });
      this.cmbJoin.Location = new Point(62, 66);
      this.cmbJoin.Name = "cmbJoin";
      this.cmbJoin.Size = new Size(128, 20);
      this.cmbJoin.TabIndex = 10;
      this.label11.AutoSize = true;
      this.label11.Location = new Point(8, 70);
      this.label11.Name = "label11";
      this.label11.Size = new Size(53, 12);
      this.label11.TabIndex = 8;
      this.label11.Text = "连接符：";
      this.nudTotalNum.Location = new Point(198, 41);
      NumericUpDown nudTotalNum1 = this.nudTotalNum;
      int[] bits1 = new int[4];
      bits1[0] = 10;
      Decimal num1 = new Decimal(bits1);
      nudTotalNum1.Maximum = num1;
      NumericUpDown nudTotalNum2 = this.nudTotalNum;
      int[] bits2 = new int[4];
      bits2[0] = 2;
      Decimal num2 = new Decimal(bits2);
      nudTotalNum2.Minimum = num2;
      this.nudTotalNum.Name = "nudTotalNum";
      this.nudTotalNum.Size = new Size(80, 21);
      this.nudTotalNum.TabIndex = 7;
      this.nudTotalNum.Value = 2M;
      this.txtStartNum.Efficacious = -1;
      this.txtStartNum.ImeMode = ImeMode.Disable;
      this.txtStartNum.IsEmpty = true;
      this.txtStartNum.IsInputMinus = true;
      this.txtStartNum.IsInputPlus = false;
      this.txtStartNum.IsInt = NumberType.PositiveInt;
      this.txtStartNum.IsNumber = InputSelection.OnlyNumber;
      this.txtStartNum.IsPositive = SymbolSelect.Null;
      this.txtStartNum.IsRecord = true;
      this.txtStartNum.IsRemoveZero = false;
      this.txtStartNum.Location = new Point(198, 17);
      this.txtStartNum.Name = "txtStartNum";
      this.txtStartNum.Prefix = "";
      this.txtStartNum.Size = new Size(80, 21);
      this.txtStartNum.TabIndex = 6;
      this.txtSuffix.Efficacious = -1;
      this.txtSuffix.ImeMode = ImeMode.NoControl;
      this.txtSuffix.IsEmpty = true;
      this.txtSuffix.IsInputMinus = true;
      this.txtSuffix.IsInputPlus = false;
      this.txtSuffix.IsInt = NumberType.String;
      this.txtSuffix.IsNumber = InputSelection.NoLimit;
      this.txtSuffix.IsPositive = SymbolSelect.NoLimit;
      this.txtSuffix.IsRecord = false;
      this.txtSuffix.IsRemoveZero = false;
      this.txtSuffix.Location = new Point(45, 41);
      this.txtSuffix.Name = "txtSuffix";
      this.txtSuffix.Prefix = (string) null;
      this.txtSuffix.Size = new Size(80, 21);
      this.txtSuffix.TabIndex = 5;
      this.label5.AutoSize = true;
      this.label5.Location = new Point(134, 45);
      this.label5.Name = "label5";
      this.label5.Size = new Size(65, 12);
      this.label5.TabIndex = 4;
      this.label5.Text = "序号位数：";
      this.label6.AutoSize = true;
      this.label6.Location = new Point(134, 21);
      this.label6.Name = "label6";
      this.label6.Size = new Size(65, 12);
      this.label6.TabIndex = 3;
      this.label6.Text = "起始序号：";
      this.txtPrefix.Efficacious = -1;
      this.txtPrefix.ImeMode = ImeMode.NoControl;
      this.txtPrefix.IsEmpty = true;
      this.txtPrefix.IsInputMinus = true;
      this.txtPrefix.IsInputPlus = false;
      this.txtPrefix.IsInt = NumberType.String;
      this.txtPrefix.IsNumber = InputSelection.NoLimit;
      this.txtPrefix.IsPositive = SymbolSelect.NoLimit;
      this.txtPrefix.IsRecord = false;
      this.txtPrefix.IsRemoveZero = false;
      this.txtPrefix.Location = new Point(45, 17);
      this.txtPrefix.Name = "txtPrefix";
      this.txtPrefix.Prefix = (string) null;
      this.txtPrefix.Size = new Size(80, 21);
      this.txtPrefix.TabIndex = 2;
      this.label4.AutoSize = true;
      this.label4.Location = new Point(8, 45);
      this.label4.Name = "label4";
      this.label4.Size = new Size(41, 12);
      this.label4.TabIndex = 1;
      this.label4.Text = "后缀：";
      this.label3.AutoSize = true;
      this.label3.Location = new Point(8, 21);
      this.label3.Name = "label3";
      this.label3.Size = new Size(41, 12);
      this.label3.TabIndex = 0;
      this.label3.Text = "前缀：";
      this.groupBox3.Controls.Add((Control) this.cmbLast);
      this.groupBox3.Controls.Add((Control) this.label9);
      this.groupBox3.Controls.Add((Control) this.label8);
      this.groupBox3.Controls.Add((Control) this.cmbSecond);
      this.groupBox3.Controls.Add((Control) this.label7);
      this.groupBox3.Controls.Add((Control) this.cmbFirst);
      this.groupBox3.Controls.Add((Control) this.rdoCreatPoint);
      this.groupBox3.Controls.Add((Control) this.rdoCreatTime);
      this.groupBox3.Location = new Point(12, 297);
      this.groupBox3.Name = nameof (groupBox3);
      this.groupBox3.Size = new Size(286, 73);
      this.groupBox3.TabIndex = 2;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "排序原则";
      this.cmbLast.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cmbLast.FlatStyle = FlatStyle.Flat;
      this.cmbLast.FormattingEnabled = true;
      this.cmbLast.Items.AddRange(new object[3]
      {
        (object) "X",
        (object) "Y",
        (object) "Z"
      });
      this.cmbLast.Location = new Point(233, 46);
      this.cmbLast.Name = "cmbLast";
      this.cmbLast.Size = new Size(45, 20);
      this.cmbLast.TabIndex = 8;
      this.label9.AutoSize = true;
      this.label9.Location = new Point(193, 49);
      this.label9.Name = "label9";
      this.label9.Size = new Size(41, 12);
      this.label9.TabIndex = 7;
      this.label9.Text = "后按：";
      this.label8.AutoSize = true;
      this.label8.Location = new Point(103, 49);
      this.label8.Name = "label8";
      this.label8.Size = new Size(41, 12);
      this.label8.TabIndex = 5;
      this.label8.Text = "再按：";
      this.cmbSecond.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cmbSecond.FlatStyle = FlatStyle.Flat;
      this.cmbSecond.FormattingEnabled = true;
      this.cmbSecond.Items.AddRange(new object[3]
      {
        (object) "X",
        (object) "Y",
        (object) "Z"
      });
      this.cmbSecond.Location = new Point(145, 45);
      this.cmbSecond.Name = "cmbSecond";
      this.cmbSecond.Size = new Size(45, 20);
      this.cmbSecond.TabIndex = 4;
      this.label7.AutoSize = true;
      this.label7.Location = new Point(10, 49);
      this.label7.Name = "label7";
      this.label7.Size = new Size(41, 12);
      this.label7.TabIndex = 3;
      this.label7.Text = "首按：";
      this.cmbFirst.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cmbFirst.FlatStyle = FlatStyle.Flat;
      this.cmbFirst.FormattingEnabled = true;
      this.cmbFirst.Items.AddRange(new object[3]
      {
        (object) "X",
        (object) "Y",
        (object) "Z"
      });
      this.cmbFirst.Location = new Point(52, 45);
      this.cmbFirst.Name = "cmbFirst";
      this.cmbFirst.Size = new Size(45, 20);
      this.cmbFirst.TabIndex = 2;
      this.rdoCreatPoint.AutoSize = true;
      this.rdoCreatPoint.Location = new Point(145, 20);
      this.rdoCreatPoint.Name = "rdoCreatPoint";
      this.rdoCreatPoint.Size = new Size(95, 16);
      this.rdoCreatPoint.TabIndex = 1;
      this.rdoCreatPoint.TabStop = true;
      this.rdoCreatPoint.Text = "实体位置坐标";
      this.rdoCreatPoint.UseVisualStyleBackColor = true;
      this.rdoCreatPoint.CheckedChanged += new EventHandler(this.rdoCreatPoint_CheckedChanged);
      this.rdoCreatTime.AutoSize = true;
      this.rdoCreatTime.Location = new Point(10, 20);
      this.rdoCreatTime.Name = "rdoCreatTime";
      this.rdoCreatTime.Size = new Size(95, 16);
      this.rdoCreatTime.TabIndex = 0;
      this.rdoCreatTime.TabStop = true;
      this.rdoCreatTime.Text = "实体创建次序";
      this.rdoCreatTime.UseVisualStyleBackColor = true;
      this.rdoCreatTime.CheckedChanged += new EventHandler(this.rdoCreatPoint_CheckedChanged);
      this.btnSure.Location = new Point(148, 376);
      this.btnSure.Name = "btnSure";
      this.btnSure.Size = new Size(65, 25);
      this.btnSure.TabIndex = 3;
      this.btnSure.Text = "确定";
      this.btnSure.UseVisualStyleBackColor = true;
      this.btnSure.Click += new EventHandler(this.btnSure_Click);
      this.btnCancel.DialogResult = DialogResult.Cancel;
      this.btnCancel.Location = new Point(233, 376);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new Size(65, 25);
      this.btnCancel.TabIndex = 4;
      this.btnCancel.Text = "取消";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
      this.cmdEnd.Location = new Point(0, 0);
      this.cmdEnd.Name = "cmdEnd";
      this.cmdEnd.Size = new Size(121, 20);
      this.cmdEnd.TabIndex = 0;
      this.cmdRepeat.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cmdRepeat.FlatStyle = FlatStyle.Flat;
      this.cmdRepeat.FormattingEnabled = true;
      this.cmdRepeat.Items.AddRange(new object[2]
      {
        (object) "顺延排列",
        (object) "向后加号"
      });
      this.cmdRepeat.Location = new Point(145, 68);
      this.cmdRepeat.Name = "cmdRepeat";
      this.cmdRepeat.Size = new Size(137, 20);
      this.cmdRepeat.TabIndex = 9;
      this.AcceptButton = (IButtonControl) this.btnSure;
      this.AutoScaleDimensions = new SizeF(6f, 12f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = (IButtonControl) this.btnCancel;
      this.ClientSize = new Size(309, 407);
      this.Controls.Add((Control) this.btnCancel);
      this.Controls.Add((Control) this.btnSure);
      this.Controls.Add((Control) this.groupBox3);
      this.Controls.Add((Control) this.groupBox2);
      this.Controls.Add((Control) this.groupBox1);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = nameof (FormBatchNumber);
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "族批量编号";
      this.Load += new EventHandler(this.FromBatchNumber_Load);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.nudTotalNum.EndInit();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
