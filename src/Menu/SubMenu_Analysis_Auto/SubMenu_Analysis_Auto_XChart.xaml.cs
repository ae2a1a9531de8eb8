using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DALSARIO.Entities;
using DALSARIO.LIB;
using DALSARIO.Report.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DALSARIO.Menu.SubMenu_Analysis_Auto
{
    public partial class SubMenu_Analysis_Auto_XChart : UserControl
    {
        public SubMenu_Analysis_Auto_XChart()
        {
            InitializeComponent();

            // Both editors start at the same current minute with seconds dropped, so a search run
            // without changing them asks for a range that starts and ends at that minute.
            deStart_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            deEnd_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");

            try
            {
                // Line and item lists need no parent selection, so they load at construction;
                // process, equipment and spec lists load later from the change handlers.
                cbLine.ItemsSource = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, new XPCLINE());
                cbLine.SelectedIndex = 0;

                cbItem.ItemsSource = XProc.GetProc<XPCITEM>(eSP.XPCITEM_GET, new XPCITEM());
                cbItem.SelectedIndex = 0;
            }
            catch(Exception ex) 
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        #region ▶ 기능
        // 조회할 항목을 바르게 선택하세요
        private bool IsNullCheck()
        {
            try
            {
                // Only equipment, process and spec are checked here. Line and item are read with
                // "as" casts in btnSearch_Click, so an empty line or item selection makes the
                // search throw into its catch, which shows the error.
                if (cbEquip.SelectedItem == null)  { return false; }
                if (cbProcess.SelectedItem == null) { return false; }
                if(cbSpec.SelectedItem == null) { return false; }
            }
            catch { }

            // Reached when all three combos have a selection, and also if reading one throws,
            // since the empty catch falls through to true.
            return true;
        }

        #region ▶ 조회
        /// <summary>
        /// Builds the query entity from all five combos and both dates, then fills the limit lines,
        /// the count labels, the chart and the grid, in that order. Any exception on the way lands
        /// in the catch with its message.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                if(IsNullCheck() == false) 
                {
                    DXMessageBox.Show("조회할 항목을 바르게 선택하세요", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Clearing before the query leaves the chart blank after a failed or empty search.
                // The grid keeps its previous source, so export still sees the last successful
                // result.
                _series.Points.Clear();
                XPCDATA_XCHART entity = new XPCDATA_XCHART();

                entity.LIN_Idx = (cbLine.SelectedItem as XPCLINE).LIN_Idx;
                entity.PRC_Idx = (cbProcess.SelectedItem as XPCPROCESS).PRC_Idx;
                entity.EQU_Idx = (cbEquip.SelectedItem as XPCEQUIP).EQU_Idx;
                entity.ITM_Idx = (cbItem.SelectedItem as XPCITEM).ITM_Idx;
                entity.SPC_Idx = (cbSpec.SelectedItem as XPCSPEC).SPC_Idx;
                entity.Start_DateTime = deStart_DateTime.DateTime;
                entity.End_DateTime = deEnd_DateTime.DateTime;

                // A null result is reported as a communication failure and an empty list as no
                // matching data; both stop before any label changes.
                List<XPCDATA_XCHART> list = XProc.GetProc<XPCDATA_XCHART>(eSP.XPCDATA_TC_CHART_GET, entity);

                if (list == null)
                {
                    DXMessageBox.Show("데이터 조회에 실패했습니다. 데이터베이스와의 통신 상태가 원활하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (list.Count == 0)
                {
                    DXMessageBox.Show("해당 날짜 조건에 일치하는 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (list.Count > 0)
                {

                    // Only DATV1 is collected; the counts and the chart both use this one value
                    // per row.
                    List<double> all = new List<double>();

                    for (int i = 0; i < list.Count; i++)
                    {
                        all.Add(list[i].DATV1);
                    }

                    _series.Points.Clear();

                    #region ** Setting MinValue & MaxValue
                    // Limits come from the text boxes, not from the selected spec object, so
                    // whatever text they hold at search time is used.
                    LCLValue.Value = Convert.ToDouble(txtSPC_LCL.Text);
                    UCLValue.Value = Convert.ToDouble(txtSPC_UCL.Text);
                    CenterValue.Value = Convert.ToDouble(txtSPC_Standard.Text);

                    LSLValue.Value = Convert.ToDouble(txtSPC_LSL.Text);
                    USLValue.Value = Convert.ToDouble(txtSPC_USL.Text);


                    LCLValue_Title.Content = "LCL = " + LCLValue.Value;
                    UCLValue_Title.Content = "UCL = " + UCLValue.Value;
                    CenterValue_Title.Content = "CENTER = " + CenterValue.Value;
                    LSLValue_Title.Content = "LSL = " + LSLValue.Value;
                    USLValue_Title.Content = "USL = " + USLValue.Value;

                    // The axis is padded outward by 0.1% of each spec limit's size, so points
                    // sitting exactly on LSL or USL are not clipped. For example, LSL 10 and USL
                    // 20 give a range of 9.99 to 20.02, and LSL -10 gives -10.01. The padding
                    // scales with the limit itself, so a limit of zero gets no padding.
                    RangeValue.MinValue = (double)LSLValue.Value - Math.Abs((double)LSLValue.Value) * 0.001;
                    RangeValue.MaxValue = (double)USLValue.Value + Math.Abs((double)USLValue.Value) * 0.001;  
                    #endregion

                    #region ** Report
                    x_count.Content = all.Count().ToString();
                    // The OK range is inclusive while the over counts use strict comparisons, so a
                    // value exactly on LSL or USL counts as OK and in neither over count. The
                    // limit text is parsed again for each value.
                    x_okCount.Content = all.Where(cnt => cnt >= Convert.ToDouble(txtSPC_LSL.Text) && cnt <= Convert.ToDouble(txtSPC_USL.Text)).Count();
                    x_lslOver.Content = all.Where(cnt => cnt < Convert.ToDouble(txtSPC_LSL.Text)).Count();
                    x_uslOver.Content = all.Where(cnt => cnt > Convert.ToDouble(txtSPC_USL.Text)).Count();
                    // These control-limit counts are independent of the spec-limit counts above,
                    // so one value can be counted in more than one label.
                    x_lclOver.Content = all.Where(cnt => cnt < Convert.ToDouble(txtSPC_LCL.Text)).Count();
                    x_uclOver.Content = all.Where(cnt => cnt > Convert.ToDouble(txtSPC_UCL.Text)).Count();
                    // Share within LSL..USL, divided by the total read back from x_count's text;
                    // 45 of 50 values gives "90.00 %". The total is never zero here because an
                    // empty list returned earlier.
                    x_ok_Standard.Content = ((((Convert.ToDouble(all.Where(cnt => cnt >= Convert.ToDouble(txtSPC_LSL.Text) && cnt <= Convert.ToDouble(txtSPC_USL.Text)).Count())) / Convert.ToDouble(x_count.Content.ToString())) * 100)).ToString("F2") + " %";
                    // Same percentage over the inclusive LCL..UCL range, so it can differ from the
                    // one above when control and spec limits differ.
                    x_ok_Spec.Content = ((((Convert.ToDouble(all.Where(cnt => cnt >= Convert.ToDouble(txtSPC_LCL.Text) && cnt <= Convert.ToDouble(txtSPC_UCL.Text)).Count())) / Convert.ToDouble(x_count.Content.ToString())) * 100)).ToString("F2") + " %";
                    #endregion

                    DrawChart(list);
                    
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        /// <summary>
        /// Each row becomes a point whose argument is its 1-based position as text, so the x axis
        /// shows sample order, not time. Three rows give arguments "1", "2" and "3", and the same
        /// numbers are written into each row's No. Exceptions are swallowed, leaving any points
        /// already added.
        /// </summary>
        private void DrawChart(List<XPCDATA_XCHART> list)
        {
            try
            {
                for (int index = 0; index < list.Count; index++)
                {
                    SeriesPoint point = new SeriesPoint();
                    point.Argument = (index + 1).ToString();
                    point.Value = list[index].DATV1;

                    list[index].No = (index + 1).ToString();

                    _series.Points.Add(point);
                }

                // The same list instance becomes the grid source; the export handler casts it back
                // to this list type.
                _grid.ItemsSource = list;
            }
            catch { }
        }

        /// <summary>
        /// Exports whatever the grid holds, so nothing can be exported before the first successful
        /// search.
        /// </summary>
        private void btnExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_grid.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // A source of another type makes this cast null, and Count then throws into the
                // catch.
                List<XPCDATA_XCHART> list = _grid.ItemsSource as List<XPCDATA_XCHART>;

                if (list.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }


                // Show returns at once, so the window is not modal and several export windows can
                // be open together.
                DXWindow window = new DXWindow()
                {
                    Width = 1200,
                    Height = 768,
                    Title = "SPC X Chart - 엑셀 내보내기",
                    Content = new ExportToExcel_X(list),
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                };
                window.Show();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(String.Format("Exception : {0}", ex.Message));
            }

        }

        #region▶ Method
        /// <summary>
        /// The source is nulled first, so when the line cast or the query throws, the combo stays
        /// empty rather than keeping the previous line's processes.
        /// </summary>
        private void GetComboBoxListProcess()
        {
            try
            {
                cbProcess.ItemsSource = null;
                cbProcess.ItemsSource = XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, new XPCPROCESS() { LIN_Idx = (cbLine.SelectedItem as XPCLINE).LIN_Idx });
            }
            catch { }
        }

        /// <summary>
        /// Needs both a line and a process; it runs on process changes, not directly on line
        /// changes.
        /// </summary>
        private void GetComboBoxListEquip()
        {
            try
            {
                cbEquip.ItemsSource = null;
                cbEquip.ItemsSource = XProc.GetProc<XPCEQUIP>(eSP.XPCEQUIP_GET, new XPCEQUIP() { LIN_Idx = (cbLine.SelectedItem as XPCLINE).LIN_Idx, PRC_Idx = (cbProcess.SelectedItem as XPCPROCESS).PRC_Idx });
            }
            catch { }
        }

        /// <summary>
        /// Runs when cbModel changes, but no model value is passed, so the reloaded list is the
        /// same unfiltered query the constructor runs.
        /// </summary>
        private void GetComboBoxListItem()
        {
            try
            {
                cbItem.ItemsSource = null;
                // Reloads the item list, as the constructor fills it; the search casts
                // cbItem.SelectedItem to XPCITEM.
                cbItem.ItemsSource = XProc.GetProc<XPCITEM>(eSP.XPCITEM_GET, new XPCITEM());
            }
            catch {}
        }

        /// <summary>
        /// Specs are filtered by the selected item only, not by line, process or equipment.
        /// </summary>
        private void GetComboBoxListSpec()
        {
            try
            {
                cbSpec.ItemsSource = null;
                cbSpec.ItemsSource = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC() { ITM_Idx = (cbItem.SelectedItem as XPCITEM).ITM_Idx});
            }
            catch { }
        }
        #endregion

        #region▶ Event
        /// <summary>
        /// Line changes reload processes, whose change then reloads equipment.
        /// </summary>
        private void cbLine_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            GetComboBoxListProcess();
        }

        private void cbProcess_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            GetComboBoxListEquip();
        }

        private void cbModel_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            GetComboBoxListItem();
        }

        /// <summary>
        /// Item changes reload specs, whose change then fills the limit text boxes.
        /// </summary>
        private void cbItem_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            GetComboBoxListSpec();
        }

        /// <summary>
        /// Queries the spec again by its SPC_Idx and copies its standard and four limits into the
        /// text boxes that the search parses.
        /// </summary>
        private void cbSpec_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                // An item change clears the selection; a picked spec fills the limits again.
                if (cbSpec.SelectedItem == null) return;
                XPCSPEC entity = new XPCSPEC();

                entity.SPC_Idx = (cbSpec.SelectedItem as XPCSPEC).SPC_Idx;

                // Only the first returned row is used. An empty result throws on list[0], which
                // the catch shows.
                List<XPCSPEC> list = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, entity);

                txtSPC_Standard.Text = list[0].SPC_Standard.ToString();
                txtSPC_LCL.Text = list[0].SPC_LCL.ToString();
                txtSPC_LSL.Text = list[0].SPC_LSL.ToString();
                txtSPC_UCL.Text = list[0].SPC_UCL.ToString();
                txtSPC_USL.Text = list[0].SPC_USL.ToString();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
        #endregion
    }
}
