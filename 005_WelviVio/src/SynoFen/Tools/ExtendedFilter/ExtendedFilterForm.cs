/*
 * Runs a dialog where the user picks elements by category, family and either type or
 * property-value group, then hands the picked elements to the FilterManager to show. The tree is
 * rebuilt from m_SelectCategoryList whenever the mode or a grouping changes. Each tree node's Tag
 * holds its index in the list at its own level, and GetItemDataByTreeNode walks those tags back to
 * the data objects. Checking a leaf writes the selection into the data, and the count label and
 * the result list are computed from the data, not from the tree. In property mode, selecting a
 * family fills the property grid, grid checks update that family's property info, and the refresh
 * button regroups the family, rebuilds the tree and then finds the previous selection again by
 * matching tags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.EZu.Tools.ExtendedFilter;
using Form = System.Windows.Forms.Form;

namespace WelviVio.SynoFen.Tools.ExtendedFilter
{
	public class ExtendedFilterForm : Form
	{
		/// <summary>
		/// 过滤管理器对象。
		/// </summary>
        private FilterManager m_Manager;
		
		/// <summary>
		/// 选择类别列表。
		/// </summary>
		private List<CategoryItemData> m_SelectCategoryList = new List<CategoryItemData>();
		
		/// <summary>
		/// 当前选择的树节点。
		/// </summary>
		private TreeListViewItem m_CurrentSelectedItem;
		
		/// <summary>
		/// 鼠标不动时弹出对话框的对象。
		/// </summary>
        private ToolTip m_toolTip = new ToolTip();
		
		/// <summary>
		/// 构造函数。
		/// </summary>
		/// <param name="manager">管理器。</param>
		/// <param name="selectCategoryList">用户选择类别列表。</param>
		public ExtendedFilterForm(FilterManager manager,List<CategoryItemData> selectCategoryList)
		{
			// The manager and the category list are stored before InitializeComponent, because the
			// radio change below rebuilds the tree from them.
			m_Manager = manager;
			m_SelectCategoryList = selectCategoryList;
			InitializeComponent();
			
			// The designer leaves rbFamilyProperty checked, so this assignment raises
			// rbFamilyType.CheckedChanged. That sizes the form for type mode and builds the tree
			// once before Load builds it again.
			this.rbFamilyType.Checked = true;
			// Keeps the selected row highlighted while focus is in the property grid or on a
			// button, so the row the grid belongs to stays visible.
			this.treeListView.HideSelection = false;
		}
		
		/// <summary>
		/// 是否缩放至过滤结果。
		/// </summary>
		/// <value>布尔值。</value>
		public bool ZoomToElements{
			get{
				// Read by Ok and Apply and passed to ShowElement.
				return this.chbZoom.Checked;
			}
		}
		
		/// <summary>
		/// 窗口加载时的事件响应。
		/// </summary>
		void ExtendedFilterForm_Load(object sender, EventArgs e)
		{
			// Builds the tree in whichever mode the radio buttons are in when the form opens.
			UpdateFilterTypeChange();
		}
		
		/// <summary>
		/// 窗口关闭时的事件响应。
		/// </summary>
		void ExtendedFilterForm_FormClosed(object sender, FormClosedEventArgs e)
		{
		}
		
		/// <summary>
		/// 全部选择按钮事件响应。
		/// </summary>
		void btnSelAll_Click(object sender, EventArgs e)
		{
            // Each Checked change goes through treeListView_ItemChecked, which copies leaf states
            // into the data and refreshes the count.
            foreach (TreeListViewItem item in treeListView.Items)
            {
                item.Checked = true;
            }
		}
		
		/// <summary>
		/// 全部不选择按钮事件响应。
		/// </summary>
		void btnSelNone_Click(object sender, EventArgs e)
		{
            foreach (TreeListViewItem item in this.treeListView.Items)
            {
                item.Checked = false;
            }
		}
		
		/// <summary>
		/// 展开所有节点按钮事件响应。
		/// </summary>
		void btnExpandAll_Click(object sender, EventArgs e)
		{
			this.treeListView.ExpandAll();
		}
		
		/// <summary>
		/// 收缩所有节点按钮事件响应。
		/// </summary>
		void btnCollapseAll_Click(object sender, EventArgs e)
		{
			this.treeListView.CollapseAll();
		}
		
		/// <summary>
		/// 刷新属性列表按钮事件响应。
		/// </summary>
		void btnUpdateList_Click(object sender, EventArgs e)
		{
			//Nothing to do
			if((0 == this.dbgPropertiesList.RowCount) || (null == m_CurrentSelectedItem))
			{
				// An empty grid means no family's properties are loaded, so there is nothing to
				// regroup by.
				return;
			}
			
			//It is not the family item list;
			if(1 != m_CurrentSelectedItem.Level)
			{
				// Only a family node (level 1) owns a property list. Category and group nodes are
				// ignored.
				return;
			}
            
			//Get the family item;
            TreeListViewItem item = m_CurrentSelectedItem;
			// Level 1 resolves to FamilyItemData in GetItemDataByTreeNode, so the cast below
			// matches that.
			ItemData itemData = GetItemDataByTreeNode(item);
            FamilyItemData familyItemData = itemData as FamilyItemData;
			
			//Get all elements;
			List<Element> elements = familyItemData.GetAllElements();
			
			//Get current checked property info;
			List<PropertyInfo> propertyList = familyItemData.ThePropertyInfo;
			
			//New a grouping list;
			List<GroupingDataByProperty> groupItemList = new List<GroupingDataByProperty>();
			
			//Grouping by property;
            m_Manager.GroupingByProperties(elements, propertyList, ref groupItemList);
			
			//Reset grouping list to familyItemData;
			familyItemData.ResetGroupingDataList(groupItemList);
			
			//Update form;
			UpdateFilterTypeChange();
			// The tree was just rebuilt, so m_CurrentSelectedItem now refers to a discarded node
			// until UpdateCurrentSelectedItem maps it to its new counterpart.
			UpdateSelectCount();
			UpdateCurrentSelectedItem();
		}
		
		/// <summary>
		/// 更新当前选择的项目。
		/// </summary>
		private void UpdateCurrentSelectedItem()
		{
			//Nothing to do;
			if(null == m_CurrentSelectedItem)
			{
				// Re-selects the node that matches the old selection after the tree has been
				// rebuilt. It matches by the Tag indices along the node's path, not by object
				// identity.
				return;
			}
			
			bool isSelected = false;
			
			//Get all visible item;
			TreeListViewItemCollection allItem = this.treeListView.GetVisibleItems();
			
			//Get selected item tag;
            string itemTag = m_CurrentSelectedItem.Tag.ToString();
			
			// Only visible nodes are searched. If the counterpart is inside a collapsed node or is
			// gone, the selection ends up null.
			foreach(TreeListViewItem item in allItem)
			{
				if(item.Level == m_CurrentSelectedItem.Level)
				{
					string currentSelectedcategoryTag;
					
					//Category item;
					if(0 == item.Level)
					{
                        // A category matches on its own tag alone. For example, the old Tag 1
                        // matches the new root whose Tag is 1.
                        if (itemTag.CompareTo(item.Tag.ToString()) == 0)
						{
							//Set value;
							m_CurrentSelectedItem = item;
							item.Selected = true;
							isSelected = true;
							break;
						}
					}
					else if(1 == item.Level)
					{
						currentSelectedcategoryTag = m_CurrentSelectedItem.Parent.Tag.ToString();
						
                        // A family matches only if both its own index and its parent category's
                        // index are equal. For example, family 2 under category 0 does not match
                        // family 2 under category 1.
                        if (itemTag.CompareTo(item.Tag.ToString()) != 0)
						{
							continue;
						}
						
						if(currentSelectedcategoryTag.CompareTo(item.Parent.Tag.ToString()) == 0)
						{
							//Set value;
							m_CurrentSelectedItem = item;
							item.Selected = true;
							isSelected = true;
							break;
						}
					}
					else
					{
						
						currentSelectedcategoryTag = m_CurrentSelectedItem.Parent.Parent.Tag.ToString();
						string currentSelectedfamilyTag = m_CurrentSelectedItem.Parent.Tag.ToString();
						
                        // A leaf needs all three indices (its own, its family's and its
                        // category's) to match. In property mode an index can point to a different
                        // group after regrouping.
                        if(itemTag.CompareTo(item.Tag.ToString()) != 0 ||
                           currentSelectedfamilyTag.CompareTo(item.Parent.Tag.ToString()) != 0 ||
                           currentSelectedcategoryTag.CompareTo(item.Parent.Parent.Tag.ToString()) != 0)
						{
							continue;
						}
						
						//Set value;
						m_CurrentSelectedItem = item;
						item.Selected = true;
						isSelected = true;
						break;
					}
				}
			}
			
			if(!isSelected)
			{
				// Clearing the field stops later handlers from using a node that is no longer in
				// the tree.
				this.m_CurrentSelectedItem = null;
			}
		}
		
		/// <summary>
		/// 确定按钮事件响应。
		/// </summary>
		void btnOk_Click(object sender, EventArgs e)
		{
			//Get filtered elements;
			List<Element> theResultElements = this.GetFilteredElements();
			
			//Show elements;
			m_Manager.ShowElement(theResultElements,ZoomToElements);
		}
		
		/// <summary>
		/// 取消按钮事件响应。
		/// </summary>
		void btnCancel_Click(object sender, EventArgs e)
		{
		}
		
		/// <summary>
		/// 应用按钮事件响应。
		/// </summary>
		void btnApply_Click(object sender, EventArgs e)
		{
			//Get filtered elements;
			List<Element> theResultElements = this.GetFilteredElements();
			
			//Show elements;
			m_Manager.ShowElement(theResultElements,ZoomToElements);
		}
		
		/// <summary>
		/// 过滤类型变化事件响应。
		/// </summary>
		void rbFamilyType_CheckedChanged(object sender, EventArgs e)
		{
			// This one handler serves both modes, because checking either radio button unchecks
			// rbFamilyType or checks it, and both raise this event.
			if(rbFamilyType.Checked)
			{

                // With the designer sizes (tree 391, buttons 100) this gives 430 + 120 = 550.
                // Apply is then right-aligned to btnSelAll's right edge (521), so Apply sits at
                // 421, Cancel at 301 and Ok at 181.
                this.Width = (int)(this.treeListView.Width * 1.1) + (int)(this.btnSelAll.Width * 1.2);
                this.btnApply.Left = this.btnSelAll.Right - this.btnApply.Width;
                this.btnCancel.Left = this.btnApply.Left - (int)(this.btnCancel.Width * 1.2);
                this.btnOk.Left = this.btnCancel.Left - (int)(this.btnOk.Width * 1.2);

                this.columnHeader1.Text = "类别—族—类型";
			}
			else
			{
                // Adds room for the grid: 221 × 1.1 truncates to 243, so the total is 793. The
                // buttons are then right-aligned to the grid's right edge (764), so Apply sits at
                // 664, Cancel at 544 and Ok at 424.
                this.Width = (int)(this.treeListView.Width * 1.1) + (int)(this.btnSelAll.Width * 1.2) + (int)(this.dbgPropertiesList.Width * 1.1);
                this.btnApply.Left = this.dbgPropertiesList.Right - this.btnApply.Width;
                this.btnCancel.Left = this.btnApply.Left - (int)(this.btnCancel.Width * 1.2);
                this.btnOk.Left = this.btnCancel.Left - (int)(this.btnOk.Width * 1.2);
				this.columnHeader1.Text = "类别—族—属性分组";
			}
			
			// The tree is rebuilt first. Then the count is taken from the data with the new filter
			// type, and then the old selection is mapped onto the new nodes.
			this.UpdateFilterTypeChange();
			this.UpdateSelectCount();
			this.UpdateCurrentSelectedItem();
		}
		
		/// <summary>
		/// 树节点复选框发生变化事件响应。
		/// </summary>
		void treeListView_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
            // Any node without children, at any level, counts as a leaf here. That includes a
            // category that has no families.
            TreeListViewItem item = e.Item as TreeListViewItem;
			
			//Only for the last tree node;
			if(item.ChildrenCount != 0)
			{
				// Parent nodes do not write their state into the data. Only leaves do.
				return;
			}
			
			//Get item data;
			ItemData itemData = GetItemDataByTreeNode(item);
			
			//Set select;
			if(null != itemData)
			{
				itemData.SetSelected(item.Checked);
			}
			
			//Update select numbers;
			this.UpdateSelectCount();
		}
		
		/// <summary>
		/// 树节点选择发生变化事件响应。
		/// </summary>
		void treeListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			//Nothing to do;
			if(0 == treeListView.SelectedItems.Count)
			{
				return;
			}
			
			// MultiSelect is off, so the first selected item is the only one.
			m_CurrentSelectedItem = this.treeListView.SelectedItems[0];
			UpdateSelectCount();
			
			//Updata property list;
			if(rbFamilyType.Checked)
			{
				// Type mode has no property grid to fill.
				return;
			}
			
			//Not 2 level;
			if(m_CurrentSelectedItem.Level != 1)
			{
				// Passing -1 clears the grid without loading anything.
				UpdatePropertyList(-1,-1);
				return;
			}
			
			//Re-update the property list;
			int categoryIndex = 0;
			try
			{
				// The Tags hold boxed ints that were set in UpdateFilterTypeChange. If a
				// conversion fails, the handler returns and leaves the grid unchanged.
				categoryIndex = Convert.ToInt32(m_CurrentSelectedItem.Parent.Tag);
			}
			catch(Exception)
			{
				return;
			}
			
			int familyIndex = 0;
			try
			{
				familyIndex = Convert.ToInt32(m_CurrentSelectedItem.Tag);
			}
			catch(Exception)
			{
				return;
			}
			
			UpdatePropertyList(categoryIndex,familyIndex);
		}
		
		/// <summary>
		/// 更新过滤类型变化。
		/// </summary>
		private void UpdateFilterTypeChange()
		{
			// The tree is always rebuilt from scratch, so every node reference held before this
			// call becomes stale.
			treeListView.Items.Clear();

            for (int i = 0; i < m_SelectCategoryList.Count; i++)
            {
                CategoryItemData categoryItem = m_SelectCategoryList[i];
                TreeListViewItem categoryTreeItem = TreeListViewEditor.AddRootItem(categoryItem.TheCategory.Name, 0, categoryItem.Selected, treeListView);
                TreeListViewEditor.AddColumnItem(categoryItem.GetAllElements().Count.ToString(), categoryTreeItem);
                // The Tag stores the position in m_SelectCategoryList. GetItemDataByTreeNode and
                // UpdateCurrentSelectedItem both depend on this.
                categoryTreeItem.Tag = i;
                for (int j = 0; j < categoryItem.FamilyItemList.Count; j++)
                {
                    FamilyItemData familyItem = categoryItem.FamilyItemList[j];
                    // Keeps only the text after the last '.'. For example, "A.B.Door" becomes
                    // "Door". If there is no '.', LastIndexOf gives -1 and Remove(0, 0) leaves the
                    // name whole.
                    int index = familyItem.TheName.LastIndexOf(".");
                    string name = familyItem.TheName.Remove(0, index + 1);
                    TreeListViewItem familyTreeItem = TreeListViewEditor.AddItem(name, 0, familyItem.Selected, categoryTreeItem);
                    TreeListViewEditor.AddColumnItem(familyItem.GetAllElements().Count.ToString(), familyTreeItem);
                    familyTreeItem.Tag = j;
                    // The third level holds types in type mode and property-value groups in
                    // property mode. Both use the list index k as their Tag.
                    if (rbFamilyType.Checked)
                    {
                        for (int k = 0; k < familyItem.TypeItemList.Count; k++)
                        {
                            TypeItemData typeItem = familyItem.TypeItemList[k];
                            TreeListViewItem typeTreeItem = TreeListViewEditor.AddItem(typeItem.TheName, 0, typeItem.Selected, familyTreeItem);
                            typeTreeItem.Tag = k;
                            TreeListViewEditor.AddColumnItem(typeItem.Elements.Count.ToString(), typeTreeItem);
                        }
                    }
                    else
                    {
                        for (int k = 0; k < familyItem.GroupingDataList.Count; k++)
                        {
                            GroupingDataByProperty groupItem = familyItem.GroupingDataList[k];
                            // A group is labelled "name：value" with a full-width colon.
                            TreeListViewItem typeTreeItem = TreeListViewEditor.AddItem(groupItem.TheName + "：" + groupItem.TheValue, 0, groupItem.Selected, familyTreeItem);
                            typeTreeItem.Tag = k;
                            TreeListViewEditor.AddColumnItem(groupItem.Elements.Count.ToString(), typeTreeItem);
                        }
                    }
                }
            }
		}
		
		/// <summary>
		/// 更新属性列表。
		/// </summary>
		private void UpdatePropertyList(int categoryIndex, int familyIndex)
		{
			// The grid is cleared first, so a -1 index leaves it empty.
			this.dbgPropertiesList.Rows.Clear();
			
			//Nothing to do;
			if((-1 == categoryIndex)||(-1 == familyIndex))
			{
				return;
			}
			
			//Get current property list;
			List<PropertyInfo> theList = m_SelectCategoryList[categoryIndex].FamilyItemList[familyIndex].ThePropertyInfo;
			
			//Fill list;
			foreach(PropertyInfo info in theList)
			{
				// One row is added per PropertyInfo, in list order.
				// dbgPropertiesList_CellValueChanged uses the row index as the property index.
				DataGridViewRow r = new DataGridViewRow();
				
				//Column 1;
				DataGridViewCheckBoxCell chkCell = new DataGridViewCheckBoxCell();
				chkCell.Value = info.Checked;
				r.Cells.Add(chkCell);
				
				DataGridViewTextBoxCell txtCell = new DataGridViewTextBoxCell();
				txtCell.Value = info.TheName;
				r.Cells.Add(txtCell);
				
				//Add to dataGridView;
				this.dbgPropertiesList.Rows.Add(r);
			}
		}
		
		/// <summary>
		/// 更新已选择项目数量。
		/// </summary>
		private void UpdateSelectCount()
		{
			// The count comes from the data's selection state under the current filter type, not
			// from counting checked tree nodes.
			int count = this.GetFilteredElements().Count;
			string countStr = count.ToString();
			
			//Update text;
            this.lbSelCount.Text = "选定项总数：" + countStr;
		}
		
		/// <summary>
		/// 更新过滤类型。
		/// </summary>
		private FilterType GetFilterType()
		{
			// Defaults to type filtering. Property filtering is used only when that radio button
			// is checked.
			FilterType fType = FilterType.FT_Type;
			if(this.rbFamilyProperty.Checked)
			{
				fType = FilterType.FT_Proporty;
			}
			return fType;
		}
		
		/// <summary>
		/// 通过树节点获得对应的Item对象。
		/// </summary>
		/// <param name="item">树节点项目。</param>
		/// <returns>Item数据对象。</returns>
        private ItemData GetItemDataByTreeNode(TreeListViewItem item)
		{
			ItemData itemData = null;
			// Tree depth decides the data type: level 0 is a category, level 1 is a family, and
			// deeper nodes are a type or a group depending on the current mode.
			if(0 == item.Level)
			{
				int categoryIndex = Convert.ToInt32(item.Tag);
				itemData = m_SelectCategoryList[categoryIndex];
			}
			else if(1 == item.Level)
			{
				int categoryIndex = Convert.ToInt32(item.Parent.Tag);
				int familyIndex = Convert.ToInt32(item.Tag);
				itemData = m_SelectCategoryList[categoryIndex].FamilyItemList[familyIndex];
			}
			else
			{
				int categoryIndex = Convert.ToInt32(item.Parent.Parent.Tag);
				int familyIndex = Convert.ToInt32(item.Parent.Tag);
				
				// The mode must be the same one the tree was built in, because k indexes
				// TypeItemList in one mode and GroupingDataList in the other.
				if(rbFamilyType.Checked)
				{
					int typeIndex = Convert.ToInt32(item.Tag);
					itemData = m_SelectCategoryList[categoryIndex].FamilyItemList[familyIndex].TypeItemList[typeIndex];
				}
				else
				{
					int typeIndex = Convert.ToInt32(item.Tag);
					if(0 == m_SelectCategoryList[categoryIndex].FamilyItemList[familyIndex].GroupingDataList.Count)
					{
						itemData = null;
					}
					itemData = m_SelectCategoryList[categoryIndex].FamilyItemList[familyIndex].GroupingDataList[typeIndex];
				}
			}
			return itemData;
		}
		
		/// <summary>
		/// 获取过滤元素。
		/// </summary>
		/// <returns>构件列表。</returns>
		public List<Element> GetFilteredElements()
		{
			// Results are concatenated in category-list order. Each category decides which
			// elements count as selected for the given filter type.
			List<Element> resultElements = new List<Element>();
			
			FilterType fType = GetFilterType();
			foreach(CategoryItemData categoryItemData in this.m_SelectCategoryList)
			{
				resultElements.AddRange(categoryItemData.GetSelectElements(fType));
			}
			
			return resultElements;
		}
		
		/// <summary>
		/// 属性列表cell数值改变事件响应。
		/// </summary>
		private void dbgPropertiesList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			//Nothing to do;
			if(null == m_CurrentSelectedItem)
			{
				return;
			}
            TreeListViewItem item = null;
			// A family node is used directly. A group node resolves to its parent family. A
			// category node has no parent, so it returns below.
			if(1 == m_CurrentSelectedItem.Level)
			{
				item = m_CurrentSelectedItem;
			}
			else
			{
				item = m_CurrentSelectedItem.Parent;
			}
			if(null == item)
			{
				return;
			}
			ItemData itemData = GetItemDataByTreeNode(item);
			FamilyItemData familyItemData = itemData as FamilyItemData;
			// The row index equals the property's index in ThePropertyInfo because
			// UpdatePropertyList adds rows in that order. Column2 is read-only, so the edited cell
			// is the checkbox.
			int index = dbgPropertiesList.CurrentCell.RowIndex;
            DataGridViewCheckBoxCell cell = dbgPropertiesList.CurrentCell as DataGridViewCheckBoxCell;
			// The cell value is turned into text ("True" or "False") and parsed back to a bool.
			bool isSelect = Convert.ToBoolean(cell.Value.ToString());
			familyItemData.ChangePropertyInfo(index,isSelect);
		}
		
				/// <summary>
		/// 树节中的项目鼠标移动上方时时间响应。
		/// </summary>
		private void treeListView_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
		{
			//Get the label width;
			Graphics g = this.CreateGraphics();
			// Measures the item's text in a 9-point font to decide whether it needs a tooltip.
			SizeF theSize=g.MeasureString(e.Item.Text,
                                           new Font("宋体",
                                               9));
			float width = theSize.Width;
			
			// Text wider than 150 pixels gets a newly created tooltip that shows the full text.
			// Shorter text hides any tooltip that is showing.
			if(width > 150)
			{
                this.m_toolTip.Dispose();
                this.m_toolTip = new ToolTip();
                this.m_toolTip.Show(e.Item.Text, this.treeListView);
                this.m_toolTip.ShowAlways = true;
			}
			else
			{
                this.m_toolTip.Hide(this.treeListView);
			}
		}
		
		/// <summary>
		/// Disposes the tooltip when the pointer leaves the tree, so it does not stay on screen.
		/// </summary>
		void treeListView_MouseLeave(object sender, EventArgs e)
		{
			if(null!=m_toolTip)
			{
				m_toolTip.Dispose();
			}
		}
		#region "窗口界面设计实现。"
		/// <summary>
		/// Fields of from form;
		/// </summary>
		private Label lbSelCount;
		/// <summary>
		/// Its Checked state is exposed through ZoomToElements.
		/// </summary>
		private CheckBox chbZoom;
		private Button btnSelAll;
		/// <summary>
		/// DialogResult.OK closes the form after its click handler has shown the result. Apply has
		/// no DialogResult, so the form stays open after Apply.
		/// </summary>
		private Button btnOk;
		/// <summary>
		/// Serves as the form's CancelButton, so Esc closes the dialog with DialogResult.Cancel.
		/// Its click handler does nothing.
		/// </summary>
		private Button btnCancel;
		private Button btnApply;
		private Button btnUpdateList;
		private Button btnSelNone;
		private Button btnExpandAll;
		private Button btnCollapseAll;
		private GroupBox groupBox1;
		private RadioButton rbFamilyProperty;
		private RadioButton rbFamilyType;
		private ImageList imageList;
		/// <summary>
		/// The checkbox mode is Recursive, and Tag holds the list index at each level.
		/// </summary>
		private TreeListView treeListView;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		/// <summary>
		/// Column 0 holds the editable checkbox and column 1 holds the read-only property name.
		/// </summary>
		private DataGridView dbgPropertiesList;
		private DataGridViewCheckBoxColumn Column1;
		private DataGridViewTextBoxColumn Column2;
		private IContainer components;
		
		/// <summary>
		/// Disposes the designer's component container, which owns the image list.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			
			base.Dispose(disposing);
		}
		
		#region "窗口界面设计实现。"
		/// <summary>
		/// Sets up the layout, initial states and event wiring. It leaves rbFamilyProperty checked,
		/// which the constructor then overrides.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendedFilterForm));
			System.Windows.Forms.TreeListViewItemCollection.TreeListViewItemCollectionComparer treeListViewItemCollectionComparer1 = new System.Windows.Forms.TreeListViewItemCollection.TreeListViewItemCollectionComparer();
			this.lbSelCount = new System.Windows.Forms.Label();
			this.chbZoom = new System.Windows.Forms.CheckBox();
			this.btnSelAll = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnUpdateList = new System.Windows.Forms.Button();
			this.btnSelNone = new System.Windows.Forms.Button();
			this.btnExpandAll = new System.Windows.Forms.Button();
			this.btnCollapseAll = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbFamilyProperty = new System.Windows.Forms.RadioButton();
			this.rbFamilyType = new System.Windows.Forms.RadioButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.treeListView = new System.Windows.Forms.TreeListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.dbgPropertiesList = new System.Windows.Forms.DataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dbgPropertiesList)).BeginInit();
			this.SuspendLayout();
			// 
			// lbSelCount
			// 
			this.lbSelCount.AutoSize = true;
			this.lbSelCount.Location = new System.Drawing.Point(7, 411);
			this.lbSelCount.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lbSelCount.Name = "lbSelCount";
			this.lbSelCount.Size = new System.Drawing.Size(97, 15);
			this.lbSelCount.TabIndex = 1;
			this.lbSelCount.Text = "选定项总数：";
			// 
			// chbZoom
			// 
			this.chbZoom.AutoSize = true;
			this.chbZoom.Checked = true;
			this.chbZoom.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbZoom.Location = new System.Drawing.Point(8, 444);
			this.chbZoom.Margin = new System.Windows.Forms.Padding(4);
			this.chbZoom.Name = "chbZoom";
			this.chbZoom.Size = new System.Drawing.Size(134, 19);
			this.chbZoom.TabIndex = 2;
			this.chbZoom.Text = "缩放至过滤结果";
			this.chbZoom.UseVisualStyleBackColor = true;
			// 
			// btnSelAll
			// 
			this.btnSelAll.Location = new System.Drawing.Point(421, 9);
			this.btnSelAll.Margin = new System.Windows.Forms.Padding(4);
			this.btnSelAll.Name = "btnSelAll";
			this.btnSelAll.Size = new System.Drawing.Size(100, 29);
			this.btnSelAll.TabIndex = 4;
			this.btnSelAll.Text = "全选";
			this.btnSelAll.UseVisualStyleBackColor = true;
			this.btnSelAll.Click += new System.EventHandler(this.btnSelAll_Click);
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(421, 440);
			this.btnOk.Margin = new System.Windows.Forms.Padding(4);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(100, 29);
			this.btnOk.TabIndex = 5;
			this.btnOk.Text = "确定";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(543, 440);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 29);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "取消";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(665, 440);
			this.btnApply.Margin = new System.Windows.Forms.Padding(4);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(100, 29);
			this.btnApply.TabIndex = 7;
			this.btnApply.Text = "应用";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnUpdateList
			// 
			this.btnUpdateList.Location = new System.Drawing.Point(665, 404);
			this.btnUpdateList.Margin = new System.Windows.Forms.Padding(4);
			this.btnUpdateList.Name = "btnUpdateList";
			this.btnUpdateList.Size = new System.Drawing.Size(100, 29);
			this.btnUpdateList.TabIndex = 8;
			this.btnUpdateList.Text = "刷新列表";
			this.btnUpdateList.UseVisualStyleBackColor = true;
			this.btnUpdateList.Click += new System.EventHandler(this.btnUpdateList_Click);
			// 
			// btnSelNone
			// 
			this.btnSelNone.Location = new System.Drawing.Point(421, 46);
			this.btnSelNone.Margin = new System.Windows.Forms.Padding(4);
			this.btnSelNone.Name = "btnSelNone";
			this.btnSelNone.Size = new System.Drawing.Size(100, 29);
			this.btnSelNone.TabIndex = 9;
			this.btnSelNone.Text = "全不选";
			this.btnSelNone.UseVisualStyleBackColor = true;
			this.btnSelNone.Click += new System.EventHandler(this.btnSelNone_Click);
			// 
			// btnExpandAll
			// 
			this.btnExpandAll.Location = new System.Drawing.Point(421, 101);
			this.btnExpandAll.Margin = new System.Windows.Forms.Padding(4);
			this.btnExpandAll.Name = "btnExpandAll";
			this.btnExpandAll.Size = new System.Drawing.Size(100, 29);
			this.btnExpandAll.TabIndex = 10;
			this.btnExpandAll.Text = "全展开";
			this.btnExpandAll.UseVisualStyleBackColor = true;
			this.btnExpandAll.Click += new System.EventHandler(this.btnExpandAll_Click);
			// 
			// btnCollapseAll
			// 
			this.btnCollapseAll.Location = new System.Drawing.Point(421, 139);
			this.btnCollapseAll.Margin = new System.Windows.Forms.Padding(4);
			this.btnCollapseAll.Name = "btnCollapseAll";
			this.btnCollapseAll.Size = new System.Drawing.Size(100, 29);
			this.btnCollapseAll.TabIndex = 11;
			this.btnCollapseAll.Text = "全收缩";
			this.btnCollapseAll.UseVisualStyleBackColor = true;
			this.btnCollapseAll.Click += new System.EventHandler(this.btnCollapseAll_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rbFamilyProperty);
			this.groupBox1.Controls.Add(this.rbFamilyType);
			this.groupBox1.Location = new System.Drawing.Point(421, 314);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
			this.groupBox1.Size = new System.Drawing.Size(100, 82);
			this.groupBox1.TabIndex = 13;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "过滤方式";
			// 
			// rbFamilyProperty
			// 
			this.rbFamilyProperty.AutoSize = true;
			this.rbFamilyProperty.Checked = true;
			this.rbFamilyProperty.Location = new System.Drawing.Point(3, 55);
			this.rbFamilyProperty.Margin = new System.Windows.Forms.Padding(4);
			this.rbFamilyProperty.Name = "rbFamilyProperty";
			this.rbFamilyProperty.Size = new System.Drawing.Size(73, 19);
			this.rbFamilyProperty.TabIndex = 1;
			this.rbFamilyProperty.TabStop = true;
			this.rbFamilyProperty.Text = "族参数";
			this.rbFamilyProperty.UseVisualStyleBackColor = true;
			// 
			// rbFamilyType
			// 
			this.rbFamilyType.AutoSize = true;
			this.rbFamilyType.Location = new System.Drawing.Point(3, 25);
			this.rbFamilyType.Margin = new System.Windows.Forms.Padding(4);
			this.rbFamilyType.Name = "rbFamilyType";
			this.rbFamilyType.Size = new System.Drawing.Size(73, 19);
			this.rbFamilyType.TabIndex = 0;
			this.rbFamilyType.Text = "族类型";
			this.rbFamilyType.UseVisualStyleBackColor = true;
			this.rbFamilyType.CheckedChanged += new System.EventHandler(this.rbFamilyType_CheckedChanged);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "main.bmp");
			this.imageList.Images.SetKeyName(1, "second.bmp");
			// 
			// treeListView
			// 
			this.treeListView.BackColor = System.Drawing.Color.White;
			this.treeListView.CheckBoxes = System.Windows.Forms.CheckBoxesTypes.Recursive;
			this.treeListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader2});
			treeListViewItemCollectionComparer1.Column = 0;
			treeListViewItemCollectionComparer1.SortOrder = System.Windows.Forms.SortOrder.None;
			this.treeListView.Comparer = treeListViewItemCollectionComparer1;
			this.treeListView.HideSelection = false;
			this.treeListView.Location = new System.Drawing.Point(8, 10);
			this.treeListView.Margin = new System.Windows.Forms.Padding(4);
			this.treeListView.MultiSelect = false;
			this.treeListView.Name = "treeListView";
			this.treeListView.Size = new System.Drawing.Size(391, 385);
			this.treeListView.SmallImageList = this.imageList;
			this.treeListView.Sorting = System.Windows.Forms.SortOrder.None;
			this.treeListView.TabIndex = 14;
			this.treeListView.UseCompatibleStateImageBehavior = false;
			this.treeListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.treeListView_ItemChecked);
			this.treeListView.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.treeListView_ItemMouseHover);
			this.treeListView.SelectedIndexChanged += new System.EventHandler(this.treeListView_SelectedIndexChanged);
			this.treeListView.MouseLeave += new System.EventHandler(this.treeListView_MouseLeave);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "类别—族—类型";
			this.columnHeader1.Width = 220;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "合计";
			this.columnHeader2.Width = 70;
			// 
			// dbgPropertiesList
			// 
			this.dbgPropertiesList.AllowUserToAddRows = false;
			this.dbgPropertiesList.AllowUserToOrderColumns = true;
			this.dbgPropertiesList.BackgroundColor = System.Drawing.Color.White;
			this.dbgPropertiesList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dbgPropertiesList.ColumnHeadersHeight = 24;
			this.dbgPropertiesList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dbgPropertiesList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.Column1,
			this.Column2});
			this.dbgPropertiesList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dbgPropertiesList.GridColor = System.Drawing.SystemColors.ControlLight;
			this.dbgPropertiesList.Location = new System.Drawing.Point(543, 10);
			this.dbgPropertiesList.Margin = new System.Windows.Forms.Padding(4);
			this.dbgPropertiesList.MultiSelect = false;
			this.dbgPropertiesList.Name = "dbgPropertiesList";
			this.dbgPropertiesList.RowHeadersVisible = false;
			this.dbgPropertiesList.RowTemplate.Height = 20;
			this.dbgPropertiesList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dbgPropertiesList.Size = new System.Drawing.Size(221, 386);
			this.dbgPropertiesList.StandardTab = true;
			this.dbgPropertiesList.TabIndex = 15;
			this.dbgPropertiesList.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dbgPropertiesList_CellValueChanged);
			// 
			// Column1
			// 
			this.Column1.HeaderText = "";
			this.Column1.Name = "Column1";
			this.Column1.Width = 25;
			// 
			// Column2
			// 
			this.Column2.HeaderText = "族属性";
			this.Column2.Name = "Column2";
			this.Column2.ReadOnly = true;
			this.Column2.Width = 135;
			// 
			// ExtendedFilterForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(772, 478);
			this.Controls.Add(this.dbgPropertiesList);
			this.Controls.Add(this.treeListView);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCollapseAll);
			this.Controls.Add(this.btnExpandAll);
			this.Controls.Add(this.btnSelNone);
			this.Controls.Add(this.btnUpdateList);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnSelAll);
			this.Controls.Add(this.chbZoom);
			this.Controls.Add(this.lbSelCount);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExtendedFilterForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "增强过滤";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ExtendedFilterForm_FormClosed);
			this.Load += new System.EventHandler(this.ExtendedFilterForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dbgPropertiesList)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion
	}
}
