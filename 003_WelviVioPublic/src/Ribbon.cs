/*
 * Turns one or more XML layout files into Revit ribbon content, or into a plain menu model built
 * from the same layout. The file names are first merged into a single HYRibbon tree, where
 * elements with the same name are combined level by level; the tree's children are tabs, their
 * children are panels, and the panels' children are controls. CreateTabs walks that tree through
 * CreateTab and CreateRibbonPanel to create real tabs, panels and buttons. GetHYMenuInfos walks
 * the same tree through GetTableInfos and GetCommandInfos to build VerticalMenu* records without
 * touching the Revit UI. Tab names and tooltip data are recorded in shared collections on CmdTools
 * as items are created.
 */
using Autodesk.Revit.UI;
using WelviVio.Public;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;



namespace WelviVio.Public
{
      /// <summary>
      /// Revit Ribbon 功能类 
      /// </summary>
      public class Ribbon
      {
          /// <summary>
          /// 合并Xml文件
          /// </summary>
          /// <param name="xmlFilenames"></param>
          /// <returns></returns>
            private XElement MergeItems(IEnumerable<string> xmlFilenames)
            {
                  // The root is only a container: callers in this class read its children and
                  // nothing else.
                  XElement xeAll = new XElement("HYRibbon");
                  // Files are merged in the order given. When two files define the same element,
                  // the first file's copy keeps its attributes and the later one only adds
                  // children the first lacks. Example: file A holds tab T1 with panel P1 and file
                  // B holds T1 with P2; the result has one T1 containing P1 then P2.
                  foreach (string filename in xmlFilenames)
                  {
                        // Missing files are skipped without error. A list of nothing but missing
                        // paths yields an empty root, and CreateTabs then returns null.
                        if (!System.IO.File.Exists(filename))
                              continue;
                        // A load or merge failure for one file is swallowed and the loop moves on
                        // to the next file. Elements already added from that file before the
                        // failure stay in the merged tree.
                        try
                        {
                              XElement xeMerge = XElement.Load(filename);
                              MergeItems(xeAll, xeMerge);
                        }
                        catch
                        {

                        }
                  }
                  // The root is returned even when no file contributed anything.
                  return xeAll;
            }

          /// <summary>
          /// 合并Xml文件
          /// </summary>
          /// <param name="xeAll"></param>
          /// <param name="xeMerge"></param>
          /// <returns></returns>
            private XElement MergeItems(XElement xeAll, XElement xeMerge)
            {
                  // Each child of the incoming element is matched against a child of the
                  // accumulated element by the name GetName reports. A match is merged one level
                  // deeper, and an unmatched child is appended as a whole subtree. Attributes and
                  // text of matched elements are never merged, only their child elements.
                  foreach (XElement xeItem in xeMerge.Elements())
                  {
                        string strName = xeItem.GetName();
                        XElement xeAllChild = xeAll.GetChildElementByName(strName);
                        if (xeAllChild != null)
                              MergeItems(xeAllChild, xeItem);
                        else
                              xeAll.Add(xeItem);
                  }
                  // Returns the same instance it was given, modified in place rather than copied.
                  return xeAll;
            }

          /// <summary>
          /// 创建选项卡内容
          /// </summary>
          /// <param name="application">revit的Application对象</param>
          /// <param name="xmlFilenames">配置xml文件</param>
          /// <returns>索引容器</returns>
            public List<RibbonPanel> CreateTabs(UIControlledApplication application, string binDir, IEnumerable<string> xmlFilenames, string resDir)
            {
                  // Null or empty input gives null rather than an empty list, so callers must
                  // check for null.
                  if (xmlFilenames == null || xmlFilenames.Count() == 0)
                        return null;

                  List<RibbonPanel> indexPanels = new List<RibbonPanel>();

                  // 根据多个xml文件内容合并节点
                  XElement xeAll = MergeItems(xmlFilenames);

                  // 读取options配置
                  IEnumerable<XElement> xeTabs = xeAll.GetSortedChildElements();

                  // If the merge produced no tabs (all files missing or unreadable, or only empty
                  // roots), the result is also null.
                  if (xeTabs == null || xeTabs.Count() == 0)
                        return null;


                  foreach (XElement xeTab in xeTabs)

                  {
                        // A tab that fails to build yields null and is skipped. The result
                        // therefore holds panels only from the tabs that succeeded, in tab order.
                        List<RibbonPanel> ribbonPanels = CreateTab(application, binDir, xeTab, resDir);       // 传入单个 xml Tab 文件内容,即 'xeTab'
                        if (ribbonPanels != null)
                        {
                              indexPanels.AddRange(ribbonPanels);                                             // 把一个 RibbonPanel 添加到 RibbonPanels
                        }
                  }

                  // The panels of all tabs come back in one flat list; which tab each came from is
                  // not kept.
                  return indexPanels;
            }

