/*
 * Manages work orders through cascading line, process and equipment pickers, an item picker whose
 * spec is shown in labels, a grid of existing orders, and buttons that add, start, stop and delete
 * orders. Save, Start and Stop call GetData from a finally block, and Delete calls it only after
 * at least one row was deleted. GetData clears the grid and the selected-order labels, then starts
 * the BackgroundWorker, whose completion handler reloads the list with XPCWORDER_GET. A
 * double-clicked grid row fills the lbW labels, and Start and Stop read the order index,
 * equipment, date and status back from those labels, not from the grid. The spec index for a new
 * order is carried in lbSpcName.TabIndex, which the item handler sets.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DALSARIO.CommonComponent;
using DALSARIO.Entities;
using DALSARIO.LIB;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace DALSARIO.Menu.SubMenu_Work
{
    /// <summary>
    /// SubMenu_WorkOrderSetting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_WorkOrderSetting : UserControl
    {
        /// <summary>
        /// Its only work is a short delay, and GetData checks IsBusy on it so that overlapping
        /// refreshes start no second run.
        /// </summary>
        System.ComponentModel.BackgroundWorker bw;

        /// <summary>
        /// 유저 컨트롤의 초기화를 담당하는 생성자
        /// </summary>
        public SubMenu_WorkOrderSetting()
        {
            InitializeComponent();

            try
            {
                #region DevExpress ComboBoxEdit 초기화 및 데이터 바인딩
                // Changing the line selection runs cbLine_EditValueChanged, which reloads
                // processes and selects the first one; that in turn runs
                // cbProcess_EditValueChanged, which loads the equipment list.
                this.cbLine.ItemsSource = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, new XPCLINE());    /// 라인 정보 조회
                this.cbLine.SelectedIndex = 0;                                                        /// 첫번째 라인 선택

                this.cbItem.ItemsSource = XProc.GetProc<XPCITEM>(eSP.XPCITEM_GET, new XPCITEM());    /// 품목 정보 조회
                this.cbItem.SelectedIndex = 0;                                                        /// 첫번째 품목 선택

                // This date is copied into lbWDate on double-click and is sent as the start date
                // by Start and Stop.
                this.deStart_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd");
                #endregion

                /// BackGround 작업을 위한 초기화
                bw = new System.ComponentModel.BackgroundWorker();
                bw.DoWork += new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                // Loads the order list for the first time. If anything above throws, this is
                // skipped and the grid stays empty until Search is pressed.
                GetData();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// BackGround 작업완료 이벤트
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                XPCWORDER p = new XPCWORDER();
                // Runs on the thread that started the worker, so the fetch happens here and not in
                // bw_DoWork, and the grid can be set directly.
                List<XPCWORDER> obj = XProc.GetProc<XPCWORDER>(eSP.XPCWORDER_GET, p);                /// 작업지시 내역 불러오기

                /// Datasource가 null이 아니라면 화면에 데이터 바인딩
                if (obj != null)
                {
                    // The loading panel is turned off only here or in the catch, so it stays shown
                    // if the fetch returns null.
                    this._grid.ItemsSource = obj;
                    this._grid.ShowLoadingPanel = false;
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                this._grid.ShowLoadingPanel = false;
            }
        }

        /// <summary>
        /// 비동기 작업 정의
        /// </summary>
        private void bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Gives the loading panel 300 ms on screen. The actual query runs in
            // bw_RunWorkerCompleted.
            System.Threading.Thread.Sleep(300);
        }

        /// <summary>
        /// 라인 정보 변경시 
        /// </summary>
        private void cbLine_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            /// 공정 목록 초기화
            this.cbProcess.ItemsSource = null;

            /// 선택된 라인에 속한 공정 불러오기
            this.cbProcess.ItemsSource = XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, new XPCPROCESS() { LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx });

            /// 첫번째 항목 선택 처리
            this.cbProcess.SelectedIndex = 0;
        }

        /// <summary>
        /// 공정 정보 변경시 
        /// </summary>
        private void cbProcess_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            /// 설비 목록 초기화
            this.cbEquip.ItemsSource = null;

            /// 선택된 공정에 속한 설비 불러오기
            this.cbEquip.ItemsSource = XProc.GetProc<XPCEQUIP>(eSP.XPCEQUIP_GET, 
                new XPCEQUIP() { LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx, PRC_Idx = (this.cbProcess.SelectedItem as XPCPROCESS).PRC_Idx });

            /// 첫번째 항목 선택 처리
            this.cbEquip.SelectedIndex = 0;
        }

        /// <summary>
        /// DevExpress ComboBoxEdit EditValueChanged 이벤트 구현
        /// </summary>
        private void cbItem_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Fetches the spec rows for the chosen item and uses them to fill the spec labels.
            var obj = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC() { ITM_Idx = (this.cbItem.SelectedItem as XPCITEM).ITM_Idx });
            if (obj.Count > 0)
            {
                // Each row overwrites the same labels, so when several specs match, the last row
                // returned is what is shown and saved.
                foreach (XPCSPEC row in obj)
                {
                    this.lbSpcName.Content = row.SPC_Name.ToString();
                    this.lbSpcName.TabIndex = row.SPC_Idx;
                    this.lbSpcStandard.Content = row.SPC_Standard.ToString();
                    this.lbSpcLCL.Content = row.SPC_LCL.ToString();
                    this.lbSpcUCL.Content = row.SPC_UCL.ToString();
                    this.lbSpcLSL.Content = row.SPC_LSL.ToString();
                    this.lbSpcUSL.Content = row.SPC_USL.ToString();
                }
            }
            else
            {
                this.lbSpcName.Content = "-";
                this.lbSpcStandard.Content = "-";
                this.lbSpcLCL.Content = "-";
                this.lbSpcUCL.Content = "-";
                this.lbSpcLSL.Content = "-";
                this.lbSpcUSL.Content = "-";
                // -1 marks that no spec exists. btnSave_Click saves only when this value is above
                // 0.
                this.lbSpcName.TabIndex = -1;
            }
        }

        /// <summary>
        /// 저장 버튼 클릭시 저장 로직 구현
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                /// Item Edit 했던 곳을 가서 Validation
                this._tv.MoveFirstRow();
                // Moving the focus away from the current cell makes the view finish any edit that
                // is still in progress before the save runs.
                this._tv.MoveLastRow();
                this._tv.MoveNextCell();
                this._tv.MovePrevCell();

                // This stays true unless SetProc fails, so the success message appears only
                // after the order was written.
                var check = true;

                /// SPC Idx가 있을 때만 Save
                if (this.lbSpcName.TabIndex > 0)
                {
                    // A new order is written with empty start and end times and status code
                    // "100". The list shows statuses as text such as "대기", which is what the
                    // Start and Stop handlers compare against.
                    /// 파라미터 선언
                    XPCWORDER row = new XPCWORDER()
                    {
                        LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx,
                        PRC_Idx = (this.cbProcess.SelectedItem as XPCPROCESS).PRC_Idx,
                        EQU_Idx = (this.cbEquip.SelectedItem as XPCEQUIP).EQU_Idx,
                        ITM_Idx = (this.cbItem.SelectedItem as XPCITEM).ITM_Idx,
                        SPC_Idx = this.lbSpcName.TabIndex,
                        WOD_StartDT = "",
                        WOD_EndDT = "",
                        WOD_Status = "100"
                    };
                    #region 저장
                    /// 저장
                    if (XProc.SetProc<XPCWORDER>(eSP.XPCWORDER_SET, row) == 0)
                    {
                        /// 에러처리
                        DXMessageBox.Show("데이터 저장에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                        // Clearing the flag suppresses the success message below. The list is
                        // still refreshed in the finally block.
                        check = false;
                    }

                    if(check)
                    {
                        DXMessageBox.Show("정상적으로 저장 되었습니다!", "저장", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    #endregion
                }
                else
                {
                    // Reached when the chosen item has no spec, because the item handler set
                    // TabIndex to -1.
                    DXMessageBox.Show("품목에 대한 SPC 스펙이 없습니다.\n스펙을 등록하시기 바랍니다.", "WARNING", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("ERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Runs after success, warning or exception alike, which also clears any order
                // selected by double-click.
                GetData();
            }
        }
        /// <summary>
        /// Resets the grid and the lbW labels and then triggers the delayed reload. Because lbWIdx
        /// becomes an empty string, Start and Stop show the "정확한 정보" warning until a row is
        /// double-clicked again.
        /// </summary>
        private void GetData()
        {
            /// 그리드 초기화
            this._grid.ItemsSource = null;

            /// 그리드 로딩 애니메이션
            this._grid.ShowLoadingPanel = true;

            // These labels hold the selected order for Start and Stop, so clearing them forces the
            // user to select the row again after each refresh.
            this.lbWLine.Content = "";
            this.lbWProcess.Content = "";
            this.lbWEquip.Content = "";
            this.lbWItem.Content = "";
            this.lbWSpec.Content = "";
            this.lbWIdx.Content = "";
            this.lbWDate.Content = "";
            this.lbWStatus.Content = "";

            // A refresh still within its 300 ms wait loads the list afterwards, so it serves this
            // call too.
            if (!bw.IsBusy) bw.RunWorkerAsync();
        }
        /// <summary>
        /// Moves the selected order from waiting (text "대기") to status code "200". It is refused
        /// while another listed order for the same equipment shows "작업중".
        /// </summary>
        private void btnStartWork_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Checked before ToString so that an unset label shows a warning instead of
                // throwing.
                if (this.lbWIdx.Content == null)
                {
                    DXMessageBox.Show("작업할 내역을 리스트에서 더블클릭하여 선택하세요", "WARNING", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (this.lbWIdx.Content.ToString() != "")
                {
                    // Compares against the status text that the list shows, which was copied into
                    // the label on double-click.
                    if (this.lbWStatus.Content.ToString() == "대기")
                    {
                        /// 파라미터 선언
                        XPCWORDER row = new XPCWORDER()
                        {
                            WOD_Idx = Convert.ToInt32(this.lbWIdx.Content.ToString()),
                            WOD_StartDT = this.lbWDate.Content.ToString(),
                            WOD_EndDT = "",
                            WOD_Status = "200"
                        };
                        #region 저장
                        /// 저장
                        bool check = false;
                        // Walks the nodes currently bound to the view and matches equipment by its
                        // displayed name. Orders that are not in the loaded list are not checked.
                        for (int rowHandle = 0; rowHandle < _tv.Nodes.Count; rowHandle++)
                        {
                            XPCWORDER order = _tv.Nodes[rowHandle].Content as XPCWORDER;
                            // Example: if the selected order is on equipment A and another row on
                            // A shows "작업중", the warning appears and nothing is written.
                            if (order.EQU_Name == this.lbWEquip.Content.ToString() && order.WOD_Status == "작업중")
                            {
                                check = true;
                                DXMessageBox.Show("현재 같은 설비에 작업중인 항목이 있습니다.\r작업종료를 선택하신후 다시 시작을 누르세요", "경고", MessageBoxButton.OK, MessageBoxImage.Information);
                                break;
                            }
                        }

                        if (!check)
                        {
                            // A return value of 0 from SetProc is treated as a failed write, as in
                            // the other handlers.
                            if (XProc.SetProc<XPCWORDER>(eSP.XPCWORDER_SET, row) == 0)
                            {
                                /// 에러처리
                                DXMessageBox.Show("데이터 저장에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            else
                            {
                                DXMessageBox.Show("정상적으로 저장 되었습니다!", "저장", MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        DXMessageBox.Show("대기중인 항목을 선택하시기 바랍니다.", "WARNING", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    DXMessageBox.Show("정확한 정보를 입력하시기 바랍니다.", "WARNING", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("ERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                GetData();
            }
        }

        /// <summary>
        /// Moves the selected order from "작업중" to status code "300". It sends the lbWDate date as
        /// WOD_StartDT and an empty WOD_EndDT.
        /// </summary>
        private void btnStopWork_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (this.lbWIdx.Content == null)
                {
                    DXMessageBox.Show("작업할 내역을 리스트에서 더블클릭하여 선택하세요", "WARNING", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (this.lbWIdx.Content.ToString() != "")
                {
                    // Any other status, such as "대기" or "완료", ends here with a warning and nothing
                    // is written.
                    if (this.lbWStatus.Content.ToString() == "작업중")
                    {
                        /// 파라미터 선언
                        XPCWORDER row = new XPCWORDER()
                        {
                            WOD_Idx = Convert.ToInt32(this.lbWIdx.Content.ToString()),
                            WOD_StartDT = this.lbWDate.Content.ToString(),
                            WOD_EndDT = "",
                            WOD_Status = "300"
                        };
                        #region 저장
                        /// 저장
                        bool check = false;
                        for (int rowHandle = 0; rowHandle < _tv.Nodes.Count; rowHandle++)
                        {
                            XPCWORDER order = _tv.Nodes[rowHandle].Content as XPCWORDER;
                            if (order.EQU_Name == this.lbWEquip.Content.ToString() && this.lbWStatus.Content.ToString() == "완료" )
                            {
                                check = true;
                                DXMessageBox.Show("이미 완료된 항목을 선택하였습니다. 대기중인 항목을 선택하세요", "경고", MessageBoxButton.OK, MessageBoxImage.Information);
                                break;
                            }
                        }

                        if (!check)
                        {
                            // The order is written with XPCWORDER_SET, the same procedure used for
                            // inserts in btnSave_Click and for the update in Start.
                            if (XProc.SetProc<XPCWORDER>(eSP.XPCWORDER_SET, row) == 0)
                            {
                                /// 에러처리
                                DXMessageBox.Show("데이터 저장에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            else
                            {
                                DXMessageBox.Show("정상적으로 저장 되었습니다!", "저장", MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        DXMessageBox.Show("작업중인 항목을 선택하시기 바랍니다.", "WARNING", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    DXMessageBox.Show("정확한 정보를 입력하시기 바랍니다.", "WARNING", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("ERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                GetData();
            }
        }

        private void _grid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
        }

        private void _tv_CanSelectRow(object sender, CanSelectRowEventArgs e)
        {
        }

        /// <summary>
        /// Copies the selected order into the lbW labels that Start and Stop depend on.
        /// </summary>
        private void _tv_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            try
            {
                XPCWORDER ev = this._grid.SelectedItem as XPCWORDER;
                if (ev != null)
                {
                    this.lbWLine.Content = ev.LIN_Name;
                    this.lbWProcess.Content = ev.PRC_Name;
                    this.lbWEquip.Content = ev.EQU_Name;
                    this.lbWItem.Content = ev.ITM_Name;
                    this.lbWSpec.Content = ev.SPC_Name;
                    this.lbWIdx.Content = ev.WOD_Idx;
                    // Takes the date from the date picker at the moment of the double-click, not
                    // from the order, and Start and Stop send it as the start date.
                    this.lbWDate.Content = deStart_DateTime.DateTime.ToString("yyyy-MM-dd");
                    this.lbWStatus.Content = ev.WOD_Status;
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("ERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }
        /// <summary>
        /// Reloads the list with the same path used after a save. It does not filter by the picker
        /// values.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            GetData();
        }

        /// <summary>
        /// Deletes every checked row that has a nonzero WOD_Idx, one XPCWORDER_DEL call per row,
        /// and stops at the first failed call.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            bool isDeleted = false;
            try
            {
                for (int rowHandle = 0; rowHandle < _tv.Nodes.Count; rowHandle++)
                {
                    // Checked rows whose WOD_Idx is 0 are skipped and do not count as deleted.
                    if (_tv.Nodes[rowHandle].IsChecked == true && (_tv.Nodes[rowHandle].Content as XPCWORDER).WOD_Idx != 0)
                    {
                        XPCWORDER row = _tv.Nodes[rowHandle].Content as XPCWORDER;

                        if (XProc.SetProc<XPCWORDER>(eSP.XPCWORDER_DEL, row) == 0)
                        {
                            /// 에러처리
                            DXMessageBox.Show("데이터 삭제에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                            // Rows before this one remain deleted, and the rows after it are not
                            // tried.
                            break;
                        }


                        // Set after each successful delete, so one success is enough to trigger
                        // the refresh in the finally block.
                        isDeleted = true;
                    }
                }

                if(!isDeleted)
                {
                    DXMessageBox.Show("선택한 데이터가 없습니다.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("ERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // When nothing was deleted, or an exception came before the first delete, the list
                // is not reloaded.
                if (isDeleted)
                {
                    DXMessageBox.Show("정상적으로 삭제 되었습니다!", "삭제", MessageBoxButton.OK, MessageBoxImage.Information);
                    GetData();
                }
            }
            
        }
    }
}
