/*
 * Edits the database connection settings: on load, five values under the "DB" section are read
 * through Env into the text boxes, and Save writes them back through Env. When an IP is given,
 * Save also applies the values with DBMsSql.setConString. The IP is split across four boxes and
 * joined again by the _IP property, while the other four properties each map one box. Connection
 * Test builds its own connection from the boxes. Reset only empties the boxes, so nothing is
 * stored or applied until Save is pressed.
 */
using DevExpress.Xpf.Core;
using DALSARIO.Controller;
using DALSARIO.LIB;
using System;
using System.Data.SqlClient;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace DALSARIO.Menu.SubMenu_Setting
{
    /// <summary>
    /// SubMenu_Setting_Database.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_Setting_Database : UserControl
    {
        private string _IP
        {
            get
            {
                return txtIP1.Text + "." + txtIP2.Text + "." + txtIP3.Text + "." + txtIP4.Text;
            }
            set
            {
                // A non-empty value needs at least four dot-separated parts, or the Split indexing
                // throws; any parts after the fourth are ignored.
                if (value != String.Empty)
                {
                    txtIP1.Text = value.Split('.')[0];
                    txtIP2.Text = value.Split('.')[1];
                    txtIP3.Text = value.Split('.')[2];
                    txtIP4.Text = value.Split('.')[3];
                }
                else
                {
                    txtIP1.Text = String.Empty;
                    txtIP2.Text = String.Empty;
                    txtIP3.Text = String.Empty;
                    txtIP4.Text = String.Empty;
                }
            }
        }

        private string _PORT
        {
            get
            {
                return txtPort.Text.ToString();
            }
            set
            {
                txtPort.Text = value;
            }
        }

        private string _ID
        {
            get
            {
                return txtID.Text.ToString();
            }
            set
            {
                txtID.Text = value;
            }
        }

        private string _PWD
        {
            get
            {
                return txtPWD.Password.ToString();
            }
            set
            {
                txtPWD.Text = value;
            }
        }

        private string _Name
        {
            get
            {
                return txtName.Text.ToString();
            }
            set
            {
                txtName.Text = value;
            }
        }

        public SubMenu_Setting_Database()
        {
            InitializeComponent();

            this.Loaded += SubMenu_Setting_Database_Loaded;
        }

        private void SubMenu_Setting_Database_Loaded(object sender, RoutedEventArgs e)
        {
            // One builder is reused for all five keys, and each value is copied out with ToString
            // right after its own GetEnv call, before the next call uses the builder.
            StringBuilder builder = new StringBuilder(255);

            //IP
            Env.GetEnv("DB", "IP", builder);
            // An empty stored IP takes the setter's else branch and clears the four boxes instead
            // of splitting.
            _IP = builder.ToString();

            //PORT
            Env.GetEnv("DB", "PORT", builder);
            _PORT = builder.ToString();

            //ID
            Env.GetEnv("DB", "ID", builder);
            _ID = builder.ToString();

            //PWD
            Env.GetEnv("DB", "PWD", builder);
            _PWD = builder.ToString();

            //Name
            Env.GetEnv("DB", "Name", builder);
            _Name = builder.ToString();
        }

        /// <summary>
        /// Writes all five keys in order; if one SetEnv throws, later keys keep their old values
        /// and the failure is shown instead of the success message.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                Env.SetEnv("DB", "IP", _IP);
                Env.SetEnv("DB", "PORT", _PORT);
                Env.SetEnv("DB", "ID", _ID);
                Env.SetEnv("DB", "PWD", _PWD);
                Env.SetEnv("DB", "Name", _Name);
                // As App does at start: empty IP boxes ("...") keep the connection in use.
                if (_IP.Trim('.') != "")
                    DBMsSql.setConString(_PWD, _ID, _Name, _IP, _PORT);

                // Reached only when every SetEnv call returned without throwing.
                DXMessageBox.Show(DialogMessage.SaveMsg, DialogCaption.SaveCaption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 저장에 실패했습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens a connection with the values on screen once; the connection in use stays as it was.
        /// </summary>
        private void btnConnectionTest_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The string is built from the current box values, including edits not yet saved.
                // The using block disposes the connection right after Open succeeds, and a failed
                // Open lands in the catch with its message.
                using (var con = new SqlConnection(DBMsSql.getConString(_PWD, _ID, _Name, _IP, _PORT)))
                {
                    con.Open();
                }
                DXMessageBox.Show("데이터베이스에 정상적으로 연결되었습니다.", "연결 테스트", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터베이스에 연결하지 못했습니다.\nERROR MSG: " + ex.Message, "연결 테스트", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the boxes are cleared, and the empty _IP takes the setter's clear branch.
                // Stored settings and the connection in use change only if Save is pressed
                // afterwards, and Save then keeps the current connection because the IP is "...".
                _IP = String.Empty;
                _PORT = String.Empty;
                _ID = String.Empty;
                _PWD = String.Empty;
                _Name = String.Empty;
            }
            catch { }
        }

        private void cbShowPassword_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // IsChecked is nullable, so null counts as unchecked and shows the masked txtPWD;
            // exactly one of the two password boxes is visible at a time.
            if (cbShowPassword.IsChecked == true)
            {
                txtPWD.Visibility = Visibility.Collapsed;
                txtPWD2.Visibility = Visibility.Visible;
            }
            else
            {
                txtPWD.Visibility = Visibility.Visible;
                txtPWD2.Visibility = Visibility.Collapsed;
            }
        }
    }
}
