/*
 * Lists, adds, edits, saves and deletes the common codes of type "UNIT" in a DevExpress tree list,
 * and can export the loaded list to Excel. Every reload goes through GetData, which clears the
 * grid, shows the loading panel and starts a background worker that only pauses. The query itself
 * runs in the worker's completion handler, which numbers the rows before binding them. Save and
 * delete act on checked nodes, stop at the first stored-procedure call that returns 0, and always
 * reload afterwards.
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
    /// <summary>
    /// SubMenu_ComCode_Unit.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_ComCode_Unit : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Used only as a delay; the completion handler does the actual query.
        /// </summary>
        BackgroundWorker bw;

        /// <summary>
        /// Sent as COM_Type on both query and save, so the screen reads and writes only this one
        /// code type.
        /// </summary>
        private string _type = "UNIT";

        public SubMenu_ComCode_Unit()
        {
            InitializeComponent();

            bw = new System.ComponentModel.BackgroundWorker();
            bw.DoWork += new System.ComponentModel.DoWorkEventHandler(Bw_DoWork);
            bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(Bw_RunWorkerCompleted);

            // Runs after the worker handlers are attached; without the completion handler, the
            // initial load would never query.
            GetData();
        }

        private void Bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // This is the worker's only work: a pause off the UI thread.
            Thread.Sleep(300);
        }

        /// <summary>
        /// The worker was created on the UI thread, so this handler runs there, and it can set grid
        /// properties directly.
        /// </summary>
        private void Bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                DALSARIO.Entities.XPCCODE XParam = new DALSARIO.Entities.XPCCODE();
                XParam.COM_Type = _type;

                List<DALSARIO.Entities.XPCCODE> XList = DALSARIO.LIB.XProc.GetProc<DALSARIO.Entities.XPCCODE>(eSP.XPCCODE_GET, XParam);
                // Overwrites any returned No with the row position, so three rows become "1", "2"
                // and "3".
                for (int n = 0; n < XList.Count; n++)
                {
                    XList[n].No = (n + 1).ToString();
                }
                _grid.ItemsSource = XList;
                _grid.ShowLoadingPanel = false;
            }
            catch (System.Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);

                // The grid stays null after a failed query because GetData already cleared it.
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
            // While a load is pending, ItemsSource is null, so the Excel export refuses to run.
            _grid.ItemsSource = null;
            _grid.ShowLoadingPanel = true;

            // A load still within its pause queries afterwards, so it serves this call too.
            if (!bw.IsBusy) bw.RunWorkerAsync();
        }
        #endregion

        #region [데이터 업무]
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts checked, so the next save includes the new row.
                TreeListNode node = new TreeListNode() { IsChecked = true };
                // With 5 nodes, the new one gets No "6" even though it is inserted at the top; the
                // reload after a save renumbers the rows. COM_Idx keeps its default, which delete
                // treats as never saved.
                node.Content = new DALSARIO.Entities.XPCCODE() { No = (_tv.Nodes.Count + 1).ToString() };

                _tv.Nodes.Insert(0, node);
            }
            catch (System.Exception ex) { }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Moves focus across rows and cells, which takes it off any cell being edited
                // before node contents are read.
                _tv.MoveFirstRow();
                _tv.MoveLastRow();
                _tv.MoveNextCell();
                _tv.MovePrevCell();

                bool isSave = true;

                for (int n = 0; n < _tv.Nodes.Count; n++)
                {

                    if (_tv.Nodes[n].IsChecked == true)
                    {
                        DALSARIO.Entities.XPCCODE XParam = _tv.Nodes[n].Content as DALSARIO.Entities.XPCCODE;
                        // Overwrites the type and clears the memo on every checked row before it
                        // is sent.
                        XParam.COM_Type = _type;
                        XParam.COM_Memo = "";

                        // A result of 0 counts as failure: rows saved earlier in the loop stay
                        // saved, the loop stops, and the success message is suppressed.
                        if (DALSARIO.LIB.XProc.SetProc<DALSARIO.Entities.XPCCODE>(eSP.XPCCODE_SET, XParam) == 0)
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
                // Runs on success, failure or exception, so checked rows that were not saved are
                // discarded by the reload.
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
                        // Rows with COM_Idx 0 are skipped without a call; they disappear only
                        // through the reload.
                        if ((_tv.Nodes[n].Content as DALSARIO.Entities.XPCCODE).COM_Idx != 0)
                        {
                            DALSARIO.Entities.XPCCODE XParam = _tv.Nodes[n].Content as DALSARIO.Entities.XPCCODE;
                            if (DALSARIO.LIB.XProc.SetProc<DALSARIO.Entities.XPCCODE>(eSP.XPCCODE_DEL, XParam) == 0)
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
        private void btnExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_grid.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // Loaded data is bound as a List of XPCCODE, so this cast matches what the
                // completion handler sets.
                List<DALSARIO.Entities.XPCCODE> _rtn = (_grid.ItemsSource as List<DALSARIO.Entities.XPCCODE>);

                if (_rtn.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // Opens a non-modal window that receives the bound list itself.
                new DXWindow() { Width = 1024, Height = 768, Title = "단위 정보 - 엑셀 내보내기", Content = new Report.Excel.ExportToExcel_Unit(_rtn), WindowStartupLocation = WindowStartupLocation.CenterScreen }.Show();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show($"Exception : {ex.Message}");
            }
        }
        #endregion

        private void btnSearch_Click(object sender, EventArgs e)
        {
            GetData();
        }

        private void _tv_CellValueChanging(object sender, DevExpress.Xpf.Grid.TreeList.TreeListCellValueChangedEventArgs e)
        {
            // Any cell edit checks its node, so btnSave_Click picks up edited rows without manual
            // checking.
            e.Node.IsChecked = true;
        }
    }
}
