/*
 * Records timed inspection measurements. Cascading combo boxes narrow line to process to
 * equipment, and model to item to spec; a touch keypad builds a numeric string in lbValue; OK
 * saves it through XPCDATA_SET and reloads the grid. Grid loads go through a BackgroundWorker
 * whose DoWork only pauses, so the XPCDATA_GET query runs in the completion handler on the UI
 * thread and reads whatever equipment, item and spec are selected at that moment. Search fills the
 * spec limit boxes and starts the same load. Closing only hides the window, so its selections,
 * value and grid stay until it is shown again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using DevExpress.Xpf.Core;

using System.ComponentModel;

using DevExpress.Xpf.Grid;

using DALSARIO.Entities;
using DALSARIO.LIB;


namespace DALSARIO.Menu
{
  public partial class Menu_Timecheck : DXWindow
    {
        /// <summary>
        /// Holds the Tag of the label inside the last clicked check-type button, converted to int;
        /// it stays 1 until a click converts successfully.
        /// </summary>
        private int nCheckType = 1;     //검사종류

        /// <summary>
        /// Created in the Loaded handler; btnOK_Click and btnSearch_Click start it only when it is
        /// not already running, since starting a busy BackgroundWorker throws.
        /// </summary>
        private BackgroundWorker bw;    //DB조회
        /// <summary>
        /// The three check-type buttons, reset to light gray together before the clicked one is
        /// highlighted.
        /// </summary>
        private Border[] btnCheckType;  //초중종검사

        private Boolean isLoaded;       //최초 로딩 여부

        public Menu_Timecheck()
        {
            InitializeComponent();

            this.btnCheckType = new Border[] { this.btnCho, this.btnJung, this.btnJong };

            // Hide rather than Close keeps this instance alive with its selections, typed value
            // and grid rows.
            this.btnClose.MouseLeftButtonUp += (s, e) =>
            {
                Window.GetWindow(this).Hide();
            };

            this.Loaded += Menu_Timecheck_Loaded;
        }

        /// <summary>
        /// Builds the worker and fills the line and model combos. isLoaded is set only after both
        /// queries succeed, so a failure shows a message and the setup runs again on the next
        /// Loaded.
        /// </summary>
        private void Menu_Timecheck_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this.isLoaded)
                {
                    this.bw = new BackgroundWorker();
                    this.bw.DoWork += bw_DoWork;
                    this.bw.RunWorkerCompleted += bw_RunWorkerCompleted;

                    //라인 콤보박스 세팅
                    this.cbLine.ItemsSource = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, new XPCLINE());
                    this.cbLine.SelectedIndex = 0;

                    //모델 콤보박스 세팅
                    this.cbModel.ItemsSource = XProc.GetProc<XPCMODEL>(eSP.XPCMODEL_GET, new XPCMODEL());
                    this.cbModel.SelectedIndex = 0;

                    this.isLoaded = true;
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and only waits 300 ms, so the loading panel stays up at
        /// least that long before the query in bw_RunWorkerCompleted.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Threading.Thread.Sleep(300);
        }

        /// <summary>
        /// Performs the real grid load on the UI thread. A missing equipment, item or spec
        /// selection makes the cast yield null and the property access throw, which is reported as
        /// a failed query; the finally block hides the loading panel in every case.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                XPCDATA _rparm = new XPCDATA();
                _rparm.EQU_Idx = (this.cbEquip.SelectedItem as XPCEQUIP).EQU_Idx;
                _rparm.ITM_Idx = (this.cbItem.SelectedItem as XPCSPEC).ITM_Idx;
                _rparm.SPC_Idx = (this.cbSpec.SelectedItem as XPCSPEC).SPC_Idx;

                List<XPCDATA> _items = XProc.GetProc<XPCDATA>(eSP.XPCDATA_GET, _rparm);

                //순번 등록
                for (int i = 0; i < _items.Count; i++)
                {
                    // Row numbers follow the order returned by the query, e.g. three rows get "1",
                    // "2" and "3".
                    _items[i].No = (i + 1).ToString();
                }

                this._grid.ItemsSource = _items;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                this._grid.ShowLoadingPanel = false;
            }
        }

        /// <summary>
        /// Highlights the clicked border and reads its label's Tag as the check type. A null Tag
        /// converts to 0; a non-numeric Tag throws after the colours have already changed, and the
        /// empty catch leaves nCheckType unchanged.
        /// </summary>
        private void btnCheckType_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //모든 버튼들의 배경을 연회색으로 변경 후
                foreach (Border each in this.btnCheckType)
                {
                    each.Background = Brushes.LightGray;
                }

                //이 버튼만 파란색으로 표시
                (sender as Border).Background = new SolidColorBrush(Color.FromRgb(47, 173, 231));

                this.nCheckType = Convert.ToInt32(((sender as Border).Child as Label).Tag);
            }
            catch { }
        }

        private void btnNumPad_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The label text decides the action: Del, C, dot and minus are editing keys, and
                // anything else is appended as a digit.
                string _p = ((sender as Border).Child as Label).Content.ToString();

                if (_p == "Del")
                {
                    if (this.lbValue.Content.ToString().Length > 0)
                    {
                        this.lbValue.Content = this.lbValue.Content.ToString().Substring(0, this.lbValue.Content.ToString().Length - 1);
                    }
                }
                else if (_p == "C")
                {
                    this.lbValue.Content = "";
                }
                else if (_p == ".")
                {
                    //1개의 dot만 입력하고 나머지는 실행하지 않음
                    if (this.lbValue.Content.ToString().IndexOf('.') == -1)
                    {
                        // E.g. "12" becomes "12."; a second dot is ignored, so the value holds at
                        // most one.
                        this.lbValue.Content = this.lbValue.Content + _p;
                    }
                }
                else if (_p == "-")
                {
                    //1개의 -만 입력하고 나머지는 실행하지 않음
                    if (this.lbValue.Content.ToString().IndexOf('-') == -1)
                    {
                        // Minus is prepended, e.g. "5" becomes "-5"; once a minus is present,
                        // further presses are ignored.
                        this.lbValue.Content = _p + this.lbValue.Content;
                    }

                    if (this.lbValue.Content.ToString().Length == 0)
                    {
                        this.lbValue.Content = _p;
                    }
                }
                else
                {
                    // After appending, the part after the dot is checked. With no dot, Split gives
                    // one element, index 1 throws and the empty catch keeps the digit, so "12"
                    // plus "3" stays "123". With a dot, "1.234" plus "5" gives a four-digit
                    // fraction, so the last digit is dropped back to "1.234" and the message is
                    // shown.
                    this.lbValue.Content = this.lbValue.Content + _p;

                    //dot 이후에는 3자리까지만 입력하게
                    if (this.lbValue.Content.ToString().Split('.')[1].Length > 3)
                    {
                        this.lbValue.Content = this.lbValue.Content.ToString().Substring(0, this.lbValue.Content.ToString().Length - 1);
                        
                        DXMessageBox.Show("소수점 아래는 3자리까지 입력할 수 있습니다.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch { }
        }

        private void btnOK_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                XPCDATA _p = new XPCDATA();
                _p.EQU_Idx = (this.cbEquip.SelectedItem as XPCEQUIP).EQU_Idx;
                _p.ITM_Idx = (this.cbItem.SelectedItem as XPCSPEC).ITM_Idx;
                _p.SPC_Idx = (this.cbSpec.SelectedItem as XPCSPEC).SPC_Idx;

                _p.DATV1 = Convert.ToDouble(this.lbValue.Content.ToString());

                // The name fields and No are sent as empty strings.
                _p.EQU_Name = String.Empty;
                _p.ITM_Name = String.Empty;
                _p.SPC_Name = String.Empty;
                _p.No = String.Empty;

                //측정값 등록
                if (XProc.SetProc<XPCDATA>(eSP.XPCDATA_SET, _p) == 1) 
                {
                    DXMessageBox.Show("정상적으로 데이터가 등록되었습니다!", "저장", MessageBoxButton.OK, MessageBoxImage.Information);

                    // The grid is emptied and the loading panel shown here; bw_RunWorkerCompleted
                    // fills the grid again and hides the panel.
                    this._grid.ItemsSource = null;
                    this._grid.ShowLoadingPanel = true;
                    // A load still within its pause queries afterwards, so it shows this value too.
                    if (!bw.IsBusy) bw.RunWorkerAsync();
                }
                else
                    DXMessageBox.Show("데이터 저장에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 저장에 실패했습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Reloads processes for the selected line. Any exception, including one from having no
        /// selected line, is swallowed without a message.
        /// </summary>
        private void cbLine_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                this.cbProcess.Items.Clear();
                this.cbProcess.ItemsSource = XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, new XPCPROCESS()
                {
                    LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx
                });
            }
            catch { }
        }

        /// <summary>
        /// Equipment is filtered by both the selected line and the selected process, so it depends
        /// on both upstream combos.
        /// </summary>
        private void cbProcess_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                this.cbEquip.Items.Clear();
                this.cbEquip.ItemsSource = XProc.GetProc<XPCEQUIP>(eSP.XPCEQUIP_GET, new XPCEQUIP()
                {
                    LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx,
                    PRC_Idx = (this.cbProcess.SelectedItem as XPCPROCESS).PRC_Idx
                });
            }
            catch { }
        }

        /// <summary>
        /// Reloads the item list with a new XPCSPEC argument that carries no value from the
        /// selected model.
        /// </summary>
        private void cbModel_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                this.cbItem.Items.Clear();
                this.cbItem.ItemsSource = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC());
            }
            catch { }
        }

        /// <summary>
        /// Items and specs are both XPCSPEC rows, which is why the load and the save read ITM_Idx
        /// from cbItem and SPC_Idx from cbSpec.
        /// </summary>
        private void cbItem_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                this.cbSpec.Items.Clear();
                this.cbSpec.ItemsSource = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC()
                {
                    ITM_Idx = (this.cbItem.SelectedItem as XPCSPEC).ITM_Idx
                });
            }
            catch { }
        }

        /// <summary>
        /// Loads the limits of the selected spec into the five text boxes, then starts a grid load;
        /// a missing spec selection is reported as a failed query.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                //규격값 불러오기
                XPCSPEC _rparm = new XPCSPEC();
                _rparm.SPC_Idx = (this.cbSpec.SelectedItem as XPCSPEC).SPC_Idx;

                List<XPCSPEC> _item = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, _rparm);

                // Only the first returned row is used; an empty result throws and is shown as a
                // failed query.
                this.txtSPC_Standard.Text = _item[0].SPC_Standard.ToString();
                this.txtSPC_LCL.Text = _item[0].SPC_LCL.ToString();
                this.txtSPC_LSL.Text = _item[0].SPC_LSL.ToString();
                this.txtSPC_UCL.Text = _item[0].SPC_UCL.ToString();
                this.txtSPC_USL.Text = _item[0].SPC_USL.ToString();

                // Unlike btnOK_Click, this path neither clears the grid nor shows the loading
                // panel before the load.
                if (!this.bw.IsBusy) this.bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
