// A plain stand-in for DevExpress WPF (charts): it holds the diagram, series points, lines and ranges it is given and draws nothing; written from this program's calls.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Charts
{
    [ContentProperty(nameof(Diagram))]
    public class ChartControl : Control
    {
        public XYDiagram2D Diagram { get; set; }
        public ObservableCollection<Title> Titles { get; } = new ObservableCollection<Title>();
    }

    public class Title : ContentControl
    {
    }

    public class Pane : FrameworkContentElement
    {
    }

    [ContentProperty(nameof(Series))]
    public class XYDiagram2D : FrameworkContentElement
    {
        public static readonly DependencyProperty SeriesAxisYProperty = DependencyProperty.RegisterAttached("SeriesAxisY", typeof(AxisY2D), typeof(XYDiagram2D));

        /// <summary>
        /// Only sets the attached value, whereas DevExpress plots the series against that secondary
        /// axis.
        /// </summary>
        public static void SetSeriesAxisY(Series series, AxisY2D axis) { series.SetValue(SeriesAxisYProperty, axis); }

        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();
        public AxisY2D AxisY { get; set; }
        public ObservableCollection<SecondaryAxisY2D> SecondaryAxesY { get; } = new ObservableCollection<SecondaryAxisY2D>();
        public Pane DefaultPane { get; set; }
    }

    public class AxisY2D : FrameworkContentElement
    {
        public ObservableCollection<ConstantLine> ConstantLinesInFront { get; } = new ObservableCollection<ConstantLine>();
        public Range WholeRange { get; set; }
    }

    public class SecondaryAxisY2D : AxisY2D
    {
    }

    public class Range : FrameworkContentElement
    {
        public object MinValue { get; set; }
        public object MaxValue { get; set; }
    }

    public class ConstantLine : FrameworkContentElement
    {
        public object Value { get; set; }
        public Brush Brush { get; set; }
        public ConstantLineTitle Title { get; set; }
    }

    public class ConstantLineTitle : ContentControl
    {
    }

    public class SeriesPoint
    {
        public string Argument { get; set; }
        public double Value { get; set; }
    }

    public abstract class Series : FrameworkContentElement
    {
        public ObservableCollection<SeriesPoint> Points { get; } = new ObservableCollection<SeriesPoint>();
        public string DisplayName { get; set; }
        public Brush Brush { get; set; }
    }

    public class LineSeries2D : Series
    {
        public bool MarkerVisible { get; set; }
    }

    public class SplineSeries2D : LineSeries2D
    {
    }

    public class PointSeries2D : Series
    {
    }

    public class BarSideBySideSeries2D : Series
    {
    }
}
