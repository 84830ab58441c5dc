// Stand-in for Revit's API ribbon (Autodesk.Revit.UI.RibbonPanel and its items). Each tab,
// panel and item is also mirrored into Autodesk.Windows.ComponentManager.Ribbon, as Revit's own
// ribbon control would show it. The host finds a button's assembly and class here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using AW = Autodesk.Windows;

namespace Autodesk.Revit.UI
{
    internal static class RibbonRegistry
    {
        public const string AddInsTab = "附加模块";
        private static readonly Dictionary<string, List<RibbonPanel>> s_tabs = new Dictionary<string, List<RibbonPanel>>();

        public static void CreateTab(string tabName)
        {
            if (s_tabs.ContainsKey(tabName)) throw new Exceptions.ArgumentException("A tab with the name " + tabName + " already exists.");
            if (s_tabs.Count >= 20) throw new Exceptions.InvalidOperationException("The maximum number of custom tabs has been exceeded.");
            s_tabs[tabName] = new List<RibbonPanel>();
            AW.ComponentManager.Ribbon.Tabs.Add(new AW.RibbonTab { Title = tabName, Id = tabName, Name = tabName });
        }

        public static RibbonPanel CreatePanel(string tabName, string panelName)
        {
            if (tabName == AddInsTab && !s_tabs.ContainsKey(tabName)) CreateTab(tabName);
            List<RibbonPanel> panels;
            if (!s_tabs.TryGetValue(tabName, out panels)) throw new Exceptions.ArgumentException("The tab " + tabName + " does not exist.");
            if (panels.Any(p => p.Name == panelName)) throw new Exceptions.ArgumentException("A panel with the name " + panelName + " already exists in the tab.");
            var source = new AW.RibbonPanelSource { Title = panelName, Id = panelName };
            var panel = new RibbonPanel(panelName, source);
            panels.Add(panel);
            AW.ComponentManager.Ribbon.Tabs.First(t => t.Id == tabName).Panels.Add(new AW.RibbonPanel { Source = source });
            return panel;
        }

        public static List<RibbonPanel> GetPanels(string tabName)
        {
            List<RibbonPanel> panels;
            if (!s_tabs.TryGetValue(tabName, out panels)) throw new Exceptions.ArgumentException("The tab " + tabName + " does not exist.");
            return panels.ToList();
        }

        public static IEnumerable<string> TabNames { get { return s_tabs.Keys.ToList(); } }

        /// <summary>Forgets every tab (the host and tests start each session afresh).</summary>
        public static void Reset()
        {
            s_tabs.Clear();
            AW.ComponentManager.Ribbon.Tabs.Clear();
        }
    }

    /// <summary>What the host reads off the ribbon that the add-ins built.</summary>
    public static class RibbonInspector
    {
        public static IEnumerable<string> TabNames { get { return RibbonRegistry.TabNames; } }
        public static List<RibbonPanel> GetPanels(string tabName) { return RibbonRegistry.GetPanels(tabName); }
        public static void Reset() { RibbonRegistry.Reset(); }

        /// <summary>Every push button of the panel, those in split buttons and stacks included.</summary>
        public static IEnumerable<PushButton> PushButtons(RibbonPanel panel)
        {
            foreach (var item in panel.m_items)
            {
                if (item is PushButton pb) yield return pb;
                if (item is SplitButton sb) foreach (var b in sb.GetItems()) yield return b;
            }
        }
    }

    public class RibbonPanel
    {
        internal readonly List<RibbonItem> m_items = new List<RibbonItem>();
        private readonly AW.RibbonPanelSource m_source;
        private bool m_slideOut;

        internal RibbonPanel(string name, AW.RibbonPanelSource source) { Name = name; Title = name; m_source = source; Enabled = true; Visible = true; }

        public string Name { get; set; }
        public string Title { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }

        public IList<RibbonItem> GetItems() { return m_items.ToList(); }

