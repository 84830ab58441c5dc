/*
 * Small designer-built dialog whose answer is its DialogResult: Yes for 逐个替换, No for 同类型全部替换, and
 * Cancel otherwise. Enter means Yes, and the caller reads the checkbox through istrue.
 */
namespace WelviVio.EZu.Tools.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// 族替换方式：逐个替换（Yes）或替换所选类型的全部实例（No）
    /// </summary>
    public class FormFamilyUpdate : Form
    {
        private GroupBox groupBox1;
        private Button btnOne;
        private Button btnAll;
        private Button btnCancel;
        private CheckBox checkNew;

        /// <summary>
        /// 是否删除原实例并在原位置新建模版族实例
        /// </summary>
        public bool istrue
        {
            get { return checkNew.Checked; }
        }

        public FormFamilyUpdate()
        {
            InitializeComponent();
            Icon = WelviVio.LIB.Resource.WelviVioIcon;
        }

        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            btnOne = new Button();
            btnAll = new Button();
            btnCancel = new Button();
            checkNew = new CheckBox();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btnOne);
            groupBox1.Controls.Add(btnAll);
            groupBox1.Location = new Point(7, 6);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(220, 60);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "替换方式";
            // 
            // btnOne
            // 
            btnOne.DialogResult = DialogResult.Yes;
            btnOne.Location = new Point(12, 22);
            btnOne.Name = "btnOne";
            btnOne.Size = new Size(92, 25);
            btnOne.TabIndex = 0;
            btnOne.Text = "逐个替换";
            btnOne.UseVisualStyleBackColor = true;
            // 
            // btnAll
            // 
            btnAll.DialogResult = DialogResult.No;
            btnAll.Location = new Point(116, 22);
            btnAll.Name = "btnAll";
            btnAll.Size = new Size(92, 25);
            btnAll.TabIndex = 1;
            btnAll.Text = "同类型全部替换";
            btnAll.UseVisualStyleBackColor = true;
            // 
            // checkNew
            // 
            checkNew.AutoSize = true;
            checkNew.Location = new Point(12, 76);
            checkNew.Name = "checkNew";
            checkNew.Size = new Size(156, 16);
            checkNew.TabIndex = 1;
            checkNew.Text = "删除原实例并新建模版族";
            checkNew.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(152, 100);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 25);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormFamilyUpdate
            // 
            AcceptButton = btnOne;
            CancelButton = btnCancel;
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(234, 133);
            Controls.Add(groupBox1);
            Controls.Add(checkNew);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormFamilyUpdate";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "族替换";
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