          /// <summary>
          /// 创建Tab选项卡
          /// </summary>
          /// <param name="application">revit的Application对象</param>
          /// <returns>索引容器</returns>
            public List<RibbonPanel> CreateTab(UIControlledApplication application, string binDir, XElement elemTab, string resDir)
            {
                  if (elemTab == null)
                        return null;
                  // Everything below runs under one catch. An exception while creating the tab or
                  // any of its panels discards the panels collected so far and returns null, even
                  // though the tab and earlier panels already exist in Revit.
                  try
                  {
                        string tabName = elemTab.GetName();
                        application.CreateRibbonTab(tabName);
                        // The name is recorded only after CreateRibbonTab returns, so a tab that
                        // could not be created is not listed.
                        CmdTools.listTabName.Add(tabName);

                        List<RibbonPanel> indexPanels = new List<RibbonPanel>();

                        // 读取options配置
                        IEnumerable<XElement> xePanels = elemTab.GetSortedChildElements();
                        if (xePanels == null)
                              return null;

                        // 创建panel
                        foreach (XElement xePanel in xePanels)
                        {
                              // Each panel element becomes one RibbonPanel under this tab.
                              // CreateRibbonPanel catches failures of individual controls, so only
                              // errors from creating the panel itself reach the catch below.
                              RibbonPanel indexPanel = CreateRibbonPanel(tabName, application, binDir, resDir, xePanel);
                              if (indexPanel != null)
                                    indexPanels.Add(indexPanel);
                        }
                        return indexPanels;
                  }
                  catch (System.Exception ex)
                  {
                        string msg = ex.Message;
                        return null;
                  }
            }

          /// <summary>
          /// 获取Revit菜单所有信息
          /// </summary>
          /// <param name="xmlFilenames"></param>
          /// <param name="binDir"></param>
          /// <param name="resDir"></param>
          /// <returns></returns>
            public VerticalMenuCommandTableInfos GetHYMenuInfos(IEnumerable<string> xmlFilenames, string binDir, string resDir)
            {
                  //文件为空，则退出
                  if (xmlFilenames == null || xmlFilenames.Count() == 0)
                        return null;

                  // 根据多个xml文件内容合并节点
                  XElement xeAll = MergeItems(xmlFilenames);

                  // 读取所有子节点，即所有Revit选项卡的基本信息
                  List<XElement> xeTabs = xeAll.GetSortedChildElements().ToList();

                  if (xeTabs == null || xeTabs.Count() == 0)
                        return null;

                  // Produces the same tab walk as CreateTabs, but as plain records: one
                  // VerticalMenuTableInfos per tab, in the order GetSortedChildElements yields
                  // them.
                  List<VerticalMenuTableInfos> tableInfos = new List<VerticalMenuTableInfos>();

                  foreach (XElement xeTab in xeTabs)
                  {
                        //获得Tab的菜单信息
                        var tableInfo = GetTableInfos(xeTab, binDir, resDir);

                        // Tabs whose parsing threw are left out, so the list can be shorter than
                        // the number of tabs.
                        if (tableInfo != null)
                              tableInfos.Add(tableInfo);
                  }

                  // The list itself, not a copy, becomes TableInofList.
                  VerticalMenuCommandTableInfos commandTableInfos = new VerticalMenuCommandTableInfos(tableInfos);

                  return commandTableInfos;
            }

          /// <summary>
          /// 获取Tab选项卡命令信息
          /// </summary>
          /// <param name="elemTab"></param>
          /// <param name="binDir"></param>
          /// <param name="resDir"></param>
          /// <returns></returns>
            public VerticalMenuTableInfos GetTableInfos(XElement elemTab, string binDir, string resDir)
            {
                  if (elemTab == null)
                        return null;
                  // A failure in any panel drops the whole tab (null is returned), not just that
                  // panel.
                  try
                  {
                        //菜单栏标签名称
                        string tabName = elemTab.GetName();

                        List<VerticalMenuCommandInfos> commandInfos = new List<VerticalMenuCommandInfos>();

                        //用于存放Panel信息和Panel信息下命令相关信息
                        //1.Panel信息用于构造菜单栏标签下目录分类
                        //2.Panel下的命令信息用于构造菜单项
                        // 读取所有Revit标签内的子节点，即所有Ribbon控件
                        var xePanels = elemTab.GetSortedChildElements();
                        if (xePanels == null)
                              return null;

                        // 遍历每一个控件
                        foreach (XElement xePanel in xePanels)
                        {
                              //将每一个Ribbon控件及其子控件的信息保存到commandInfos中
                              //commandInfos将用于构造菜单项
                              var tCommandInfos = GetCommandInfos(tabName, xePanel, binDir, resDir);
                              // Commands from every panel of the tab are flattened into one list.
                              // The panel each came from survives only in the record's PanelName.
                              commandInfos.AddRange(tCommandInfos);
                        }


                        //使用标签名称以及标签下的所有命令信息构造并返回一个类
                        VerticalMenuTableInfos verticalMenuTableInfos = new VerticalMenuTableInfos(tabName, commandInfos);

                        return verticalMenuTableInfos;
                  }
                  catch (System.Exception ex)
                  {
                        string msg = ex.Message;
                        return null;
                  }
            }