        private RibbonItem Make(RibbonItemData data)
        {
            if (m_items.Any(i => i.Name == data.Name)) throw new Exceptions.ArgumentException("An item with the name " + data.Name + " already exists in the panel.");
            RibbonItem item;
            if (data is ToggleButtonData td) item = new ToggleButton(td);
            else if (data is PushButtonData pd) item = new PushButton(pd);
            else if (data is SplitButtonData sd) item = new SplitButton(sd);
            else if (data is PulldownButtonData pdd) item = new PulldownButton(pdd);
            else if (data is ComboBoxData cd) item = new ComboBox(cd);
            else if (data is TextBoxData xd) item = new TextBox(xd);
            else if (data is RadioButtonGroupData rd) item = new RadioButtonGroup(rd);
            else throw new Exceptions.ArgumentException("Unknown ribbon item data.");
            item.m_panel = this;
            return item;
        }

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            var item = Make(itemData);
            m_items.Add(item);
            m_source.Items.Add(item.m_mirror);
            return item;
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2) { return AddStacked(item1, item2); }
        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) { return AddStacked(item1, item2, item3); }

        private IList<RibbonItem> AddStacked(params RibbonItemData[] data)
        {
            var row = new AW.RibbonRowPanel();
            var items = new List<RibbonItem>();
            foreach (var d in data)
            {
                var item = Make(d);
                m_items.Add(item);
                items.Add(item);
                row.Items.Add(item.m_mirror);
            }
            m_source.Items.Add(row);
            return items;
        }

        public void AddSeparator() { m_source.Items.Add(new AW.RibbonSeparator()); }
        public void AddSlideOut() { m_slideOut = true; m_source.Items.Add(new AW.RibbonPanelBreak()); }
    }

    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name) { Name = name; }
        public string Name { get; private set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public ImageSource ToolTipImage { get; set; }
    }

    public class ButtonData : RibbonItemData
    {
        public ButtonData(string name, string text) : base(name) { Text = text; }
        public ImageSource Image { get; set; }
        public ImageSource LargeImage { get; set; }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text) { AssemblyName = assemblyName; ClassName = className; }
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string AvailabilityClassName { get; set; }
    }

    public class ToggleButtonData : PushButtonData
    {
        public ToggleButtonData(string name, string text, string assemblyName, string className) : base(name, text, assemblyName, className) { }
    }

    public class SplitButtonData : RibbonItemData { public SplitButtonData(string name, string text) : base(name) { Text = text; } }
    public class PulldownButtonData : ButtonData { public PulldownButtonData(string name, string text) : base(name, text) { } }
    public class ComboBoxData : RibbonItemData { public ComboBoxData(string name) : base(name) { } }
    public class TextBoxData : RibbonItemData { public TextBoxData(string name) : base(name) { } }
    public class RadioButtonGroupData : RibbonItemData { public RadioButtonGroupData(string name) : base(name) { } }

    public class ComboBoxMemberData : ButtonData
    {
        public ComboBoxMemberData(string name, string text) : base(name, text) { }
        public string GroupName { get; set; }
    }

    public abstract class RibbonItem
    {
        internal RibbonPanel m_panel;
        internal AW.RibbonItem m_mirror;

        protected RibbonItem(RibbonItemData data, AW.RibbonItem mirror)
        {
            Name = data.Name;
            m_mirror = mirror;
            ItemText = data.Text ?? data.Name;
            ToolTip = data.ToolTip;
            Enabled = true;
            Visible = true;
        }

        public string Name { get; private set; }
        public string ItemText { get { return m_mirror.Text; } set { m_mirror.Text = value; } }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public ImageSource ToolTipImage { get; set; }
        public bool Enabled { get { return m_mirror.IsEnabled; } set { m_mirror.IsEnabled = value; } }
        public bool Visible { get { return m_mirror.IsVisible; } set { m_mirror.IsVisible = value; } }
        public RibbonItemType ItemType { get; protected set; }
        public void SetContextualHelp(ContextualHelp contextualHelp) { }
    }

    public enum RibbonItemType { PushButton = 0, PulldownButton = 1, SplitButton = 2, ToggleButton = 3, RadioButtonGroup = 4, ComboBoxMember = 5, ComboBox = 6, TextBox = 7 }

    public enum ContextualHelpType { None = 0, Url = 1, ContextId = 2, ChmFile = 3 }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath) { HelpType = helpType; HelpPath = helpPath; }
        public ContextualHelpType HelpType { get; private set; }
        public string HelpPath { get; private set; }
    }

    public class RibbonButton : RibbonItem
    {
        internal RibbonButton(ButtonData data, AW.RibbonItem mirror) : base(data, mirror) { Image = data.Image; LargeImage = data.LargeImage; }
        public ImageSource Image { get; set; }
        public ImageSource LargeImage { get; set; }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data) : this(data, new AW.RibbonButton()) { }
        internal PushButton(PushButtonData data, AW.RibbonItem mirror) : base(data, mirror)
        {
            AssemblyName = data.AssemblyName; ClassName = data.ClassName; AvailabilityClassName = data.AvailabilityClassName;
            ItemType = RibbonItemType.PushButton;
        }
        public string AssemblyName { get; private set; }
        public string ClassName { get; private set; }
        public string AvailabilityClassName { get; set; }
    }

    public class ToggleButton : PushButton
    {
        internal ToggleButton(ToggleButtonData data) : base(data, new AW.RibbonToggleButton()) { ItemType = RibbonItemType.ToggleButton; }
    }

    public class PulldownButton : RibbonButton
    {
        protected readonly List<PushButton> m_buttons = new List<PushButton>();
        internal PulldownButton(ButtonData data, AW.RibbonListButton mirror) : base(data, mirror) { ItemType = RibbonItemType.PulldownButton; }
        internal PulldownButton(PulldownButtonData data) : this(data, new AW.RibbonSplitButton()) { }

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var b = new PushButton(buttonData) { m_panel = m_panel };
            m_buttons.Add(b);
            ((AW.RibbonListButton)m_mirror).Items.Add(b.m_mirror);
            return b;
        }

        public IList<PushButton> GetItems() { return m_buttons.ToList(); }
        public void AddSeparator() { }
    }

    public class SplitButton : PulldownButton
    {
        internal SplitButton(SplitButtonData data) : base(new ButtonData(data.Name, data.Text), new AW.RibbonSplitButton()) { ItemType = RibbonItemType.SplitButton; }
        public PushButton CurrentButton { get { return m_buttons.FirstOrDefault(); } set { } }
        public bool IsSynchronizedWithCurrentItem { get; set; }
    }

    public class ComboBoxMember
    {
        internal ComboBoxMember(ComboBoxMemberData data) { Name = data.Name; ItemText = data.Text; Image = data.Image; Visible = true; }
        public string Name { get; private set; }
        public string ItemText { get; set; }
        public ImageSource Image { get; set; }
        public bool Visible { get; set; }
    }

    public class ComboBox : RibbonItem
    {
        private readonly List<ComboBoxMember> m_members = new List<ComboBoxMember>();
        internal ComboBox(ComboBoxData data) : base(data, new AW.RibbonCombo()) { ItemType = RibbonItemType.ComboBox; }
        public ComboBoxMember Current { get; set; }
        public ImageSource Image { get; set; }
        public ComboBoxMember AddItem(ComboBoxMemberData memberData)
        {
            var m = new ComboBoxMember(memberData);
            m_members.Add(m);
            if (Current == null) Current = m;
            return m;
        }
        public IList<ComboBoxMember> GetItems() { return m_members.ToList(); }
    }

    public class TextBox : RibbonItem
    {
        internal TextBox(TextBoxData data) : base(data, new AW.RibbonTextBox()) { ItemType = RibbonItemType.TextBox; }
        public object Value { get; set; }
        public ImageSource Image { get; set; }
        public bool ShowImageAsButton { get; set; }
        public string PromptText { get; set; }
        public double Width { get; set; }
    }

    public class RadioButtonGroup : RibbonItem
    {
        private readonly List<ToggleButton> m_buttons = new List<ToggleButton>();
        internal RadioButtonGroup(RadioButtonGroupData data) : base(data, new AW.RibbonRadioButtonGroup()) { ItemType = RibbonItemType.RadioButtonGroup; }
        public ToggleButton Current { get; set; }
        public ToggleButton AddItem(ToggleButtonData buttonData)
        {
            var b = new ToggleButton(buttonData) { m_panel = m_panel };
            m_buttons.Add(b);
            ((AW.RibbonListButton)m_mirror).Items.Add(b.m_mirror);
            if (Current == null) Current = b;
            return b;
        }
        public IList<ToggleButton> GetItems() { return m_buttons.ToList(); }
    }
}
