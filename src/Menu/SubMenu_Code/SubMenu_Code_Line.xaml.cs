/*
 * Maintains the list of production lines as an editable tree grid backed by stored procedures.
 * GetData clears the grid, shows its loading panel and starts a BackgroundWorker whose DoWork only
 * waits 300 ms. The query itself runs in the completion handler, which BackgroundWorker raises on
 * the UI thread, so that handler can assign _grid directly. Add, save and delete act on the nodes
 * of the view _tv and pick rows by their check state, which both new rows and cell edits set. Save
 * and delete always end by calling GetData, so the grid is reloaded from the database after every
 * attempt.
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
    /// SubMenu_Code_Line.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_Code_Line : UserControl
    {
        #region BackgroundWorker
        /// <summary>
        /// BackgroundWorker선언
        /// </summary>
        BackgroundWorker bw;

        #endregion

        #region SubMenu_Code_Line 생성자
        /// <summary>
        /// SubMenu_Code_Line 생성자
        /// </summary>
        public SubMenu_Code_Line()
        {
            InitializeComponent();
            bw = new BackgroundWorker();
            bw.DoWork += Bw_DoWork;
            bw.RunWorkerCompleted += Bw_RunWorkerCompleted;
            // Loads the grid once when the control is built; InitializeComponent must come first
            // so _grid exists, and both handlers are attached before the worker can run.
            GetData();
        }
        #endregion

        #region BackgroundWorker Event
        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a pool thread and reads no data; it only keeps the loading panel on screen
            // for 300 ms before the completion handler queries.
            System.Threading.Thread.Sleep(300);
        }

        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Passes a freshly constructed XPCLINE as the parameter object, unlike Save, which
                // passes the edited row.
                XPCLINE vo = new XPCLINE();
                List<XPCLINE> rtn = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, vo);
                if (rtn.Count > 0)
                {
                    // Numbers the rows in the order the procedure returned them: three rows get No
                    // "1", "2" and "3".
                    for (int i = 0; i < rtn.Count; i++)
                    {
                        rtn[i].No = (i + 1).ToString();
                    }
                }
                // This list replaces the null set by GetData, and btnExcel later reads the same
                // List back from ItemsSource.
                _grid.ItemsSource = rtn;
                _grid.ShowLoadingPanel = false;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\n"
                    + "ERROR MSG: " + ex.Message, "ERROR",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                // After a failed query ItemsSource stays null from GetData, so the grid is empty
                // and btnExcel reports that there is nothing to export.
                _grid.ShowLoadingPanel = false;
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
            // Cleared before the worker starts, so rows that were edited but not saved are dropped
            // on every reload.
            _grid.ItemsSource = null;
            _grid.ShowLoadingPanel = true;

            // 해당 스레드를 실행시켜준다. A load still pending queries after this call's changes, so
            // it serves this call too.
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
                // New rows start checked so Save picks them up without any cell edit.
                DevExpress.Xpf.Grid.TreeListNode node = new DevExpress.Xpf.Grid.TreeListNode();
                node.IsChecked = true;
                // No is Nodes.Count + 1 even though the node goes in at index 0: with five rows
                // loaded, the new top row shows "6". Save's duplicate test and Delete treat a
                // LIN_Idx of 0 as a row not yet stored.
                node.Content = (new XPCLINE() { No = (_tv.Nodes.Count + 1).ToString() });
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
                // Moving across rows and cells before Nodes is read makes the editor post any
                // value still being typed into the node's content.
                _tv.MoveLastRow();
                _tv.MoveNextCell();
                _tv.MovePrevCell();

                // flag turns false only on a failed SetProc, which also ends the loop, so each
                // stored row gets its own success message: three saved rows show three boxes.
                bool flag = true;

                for (int i = 0; i < _tv.Nodes.Count; i++)
                {
                    if (_tv.Nodes[i].IsChecked == true)
                    {
                        var item = _tv.Nodes[i].Content as XPCLINE;

                        // A blank name skips only this row, with a warning; the loop goes on to
                        // the next checked node.
                        if (item.LIN_Name == "" || item.LIN_Name == null)
                        {
                            DXMessageBox.Show("라인명은 공백으로 들어갈수 없습니다.", "WARNING",
                                           MessageBoxButton.OK, MessageBoxImage.Hand);
                            continue;
                        }

                        // The edited row itself is the parameter object, and the result is
                        // searched for an exact name match.
                        List<XPCLINE> existing = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, item);

                        // A name match blocks only rows whose LIN_Idx is 0; a stored row with a
                        // nonzero index goes to XPCLINE_SET even when the name is found, and a
                        // blocked row does not stop the rest.
                        if (existing.Find(x => x.LIN_Name == item.LIN_Name) != null && item.LIN_Idx == 0)
                        {

                            DXMessageBox.Show("중복된 데이터가 존재합니다. 다시 입력해주세요", "WARNING", MessageBoxButton.OK, MessageBoxImage.Hand);

                        }
                        else
                        {
                            // A return of 0 counts as failure: the loop stops, and checked rows
                            // after this one are not sent.
                            if (XProc.SetProc<XPCLINE>(eSP.XPCLINE_SET, item) == 0)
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
                // Runs after success, failure or an exception alike, so the grid is always
                // refilled from the database.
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
                        // Rows with LIN_Idx 0 exist only in the grid and are skipped without a
                        // call.
                        if ((_tv.Nodes[i].Content as XPCLINE).LIN_Idx == 0) continue;

                        var item = _tv.Nodes[i].Content as XPCLINE;
                        if (XProc.SetProc(eSP.XPCLINE_DEL, item) == 0)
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
                // flag starts true, so the success message also appears when no checked row was
                // stored or none was checked.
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
                // ItemsSource is null while a reload is pending or after a failed query.
                if (_grid.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // The cast relies on ItemsSource holding the List<XPCLINE> set by the completion
                // handler.
                List<XPCLINE> _rtn = (_grid.ItemsSource as List<XPCLINE>);

                if (_rtn.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                DevExpress.Xpf.Core.DXWindow w = new DevExpress.Xpf.Core.DXWindow();
                w.Width = 1024;
                w.Height = 768;
                w.Title = "라인 정보 - 엑셀 내보내기";
                // The export control receives that list itself, numbered as it was loaded.
                w.Content = new Report.Excel.ExportToExcel_Line(_rtn);
                w.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                w.Show();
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
            // Reloads from the database, whereas txtSearch only filters the rows already loaded.
            GetData();
        }
        #endregion

        private void _tv_CellValueChanging(object sender, DevExpress.Xpf.Grid.TreeList.TreeListCellValueChangedEventArgs e)
        {
            // Any cell edit checks its node, so Save and Delete act on edited rows without the
            // user ticking them.
            e.Node.IsChecked = true;
        }
    }
}
