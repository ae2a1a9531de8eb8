/*
 * A settings panel that sets up, opens and closes a SerialPort handed in by its creator. Port
 * name, baud rate, data bits, stop bits and parity come from combo boxes. The panel changes and
 * opens that same instance rather than a copy, so the creator holds the opened port after this
 * window closes. Every open and close path ends in SetButton, which keeps the Open and Close
 * buttons in opposite enabled states.
 */
using DevExpress.Xpf.Core;
using DALSARIO.CommonComponent;
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;

namespace DALSARIO.Menu.SubMenu_RobotChecker
{
    /// <summary>
    /// SubMenu_Robotchecker_Setting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_Robotchecker_Setting : UserControl
    {
        /// <summary>
        /// Shared with whoever built this panel; stays null when the parameterless constructor is
        /// used.
        /// </summary>
        private SerialPort _serialPort;

        public SubMenu_Robotchecker_Setting()
        {
            InitializeComponent();
        }

        public SubMenu_Robotchecker_Setting(SerialPort serialPort)
        {
            InitializeComponent();

            _serialPort = serialPort;

            // Only an already open port fills the list and marks the panel as connected; for a
            // closed port the list stays empty until the search button is clicked.
            if (_serialPort.IsOpen)
            {
                SearchComPort();
                SetButton(true);
                // Set after the search so it replaces the first entry that the search selected
                // with the name of the port actually open.
                cbComPort.Text = _serialPort.PortName;
            }
        }

        #region Method
        private void SearchComPort()
        {
            try
            {
                // Cleared first so that repeated searches do not add the same names twice.
                cbComPort.Items.Clear();

                string[] ports = SerialPort.GetPortNames();

                if (ports.Length == 0)
                {
                    DXMessageBox.Show("이 PC와 연결되어 있는 Port가 존재하지 않습니다.\n케이블 연결상태를 확인하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // The invariant-culture sort puts COM10 before COM2.
                Array.Sort(ports, StringComparer.InvariantCulture);

                foreach (string port in ports)
                {
                    cbComPort.Items.Add(port);
                }

                if (cbComPort.Items.Count > 0)
                {
                    cbComPort.SelectedIndex = 0;
                }
            }
            catch
            {
                // Any failure while listing is swallowed, leaving whatever entries were added
                // before it.
                return;
            }
        }

        /// <summary>
        /// Exactly one button is enabled: Close while connected, Open otherwise.
        /// </summary>
        private void SetButton(bool isConnected)
        {
            if (isConnected)
            {
                _btnOpen.IsEnabled = false;
                _btnClose.IsEnabled = true;
            }
            else
            {
                _btnOpen.IsEnabled = true;
                _btnClose.IsEnabled = false;
            }
        }
        #endregion Method

        #region Event
        private void btnSearchComPort_Click(object sender, EventArgs e)
        {
            SearchComPort();
        }

        private void _btnOpen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (cbComPort.Text == "")
                {
                    DXMessageBox.Show("연결 되어있는 COM Port가 존재하지 않습니다.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Settings are written only to a closed port, so a port that is already in use is
                // never reconfigured here.
                if (_serialPort.IsOpen == false)
                {
                    _serialPort.PortName = cbComPort.Text;
                    // Blank or non-numeric combo text throws here; the catch below shows it and the
                    // port stays closed.
                    _serialPort.BaudRate = Convert.ToInt32(cbBaudRate.Text);
                    _serialPort.DataBits = Convert.ToInt32(cbDataBits.Text);
                    // Parsing ignores case, so "one" gives StopBits.One; parity text is handled
                    // the same way.
                    _serialPort.StopBits = (StopBits)Enum.Parse(typeof(StopBits), cbStopBits.Text, true);
                    _serialPort.Parity = (Parity)Enum.Parse(typeof(Parity), cbParityBits.Text, true);

                    // Opening comes after every setting, so a failed conversion above throws
                    // before Open and the buttons stay as they were.
                    _serialPort.Open();

                    SetButton(true);

                    if (DXMessageBox.Show("COM Port가 정상적으로 연결되었습니다.\n창을 닫으시겠습니까?", "알림", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                    {
                        // Only the hosting window closes; the shared port stays open for its
                        // owner.
                        Window.GetWindow(this).Close();
                    }

                }
                else
                {
                    DXMessageBox.Show("선택한 Port는 이미 열려있습니다.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    // Also corrects the buttons if they were out of step with a port opened
                    // elsewhere.
                    SetButton(true);
                }

            }
            catch (Exception ex)
            {
                DXMessageBox.Show("COM Port를 열지 못했습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void _btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_serialPort.IsOpen == true)
                {
                    _serialPort.Close();
                    SetButton(false);
                }
                else
                {
                    DXMessageBox.Show("해당 Port는 이미 닫혀있습니다.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    // Brings the buttons back in step when the port was closed elsewhere.
                    SetButton(false);
                }
            }
            catch
            {
                // Exceptions from Close are swallowed, so the buttons keep their connected state.
                return;
            }
        }
        #endregion Event
    }
}
