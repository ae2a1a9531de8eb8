/*
 * Edits the processes that belong to a production line through a master–detail pair of grids.
 * GetData and the BackgroundWorker load the lines into the master grid _tGrid; the query runs in
 * the completion handler on the UI thread after a 300 ms wait. Selecting a line runs
 * XPCPROCESS_GET with that line's LIN_Idx and fills the detail grid _grid. Add, save and delete
 * work on the checked nodes of the view _tv, and save stamps each checked process with the
 * selected line's LIN_Idx before storing it. Save and delete finish by calling GetData, which
 * reloads the line list.
 */
using DevExpress.Xpf.Core;
using DALSARIO.Entities;
using DALSARIO.LIB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace DALSARIO.Menu.SubMenu_Code
{
    /// <summary>
    /// SubMenu_Code_Process.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_Code_Process : UserControl
    {
        #region BackgroundWorker
        /// <summary>
        /// BackgroundWorker선언
        /// </summary>
        BackgroundWorker bw;

        #endregion

        #region SubMenu_Code_Process 생성자
        /// <summary>
        /// SubMenu_Code_Process 생성자
        /// </summary>
        public SubMenu_Code_Process()
        {
            InitializeComponent();
            bw = new BackgroundWorker();
            bw.DoWork += Bw_DoWork;
            bw.RunWorkerCompleted += Bw_RunWorkerCompleted;
            // Starts the first load of lines; processes appear only after a line is selected.
            GetData();
        }
        #endregion

        #region BackgroundWorker Event
        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Only delays; no data is read on the worker thread, so the completion handler, raised
            // on the UI thread, can set _tGrid directly.
            System.Threading.Thread.Sleep(300);
        }

        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                XPCLINE vo = new XPCLINE();
                List<XPCLINE> rtn = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, vo);
                // Lines are numbered "1", "2", "3" and so on in the order they were returned.
                for (int i = 0; i < rtn.Count; i++)
                {
                    rtn[i].No = (i + 1).ToString();
                }

                _tGrid.ItemsSource = rtn;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\n"
                    + "ERROR MSG: " + ex.Message, "ERROR",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                _grid.ShowLoadingPanel = false;
            }
            finally
            {
                // The finally hides _tGrid's loading panel on both the success and the error path.
                _tGrid.ShowLoadingPanel = false;
            }
        }
        #endregion

        #region txtSearch Event
        /// <summary>
        /// txtSerach는 KeyUp에서 DB를 호출하지 않고
        /// 그리드내 데이터 기준으로 search event를 발생시킨다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSearch_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            _tv.SearchString = txtSearch.Text.ToString();
        }
        #endregion

        #region Data Bind
        /// <summary>
        /// 그리드 바인딩
        /// </summary>
        private void GetData()
        {
            // Only the line list is reloaded here; the process list is refilled by
            // _tGrid_SelectionChanged.
            _tGrid.ItemsSource = null;
            _tGrid.ShowLoadingPanel = true;

            // 해당 스레드를 실행시켜준다. A load still pending queries afterwards and serves this call.
            if (!bw.IsBusy) bw.RunWorkerAsync();

        }
        #endregion

        #region Button Event
        /// <summary>
        /// 그리드에 데이터 추가
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                DevExpress.Xpf.Grid.TreeListNode node = new DevExpress.Xpf.Grid.TreeListNode();
                node.IsChecked = true;
                // New process rows start checked; No is Nodes.Count + 1 although the node is
                // inserted at the top, so with four rows the new first row shows "5". Its LIN_Idx
                // is filled in only at save time.
                node.Content = (new XPCPROCESS() { No = (_tv.Nodes.Count + 1).ToString() });
                _tv.Nodes.Insert(0, node);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("ERROR MSG: " + ex.Message, "ERROR",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// 저장 버튼 클릭 이벤트
        /// 데이터 저장
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // 현재 행을 저장한다.
                _tv.MoveFirstRow();
                _tv.MoveLastRow();
                _tv.MoveNextCell();
                _tv.MovePrevCell();

                bool flag = true;

                for (int i = 0; i < _tv.Nodes.Count; i++)
                {
                    if (_tv.Nodes[i].IsChecked == true)
                    {
                        // The next line overwrites LIN_Idx with the line selected in _tGrid, so
                        // every checked row is saved under that line. With no line selected the
                        // cast yields null, the dereference throws, and the catch reports it
                        // before GetData reloads.
                        var item = _tv.Nodes[i].Content as XPCPROCESS;

                        // LINE FK
                        item.LIN_Idx = (_tGrid.SelectedItem as XPCLINE).LIN_Idx;

                        // A blank name skips only this row, after a warning.
                        if (item.PRC_Name == "" || item.PRC_Name == null)
                        {
                            DXMessageBox.Show("공정명은 공백으로 들어갈수 없습니다.", "WARNING",
                                           MessageBoxButton.OK, MessageBoxImage.Hand);
                            continue;
                        }

                        // The row is passed as the query parameters, carrying the LIN_Idx just
                        // set, and the result is then searched for the same name.
                        List<XPCPROCESS> existing = XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, item);

                        // Only new rows (PRC_Idx 0) are refused on a name match; stored rows are
                        // updated even when the name is found.
                        if (existing.Find(x => x.PRC_Name == item.PRC_Name) != null && item.PRC_Idx == 0)
                        {

                            DXMessageBox.Show("중복된 데이터가 존재합니다. 다시 입력해주세요", "WARNING", MessageBoxButton.OK, MessageBoxImage.Hand);

                        }
                        else
                        {
                            // A return of 0 is failure: flag turns false and the loop ends,
                            // leaving later checked rows unsent. Until then each successful save
                            // shows its own message.
                            if (XProc.SetProc<XPCPROCESS>(eSP.XPCPROCESS_SET, item) == 0)
                            {
                                DXMessageBox.Show("데이터 저장에 실패했습니다.\n"
                                    + "다시 시도하세요.\n"
                                    + "문제가 지속되면 관리자에게 문의하세요.",
                                    "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                                flag = false;
                                break;
                            }
                            else
                            {
                                if (flag)
                                {
                                    DXMessageBox.Show("정상적으로 저장 되었습니다!", "저장",
                                        MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("ERROR MSG: " + ex.Message,
                    "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                // Reloads the line list whatever happened above.
                GetData();
            }
        }

        /// <summary>
        /// 삭제 버튼 클릭 이벤트
        /// 데이터 삭제
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                bool flag = true;

                for (int i = 0; i < _tv.Nodes.Count; i++)
                {
                    if (_tv.Nodes[i].IsChecked == true)
                    {
                        // PRC_Idx 0 marks a row that was never stored, so it is skipped without a
                        // delete call.
                        if ((_tv.Nodes[i].Content as XPCPROCESS).PRC_Idx == 0) continue;

                        var item = _tv.Nodes[i].Content as XPCPROCESS;
                        if (XProc.SetProc(eSP.XPCPROCESS_DEL, item) == 0)
                        {
                            DXMessageBox.Show("데이터 삭제에 실패했습니다.\n"
                                + "다시 시도하세요.\n"
                                + "문제가 지속되면 관리자에게 문의하세요.",
                                "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                            flag = false;
                            break;
                        }
                    }
                }
                // Since flag starts true, the success message shows even when nothing was checked
                // or every checked row was skipped.
                if (flag)
                {
                    DXMessageBox.Show("정상적으로 삭제 되었습니다!", "삭제",
                                            MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("ERROR MSG: " + ex.Message,
                    "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                GetData();
            }
        }

        /// <summary>
        /// Excel 버튼 클릭
        /// Excel로 보내기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // The export reads _grid, the process list of the selected line, not the line list
                // in _tGrid.
                if (_grid.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // ItemsSource there is the List<XPCPROCESS> set by _tGrid_SelectionChanged; the
                // Count test that follows gives the second message for a line with no processes.
                List<XPCPROCESS> _rtn = (_grid.ItemsSource as List<XPCPROCESS>);

                if (_rtn.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // Opens the export view non-modally in a 1024×768 centered window holding the
                // selected line's processes.
                new DXWindow() { Width = 1024, Height = 768, Title = "공정 정보 - 엑셀 내보내기", Content = new Report.Excel.ExportToExcel_Process(_rtn), WindowStartupLocation = WindowStartupLocation.CenterScreen }.Show();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show($"Exception : {ex.Message}");
            }
        }

        /// <summary>
        /// 검색 버튼 클릭 이벤트
        /// 데이터 조회
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Reloads only the line list.
            GetData();
        }
        #endregion

        private void _tv_CellValueChanging(object sender, DevExpress.Xpf.Grid.TreeList.TreeListCellValueChangedEventArgs e)
        {
            // An edited cell checks its node so Save and Delete include it.
            e.Node.IsChecked = true;
        }

        /// <summary>
        /// Master Grid의 선택행 변경시
        /// Line에 해당하는 Process를 표시하기 위해
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _tGrid_SelectionChanged(object sender, DevExpress.Xpf.Grid.GridSelectionChangedEventArgs e)
        {
            try
            {
                // The detail grid is cleared first, so it stays empty when no line is selected or
                // the query throws.
                _grid.ItemsSource = null;

                if (_tGrid.SelectedItem == null) return;

                int LIN_Idx = (_tGrid.SelectedItem as XPCLINE).LIN_Idx;

                XPCPROCESS vo = new XPCPROCESS();
                vo.LIN_Idx = LIN_Idx;
                // Queries processes by the selected line's LIN_Idx. Numbering restarts at 1 for
                // each line, so a line with two processes shows "1" and "2".
                List<XPCPROCESS> rtn = XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, vo);
                for (int i = 0; i < rtn.Count; i++)
                {
                    rtn[i].No = (i + 1).ToString();
                }

                _grid.ItemsSource = rtn;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("ERROR MSG: " + ex.Message,
                    "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
