/*
 * Lists, adds, saves and deletes non-operation records in a tree-list grid, and hands the loaded
 * list to an Excel export window. Every load goes through GetData, which clears the grid and
 * starts a BackgroundWorker whose work is only a 300 ms pause. The query itself runs in the
 * completion handler, back on the UI thread, where it can set the grid directly. Save and delete
 * act only on checked nodes, which the add button and any cell edit mark. Both reload the grid
 * when done, whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace DALSARIO.Menu.SubMenu_Code
{
    public partial class SubMenu_Code_UnOper : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Shared by every GetData call; its IsBusy flag keeps a second load from starting while
        /// one is pending.
        /// </summary>
        BackgroundWorker bw;

        public SubMenu_Code_UnOper()
        {
            InitializeComponent();

            bw = new System.ComponentModel.BackgroundWorker();
            bw.DoWork += new System.ComponentModel.DoWorkEventHandler(Bw_DoWork);
            bw.RunWorkerCompleted +=new System.ComponentModel.RunWorkerCompletedEventHandler(Bw_RunWorkerCompleted);

            GetData();
        }

        private void Bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The only background work is this pause. No data is read off the UI thread, so the
            // grid shows its loading panel for at least this long before the query runs.
            Thread.Sleep(300);
        }

        private void Bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                DALSARIO.Entities.XPCUNOPER XParam = new DALSARIO.Entities.XPCUNOPER();
                // An empty parameter object is passed to the get procedure, so that procedure
                // decides which rows come back. A thrown exception goes to the catch below, which
                // still hides the loading panel.
                List<DALSARIO.Entities.XPCUNOPER> XList = DALSARIO.LIB.XProc.GetProc<DALSARIO.Entities.XPCUNOPER>(eSP.XPCUNOPER_GET, XParam);
                for ( int n = 0; n < XList.Count; n++ )
                {
                    // No is a display number, 1-based in list order: three rows get "1", "2", "3".
                    XList[n].No = (n + 1).ToString();
                }
                _grid.ItemsSource = XList;
                _grid.ShowLoadingPanel = false;
            }
            catch (System.Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);

                _grid.ShowLoadingPanel = false;
                return;
            }
        }


        #region [이벤트 함수]

        // 이벤트 모음
        private void txtSearch_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e) { _tv.SearchString = txtSearch.Text.ToString(); }

        #endregion

        #region [데이터 조회]
        private void GetData()
        {
            // Clearing the source first also makes btnExcel_Click report that there is no data
            // while a load is pending or after a failed one.
            _grid.ItemsSource = null;
            _grid.ShowLoadingPanel = true;

            // A load still within its 300 ms pause queries afterwards, so it serves this call too.
            if (!bw.IsBusy) bw.RunWorkerAsync();
        }
        #endregion

        #region [데이터 업무]
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                TreeListNode node = new TreeListNode() { IsChecked = true };
                // The new record gets only No from this code, one past the current node count:
                // with five nodes it gets "6".
                node.Content = new DALSARIO.Entities.XPCUNOPER() { No = (_tv.Nodes.Count + 1).ToString() };

                // The node is inserted at the top and already checked, so the next save sends it;
                // a reload before saving drops it.
                _tv.Nodes.Insert(0, node);
            }
            catch (System.Exception ex) { }
        }

        private void btnSave_Click(object sender, EventArgs e) 
        {
            try
            {
                // Moving focus to the first row, then the last row, then across a cell ends any
                // open edit, so its value is in the node's content before the loop reads it.
                _tv.MoveFirstRow();
                _tv.MoveLastRow();
                _tv.MoveNextCell();
                _tv.MovePrevCell();

                bool isSave = true;

                for (int n = 0; n < _tv.Nodes.Count; n++)
                {

                    // Only checked nodes are saved; an edit checks its node through
                    // _tv_CellValueChanging.
                    if (_tv.Nodes[n].IsChecked == true)
                    {
                        DALSARIO.Entities.XPCUNOPER XParam = _tv.Nodes[n].Content as DALSARIO.Entities.XPCUNOPER;
                        // A return of 0 from SetProc counts as failure: the message shows and the
                        // loop stops. Nodes before it stay saved, and later ones are not sent.
                        if (DALSARIO.LIB.XProc.SetProc<DALSARIO.Entities.XPCUNOPER>(eSP.XPCUNOPER_SET, XParam) == 0)
                        {
                            DXMessageBox.Show("데이터 저장에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                            isSave = false;
                            break;
                        }
                    }
                }

                if (isSave == true)
                {
                    DXMessageBox.Show("정상적으로 저장 되었습니다!", "저장", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (System.Exception ex)
            {
                DXMessageBox.Show(string.Format("Exception : {0}", ex.Message));
            }
            finally
            {
                // This runs after success, failure or exception alike; the reload replaces the
                // nodes, so unsaved edits and checks are lost.
                GetData();
            }
        }
        private void btnDelete_Click(object sender, EventArgs e) 
        {
            try
            {
                bool isDelete = true;

                for (int n = 0; n < _tv.Nodes.Count; n++)
                {
                    if (_tv.Nodes[n].IsChecked == true)
                    {
                        // Checked nodes whose UOP_Idx is 0 are skipped without calling the delete
                        // procedure, yet they still allow the success message.
                        if ((_tv.Nodes[n].Content as DALSARIO.Entities.XPCUNOPER).UOP_Idx != 0)
                        {
                            DALSARIO.Entities.XPCUNOPER XParam = _tv.Nodes[n].Content as DALSARIO.Entities.XPCUNOPER;
                            if (DALSARIO.LIB.XProc.SetProc<DALSARIO.Entities.XPCUNOPER>(eSP.XPCUNOPER_DEL, XParam) == 0)
                            {
                                DXMessageBox.Show("데이터 삭제에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                                isDelete = false;
                                break;
                            }
                        }
                    }
                }

                if (isDelete == true)
                {
                    DXMessageBox.Show("정상적으로 삭제 되었습니다!", "삭제", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (System.Exception ex)
            {
                DXMessageBox.Show(string.Format("Exception : {0}", ex.Message));
            }
            finally
            {
                GetData();
            }
        }
        /// <summary>
        /// Export is refused when the grid has no source or holds an empty list; otherwise the same
        /// list object the grid shows is passed to the export window.
        /// </summary>
        private void btnExcel_Click(object sender, EventArgs e) 
        {
            try
            {
                // 그리드에 데이터가 없는 경우
                if (_grid.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    // 그리드에 데이터가 있는 경우
                    System.Collections.Generic.List<DALSARIO.Entities.XPCUNOPER> XList = _grid.ItemsSource as System.Collections.Generic.List<DALSARIO.Entities.XPCUNOPER>;

                    // 하지만 데이터가 0개면...
                    if (XList.Count == 0)
                    {
                        DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                    else
                    {
                        // 데이터가 존재한다면...
                        // 내보내기 윈도우창을 띄운다.
                        (new DXWindow() { Width = 1024, Height = 768, Title = "비가동 정보 - 엑셀 내보내기", Content = new DALSARIO.Report.Excel.ExportToExcel_UnOper(XList), WindowStartupLocation = WindowStartupLocation.CenterScreen }).Show();
                    }
                }
            }
            catch(Exception ex) {

                DXMessageBox.Show(string.Format("Exception : {0}", ex.Message));
            }

        }
        #endregion

        private void btnSearch_Click(object sender, EventArgs e) {
            GetData();
        }

        /// <summary>
        /// Any cell edit checks its node, which is what lets btnSave_Click pick it up.
        /// </summary>
        private void _tv_CellValueChanging(object sender, DevExpress.Xpf.Grid.TreeList.TreeListCellValueChangedEventArgs e)
        {
            e.Node.IsChecked = true;
        }
    }
}