          /// <summary>
          /// 获取 Ribbon控件 信息 并 存放在 commandInfos[] 数组内
          /// </summary>
          /// <param name="tabName"></param>
          /// <param name="elemPanel">当前第N个 Ribbon命令面板 节点 </param>
          /// <param name="binDir"></param>
          /// <param name="resDir"></param>
          /// <returns></returns>
            public List<VerticalMenuCommandInfos> GetCommandInfos(string tabName, XElement elemPanel, string binDir, string resDir)
            {
                  //因为是LocalAppData，所以需要加上“\\”
                  binDir = binDir + "\\";
                  //因为是LocalAppData，所以需要加上“\\”
                  string ButtonIconsFolder = resDir + "\\";

                  //保存Panel节点及其子节点的相关信息的类（Name、Text、DllName、ClassName、Image、Rbb信息）
                  List<VerticalMenuCommandInfos> commandInfoListWidthPanel = new List<VerticalMenuCommandInfos>();



                  //获取RibbonPanel的子控件
                  IEnumerable<XElement> xeButtons = elemPanel.GetSortedChildElements();
                  // A panel without child controls yields an empty list rather than null, so the
                  // AddRange in GetTableInfos always has a list to add.
                  if (xeButtons == null)
                        return commandInfoListWidthPanel;

                  // 创建ribbon按钮
                  foreach (XElement xeButton in xeButtons)
                  {  //遍历PanelRibbon控件的子控件
                        // Only command-bearing controls are collected: a PushButton directly,
                        // every child of a SplitButton whatever its tag, and only PushButton
                        // children of a Stack. TextBox, ComboBox, Separator, RadioButtonGroup and
                        // SlideOut elements add nothing to the menu model.
                        switch (xeButton.Name.ToString())
                        {
                              case "PushButton":
                                    // 添加PushButton按钮
                                    this.GetPushButtonCmdInfos(xeButton, binDir, ButtonIconsFolder, ref commandInfoListWidthPanel);

                                    break;
                              case "SplitButton":
                                    foreach (XElement xeSplitButton in xeButton.Elements())
                                    {
                                          // 添加SplitButton按钮
                                          this.GetPushButtonCmdInfos(xeSplitButton, binDir, ButtonIconsFolder, ref commandInfoListWidthPanel);
                                    }
                                    break;
                              case "Stack":
                                    foreach (XElement xeStackButton in xeButton.Elements())
                                    {
                                          // A Stack may also hold ComboBox or TextBox children,
                                          // which carry no command class, so they are passed over
                                          // here.
                                          if (xeStackButton.Name.ToString().CompareTo("PushButton") != 0)
                                                continue;
                                          // 添加Stack按钮
                                          this.GetPushButtonCmdInfos(xeStackButton, binDir, ButtonIconsFolder, ref commandInfoListWidthPanel);
                                    }
                                    break;
                        }
                  }

                  // Records appear in the panel's sorted control order, and in document order
                  // inside each SplitButton or Stack.
                  return commandInfoListWidthPanel;
            }

          /// <summary>
          /// PushButton类型命令面板的信息获得
          /// </summary>
          /// <param name="node"></param>
          /// <param name="binDir"></param>
          /// <param name="ButtonIconsFolder"></param>
          /// <param name="commandInfoListWidthPanel"></param>
            private void GetPushButtonCmdInfos(XElement node, string binDir, string ButtonIconsFolder, ref List<VerticalMenuCommandInfos> commandInfoListWidthPanel)
            {
                  //加载具体命令内容由XElement来解析
                  string cmdText = node.GetText();                                   //Text标签命令名称文本
                  string cmdName = node.GetAttribute("Name");                        //Name标签名称文本
                  // binDir already ends with a backslash, so DllName is a bare file name. For
                  // example, binDir C:\App\bin and DllName Tools.dll give C:\App\bin\Tools.dll.
                  string dllName = binDir + node.GetAttribute("DllName");            //Dll类名路径
                  string className = node.GetAttribute("ClassName");                 //Dll类名命名空间类名
                  // Only the small MenuImage is recorded; the RibbonImage used for large ribbon
                  // icons plays no part in the menu model.
                  string imageName = Path.Combine(ButtonIconsFolder, node.GetAttribute("MenuImage"));
                  string tooltip = node.GetAttribute("ToolTip");

                  // PanelName is the Name attribute of the direct parent. For a PushButton
                  // directly under a panel, that parent is the panel. For one inside a SplitButton
                  // or Stack, it is that container's Name attribute instead.
                  string panelName = node.Parent.GetAttribute("Name");
                  VerticalMenuCommandInfos commandInfo = new VerticalMenuCommandInfos(cmdName, cmdText, dllName, className, imageName, tooltip, panelName);

                  // Records are appended to the caller's list in visiting order, and that order
                  // becomes the menu order.
                  commandInfoListWidthPanel.Add(commandInfo);
            }


          /// <summary>
          /// 获取项提示图片
          /// </summary>
          /// <param name="elem"></param>
          /// <returns></returns>
            private bool GetToolTipImage(out string imgFile, XElement node, string resDir)
            {
                  // imgFile is cleared first, so the early false returns leave it empty. The
                  // missing-file case returns false with the combined path still in imgFile.
                  imgFile = string.Empty;
                  XAttribute attr = node.Attribute("ToolTipImage");
                  if (attr == null)
                        return false;
                  string fileName = (string)attr;
                  // The name acs.jpg, in any letter case, is treated as meaning no image.
                  if (string.Compare(fileName, "acs.jpg", true) == 0)
                        return false;
                  imgFile = Path.Combine(resDir, fileName);
                  // The result is true only when the file exists on disk; callers use this to
                  // decide whether to attach the path.
                  return File.Exists(imgFile);
            }

