/*
 * Shows a dashboard window whose date and time labels refresh once a second from a dispatcher
 * timer, and which puts two detail views, built with 1 and 2, into its two grids.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DALSARIO.Menu.SubMenu_Dashboard
{
    /// <summary>
    /// Interaction logic for SubMenu_DORVEZA_DashBoard.xaml
    /// </summary>
    public partial class SubMenu_DORVEZA_DashBoard : DXWindow
    {
        private DispatcherTimer _timer = new DispatcherTimer();

        public SubMenu_DORVEZA_DashBoard()
        {
            InitializeComponent();

            _timer.Tick += _timer_Tick;
            _timer.Interval = new TimeSpan(0, 0, 1); // 1초마다
            _timer.Start();
            // Stops the timer on close; otherwise the started timer would keep ticking and keep
            // this window referenced.
            Closed += (s, e) => _timer.Stop();

            _grid1.Children.Add(new SubMenu_DORVEZA_Detail(1));
            _grid2.Children.Add(new SubMenu_DORVEZA_Detail(2));
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            lbDate.Content = DateTime.Now.ToString("yyyy-MM-dd");
            lbTime.Content = DateTime.Now.ToString("HH:mm:ss");
        }

    }
}
