/*
 * Maintains a grid of model records. A BackgroundWorker waits 300 ms off the UI thread, then its
 * completion handler queries the records through LIB.XProc and binds them with 1-based row
 * numbers. Rows the user adds or edits are checked, and save and delete walk the checked nodes,
 * calling the set or delete procedure once per row and stopping at the first zero result. Save,
 * delete and search all end in GetData, which replaces the bound list, and the loaded list can be
 * opened in an Excel export window.
 */
using DALSARIO.Entities;
using DALSARIO.Report.Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;

namespace DALSARIO.Menu.SubMenu_Code
{
    /// <summary>
    /// SubMenu_Code_Model.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_Code_Model
    {
        /// <summary>
        /// Created once in the constructor and reused for every reload; GetData checks its IsBusy
        /// flag before starting a load.
        /// </summary>
        BackgroundWorker bw;  

        public SubMenu_Code_Model()
        {
            InitializeComponent();


            bw = new BackgroundWorker();
            bw.DoWork += Bw_DoWork;
            bw.RunWorkerCompleted += Bw_RunWorkerCompleted;

            // Runs only after both worker handlers are attached, since GetData starts the worker
            // at once.
            GetData();
        }

        /// <summary>
        /// Only waits on a pool thread; the query runs in the completion handler, which
        /// BackgroundWorker raises on the UI thread that started it, so the grid can be set there
        /// directly.
        /// </summary>
        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Threading.Thread.Sleep(300);
        }

        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // An empty XPCMODEL serves as the parameter object for the get procedure.
                XPCMODEL m = new XPCMODEL();
                List<XPCMODEL> lm = LIB.XProc.GetProc<XPCMODEL>(eSP.XPCMODEL_GET, m);
                // No is a display number rebuilt on every load: three rows get "1", "2" and "3" in
                // query order.
                for (int i = 0; i < lm.Count; i++)
                {
                    lm[i].No = (i + 1).ToString();
                }
                _grid.ItemsSource = lm;
                _grid.ShowLoadingPanel = false;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                // Hides the panel that GetData showed, leaving the grid empty.
                _grid.ShowLoadingPanel = false;
            }
        }


        private void txtSearch_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Hands the text to the tree view's built-in search; no query is run.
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
                // The new row starts checked so a later save sends it; its No is count plus one,
                // e.g. "6" with five rows, even though it is inserted at the top. Errors here are
                // ignored.
                DevExpress.Xpf.Grid.TreeListNode n = new DevExpress.Xpf.Grid.TreeListNode();
                n.IsChecked = true;
                n.Content = new XPCMODEL() { No = (_tv.Nodes.Count + 1).ToString() };
                _tv.Nodes.Insert(0, n);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Whatever the outcome, the finally block reloads, which drops the checks and any new rows
        /// that were not saved.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Moving the focus across rows and cells leaves any cell still being edited, so
                // its value is in the node's object before the loop reads it.
                _tv.MoveFirstRow();
                _tv.MoveLastRow();
                _tv.MoveNextCell();
                _tv.MovePrevCell();
                bool isResult = true;
                for (int i = 0; i < _tv.Nodes.Count; i++)
                {
                    if (_tv.Nodes[i].IsChecked == true)
                    {
                        XPCMODEL m = _tv.Nodes[i].Content as XPCMODEL;
                        // A zero result shows the error and stops the loop; rows saved before it
                        // stay saved, and rows after it are not sent.
                        if (LIB.XProc.SetProc<XPCMODEL>(eSP.XPCMODEL_SET, m) == 0)
                        {
                            DXMessageBox.Show("데이터 저장에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                            isResult = false;
                            break;
                        }
                    }
                }

                if(isResult)
                {
                    DXMessageBox.Show("정상적으로 저장 되었습니다!", "저장", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show($"Exception : {ex.Message}");
            }
            finally { GetData(); }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                bool isResult = true;
                for (int i = 0; i < _tv.Nodes.Count; i++)
                {
                    if (_tv.Nodes[i].IsChecked == true)
                    {
                        XPCMODEL m = _tv.Nodes[i].Content as XPCMODEL;
                        // Rows built by btnAdd never set MDL_Idx, so they keep 0 and are skipped
                        // instead of being sent to the delete procedure.
                        if (m.MDL_Idx != 0)
                        {
                            XPCMODEL x = _tv.Nodes[i].Content as XPCMODEL;
                            if (LIB.XProc.SetProc<XPCMODEL>(eSP.XPCMODEL_DEL, x) == 0)
                            {
                                DXMessageBox.Show("데이터 삭제에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                                isResult = false;
                                break;
                            }
                        }
                    }
                }
                // isResult starts true, so the success message also shows when no checked row had
                // a nonzero index and nothing was deleted.
                if (isResult)
                {
                    DXMessageBox.Show("정상적으로 삭제 되었습니다!", "삭제", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show($"Exception : {ex.Message}");
            }
            finally { GetData(); }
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

                // After a load, ItemsSource is the List<XPCMODEL> bound in the completion handler,
                // so the export gets the rows as queried, without nodes added since.
                List<XPCMODEL> lm = _grid.ItemsSource as List<XPCMODEL>;
                if (lm.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                new DXWindow() { Width = 1024, Height = 768, Title = "모델 정보 - 엑셀 내보내기", Content = new ExportToExcel_Model(lm), WindowStartupLocation = WindowStartupLocation.CenterScreen }.Show();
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
            // Checks any row whose cell is being edited, so the next save or delete includes it.
            e.Node.IsChecked = true;
        }
    }
}
