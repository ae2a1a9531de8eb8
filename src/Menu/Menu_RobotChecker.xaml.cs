/*
 * Window for a robot checker station. On first load it fills the line and item combo boxes from
 * stored-procedure queries. Choosing a line fills the process list, and choosing a process then
 * fills the equipment list. The start and stop buttons show or hide the work panel and label
 * through the dispatcher. One SerialPort object is owned here and handed to every settings window
 * that SETTING opens.
 */
using DevExpress.Xpf.Core;
using DALSARIO.Entities;
using DALSARIO.LIB;
using DALSARIO.Menu.SubMenu_RobotChecker;
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace DALSARIO.Menu
{
    /// <summary>
    /// Interaction logic for Menu_RobotChecker.xaml
    /// </summary>
    public partial class Menu_RobotChecker : DXWindow
    {
        /// <summary>
        /// Created, with its DoWork and RunWorkerCompleted handlers attached, during the first
        /// Loaded event.
        /// </summary>
        BackgroundWorker bw;
        /// <summary>
        /// The reader's port, set up and opened or closed by the SETTING screen.
        /// </summary>
        SerialPort _serialPort = new SerialPort();
        /// <summary>
        /// Guards the one-time setup in Menu_RobotChecker_Loaded, so the setup runs only once even
        /// if Loaded is raised again.
        /// </summary>
        bool isLoaded = false;
        
        public Menu_RobotChecker()
        {
            InitializeComponent();

            btnClose.MouseLeftButtonUp += (s, e) =>
            {
                // Hide keeps this window object and its state, including the port and the combo
                // selections, so the same window can be shown again.
                Window.GetWindow(this).Hide();
            };

            Loaded += Menu_RobotChecker_Loaded;

            btnStartWork.MouseLeftButtonUp += (s, e) =>
            {
                SetWork(true);
            };

            btnStopWork.MouseLeftButtonUp += (s, e) =>
            {
                SetWork(false);
            };

            btnSetting.MouseLeftButtonUp += (s, e) =>
            {
                new DXWindow
                {
                    Title = "Robot Checker Setting",
                    SizeToContent = SizeToContent.WidthAndHeight,
                    Content = new SubMenu_Robotchecker_Setting(_serialPort),
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                }.Show();
            };
        }

        private void Menu_RobotChecker_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isLoaded)
                {
                    this.bw = new BackgroundWorker();
                    this.bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                    this.bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                    this.cbLine.ItemsSource = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, new XPCLINE());
                    this.cbLine.SelectedIndex = 0;

                    this.cbItem.ItemsSource = XProc.GetProc<XPCITEM>(eSP.XPCITEM_GET, new XPCITEM());
                    this.cbItem.SelectedIndex = 0;

                    // Set only after both queries succeed. If either query throws, the flag stays
                    // false and the next Loaded event runs the whole setup again.
                    this.isLoaded = true;
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\n" + "ERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void SetWork(bool isWork)
        {
            if (isWork)
            {
                // BeginInvoke queues the change on the window's dispatcher. This lets SetWork be
                // called from any thread, and it returns before the visibility actually changes.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    this._workPanel.Visibility = Visibility.Visible;
                    this._workLabel.Visibility = Visibility.Visible;
                }));
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    this._workPanel.Visibility = Visibility.Collapsed;
                    this._workLabel.Visibility = Visibility.Collapsed;
                }));
            }
        }

        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(300);
        }

        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void cbLine_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                // Removes any directly added items before the process list is replaced with the
                // query result for the selected line's LIN_Idx.
                this.cbProcess.Items.Clear();
                // If no line is selected, the cast yields null and the resulting exception is
                // ignored, which leaves the previous ItemsSource in place.
                this.cbProcess.ItemsSource = XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, new XPCPROCESS() { LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx });
            }
            catch (Exception) { }
        }

        private void cbProcess_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                this.cbEquip.Items.Clear();
                // The equipment query is filtered by both the selected line and the selected
                // process, so both combos must have a selection for it to run.
                this.cbEquip.ItemsSource = XProc.GetProc<XPCEQUIP>(eSP.XPCEQUIP_GET, new XPCEQUIP() 
                { 
                    LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx,
                    PRC_Idx = (this.cbProcess.SelectedItem as XPCPROCESS).PRC_Idx 
                });
            }
            catch (Exception) { }
        }

        private void cbModel_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {

        }
    }
}
