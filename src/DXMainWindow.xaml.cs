using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DALSARIO.CommonComponent;
using DALSARIO.Controller;
using DALSARIO.Menu;

namespace DALSARIO
{
    /// <summary>
    /// DXMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DXMainWindow : DXWindow
    {
        /// <summary>
        /// The tabs XNavControl opens screens in; item 0 is the fixed home tab.
        /// </summary>
        public static DocumentGroup _documentGroup;
        public static XLoadingPanel _loadingPanel;

        private readonly Menu_Timecheck _timecheck;
        private readonly Menu_RobotChecker _robotChecker;

        public DXMainWindow()
        {
            InitializeComponent();

            _documentGroup = documentGroup;
            _loadingPanel = loadingPanel;
            XNavControl.SetBackgroundWorker();

            // One instance of each, hidden rather than closed so that it can be shown again.
            _timecheck = new Menu_Timecheck();
            _timecheck.Closing += HideOnClose;
            _robotChecker = new Menu_RobotChecker();
            _robotChecker.Closing += HideOnClose;
        }

        private void HideOnClose(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            (sender as Window).Hide();
        }

        private void btnTimecheck_Click(object sender, RoutedEventArgs e)
        {
            _timecheck.Show();
            _timecheck.Activate();
        }

        private void btnRobotChecker_Click(object sender, RoutedEventArgs e)
        {
            _robotChecker.Show();
            _robotChecker.Activate();
        }
    }
}
