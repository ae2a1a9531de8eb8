/*
 * Maintains the item list shown in one grid. The constructor, search, save and delete all go
 * through GetData, which clears _grid, shows its loading panel and starts a worker that only
 * pauses. The worker's completion handler then queries all items on the UI thread and binds a
 * numbered list. Save writes each checked node of _tv, choosing insert or update by matching its
 * name against the stored items, and delete removes checked nodes that already have an ITM_Idx.
 * Editing a cell checks its node, and export opens the bound list in a separate window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DALSARIO.CommonComponent;
using System.ComponentModel;
using DALSARIO.Entities;
using DALSARIO.LIB;
using System.Collections.Generic;
using System.Threading;
using DALSARIO.Report.Excel;
using DevExpress.Xpf.Grid.TreeList;
using System.Windows.Media.Media3D;




namespace DALSARIO.Menu.SubMenu_Code
{
    /// <summary>
    /// SubMenu_Code_Item.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_Code_Item : UserControl
    {
        /// <summary>
        /// One worker per screen; GetData starts it unless a load is still pending.
        /// </summary>
        BackgroundWorker bw;

        /// <summary>
        /// The handlers are attached before GetData, because GetData starts the worker and the
        /// completion handler is what binds the data.
        /// </summary>
        public SubMenu_Code_Item()
        {
            InitializeComponent();
            bw = new BackgroundWorker();
            bw.DoWork += Bw_DoWork;
            bw.RunWorkerCompleted += Bw_RunWorkerCompleted;
            GetData();
        }

        #region BackgroundWorker
        /// <summary>
        /// Only pauses 300 ms on a pool thread. The query runs in the completion handler, which
        /// runs on the UI thread because RunWorkerAsync is called from there.
        /// </summary>
        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(300);
        }

        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The query is made with a new XPCITEM that has no fields set by this code.
                XPCITEM _item = new XPCITEM();
                List<XPCITEM> list = XProc.GetProc<XPCITEM>(eSP.XPCITEM_GET, _item);

                // No is rebuilt on each load as a 1-based display sequence ("1", "2", ...), not as
                // a key.
                for(int nItem =0; nItem < list.Count; nItem++)
                {
                    list[nItem].No = (nItem + 1).ToString();
                }

                _grid.ItemsSource = list;
                _grid.ShowLoadingPanel = false;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                // The panel is hidden on the exception path too, so a failed load does not leave
                // it showing.
                _grid.ShowLoadingPanel = false;
            }
        }
        #endregion

        #region Search

        private void txtSearch_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            _tv.SearchString = txtSearch.Text.ToString();
        }
        #endregion   

        #region Event

        private void GetData()
        {
            // The source is cleared first, so the grid is empty while the load runs, and an export
            // started before it finishes finds null and stops.
            _grid.ItemsSource = null;
            _grid.ShowLoadingPanel = true;
            // If a load is already pending, no second one starts, and the pending completion still
            // fills the grid.
            if (!bw.IsBusy) bw.RunWorkerAsync();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The new node starts checked and goes to the top. With 2 existing nodes it shows
                // No "3" at index 0.
                DevExpress.Xpf.Grid.TreeListNode tn = new DevExpress.Xpf.Grid.TreeListNode();

                tn.IsChecked = true;
                tn.Content = new XPCITEM() { No = (_tv.Nodes.Count + 1).ToString() };

                _tv.Nodes.Insert(0, tn);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                _tv.MoveFirstRow();
                _tv.MoveLastRow();
                _tv.MoveNextCell();
                _tv.MovePrevCell();

                bool isSucces = true;

                // Nodes that are not checked are ignored. An empty name only warns and moves on,
                // while a failed write ends the loop.
                for (int nItem = 0; nItem < _tv.Nodes.Count; nItem++)
                {
                    if (_tv.Nodes[nItem].IsChecked == true)
                    {
                        #region NodeSelectned

                        XPCITEM _item = _tv.Nodes[nItem].Content as XPCITEM;

                        if (_item.ITM_Name == "" || _item.ITM_Name == null)
                        {
                            DXMessageBox.Show("품목명은 공백으로 들어갈수 없습니다.", "WARNING", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else
                        {
                            // The node's item is the query parameter, and the result is searched
                            // by ITM_Name to decide between insert and update.
                            List<XPCITEM> list = XProc.GetProc<XPCITEM>(eSP.XPCITEM_GET, _item);

                            XPCITEM find_item = list.Find(x => x.ITM_Name == _item.ITM_Name);

                            // No stored item has this name, so the item is written as it stands.
                            if (find_item == null)
                            {
                                int result = XProc.SetProc<XPCITEM>(eSP.XPCITEM_SET, _item);
                                if (result == 0)
                                {
                                    DXMessageBox.Show("데이터 저장에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                                    // Stops at the first failed write, and checked nodes after it
                                    // stay unsaved.
                                    isSucces = false;
                                    break;
                                }
                                else
                                {
                                    // A dialog appears for each node written, so the user sees one
                                    // message per saved row.
                                    if (isSucces)
                                    {
                                        DXMessageBox.Show("정상적으로 저장 되었습니다!", "저장", MessageBoxButton.OK, MessageBoxImage.Information);
                                    }
                                }
                            }
                            else
                            {
                                // The name already exists, so the stored ITM_Idx is copied into
                                // the item before the same SET call. For example, if "Bolt" is
                                // stored with ITM_Idx 5, a new row named "Bolt" is sent with 5 and
                                // gets the update message instead of the save message.
                                _item.ITM_Idx = find_item.ITM_Idx;
                                int result = XProc.SetProc<XPCITEM>(eSP.XPCITEM_SET, _item);
                                if (result == 0)
                                {
                                    DXMessageBox.Show("데이터 저장에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                                    isSucces = false;
                                    break;
                                }
                                else
                                {
                                    if (isSucces)
                                    {
                                        DXMessageBox.Show("데이터를 정상적으로 업데이트하였습니다.", "저장", MessageBoxButton.OK, MessageBoxImage.Information);
                                    }
                                }
                            }
                        }
                        #endregion NodeSelectned
                    }
                }
                
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message);
            }
            finally 
            {
                // Reloads after every outcome, which also drops unsaved added rows from the view.
                GetData();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                bool flag = true;

                for (int nItem = 0; nItem < _tv.Nodes.Count; nItem++)
                {
                    if (_tv.Nodes[nItem].IsChecked == true)
                    {
                        // Only nodes with a nonzero ITM_Idx are deleted, so rows added but never
                        // saved are skipped.
                        if((_tv.Nodes[nItem].Content as XPCITEM).ITM_Idx != 0)
                        {
                            #region NodeSelectned

                            XPCITEM _item = _tv.Nodes[nItem].Content as XPCITEM;

                            // A result of 0 counts as failure and ends the loop, leaving later
                            // checked nodes in place.
                            int result = XProc.SetProc<XPCITEM>(eSP.XPCITEM_DEL, _item);

                            if (result == 0)
                            {
                                DXMessageBox.Show("데이터 삭제에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                                flag = false;
                                break;
                            }
                            #endregion NodeSelectned
                        }
                    }
                }
                // Shown unless a failure broke the loop, also when no node was checked.
                if (flag)
                DXMessageBox.Show("정상적으로 삭제 되었습니다!", "삭제", MessageBoxButton.OK, MessageBoxImage.Information);
                
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message);
            }
            finally
            {
                // The list is reloaded whether the deletes succeeded, failed or threw.
                GetData();
            }
        }

        private void btnExcel_Click(object sender, EventArgs e)
        {
            try
            {
                #region ERROR
                // Both empty cases stop with a notice before any window is created.
                if (_grid.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                List<XPCITEM> list = _grid.ItemsSource as List<XPCITEM>;
                if (list.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                
                #endregion ERROR
                // A separate non-modal 1024x768 window hosts the export view over the same list
                // instance bound to _grid.
                DXWindow d = new DXWindow() { Width = 1024, Height = 768, Title = "품목 정보 - 엑셀 내보내기", Content = new ExportToExcel_Item(list), WindowStartupLocation = WindowStartupLocation.CenterScreen };
                d.Show();
                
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

        private void _tv_CellValueChanging(object sender, TreeListCellValueChangedEventArgs e)
        {
            // Any cell edit checks its node, so edited rows are included by the next save or
            // delete.
            e.Node.IsChecked = true;
        }
        #endregion

    }
}