          /// <summary>
          /// 设置命令按钮的ToolTipImage
          /// </summary>
          /// <param name="pushButton"></param>
          /// <param name="node"></param>
          /// <param name="resDir"></param>
            private void SetToolTipImage(PushButton ribbonItem, XElement node, string resDir)
            {
                  string imgFile;
                  // The Uri is built as absolute, so resDir must be a rooted path for the image to
                  // load.
                  if (this.GetToolTipImage(out imgFile, node, resDir))
                  {
                        //使用RibbonItem
                        ribbonItem.ToolTipImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(imgFile, UriKind.Absolute));
                  }
            }

          /// <summary>
          /// 创建RibbonPanel
          /// </summary>
          /// <param name="tabName">标签包的名称</param>
          /// <param name="application">revit的Application对象</param>
          /// <param name="binDir">bin文件目录</param>
          /// <param name="resDir">res文件目录</param>
          /// <param name="elemPanel">panel配置项</param>
          /// <returns>RibbonPanel对象</returns>
          public RibbonPanel CreateRibbonPanel(string tabName, UIControlledApplication application, string binDir, string resDir, XElement elemPanel)
            {
                  //因为是LocalAppData，所以需要加上“\\”
                  binDir = binDir + "\\";
                  //因为是LocalAppData，所以需要加上“\\”
                  string ButtonIconsFolder = resDir + "\\";

                  //获取Panel名称
                  string panelName = elemPanel.GetName();
                  //根据Panel名称 在对应 标签名称创建Ribbon面板
                  RibbonPanel ribbonSamplePanel = application.CreateRibbonPanel(tabName, panelName);

                  //获取面板名称的XML节点的所有子节点
                  IEnumerable<XElement> xeButtons = elemPanel.GetSortedChildElements();
                  // The panel is created before its children are read, so a panel element with no
                  // children still appears in Revit as an empty panel.
                  if (xeButtons == null)
                        return ribbonSamplePanel;

                  //遍历面板节点的每一个子按钮节点
                  foreach (XElement xeButton in xeButtons)
                  {
                        // Each control is built inside its own try, so a control whose attributes
                        // or image files fail is skipped and the following controls are still
                        // added. A control added to the panel before its failure stays there,
                        // possibly without images or tooltip data.
                        try
                        {
                              // Dispatch is on the element's tag, not on GetName, so tags not
                              // listed below are ignored without error.
                              switch (xeButton.Name.ToString())
                              {
                                    case "TextBox":    //RibbonButton中加入文本输入框
                                          TextBoxData textBoxData = new TextBoxData(xeButton.GetName());

                                          TextBox textBox = ribbonSamplePanel.AddItem(textBoxData) as TextBox;
                                          textBox.Value = xeButton.GetAttribute("Value");
                                          // The TextBox icon comes from MenuImage, resolved under
                                          // the icon folder.
                                          textBox.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, xeButton.GetAttribute("MenuImage")), UriKind.Absolute));
                                          this.SetRibbonItemToolTip(textBox, xeButton, tabName, panelName, resDir);

                                          //加入可变的标志
                                          textBox.ShowImageAsButton = true;
                                          // The image stays shown as a button unless the attribute
                                          // is exactly the lowercase text false; False or FALSE
                                          // leave it on.
                                          if (xeButton.GetAttribute("ShowImageAsButton") == "false")
                                                textBox.ShowImageAsButton = false;
                                          break;

                                    case "PushButton":
                                          // binDir already carries a trailing backslash, so
                                          // DllName is appended as a bare file name. ClassName
                                          // names the command class Revit will run.
                                          PushButtonData pushButtonCmdOptionsData = new PushButtonData(xeButton.GetName(), xeButton.GetText(), binDir + xeButton.GetAttribute("DllName"), xeButton.GetAttribute("ClassName"));
                                          PushButton ribbonOptionsDataButon = ribbonSamplePanel.AddItem(pushButtonCmdOptionsData) as PushButton;

                                          //获取Ribbon名称以及路径的信息，设置RibbonButton对象
                                          ribbonOptionsDataButon.LargeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, xeButton.GetAttribute("RibbonImage")), UriKind.Absolute));
                                          ribbonOptionsDataButon.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, xeButton.GetAttribute("MenuImage")), UriKind.Absolute));
                                          this.SetRibbonItemToolTip(ribbonOptionsDataButon, xeButton, tabName, panelName, resDir);
                                          break;

                                    case "ComboBox":
                                          ComboBoxData comboBoxCmdOptionsData = new ComboBoxData(xeButton.GetName()); 
                                          ComboBox ribbonOptionsDataComboBox = ribbonSamplePanel.AddItem(comboBoxCmdOptionsData) as ComboBox;
                                          // Each child element becomes one member, named by
                                          // GetName, labelled by its Text attribute and given its
                                          // MenuImage as icon.
                                          foreach (XElement xeComboMember in xeButton.Elements())
                                          {
                                                ComboBoxMember combo = ribbonOptionsDataComboBox.AddItem(new ComboBoxMemberData(xeComboMember.GetName(), xeComboMember.GetAttribute("Text")));
                                                combo.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, xeComboMember.GetAttribute("MenuImage")), UriKind.Absolute));
                                          }
                                          break;

                                    case "SplitButton":
                                          // The binDir and icon folder passed here already end
                                          // with a backslash, so CreateSplitButton appends DllName
                                          // directly.
                                          this.CreateSplitButton(tabName, ribbonSamplePanel, xeButton, binDir, ButtonIconsFolder);
                                          break;
                                    case "Separator":
                                          ribbonSamplePanel.AddSeparator();
                                          break;
                                    case "Stack":
                                          List<RibbonItemData> stackOptionsDataButton = new List<RibbonItemData>();

                                          // Stacks are built only for two or three children; a
                                          // Stack with any other number of children adds nothing.
                                          // The data list is filled first, then the stack is
                                          // added, then the returned items are configured by the
                                          // same index.
                                          if (xeButton.Elements().Count() == 2)
                                          {
                                                for (int xeStactIndex = 0; xeStactIndex < 2; xeStactIndex++)
                                                {
                                                      // If a child has a tag CreateStackControl does not
                                                      // handle, the list ends up shorter and ElementAt
                                                      // below throws. The per-control catch then skips the
                                                      // whole stack.
                                                      CreateStackControl(xeButton, xeStactIndex, stackOptionsDataButton, binDir);
                                                }
                                                // UpdateStackControl pairs XML child i with returned
                                                // item i, which relies on the items coming back in
                                                // the order the data was given.
                                                IList<RibbonItem> ribbonItemsStacked = ribbonSamplePanel.AddStackedItems(stackOptionsDataButton.ElementAt(0), stackOptionsDataButton.ElementAt(1));

                                                for (int xeStactIndex = 0; xeStactIndex < 2; xeStactIndex++)
                                                {
                                                      UpdateStackControl(tabName, panelName, xeButton, xeStactIndex, ribbonItemsStacked, ButtonIconsFolder);
                                                }
                                          }
                                          else if (xeButton.Elements().Count() == 3)
                                          {
                                                for (int xeStactIndex = 0; xeStactIndex < 3; xeStactIndex++)
                                                {
                                                      CreateStackControl(xeButton, xeStactIndex, stackOptionsDataButton, binDir);
                                                }
                                                IList<RibbonItem> ribbonItemsStacked = ribbonSamplePanel.AddStackedItems(stackOptionsDataButton.ElementAt(0), stackOptionsDataButton.ElementAt(1), stackOptionsDataButton.ElementAt(2));

                                                for (int xeStactIndex = 0; xeStactIndex < 3; xeStactIndex++)
                                                {
                                                      UpdateStackControl(tabName, panelName, xeButton, xeStactIndex, ribbonItemsStacked, ButtonIconsFolder);
                                                }
                                          }
                                          break;
                                    case "RadioButtonGroup":
                                          RadioButtonGroupData rGroupData = new RadioButtonGroupData(xeButton.GetName());
                                          RadioButtonGroup rGroup = ribbonSamplePanel.AddItem(rGroupData) as RadioButtonGroup;
                                          ToggleButton rButton = null;
                                          foreach (XElement xeToggleButton in xeButton.Elements())
                                          {
                                                // Toggle buttons take their label from the Text
                                                // attribute. Both the large and the small icon come
                                                // from the same MenuImage file.
                                                rButton = rGroup.AddItem(new ToggleButtonData(xeToggleButton.GetName(), xeToggleButton.GetAttribute("Text"), binDir + xeToggleButton.GetAttribute("DllName"), xeToggleButton.GetAttribute("ClassName")));
                                                rButton.LargeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, xeToggleButton.GetAttribute("MenuImage")), UriKind.Absolute));
                                                rButton.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, xeToggleButton.GetAttribute("MenuImage")), UriKind.Absolute));
                                          }
                                          break;
                                    case "SlideOut":
                                          // Items added to the panel after the slide-out go into
                                          // its expandable area.
                                          ribbonSamplePanel.AddSlideOut();
                                          break;
                              }
                        } catch (System.Exception) {
                              
                        }
                  }

                  // The panel is returned even when some controls failed, so a non-null panel does
                  // not mean every control was created.
                  return ribbonSamplePanel;
            }

        
          /// <summary>
          /// 根据ItemId获取Ribbon菜单项
          /// </summary>
          /// <param name="panelRibbon"></param>
          /// <param name="itemName"></param>       菜单项名称
          /// <returns></returns>
            public RibbonItem GetRibbonItemByName(RibbonPanel panelRibbon, string itemName)
            {
                  // Linear search over the panel's items with an exact, case-sensitive name
                  // comparison. The first match wins, and null means no item matched.
                  foreach (RibbonItem ribbonItem in panelRibbon.GetItems())
                  {
                        if (itemName == ribbonItem.Name)
                              return ribbonItem;
                  }
                  return null;
            }


          /// <summary>
          /// 用于创建Split按钮，两个按钮在一起
          /// </summary>
          /// <param name="tabName">标签包的名称</param>
          /// <param name="ribbonSamplePanel"></param>
          /// <param name="node"></param>
          /// <param name="binDir"></param>
          /// <param name="ButtonIconsFolder"></param>
            public void CreateSplitButton(string tabName, RibbonPanel ribbonSamplePanel, XElement node, string binDir, string ButtonIconsFolder)
            {
                  // The split button's own label comes from its Text attribute, while its name
                  // comes from GetName.
                  SplitButtonData splitButtonMenuOptionData = new SplitButtonData(node.GetName(), node.GetAttribute("Text"));
                  SplitButton ribbonOptionsDataSplitButon = ribbonSamplePanel.AddItem(splitButtonMenuOptionData) as SplitButton;

                  // Create Push button for split
                  foreach (XElement xeSplitButton in node.Elements())
                  {
                        PushButtonData pushButtonCmdOptionsData = new PushButtonData(xeSplitButton.GetName(), xeSplitButton.GetAttribute("Text"), binDir + xeSplitButton.GetAttribute("DllName"), xeSplitButton.GetAttribute("ClassName"));
                        // Every child element becomes a push button inside the split, whatever its
                        // tag name.
                        PushButton ribbonOptionsDataButon = ribbonOptionsDataSplitButon.AddPushButton(pushButtonCmdOptionsData);

                        string RibbonImage = xeSplitButton.GetAttribute("RibbonImage");
                        // Unlike a plain PushButton, a missing or empty image attribute is allowed
                        // here; the icon is simply left unset.
                        if (!string.IsNullOrEmpty(RibbonImage))
                              ribbonOptionsDataButon.LargeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, RibbonImage), UriKind.Absolute));

                        string MenuImage = xeSplitButton.GetAttribute("MenuImage");
                        if (!string.IsNullOrEmpty(MenuImage))
                              ribbonOptionsDataButon.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, MenuImage), UriKind.Absolute));

                        // The icon folder is passed as the tooltip resource folder. It differs
                        // from resDir only by a trailing backslash, which Path.Combine accepts.
                        this.SetRibbonItemToolTip(ribbonOptionsDataButon, xeSplitButton, tabName, ribbonSamplePanel.Name, ButtonIconsFolder);
                  }
            }

          /// <summary>
          /// 获取Stack子控件，创建数据内容
          /// </summary>
          /// <param name="node"></param>
          /// <param name="i"></param>
          /// <param name="stackList"></param>
          /// <param name="binDir"></param>
            public void CreateStackControl(XElement node, int i, List<RibbonItemData> stackList, string binDir)
            {
                  // i indexes the Stack's child elements. Each call appends at most one data
                  // object, so a stackList position matches i only while every earlier child was
                  // recognised.
                  XElement childNode = node.Elements().ElementAt(i);
                  string elementName = childNode.Name.ToString();
                  switch (elementName)
                  {
                        // Only PushButton, ComboBox and TextBox can be stacked. Images, values and
                        // combo members are applied later by UpdateStackControl, once the items
                        // exist.
                        case "PushButton":
                              stackList.Add(new PushButtonData(childNode.GetName(), childNode.GetAttribute("Text"), binDir + childNode.GetAttribute("DllName"), childNode.GetAttribute("ClassName")));
                              break;
                        case "ComboBox":
                              stackList.Add(new ComboBoxData(childNode.GetName()));
                              break;
                        case "TextBox":
                              stackList.Add(new TextBoxData(childNode.GetName()));
                              break;
                  }
            }

          /// <summary>
          /// 修改已经生成的Ribbon控件
          /// </summary>
          /// <param name="node">panel XML节点</param>
          /// <param name="i">某一子节点</param>
          /// <param name="ribbonItemsStacked">ribbon控件</param>
          /// <param name="ButtonIconsFolder">资源文件夹</param>
            public void UpdateStackControl(string tabName, string panelName, XElement node, int i, IList<RibbonItem> ribbonItemsStacked, string ButtonIconsFolder)
            {
                  // Child i is read again to decide how to configure ribbonItemsStacked[i]. The
                  // tag must match the type created for the same index; otherwise the cast fails
                  // and the call throws.
                  XElement childNode = node.Elements().ElementAt(i);
                  string elementName = childNode.Name.ToString();
                  switch (elementName)
                  {
                        case "PushButton":
                              PushButton pushButton = ribbonItemsStacked[i] as PushButton;
                              // As for a standalone PushButton, RibbonImage sets the large icon
                              // and MenuImage the small one.
                              pushButton.LargeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, childNode.GetAttribute("RibbonImage")), UriKind.Absolute));
                              pushButton.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, childNode.GetAttribute("MenuImage")), UriKind.Absolute));
                              this.SetRibbonItemToolTip(pushButton, childNode, tabName, panelName, ButtonIconsFolder);
                              break;
                        case "ComboBox":
                              //itemcombox 中加入历史缓存数据及自定义数据
                              if (XElementExternsion.GetName(childNode) == "selList")
                              {

                                    // For a ComboBox named selList, the members come from
                                    // CmdTools.hyGetSelList instead of the XML, and all of them
                                    // share one fixed icon.
                                    string dir = System.Reflection.Assembly.GetExecutingAssembly().Location;
                                    //bin
                                    dir = Path.GetDirectoryName(dir);
                                    // The two GetDirectoryName calls climb from the assembly file
                                    // to its folder's parent. For example, C:\App\bin\Tool.dll
                                    // gives C:\App, so the icon is C:\App\Res\selList.png.
                                    dir = Path.GetDirectoryName(dir);
                                    string imgdir = dir + @"\Res\selList.png";

                                    //加入历史数据
                                    ComboBox hisgroup = (ComboBox)ribbonItemsStacked[i];
                                    XmlNodeList hisselist = CmdTools.hyGetSelList();
                                    foreach (XmlNode nds in hisselist)
                                    {
                                          // The Text attribute serves as both member name and
                                          // label. A node without Text throws here, which ends the
                                          // setup of this stack.
                                          ComboBoxMember cmboxHis = hisgroup.AddItem(new ComboBoxMemberData(nds.Attributes["Text"].Value, nds.Attributes["Text"].Value));
                                          cmboxHis.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(imgdir, UriKind.Absolute));
                                    }
                              }
                              else
                              {
                                    // Otherwise the members come from the ComboBox's XML children,
                                    // as for a non-stacked ComboBox.
                                    foreach (XElement comboMemberButton in childNode.Elements())
                                    {
                                          ComboBox combogroup = (ComboBox)ribbonItemsStacked[i];
                                          ComboBoxMember combo = combogroup.AddItem(new ComboBoxMemberData(XElementExternsion.GetName(comboMemberButton), comboMemberButton.GetAttribute("Text")));
                                          combo.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, XElementExternsion.GetAttribute(comboMemberButton, "MenuImage")), UriKind.Absolute));
                                    }
                              }
                              break;
                        case "TextBox":
                              TextBox textBox = ribbonItemsStacked[i] as TextBox;
                              // The initial text comes from the Value attribute, and the icon from
                              // MenuImage.
                              textBox.Value = childNode.GetAttribute("Value");
                              textBox.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, childNode.GetAttribute("MenuImage")), UriKind.Absolute));
                              this.SetRibbonItemToolTip(textBox, childNode, tabName, panelName, ButtonIconsFolder);
                              //加入可变的标志
                              textBox.ShowImageAsButton = true;
                              if (childNode.GetAttribute("ShowImageAsButton") == "false")
                                    textBox.ShowImageAsButton = false;
                              break;
                  }
            }

          /// <summary>
          /// 设置Ribbon控件的设置信息
          /// </summary>
          /// <param name="item"></param>
          /// <param name="node"></param>
          /// <param name="tabTitle"></param>
          /// <param name="panelTitle"></param>
          /// <param name="resDir"></param>
            private void SetRibbonItemToolTip(RibbonItem item, XElement xeNode, string tabTitle, string panelTitle, string resDir)
            {
                  // Collects tooltip text, an optional expanded image and an optional video, then
                  // stores the result in CmdTools.HYRibbonItems; the Revit item itself is not
                  // changed here. ItemName is the item's displayed text at the time of the call.
                  HYRibbonItemToolTipData toolData = new HYRibbonItemToolTipData()
                  {
                        TabTitle = tabTitle,
                        PanelTitle = panelTitle,
                        ItemName = item.ItemText,
                        Content = xeNode.GetTooltip(),
                        ExpandedContent = xeNode.GetExpandedContent()
                  };

                  string expandedImage;
                  // The image path is kept only when GetToolTipImage finds an existing file other
                  // than acs.jpg.
                  if (GetToolTipImage(out expandedImage, xeNode, resDir))
                        toolData.ExpandedImage = expandedImage;
                  string expandedVideo = xeNode.GetAttribute("ExpandedVideo");
                  if (!string.IsNullOrEmpty(expandedVideo))
                  {
                        string file = Path.Combine(resDir, expandedVideo);
                        // The video is likewise kept only if the combined path exists; otherwise
                        // ExpandedVideo keeps its default.
                        if (File.Exists(file))
                              toolData.ExpandedVideo = file;
                  }
                  // The key is computed from the finished data object, so every field above must
                  // be set before this call.
                  CmdTools.HYRibbonItems.Add(HYRibbonItemToolTipData.ConstructKey(toolData), toolData);
            }
      }


