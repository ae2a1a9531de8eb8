/*
 * Maintains the user list shown in a tree-list grid. Each load first pauses on a BackgroundWorker,
 * then fetches the rows with XProc.GetProc and numbers them. Add inserts a blank, already-checked
 * row at the top, and any cell edit also checks its row. Save sends every checked row through
 * XPCUSER_SET, Delete sends checked rows that have a nonzero USR_Idx through XPCUSER_DEL, and both
 * reload the grid afterwards whatever the outcome. Excel opens a separate export window for the
 * loaded list.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DALSARIO.Entities;
using DALSARIO.LIB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace DALSARIO.Menu.SubMenu_Setting
{
    /// <summary>
    /// SubMenu_Setting_Users.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_Setting_Users : UserControl
    {
        public SubMenu_Setting_Users()
        {
            InitializeComponent();

            bw = new BackgroundWorker();
            bw.DoWork += Bw_DoWork;
            bw.RunWorkerCompleted += Bw_RunWorkerCompleted;
            this.Loaded += SubMenu_Setting_Users_Loaded;
        }

        #region BackgroundWorker
        private BackgroundWorker bw;

        /// <summary>
        /// Runs on a worker thread and only pauses. The query itself runs in the completed handler,
        /// which BackgroundWorker raises on the UI thread that started it, so the grid can be set
        /// there.
        /// </summary>
        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(300);
        }

        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                XPCUSER _param = new XPCUSER();

                List<XPCUSER> list = XProc.GetProc<XPCUSER>(eSP.XPCUSER_GET, _param);
                for (int i = 0; i < list.Count; i++)
                {
                    // Row numbers follow the order the procedure returns, starting at 1, so the
                    // third item gets "3".
                    list[i].No = (i + 1).ToString();
                }
                _grid.ItemsSource = list;
                _grid.ShowLoadingPanel = false;
            }
            catch (Exception _ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + _ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                // The loading panel is hidden on this path too, so a failed query does not leave
                // it showing.
                _grid.ShowLoadingPanel = false;
            }
        }
        #endregion

        #region EventHandler
        private void SubMenu_Setting_Users_Loaded(object sender, RoutedEventArgs e)
        {
            GetData();
        }
        #endregion

        #region SearchTextbox
        private void txtSearch_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // SearchString filters the rows already loaded inside the view; the search button
            // re-runs the query instead.
            _tv.SearchString = txtSearch.Text.ToString();
        }
        #endregion

        private void GetData()
        {
            _grid.ItemsSource = null;
            _grid.ShowLoadingPanel = true;
            // A load still within its pause queries afterwards, so it serves this call too.
            if (!bw.IsBusy) bw.RunWorkerAsync();
        }

        #region Button
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // No is the node count plus one, so with five rows the new one gets "6" even
                // though it is inserted at the top. The node is checked so that Save sends it.
                XPCUSER _param = new XPCUSER { No = (_tv.Nodes.Count + 1).ToString() };

                var node = new TreeListNode() { IsChecked = true };
                node.Content = _param;
                _tv.Nodes.Insert(0, node);
            }
            catch { }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Moving focus across rows and cells makes any cell editor still open lose focus,
                // so its value is posted to the row before the rows are read.
                _tv.MoveFirstRow();
                _tv.MoveLastRow();
                _tv.MoveNextCell();
                _tv.MovePrevCell();

                // Each checked top-level node is sent in turn. A 0 result stops at that row: rows
                // before it stay saved, and the return still runs the reload in finally.
                for (int i = 0; i < _tv.Nodes.Count; i++)
                {
                    if (_tv.Nodes[i].IsChecked == true)
                    {
                        XPCUSER _param = _tv.Nodes[i].Content as XPCUSER;

                        if (XProc.SetProc<XPCUSER>(eSP.XPCUSER_SET, _param) == 0)
                        {
                            DXMessageBox.Show("데이터 저장에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                }

                DXMessageBox.Show("정상적으로 저장 되었습니다!", "저장", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show($"Exception : {ex.Message}");
            }
            finally
            {
                // The reload replaces all rows with the query result, so checked or added rows
                // that were not saved are dropped.
                GetData();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < _tv.Nodes.Count; i++)
                {
                    // Rows with a USR_Idx of 0 are never sent to XPCUSER_DEL; they disappear only
                    // through the reload.
                    if (_tv.Nodes[i].IsChecked == true && (_tv.Nodes[i].Content as XPCUSER).USR_Idx != 0)
                    {
                        XPCUSER _param = _tv.Nodes[i].Content as XPCUSER;

                        if (XProc.SetProc<XPCUSER>(eSP.XPCUSER_DEL, _param) == 0)
                        {
                            DXMessageBox.Show("데이터 삭제에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                            // After the first failure no further rows are deleted, and no success
                            // message is shown.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show($"Exception : {ex.Message}");
            }
            finally
            {
                GetData();
            }
        }

        private void btnExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // GetData sets ItemsSource to null while a load is pending, so this check also
                // blocks export during loading.
                if (_grid.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // After a completed load, ItemsSource is the List set in the completed handler, so
                // the cast yields that list.
                List<XPCUSER> _rtn = (_grid.ItemsSource as List<XPCUSER>);

                if (_rtn.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                new DXWindow() { Width = 1024, Height = 768, Title = "사용자 정보 - 엑셀 내보내기", Content = new Report.Excel.ExportToExcel_User(_rtn), WindowStartupLocation = WindowStartupLocation.CenterScreen }.Show();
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
        #endregion

        private void _tv_CellValueChanging(object sender, DevExpress.Xpf.Grid.TreeList.TreeListCellValueChangedEventArgs e)
        {
            // Any cell edit checks its row, so Save includes it without the user ticking the box.
            e.Node.IsChecked = true;
        }
    }
}
