/*
 * Maintains a grid of spec records alongside a combo of items. A BackgroundWorker waits 300 ms off
 * the UI thread, then its completion handler loads the item list into cbItem and the specs into
 * the grid with 1-based row numbers. Added and edited rows are checked. Save sends each checked
 * spec only when it has a name, first looking that name up among existing specs so that a match
 * reuses that record's SPC_Idx. Delete sends checked rows with a nonzero index; save always
 * reloads, delete reloads only after a success, and the loaded list can be opened in an Excel
 * export window.
 */
using DevExpress.Xpf.Core;
using DALSARIO.Entities;
using DALSARIO.Report.Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace DALSARIO.Menu.SubMenu_Code
{
    /// <summary>
    /// SubMenu_Code_Spec.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_Code_Spec
    {
        /// <summary>
        /// Shared by every reload; GetData starts it only when it is idle.
        /// </summary>
        BackgroundWorker bw;

        public SubMenu_Code_Spec()
        {
            InitializeComponent();

            bw = new BackgroundWorker();
            bw.DoWork += Bw_DoWork;
            bw.RunWorkerCompleted += Bw_RunWorkerCompleted;

            GetData();
        }

        /// <summary>
        /// Only a short pause on a pool thread; both queries run in the completion handler, back on
        /// the UI thread.
        /// </summary>
        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Threading.Thread.Sleep(300);
        }

        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                XPCITEM msi = new XPCITEM();
                var lsi = LIB.XProc.GetProc<XPCITEM>(eSP.XPCITEM_GET, msi);
                // The item list is bound before the spec query, so it is in place even when the
                // spec query returns null or throws.
                cbItem.ItemsSource = lsi;
                XPCSPEC m = new XPCSPEC();
                var lm = LIB.XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, m);
                // A null spec result leaves the grid empty, as GetData set it.
                if (lm != null)
                {
                    for (int i = 0; i < lm.Count; i++)
                    {
                        lm[i].No = (i + 1).ToString();
                    }
                    _grid.ItemsSource = lm;
                    _grid.ShowLoadingPanel = false;
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                _grid.ShowLoadingPanel = false;
            }
        }


        private void txtSearch_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Passes the text to the tree view's built-in search without querying again.
            _tv.SearchString = txtSearch.Text.ToString();
        }

        private void GetData()
        {
            _grid.ItemsSource = null;
            _grid.ShowLoadingPanel = true;

            // A load still within its 300 ms pause queries afterwards, so it serves this call too.
            if (!bw.IsBusy) bw.RunWorkerAsync();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The new spec starts checked and is appended at the end with No set to count plus
                // one, e.g. "4" after three rows; it takes the focus so the user can type into it.
                DevExpress.Xpf.Grid.TreeListNode n = new DevExpress.Xpf.Grid.TreeListNode();
                n.IsChecked = true;
                n.Content = new XPCSPEC() { No = (_tv.Nodes.Count + 1).ToString() };
                _tv.Nodes.Add(n);
                _tv.FocusedNode = n;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show($"Exception : {ex.Message}");
            }
        }

        /// <summary>
        /// Messages appear per row, not once: with two checked rows that both return 1, the user
        /// sees two success messages. The finally block reloads in every case, which clears the
        /// checks.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Moving the focus leaves any open cell editor, so typed values are in the node
                // objects before they are read.
                _tv.MoveFirstRow();
                _tv.MoveLastRow();
                _tv.MoveNextCell();
                _tv.MovePrevCell();
                bool isResult = false;
                for (int i = 0; i < _tv.Nodes.Count; i++)
                {
                    if (_tv.Nodes[i].IsChecked == true)
                    {
                        XPCSPEC item = _tv.Nodes[i].Content as XPCSPEC;
                        // A checked row with no name gets a warning and is skipped, and the loop
                        // goes on to the next row.
                        if (item.SPC_Name == null || item.SPC_Name == "")
                        {
                            DXMessageBox.Show("스펙명은 공백으로 들어갈수 없습니다.", "WARNING", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else
                        {
                            // The spec itself is the parameter of the get procedure, and the
                            // returned list is searched for an exact SPC_Name match; if the
                            // procedure returns null, Find throws and the catch below reports it.
                            var existing = LIB.XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, item).Find(x => x.SPC_Name == item.SPC_Name);
                            if(existing == null)
                            {
                                // No spec of that name exists, so the row is sent with the SPC_Idx
                                // it already has.
                                var resultCode = LIB.XProc.SetProc<XPCSPEC>(eSP.XPCSPEC_SET, item);
                                // Result 1 counts as success; 0 shows the error and ends the loop.
                                // Any other value shows no error, and the success message below
                                // then appears only if an earlier row succeeded, because isResult
                                // is never reset.
                                if (resultCode == 1)
                                {
                                    isResult = true;
                                }
                                else if (resultCode == 0)
                                {
                                    DXMessageBox.Show("데이터 저장에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                                    break;
                                }
                                if (isResult)
                                {
                                    DXMessageBox.Show("정상적으로 저장 되었습니다!", "저장", MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                            }
                            else
                            {
                                // A spec of that name exists, so its index is copied onto the row
                                // before sending; e.g. a row whose name matches the record with
                                // SPC_Idx 7 is sent with SPC_Idx 7.
                                item.SPC_Idx = existing.SPC_Idx;
                                var resultCode = LIB.XProc.SetProc<XPCSPEC>(eSP.XPCSPEC_SET, item);
                                if (resultCode == 1)
                                {
                                    isResult = true;
                                }
                                else if (resultCode == 0)
                                {
                                    DXMessageBox.Show("데이터 저장에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                                    break;
                                }
                                if (isResult)
                                {
                                    DXMessageBox.Show("정상적으로 수정 되었습니다!", "저장", MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show($"Exception : {ex.Message}");
            }
            finally { GetData(); }
        }

        /// <summary>
        /// Unlike save, there is no finally block here, so an exception leaves the grid as it was.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // isResult starts false, so when no checked row has a nonzero index, no message
                // appears.
                bool isResult = false;
                for (int i = 0; i < _tv.Nodes.Count; i++)
                {
                    if (_tv.Nodes[i].IsChecked == true)
                    {
                        XPCSPEC x = _tv.Nodes[i].Content as XPCSPEC;
                        // Rows added with btnAdd never set SPC_Idx, so they keep 0 and are
                        // skipped.
                        if (x.SPC_Idx != 0)
                        {
                            XPCSPEC m = _tv.Nodes[i].Content as XPCSPEC;
                            var resultCode = LIB.XProc.SetProc<XPCSPEC>(eSP.XPCSPEC_DEL, m);
                            // With rows A and B checked, A returning 1 and B returning 0: isResult
                            // is true after A, B shows the error, the list reloads once inside
                            // this branch, and isResult is reset so the success message below is
                            // not shown.
                            if (resultCode == 1)
                            {
                                isResult = true;
                            }
                            else if (resultCode == 0)
                            {
                                DXMessageBox.Show("데이터 삭제에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                                if (isResult) GetData();
                                isResult = false;
                                break;
                            }
                        }
                    }
                }
                // The list is reloaded only when at least one delete succeeded (after a later
                // failure too); when none did, the grid keeps its rows and checks.
                if (isResult)
                {
                    DXMessageBox.Show("정상적으로 삭제 되었습니다!", "삭제", MessageBoxButton.OK, MessageBoxImage.Information);
                    GetData();
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show($"Exception : {ex.Message}");
            }
        }

        private void btnExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_grid.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // ItemsSource is the List<XPCSPEC> from the last load, so rows added since then
                // are not exported.
                var data = _grid.ItemsSource as List<XPCSPEC>;
                if (data.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                new DXWindow() { Width = 1024, Height = 768, Title = "스펙 정보 - 엑셀 내보내기", Content = new ExportToExcel_Spec(data), WindowStartupLocation = WindowStartupLocation.CenterScreen }.Show();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show($"Exception : {ex.Message}");
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            GetData();
        }

        private void _tv_CellValueChanging(object sender, DevExpress.Xpf.Grid.TreeList.TreeListCellValueChangedEventArgs e)
        {
            // Checks the row being edited so that the next save or delete picks it up.
            e.Node.IsChecked = true;
        }

    }
}