/// <summary>
/// Top-level menu model returned by GetHYMenuInfos, with one entry per ribbon tab.
/// </summary>
public class VerticalMenuCommandTableInfos
{
    /// <summary>
    /// 保存Ribbon菜单栏标签的分类，所有命令
    /// 水平菜单栏标篓子，垂直菜单框为拆分使用
    /// 因此菜单栏标签名称前面
    /// </summary>
    public List<VerticalMenuTableInfos> TableInofList { get; set; }

    /// <summary>
    /// 用于记录Ribbon标签界面标题和标签上的命令方式
    /// 目录：原因(垂直菜单)：水平菜单栏标签
    /// 命令：原因命令使用习惯使用Ribbon里标签形式
    /// </summary>
    public List<string> Titles
    {
        // Recomputed on every read in TableInofList order, so it reflects the list as it is now.
        get
        {
            List<string> titles = new List<string>();
            foreach (var item in TableInofList)
            {
                titles.Add(item.TableName);
            }
            return titles;
        }
    }

    public VerticalMenuCommandTableInfos()
    {
        TableInofList = new List<VerticalMenuTableInfos>();
    }

    public VerticalMenuCommandTableInfos(List<VerticalMenuTableInfos>  tableInofList)
    {
        // Keeps the caller's list itself rather than a copy.
        TableInofList = tableInofList;
    }

