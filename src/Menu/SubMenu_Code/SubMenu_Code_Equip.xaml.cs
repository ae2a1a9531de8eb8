/*
 * Maintains equipment records grouped under a line and then a process. The constructor, search,
 * save and delete all call GetData, which shows the loading panel and starts a worker that only
 * pauses; the worker's completion handler then loads the lines into _tGrid. Selecting a line loads
 * its processes into _tGrid2, and selecting a process loads the equipment for that line and
 * process into _grid. Save and delete work on the checked nodes of _tv and take the line and
 * process keys from the current selections in _tGrid and _tGrid2.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid.TreeList;
using System.Threading;
using System.Collections.Generic;
using DALSARIO.Entities;
using DALSARIO.LIB;

namespace DALSARIO.Menu.SubMenu_Code
{
    /// <summary>
    /// SubMenu_Code_Equip.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_Code_Equip : UserControl
    {
        /// <summary>
        /// One worker per screen; GetData starts it unless a load is still pending.
        /// </summary>
        BackgroundWorker bw;



        /// <summary>
        /// The worker's handlers are attached before GetData runs, because GetData starts the
        /// worker and only its completion handler binds the lines and hides the loading panel.
        /// </summary>
        public SubMenu_Code_Equip()
        {
            InitializeComponent();
            bw = new BackgroundWorker();
            bw.DoWork += Bw_DoWork;
            bw.RunWorkerCompleted += Bw_RunWorkerCompleted;
            GetData();

        }

        #region BackgroundWorker
        /// <summary>
        /// Runs on a pool thread and only waits 300 ms. All queries happen in the completion
        /// handler, which BackgroundWorker runs on the UI thread because RunWorkerAsync is called
        /// from there, so that handler may set grid properties directly.
        /// </summary>
        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(300);
        }

        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                XPCLINE _item = new XPCLINE();
                // The parameter object is a new XPCLINE with no fields set by this code.
                List<XPCLINE> list = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, _item);

                // No is a display sequence, not a key. It is rebuilt on every load, so the first
                // row gets "1", the second "2", and so on.
                for (int nItem = 0; nItem < list.Count; nItem++)
                {
                    list[nItem].No = (nItem + 1).ToString();
                }

                _tGrid.ItemsSource = list;
                
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // This runs on success and on failure, so the panel that GetData turned on is
                // hidden once the worker completes.
                _tGrid.ShowLoadingPanel = false;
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
            // If a load is already running, no second one starts, and the pending completion still
            // hides the panel.
            _tGrid.ShowLoadingPanel = true;
            if (!bw.IsBusy) bw.RunWorkerAsync();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The new node starts checked so the next save includes it, and it is inserted at
                // the top. Its No is one past the current count, so with 3 nodes it shows "4"
                // while sitting at index 0.
                DevExpress.Xpf.Grid.TreeListNode tn = new DevExpress.Xpf.Grid.TreeListNode();

                tn.IsChecked = true;
                tn.Content = new XPCEQUIP() { No = (_tv.Nodes.Count + 1).ToString() };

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

                // Each checked node is handled on its own. An empty name or a duplicate only shows
                // a warning and moves on to the next node, while a failed write ends the loop.
                for (int nItem = 0; nItem < _tv.Nodes.Count; nItem++)
                {
                    if (_tv.Nodes[nItem].IsChecked == true)
                    {
                        #region NodeSelectned

                        XPCEQUIP _item = _tv.Nodes[nItem].Content as XPCEQUIP;

                        // If no line or no process is selected, the method returns at the first
                        // checked node, and the finally block still reloads through GetData.
                        if (_tGrid.SelectedItem == null) return;
                        _item.LIN_Idx = (_tGrid.SelectedItem as XPCLINE).LIN_Idx;

                        if (_tGrid2.SelectedItem == null) return;
                        _item.PRC_Idx = (_tGrid2.SelectedItem as XPCPROCESS).PRC_Idx;

                        if(_item.EQU_Name == "" || _item.EQU_Name == null)
                        {
                            DXMessageBox.Show("설비명은 공백으로 들어갈수 없습니다.", "WARNING", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else
                        {
                            // The node's own item is the query parameter, and the result is then
                            // searched for an entry with the same EQU_Name.
                            List<XPCEQUIP> list = XProc.GetProc<XPCEQUIP>(eSP.XPCEQUIP_GET, _item);

                            XPCEQUIP find_item = list.Find(x => x.EQU_Name == _item.EQU_Name);

                            // The write happens when the name is not found or the item already has
                            // a nonzero EQU_Idx. A loaded row can therefore be saved under its
                            // existing name, while an unsaved row (EQU_Idx 0) whose name is found
                            // goes to the duplicate warning.
                            if (find_item == null || _item.EQU_Idx != 0)
                            {
                                int result = XProc.SetProc<XPCEQUIP>(eSP.XPCEQUIP_SET, _item);
                                // A SetProc result of 0 counts as failure, and checked nodes after
                                // this one are not written.
                                if (result == 0)
                                {
                                    DXMessageBox.Show("데이터 저장에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                                    break;
                                }
                                else
                                {
                                    // The message is shown once for each node written, so saving
                                    // three nodes shows three dialogs.
                                    if (isSucces)
                                    {
                                        DXMessageBox.Show("정상적으로 저장 되었습니다!", "저장", MessageBoxButton.OK, MessageBoxImage.Information);
                                    }
                                }
                            }
                            else
                            {
                                DXMessageBox.Show("중복된 데이터가 존재합니다. 다시 입력해주세요", "WARNING", MessageBoxButton.OK, MessageBoxImage.Error);               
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
                // Reloads the line list after every outcome, including the early returns and
                // exceptions above.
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
                        #region NodeSelectned

                        XPCEQUIP _item = _tv.Nodes[nItem].Content as XPCEQUIP;
                        
                        // Only rows whose EQU_Idx is set are deleted; rows added but never saved
                        // have 0 and are skipped.
                        if(_item.EQU_Idx != 0)
                        {
                            // The currently selected line and process keys are copied into the
                            // item before the delete call.
                            _item.LIN_Idx = (_tGrid.SelectedItem as XPCLINE).LIN_Idx;
                            _item.PRC_Idx = (_tGrid2.SelectedItem as XPCPROCESS).PRC_Idx;
                            int result = XProc.SetProc<XPCEQUIP>(eSP.XPCEQUIP_DEL, _item);

                            if (result == 0)
                            {
                                DXMessageBox.Show("데이터 삭제에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                                flag = false;
                                break;
                            }
                        }
                        

                        #endregion NodeSelectned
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
                GetData();
            }
        }

        private void btnExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // Both empty cases stop with a notice before any window is created.
                if (_grid.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // _tGrid2_SelectionChanged binds a List<XPCEQUIP>, which is what this cast
                // expects.
                List<XPCEQUIP> _rtn = (_grid.ItemsSource as List<XPCEQUIP>);

                if (_rtn.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // Opens a separate non-modal window that hosts the export view over the same list
                // instance bound to _grid.
                new DXWindow() { Width = 1024, Height = 768, Title = "설비 정보 - 엑셀 내보내기", Content = new Report.Excel.ExportToExcel_Equip(_rtn), WindowStartupLocation = WindowStartupLocation.CenterScreen }.Show();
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

        /// <summary>
        /// Any cell edit checks its node, so edited rows are picked up by the next save or delete
        /// without being ticked by hand.
        /// </summary>
        private void _tv_CellValueChanging(object sender, TreeListCellValueChangedEventArgs e)
        {
            e.Node.IsChecked = true;
        }

        #endregion

        /// <summary>
        /// Loads the processes of the newly selected line.
        /// </summary>
        private void _tGrid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            try
            {
                int LIN_Idx = (_tGrid.SelectedItem as XPCLINE).LIN_Idx;

                XPCPROCESS _item = new XPCPROCESS();
                _item.LIN_Idx = LIN_Idx;

                List<XPCPROCESS> list = XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, _item);

                for (int nItem = 0; nItem < list.Count; nItem++)
                {
                    list[nItem].No = (nItem + 1).ToString();
                }

                // An empty result clears both the process grid and the equipment grid, so no
                // equipment from the previously selected line stays on screen.
                if (list.Count > 0)
                {
                    _tGrid2.ItemsSource = list;
                }
                else
                {
                    _grid.ItemsSource = null;
                    _tGrid2.ItemsSource = null;
                }

                
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message);
            }
        }

        private void _tGrid2_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            try
            {
                // Both a line and a process must be selected. Otherwise the handler returns and
                // _grid keeps what it showed before.
                if (_tGrid.SelectedItem == null) return;
                int LIN_Idx = (_tGrid.SelectedItem as XPCLINE).LIN_Idx;

                if (_tGrid2.SelectedItem == null) return;
                int PRC_Idx = (_tGrid2.SelectedItem as XPCPROCESS).PRC_Idx;




                XPCEQUIP _item = new XPCEQUIP();
                _item.LIN_Idx = LIN_Idx;
                _item.PRC_Idx = PRC_Idx;

                // The filter object carries only LIN_Idx and PRC_Idx.
                List<XPCEQUIP> list = XProc.GetProc<XPCEQUIP>(eSP.XPCEQUIP_GET, _item);

                for (int nItem = 0; nItem < list.Count; nItem++)
                {
                    list[nItem].No = (nItem + 1).ToString();
                }

                _grid.ItemsSource = list;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message);
            }
        }
    }
}
