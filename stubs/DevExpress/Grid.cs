// A plain stand-in for DevExpress WPF (grid and tree list); written from this program's calls.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid.TreeList;

namespace DevExpress.Xpf.Grid
{
    public enum AutoGenerateColumnsMode { AddNew }

    public enum MultiSelectMode { Row }

    public class GridColumn
    {
        public string FieldName { get; set; }
        public object Header { get; set; }
        public double Width { get; set; }
        public BaseEditSettings EditSettings { get; set; }
    }

    public class GridSelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    /// <summary>
    /// Holds the rows it is given and selects the first; a tree list view gets one node for each.
    /// </summary>
    public class GridControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(GridControl),
            new PropertyMetadata(null, (d, e) => ((GridControl)d).OnItemsSourceChanged()));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(GridControl),
            new PropertyMetadata(null, (d, e) => ((GridControl)d).SelectionChanged?.Invoke(d, new GridSelectionChangedEventArgs())));

        private DataViewBase _view;

        public event GridSelectionChangedEventHandler SelectionChanged;

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();
        public AutoGenerateColumnsMode AutoGenerateColumns { get; set; }
        public MultiSelectMode SelectionMode { get; set; }
        public bool ShowLoadingPanel { get; set; }

        public DataViewBase View
        {
            get { return _view; }
            set { _view = value; FillNodes(); }
        }

        private void OnItemsSourceChanged()
        {
            SelectedItem = (ItemsSource as IEnumerable)?.Cast<object>().FirstOrDefault();
            FillNodes();
        }

        private void FillNodes()
        {
            if (!(View is TreeListView treeList)) return;
            treeList.Nodes.Clear();
            if (ItemsSource is IEnumerable rows)
                foreach (var row in rows)
                    treeList.Nodes.Add(new TreeListNode { Content = row });
        }
    }

    public abstract class DataViewBase : FrameworkContentElement
    {
        public bool AllowEditing { get; set; } = true;
        public string SearchString { get; set; }

        // The stand-in has no cell editor to commit, so moving the focus changes nothing.
        public void MoveFirstRow() { }
        public void MoveLastRow() { }
        public void MoveNextCell() { }
        public void MovePrevCell() { }
    }

    public class TableView : DataViewBase
    {
        public bool ShowGroupPanel { get; set; }
        public bool AutoWidth { get; set; }
    }

    public class TreeListNode
    {
        public bool? IsChecked { get; set; }
        public object Content { get; set; }
    }

    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
    }

    public delegate void RowDoubleClickEventHandler(object sender, RowDoubleClickEventArgs e);

    public class CanSelectRowEventArgs : RoutedEventArgs
    {
    }

    public delegate void CanSelectRowEventHandler(object sender, CanSelectRowEventArgs e);

    public delegate void TreeListCellValueChangedEventHandler(object sender, TreeListCellValueChangedEventArgs e);

    public class TreeListView : DataViewBase
    {
        public List<TreeListNode> Nodes { get; } = new List<TreeListNode>();
        public bool ShowCheckboxes { get; set; }
        public TreeListNode FocusedNode { get; set; }

        public event TreeListCellValueChangedEventHandler CellValueChanging;
        public event RowDoubleClickEventHandler RowDoubleClick;
        public event CanSelectRowEventHandler CanSelectRow;
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    public class TreeListCellValueChangedEventArgs : RoutedEventArgs
    {
        public TreeListNode Node { get; set; }
    }
}