    public VerticalMenuCommandTableInfos(VerticalMenuCommandTableInfos infos)
    {
        // Copies only the reference, so both objects share one list and a change made through
        // either shows in the other.
        TableInofList = infos.TableInofList;
    }
}




/// <summary>
/// One tab's worth of commands: the tab name plus the flattened command list of all its panels.
/// </summary>
public class VerticalMenuTableInfos
{
    /// <summary>
    /// 菜单标签名称
    /// </summary>
    public string TableName { get; set; }

    /// <summary>
    /// 标签下面的子命令
    /// </summary>
    public List<VerticalMenuCommandInfos> CommandInfoList { get; set; }

    public VerticalMenuTableInfos()
    {
        CommandInfoList = new List<VerticalMenuCommandInfos>();
    }

    public VerticalMenuTableInfos(string tableName,List<VerticalMenuCommandInfos> commandInfoList)
    {
        TableName = tableName;
        CommandInfoList = commandInfoList;
    }

    public VerticalMenuTableInfos(VerticalMenuTableInfos infos)
    {
        TableName = infos.TableName;
        // Shares the source's command list rather than copying it.
        CommandInfoList = infos.CommandInfoList;
    }
}


/// <summary>
/// 垂直菜单栏命令信息类
/// </summary>
public class VerticalMenuCommandInfos
{
    /// <summary>
    /// 命令名称
    /// </summary>
    public string CmdName { get; set; }

