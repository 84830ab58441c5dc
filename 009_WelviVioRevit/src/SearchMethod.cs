/*
 * Holds the result of a pick and a modal WinForms dialog for choosing a view. SelectedElement
 * pairs the clicked point with the element found there, which may be null, and classifies that
 * element as a pipe or a duct. ViewFormSelect lists the given views as "type name：view name",
 * sorted by that text, and preselects the first. On OK or double-click it stores the chosen view's
 * id in viewId and closes with DialogResult.OK; cancel closes with DialogResult.Cancel and leaves
 * viewId untouched.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;

namespace WelviVio.Revit
{
    /// <summary>
    /// 选择的元素
    /// </summary>
    public class SelectedElement
    {
        /// <summary>
        /// 鼠标选择的点
        /// </summary>
        public XYZ SelectedPoint { get; set; }

        /// <summary>
        /// May be null when nothing of the requested type was found near the point; the pick
        /// helpers still return the object in that case.
        /// </summary>
        public Element Element { get; set; }

        /// <summary>
        /// 拾取的实体是否为水管类型
        /// </summary>
        public bool IsPipe
        {
            get
            {
                // Flexible pipes count as pipes; extension methods on Element do the actual tests.
                return Element.IsPipe() || Element.IsFlexPipe();
            }
        }

        /// <summary>
        /// 拾取的实体是否为风管类型
        /// </summary>
        public bool IsDuct
        {
            get
            {
                // Flexible ducts count as ducts.
                return Element.IsDuct() || Element.IsFlexDuct();
            }
        }
    }
    /// <summary>  
    /// 视图选择窗口  
    /// </summary>  
    public class ViewFormSelect : Form
    {
        #region Form
        /// <summary>  
        /// 必需的设计器变量。  
        /// </summary>  
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private Button btnOk;
        private Button btnCancel;
        private ListBox lbViews;
        /// <summary>
        /// Set only when the dialog ends with OK; otherwise it keeps its previous value, which is
        /// null for a new form.
        /// </summary>
        public ElementId viewId;
        #endregion
        #region constructor
        public ViewFormSelect(List<View> views)
        {
            InitializeComponent();

            this.Icon = LIB.Resource.WelviVioIcon;

            initListView(views);
        }
        #endregion
        #region Methods
        /// <summary>
        /// Builds the display text for each view whose type element exists, sorts those strings,
        /// then walks the sorted names and collects each view whose text matches, so the list box
        /// follows the sorted order. Views whose type element can't be found are left out.
        /// </summary>
        private void initListView(List<View> views)
        {
            List<View> views_s = new List<View>();
            List<string> viewNames = new List<string>();
            foreach (View view in views)
            {
                var viewId = view.GetTypeId();
                Element viewType = view.Document.GetElement(viewId);
                if (viewType != null)
                {
                    ViewFamilyType familyType = viewType as ViewFamilyType;
                    string name = familyType.Name + "：" + view.ViewName;
                    viewNames.Add(name);
                }
            }
            viewNames.Sort();
            foreach (string name in viewNames)
            {
                foreach (View view in views)
                {
                    var viewId = view.GetTypeId();
                    Element viewType = view.Document.GetElement(viewId);
                    if (viewType != null)
                    {
                        ViewFamilyType familyType = viewType as ViewFamilyType;
                        string family_name = familyType.Name;
                        if ((family_name + "：" + view.Name) == name)
                        {
                            views_s.Add(view);
                        }
                    }
                }
            }

            foreach (View view in views_s)
            {
                var viewId = view.GetTypeId();
                Element viewType = view.Document.GetElement(viewId);
                if (viewType != null)
                {
                    ViewFamilyType familyType = viewType as ViewFamilyType;
                    string name = familyType.Name;

                    // Each item keeps the view's ElementId as a string, which the OK and
                    // double-click handlers parse back into an ElementId.
                    lbViews.Items.Add(new LIB.ListItem(name + "：" + view.ViewName, view.Id.ToString()));
                }
            }
            // The first entry is preselected, so OK works without clicking the list.
            if (lbViews.Items != null&&lbViews.Items.Count>0)
            {
                this.lbViews.SelectedItem = lbViews.Items[0];
            }
        }
        #endregion

        /// <summary>  
        /// 清理所有正在使用的资源。  
        /// </summary>  
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>  
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows 窗体设计器生成的代码

        /// <summary>  
        /// 设计器支持所需的方法 - 不要  
        /// 使用代码编辑器修改此方法的内容。  
        /// </summary>  
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbViews = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbViews);
            this.groupBox1.Location = new System.Drawing.Point(7, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(241, 204);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "该命令只能在以下视图运行";
            // 
            // lbViews
            // 
            this.lbViews.FormattingEnabled = true;
            this.lbViews.ItemHeight = 12;
            this.lbViews.Location = new System.Drawing.Point(8, 14);
            this.lbViews.Name = "lbViews";
            this.lbViews.Size = new System.Drawing.Size(227, 184);
            this.lbViews.TabIndex = 0;
            this.lbViews.DoubleClick += new System.EventHandler(this.lbViews_DoubleClick);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(86, 216);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "打开";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(167, 216);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ViewFormSelect
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(260, 251);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewFormSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "视图选择";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it; the return in the else branch keeps
            // the dialog open until a view is chosen.
            if (lbViews.SelectedItem != null)
            {

                this.viewId = new ElementId(Int32.Parse((lbViews.SelectedItem as LIB.ListItem).Value));
            }
            else {
                WelviVio.Controls.HYMessageBox.Information("请选择视图！");
                return;
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Double-click behaves exactly like the OK button.
        /// </summary>
        private void lbViews_DoubleClick(object sender, EventArgs e)
        {
            if (lbViews.SelectedItem != null)
            {

                this.viewId = new ElementId(Int32.Parse((lbViews.SelectedItem as LIB.ListItem).Value));
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Information("请选择视图！");
                return;
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
