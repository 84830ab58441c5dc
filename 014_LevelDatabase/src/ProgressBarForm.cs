/*
 * Shows a two-bar progress dialog that a long-running caller drives by calling ProgressStep once
 * per unit of work. The constructor sums the stage counts into the main bar's maximum and sizes
 * the sub bar to the first stage. Each step advances both bars, switches the sub bar when the call
 * count enters a new stage, and pumps messages. Closing the window asks for confirmation and sets
 * a flag that the next ProgressStep call turns into disposal and a false result.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace LevelDatabase
{
    /// <summary>
    /// Two-level progress dialog. Each pair is (step count of a stage, stage name); the main bar
    /// spans the sum of all counts, the sub bar one stage.
    /// </summary>
    public class ProgressBarForm : Form
    {
        /// <summary>
        /// Sum of all stage counts, computed once in the constructor and used as the main bar's
        /// Maximum.
        /// </summary>
        private int maximum;
        public bool IsStoped
        {
            get
            {
                return stopTag;
            }
        }
        /// <summary>
        /// Number of completed ProgressStep calls; it drives the stage lookup and the early-exit
        /// check.
        /// </summary>
        private int counter; //计数器
        /// <summary>
        /// Starts at 0, matching the sub bar sized to the first stage in the constructor.
        /// </summary>
        private int currentIndex; //存储当前阶段序号

        private List<KeyValuePair<int, string>> m_SubTypeInfoList = new List<KeyValuePair<int, string>>();
        private bool stopTag = false; //窗体关闭标志

        private Label mainLabel;
        private Label subLabel;
        private ProgressBar mainProgressBar=new ProgressBar();
        private ProgressBar subProgressBar=new ProgressBar();
        private Button btnCancel;

        /// <summary>
        /// 构造Form,对progressBar进行定位.
        /// </summary>
        public ProgressBarForm(List<KeyValuePair<int, string>>subTypeInfoList,string Caption,bool IsCancel)
        {
            // InitializeComponent replaces the field-initialized bars, so the maximums must be set
            // after it.
            InitializeComponent();
            
            foreach(var pair in subTypeInfoList)
            {
                maximum += pair.Key;
            }
            this.mainProgressBar.Maximum = maximum;
            this.m_SubTypeInfoList = subTypeInfoList;
            this.mainProgressBar.Value = 0;

            // An empty list leaves the sub bar with a maximum of 0.
            this.subProgressBar.Maximum = subTypeInfoList.Count > 0 ? subTypeInfoList[0].Key : 0;
            this.subProgressBar.Value = 0;

        }

        /// <summary>
        /// 该方法在主操作类中调用, 每次进度+step
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        public bool ProgressStep(int step)
        {
            // After a confirmed close the form is disposed and false returned; callers must stop
            // calling.
            if (stopTag) //窗体关闭退出
            {
                this.Dispose();
                return false;
            }
            if (counter > this.mainProgressBar.Maximum)
            {
                this.Dispose();
                return false;
            }

            // The stage is chosen by the number of calls, not by summed steps.
            int subIndex = GetCurrentSubIndex();
            // The sub bar is reset only on a stage change. With counts {3, 2}, the fourth call
            // sees counter 3, moves to stage 1 and sets Maximum to 2.
            if (currentIndex != subIndex)
            {
                currentIndex = subIndex;
                this.subProgressBar.Maximum = m_SubTypeInfoList[currentIndex].Key;
                this.subProgressBar.Value = 0;

            }
            // ProgressBar throws ArgumentOutOfRangeException when Value exceeds Maximum.
            this.mainProgressBar.Value += step;
            // Integer percentage: a value of 4 out of a maximum of 5 shows 80%.
            this.mainLabel.Text = "目前总体完成:" + (this.mainProgressBar.Value * 100 / this.mainProgressBar.Maximum) + "%";
            this.subProgressBar.Value += step;
            string subName = m_SubTypeInfoList[currentIndex].Value;
            subLabel.Text = subName + "部分完成" + (this.subProgressBar.Value * 100 / this.subProgressBar.Maximum) + "%";
            // Pumps messages so Cancel and closing are handled during the caller's loop.
            System.Windows.Forms.Application.DoEvents();

            // Incremented after the update, so the next call's stage lookup counts this one.
            counter++;
            return true;
        }

        /// <summary>
        /// Example: counts {3, 2}; calls 0–2 give stage 0, calls 3–4 give stage 1.
        /// </summary>
        private int GetCurrentSubIndex()
        {
            int result = 0;
            int counterTemp = counter;
            foreach (var pair in m_SubTypeInfoList)
            {
                if (counterTemp < pair.Key)
                {
                    return result;
                }
                else
                {
                    counterTemp -= pair.Key;
                    result++;
                }
            }
            // Reached once counter covers every stage; the result is the list's count, one past
            // the last index.
            return result;
        }

        private void InitializeComponent()
        {
            this.mainProgressBar = new System.Windows.Forms.ProgressBar();
            this.subProgressBar = new System.Windows.Forms.ProgressBar();
            this.mainLabel = new System.Windows.Forms.Label();
            this.subLabel = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mainProgressBar
            // 
            this.mainProgressBar.Location = new System.Drawing.Point(12, 31);
            this.mainProgressBar.Name = "mainProgressBar";
            this.mainProgressBar.Size = new System.Drawing.Size(229, 23);
            this.mainProgressBar.TabIndex = 0;
            // 
            // subProgressBar
            // 
            this.subProgressBar.Location = new System.Drawing.Point(12, 85);
            this.subProgressBar.Name = "subProgressBar";
            this.subProgressBar.Size = new System.Drawing.Size(229, 23);
            this.subProgressBar.TabIndex = 1;
            // 
            // mainLabel
            // 
            this.mainLabel.AutoSize = true;
            this.mainLabel.Location = new System.Drawing.Point(10, 8);
            this.mainLabel.Name = "mainLabel";
            this.mainLabel.Size = new System.Drawing.Size(41, 12);
            this.mainLabel.TabIndex = 2;
            this.mainLabel.Text = "label1";
            // 
            // subLabel
            // 
            this.subLabel.AutoSize = true;
            this.subLabel.Location = new System.Drawing.Point(12, 64);
            this.subLabel.Name = "subLabel";
            this.subLabel.Size = new System.Drawing.Size(41, 12);
            this.subLabel.TabIndex = 3;
            this.subLabel.Text = "label2";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(166, 114);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "终止";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ProgressBarForm
            // 
            this.ClientSize = new System.Drawing.Size(253, 145);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.subLabel);
            this.Controls.Add(this.mainLabel);
            this.Controls.Add(this.subProgressBar);
            this.Controls.Add(this.mainProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressBarForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "族库同步";
            this.TopMost = true;
            this.FormClosing += ProgressBarForm_FormClosing;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Cancel and the title-bar close both come here; No keeps the form open.
        /// </summary>
        private void ProgressBarForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(MessageBox.Show("你确定中止吗", "中止", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                stopTag= true;
            }else
            {
                stopTag = false;
                // Cancelling the close keeps the form open and clears the flag, so steps continue.
                e.Cancel = true;
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
    }
}
