/*
 * Holds the dashboard control, which only loads its XAML, and three data classes for list,
 * chart-point and statistics rows.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace DALSARIO.Menu.SubMenu_Dashboard
{
    internal class XRList
    {
        public string No { get; set; }
        public string Argument { get; set; }
        public double Value { get; set; }
        public int Count { get; set; }
    }

    internal class DataPoint
    {
        public string Argument  { get; set; }
        /// <summary>
        /// The setter is private, so Value can only be assigned through the constructor.
        /// </summary>
        public double Value { get; private set; }

        public DataPoint(string argument, double value) { Argument = argument; Value = value; }
    }

    /// <summary>
    /// SubMenu_Dashboard_Main.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_Dashboard_Main : System.Windows.Controls.UserControl
    {
        public SubMenu_Dashboard_Main()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Each row has a No label, three double bounds (Begin, Center, End), a NormalDist value, and
    /// an integer count with a matching double share.
    /// </summary>
    internal class SPCList
    {
        public string No { get; set; }

        public double GuganBegin { get; set; }
        public double GuganCenter { get; set; }
        public double GuganEnd { get; set; }
        public double NormalDist { get; set; }
        public int HistoCnt { get; set; }
        public double HistoPer { get; set; }
    }



}