    /// <summary>
    /// 命令文字
    /// </summary>
    public string CmdText { get; set; }

    /// <summary>
    /// dll文件名
    /// </summary>
    public string DllName { get; set; }

    /// <summary>
    /// 类名
    /// </summary>
    public string ClassName { get; set; }

    /// <summary>
    /// 图标图片名
    /// </summary>
    public string ImageName { get; set; }

    /// <summary>
    /// 悬浮提示
    /// </summary>
    public string Tooltip { get; set; }

    /// <summary>
    /// 命令所在面板名
    /// </summary>
    public string PanelName { get; set; }

    public VerticalMenuCommandInfos()
    {

    }

    /// <summary>
    /// When built by GetPushButtonCmdInfos, dllName and imageName already hold full paths, not bare
    /// file names.
    /// </summary>
    public VerticalMenuCommandInfos(string cmdName, string cmdText, string dllName, string className, string imageName, string tooltip, string panelName)
    {
        CmdName = cmdName;
        CmdText = cmdText;
        DllName = dllName;
        ClassName = className;
        ImageName = imageName;
        Tooltip = tooltip;
        PanelName = panelName;
    }

    public VerticalMenuCommandInfos(VerticalMenuCommandInfos infos)
    {
        // Field-by-field copy of string properties. Strings are immutable, so later changes to
        // either object do not affect the other.
        CmdName = infos.CmdName;
        CmdText = infos.CmdText;
        DllName = infos.DllName;
        ClassName = infos.ClassName;
        ImageName = infos.ImageName;
        Tooltip = infos.Tooltip;
        PanelName = infos.PanelName;
    }

