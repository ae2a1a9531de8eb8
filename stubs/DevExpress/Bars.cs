// A plain stand-in for DevExpress WPF (bars, ribbon, docking, colours); written from this program's calls.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    public enum GlyphSize { Small }

    public class BarManager : Decorator
    {
        public ObservableCollection<BarButtonItem> Items { get; } = new ObservableCollection<BarButtonItem>();
        public GlyphSize ToolbarGlyphSize { get; set; }
    }

    /// <summary>
    /// Nothing in this stub ever invokes Command, whereas DevExpress executes it with
    /// CommandParameter when the item is clicked.
    /// </summary>
    public class BarButtonItem : FrameworkContentElement
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(BarButtonItem));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(BarButtonItem));

        public object Content { get; set; }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
    }

    public class BarButtonItemLink
    {
        public string BarItemName { get; set; }
    }
}

namespace DevExpress.Xpf.Ribbon
{
    [ContentProperty(nameof(Items))]
    public class RibbonControl : Control
    {
        public Collection<RibbonDefaultPageCategory> Items { get; } = new Collection<RibbonDefaultPageCategory>();
    }

    [ContentProperty(nameof(Pages))]
    public class RibbonDefaultPageCategory
    {
        public Collection<RibbonPage> Pages { get; } = new Collection<RibbonPage>();
    }

    [ContentProperty(nameof(Groups))]
    public class RibbonPage : FrameworkContentElement
    {
        public string Caption { get; set; }
        public Collection<RibbonPageGroup> Groups { get; } = new Collection<RibbonPageGroup>();
    }

    [ContentProperty(nameof(ItemLinks))]
    public class RibbonPageGroup : FrameworkContentElement
    {
        public string Caption { get; set; }
        public Collection<Bars.BarButtonItemLink> ItemLinks { get; } = new Collection<Bars.BarButtonItemLink>();
    }
}

namespace DevExpress.Xpf.Docking
{
    public class DockLayoutManager : Decorator
    {
    }

    /// <summary>
    /// As a Decorator this stub holds a single child, unlike the DevExpress LayoutGroup, which
    /// arranges many items.
    /// </summary>
    public class LayoutGroup : Decorator
    {
    }

    /// <summary>
    /// The tabs of the main window; each item is a DocumentPanel.
    /// </summary>
    public class DocumentGroup : TabControl
    {
        public int SelectedTabIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }
    }

    public class DocumentPanel : TabItem
    {
        public object Caption
        {
            get { return Header; }
            set { Header = value; }
        }

        /// <summary>
        /// Stored only; DevExpress shows or hides the tab's close button from it.
        /// </summary>
        public bool ShowCloseButton { get; set; }
    }
}

namespace DevExpress.Utils
{
    public static class DXColor
    {
        public static System.Drawing.Color Yellow => System.Drawing.Color.Yellow;
    }
}
