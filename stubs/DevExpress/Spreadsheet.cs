// A plain stand-in for DevExpress WPF (spreadsheet): workbooks that hold the sheets, cells, widths, alignments and fills they are given; it draws nothing and reads or writes no file; written from this program's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Spreadsheet;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;

namespace DevExpress.Spreadsheet
{
    public enum SpreadsheetHorizontalAlignment { Center, Right }

    public class Alignment
    {
        public SpreadsheetHorizontalAlignment Horizontal { get; set; }
    }

    public class Cell
    {
        internal object Value { get; private set; }
        public double ColumnWidthInCharacters { get; set; }
        public Alignment Alignment { get; } = new Alignment();
        internal Color FillColor { get; set; }

        public void SetValue(object value)
        {
            Value = value;
        }
    }

    public class Row
    {
        private readonly Worksheet _sheet;
        private readonly int _index;

        internal Row(Worksheet sheet, int index)
        {
            _sheet = sheet;
            _index = index;
        }

        public Cell this[int column] => _sheet.GetCell(_index, column);
    }

    public class RowCollection
    {
        private readonly Worksheet _sheet;

        internal RowCollection(Worksheet sheet)
        {
            _sheet = sheet;
        }

        public Row this[int index] => new Row(_sheet, index);
    }

    /// <summary>
    /// The cells of a reference such as "A1:E1" (single-letter columns).
    /// </summary>
    public class CellRange
    {
        private readonly List<Cell> _cells = new List<Cell>();

        internal CellRange(Worksheet sheet, string reference)
        {
            var ends = reference.Split(':');
            var (row1, column1) = Parse(ends[0]);
            var (row2, column2) = Parse(ends[ends.Length - 1]);
            for (int r = Math.Min(row1, row2); r <= Math.Max(row1, row2); r++)
                for (int c = Math.Min(column1, column2); c <= Math.Max(column1, column2); c++)
                    _cells.Add(sheet.GetCell(r, c));
        }

        private static (int row, int column) Parse(string cell)
        {
            return (int.Parse(cell.Substring(1)) - 1, char.ToUpperInvariant(cell[0]) - 'A');
        }

        public Color FillColor
        {
            set { foreach (var cell in _cells) cell.FillColor = value; }
        }
    }

    public class RangeProvider
    {
        private readonly Worksheet _sheet;

        internal RangeProvider(Worksheet sheet)
        {
            _sheet = sheet;
        }

        public CellRange this[string reference] => new CellRange(_sheet, reference);
    }

    public class Worksheet
    {
        private readonly Dictionary<(int, int), Cell> _cells = new Dictionary<(int, int), Cell>();

        internal Worksheet(string name)
        {
            Name = name;
            Rows = new RowCollection(this);
            Range = new RangeProvider(this);
        }

        public string Name { get; set; }
        public RowCollection Rows { get; }
        public RangeProvider Range { get; }
        internal int FrozenRows { get; private set; }

        public void FreezeRows(int rowOffset)
        {
            FrozenRows = rowOffset + 1;
        }

        /// <summary>
        /// Takes over the name, frozen rows and cells of another sheet.
        /// </summary>
        public void CopyFrom(Worksheet source)
        {
            Name = source.Name;
            FrozenRows = source.FrozenRows;
            _cells.Clear();
            foreach (var cell in source._cells)
                _cells[cell.Key] = cell.Value;
        }

        internal Cell GetCell(int row, int column)
        {
            if (!_cells.TryGetValue((row, column), out var cell))
                _cells[(row, column)] = cell = new Cell();
            return cell;
        }
    }

    public class WorksheetCollection : List<Worksheet>
    {
        public Worksheet Add()
        {
            var sheet = new Worksheet("Sheet" + (Count + 1));
            Add(sheet);
            return sheet;
        }
    }

    /// <summary>
    /// Its first sheet is the active one.
    /// </summary>
    public class Workbook
    {
        internal Workbook()
        {
            Worksheets.Add();
        }

        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();
        public RangeProvider Range => Worksheets[0].Range;
    }
}

namespace DevExpress.Xpf.Spreadsheet
{
    public class SpreadsheetControl : Control
    {
        public static readonly DependencyProperty BarManagerProperty = DependencyProperty.Register(nameof(BarManager), typeof(BarManager), typeof(SpreadsheetControl));
        public static readonly DependencyProperty RibbonProperty = DependencyProperty.Register(nameof(Ribbon), typeof(RibbonControl), typeof(SpreadsheetControl));

        public BarManager BarManager
        {
            get { return (BarManager)GetValue(BarManagerProperty); }
            set { SetValue(BarManagerProperty, value); }
        }

        public RibbonControl Ribbon
        {
            get { return (RibbonControl)GetValue(RibbonProperty); }
            set { SetValue(RibbonProperty, value); }
        }

        public Workbook Document { get; private set; } = new Workbook();
        public Worksheet ActiveWorksheet => Document.Worksheets[0];

        public void CreateNewDocument()
        {
            Document = new Workbook();
        }
    }

    /// <summary>
    /// The file commands of the ribbon; the stand-in handles none of them.
    /// </summary>
    public class SpreadsheetUICommand
    {
        public static ICommand FileNew { get; } = new RoutedUICommand("New", "FileNew", typeof(SpreadsheetUICommand));
        public static ICommand FileOpen { get; } = new RoutedUICommand("Open", "FileOpen", typeof(SpreadsheetUICommand));
        public static ICommand FileSaveAs { get; } = new RoutedUICommand("Save As", "FileSaveAs", typeof(SpreadsheetUICommand));
        public static ICommand FileQuickPrint { get; } = new RoutedUICommand("Quick Print", "FileQuickPrint", typeof(SpreadsheetUICommand));
        public static ICommand FilePrint { get; } = new RoutedUICommand("Print", "FilePrint", typeof(SpreadsheetUICommand));
        public static ICommand FilePrintPreview { get; } = new RoutedUICommand("Print Preview", "FilePrintPreview", typeof(SpreadsheetUICommand));
    }
}
