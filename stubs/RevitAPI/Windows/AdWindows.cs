// Stand-in for Autodesk.Windows (AdWindows), Revit's ribbon control: tabs, panels and items
// as plain objects. The ribbon API stand-in (Autodesk.Revit.UI) fills it.
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        private static readonly RibbonControl s_ribbon = new RibbonControl();
        public static RibbonControl Ribbon { get { return s_ribbon; } }
    }

    public class RibbonControl
    {
        public ObservableCollection<RibbonTab> Tabs { get; } = new ObservableCollection<RibbonTab>();
        public RibbonTab ActiveTab { get; set; }
    }

    public class RibbonTab
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public bool IsActive { get { return ComponentManager.Ribbon.ActiveTab == this; } set { if (value) ComponentManager.Ribbon.ActiveTab = this; } }
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public ObservableCollection<RibbonPanel> Panels { get; } = new ObservableCollection<RibbonPanel>();
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
        public bool IsEnabled { get; set; } = true;
        public bool IsVisible { get; set; } = true;
    }

    public class RibbonItemCollection : ObservableCollection<RibbonItem> { }

    public class RibbonPanelSource
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public class RibbonItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public object ToolTip { get; set; }
        public bool IsEnabled { get; set; } = true;
        public bool IsVisible { get; set; } = true;
        public ImageSource Image { get; set; }
        public ImageSource LargeImage { get; set; }
    }

    public class RibbonButton : RibbonItem { }
    public class RibbonToggleButton : RibbonButton { }
    public class RibbonCombo : RibbonItem { }
    public class RibbonTextBox : RibbonItem { }
    public class RibbonSeparator : RibbonItem { }
    public class RibbonPanelBreak : RibbonItem { }

    public class RibbonListButton : RibbonButton
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public class RibbonSplitButton : RibbonListButton { }
    public class RibbonRadioButtonGroup : RibbonListButton { }

    public class RibbonRowPanel : RibbonItem
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public class RibbonToolTip
    {
        public string Title { get; set; }
        public object Content { get; set; }
        public object ExpandedContent { get; set; }
        public ImageSource ExpandedImage { get; set; }
        public Uri ExpandedVideo { get; set; }
    }
}