    /// <summary>
    /// 获取小图标图片
    /// </summary>
    /// <param name="imageFillName"></param>
    /// <returns></returns>
    public static System.Windows.Controls.Image GetImageByName(string imageFillName)
    {
        // Builds a WPF Image from an image file path. The file is read through System.Drawing and
        // converted to a BitmapSource, and the image is left-aligned with a 5-unit top margin.
        System.Windows.Controls.Image img = new System.Windows.Controls.Image();

        // The Bitmap constructor throws if the file is missing or not a readable image, so the
        // call fails before any Image is returned.
        System.Drawing.Bitmap icon = new System.Drawing.Bitmap(imageFillName);
        img.Source = ChangeBitmapToBitmapSource(icon);
        //设置紧靠左侧
        img.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
        //设置上方的间距
        img.Margin = new System.Windows.Thickness(0, 5, 0, 0);
        return img;
    }

    /// <summary>
    /// Imported from GDI to free the HBITMAP that Bitmap.GetHbitmap creates. The garbage collector
    /// does not release that handle.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdi32.dll")]
    private static extern bool DeleteObject(IntPtr hObject);

    /// <summary>
    /// 将命令图片转换为列表菜单图片
    /// </summary>
    /// <param name="bmp"></param>
    /// <returns></returns>
    private static System.Windows.Media.Imaging.BitmapSource ChangeBitmapToBitmapSource(System.Drawing.Bitmap bmp)
    {
        try
        {
            // GetHbitmap creates a GDI handle that is released once the conversion ends. If the
            // conversion fails, null is returned, and the Image then has no source.
            IntPtr hBitmap = bmp.GetHbitmap();
            try
            {
                // A zero palette handle, an empty rectangle and empty size options convert the
                // whole bitmap at its own pixel size.
                return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty,
                    System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions()
                    );
            }
            finally
            {
                // Runs whether the conversion returned or threw, so the handle is freed before any
                // exception reaches the outer catch.
                DeleteObject(hBitmap);
            }
        }
        catch
        {
            return null;
        }
    }
}
}
