/*
 * Draws an X-bar and R control chart pair, with matching tables, for the measurements of one line,
 * process, equipment, item and spec over a date range. Cascading combo handlers fill the choices:
 * a line loads its processes, a process loads its equipment, an item loads its specs, and a picked
 * spec writes its limits into the limit text boxes. The search button checks the selections and
 * fetches rows through LIB.XProc.GetProc. It then reads the limits back from those text boxes to
 * draw the limit lines and axis ranges, groups the rows by day, and hands the daily averages and
 * ranges to DrawChartX and DrawChartR. The export button reuses the lists those two methods bound
 * to the grids.
 */
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;
using DALSARIO.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DALSARIO.Menu.SubMenu_Analysis_Auto
{
    /// <summary>
    /// SubMenu_Analysis_Auto_XRChart.xaml에 대한 상호 작용 논리입니다.
    /// </summary>
    public partial class SubMenu_Analysis_Auto_XRChart : UserControl
    {
        /// <summary>
        /// Both date editors start at the current minute, so the two bounds are equal until the
        /// user changes one. Only the line and item combos are loaded here and set to their first
        /// entry; the process, equipment and spec combos are filled by the change handlers further
        /// down.
        /// </summary>
        public SubMenu_Analysis_Auto_XRChart()
        {
            InitializeComponent();
            deStart_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            deEnd_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");

            // If the line query throws, the error box appears and the item query is not attempted,
            // leaving the item combo empty.
            try
            {
                cbLine.ItemsSource = LIB.XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, new XPCLINE());
                cbLine.SelectedIndex = 0;

                cbItem.ItemsSource = LIB.XProc.GetProc<XPCITEM>(eSP.XPCITEM_GET, new XPCITEM());
                cbItem.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns false when equipment, process or spec has no selection; line and item are not
        /// checked here. Any exception inside is swallowed and the method falls through to true.
        /// </summary>
        private bool IsNullCheck()
        {
            try
            {
                if (cbEquip.SelectedItem == null) { return false; }
                if (cbProcess.SelectedItem == null) { return false; }
                if (cbSpec.SelectedItem == null) { return false; }
            }
            catch { }

            return true;
        }

        /// <summary>
        /// 차트 출력 버튼
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsNullCheck() == false)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("조회할 항목을 바르게 선택하세요", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // The grids and both series are emptied before the query. A search that stops on
                // an error or finds no data therefore leaves the charts blank and the grids null,
                // and the export button treats null grids as nothing to export.
                _gridX.ItemsSource = null;
                _gridR.ItemsSource = null;

                _seriesX.Points.Clear();
                _seriesR.Points.Clear();

                // The query carries the index of each selected combo row and the two date editor
                // values. An `as` cast yields null when a combo holds no row, and reading an index
                // from null throws into the catch at the end.
                XPCDATA_XCHART pc = new XPCDATA_XCHART();
                pc.LIN_Idx = (cbLine.SelectedItem as XPCLINE).LIN_Idx;
                pc.PRC_Idx = (cbProcess.SelectedItem as XPCPROCESS).PRC_Idx;
                pc.EQU_Idx = (cbEquip.SelectedItem as XPCEQUIP).EQU_Idx;
                pc.ITM_Idx = (cbItem.SelectedItem as XPCITEM).ITM_Idx;
                pc.SPC_Idx = (cbSpec.SelectedItem as XPCSPEC).SPC_Idx;
                pc.Start_DateTime = deStart_DateTime.DateTime;
                pc.End_DateTime = deEnd_DateTime.DateTime;

                List<XPCDATA_XCHART> ret = LIB.XProc.GetProc<XPCDATA_XCHART>(eSP.XPCDATA_TC_CHART_GET, pc);

                // A null list is read as a failed database call and an empty list as no rows in
                // the date range; both stop before any chart is drawn.
                if (ret == null)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패했습니다. 데이터베이스와의 통신 상태가 원활하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (ret.Count == 0)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("해당 날짜 조건에 일치하는 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (ret.Count > 0)
                {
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

                    // The axis is padded outward by 0.1% of each spec limit's size so the LSL and
                    // USL lines are not drawn outside the chart. For example, an LSL of 10 and a
                    // USL of 20 give an axis from 9.99 to 20.02, and an LSL of -10 gives -10.01.
                    RangeValue.MinValue = (double)LSLValue.Value - Math.Abs((double)LSLValue.Value) * 0.001;
                    RangeValue.MaxValue = (double)USLValue.Value + Math.Abs((double)USLValue.Value) * 0.001;

                    // The R chart's lines are derived from the same five limits. With LSL 10, LCL
                    // 12, standard 15, UCL 18 and USL 20, gap is 10. USL becomes 20 - 15 + 10 =
                    // 15, UCL 18 - 15 + 10 = 13, center 10, LCL 15 - 10 = 5 and LSL 15 - 12 = 3.
                    double gap = (Convert.ToDouble(txtSPC_USL.Text) - Convert.ToDouble(txtSPC_LSL.Text));

                    USLValueR.Value = Convert.ToDouble(txtSPC_USL.Text) - Convert.ToDouble(txtSPC_Standard.Text) + gap;
                    UCLValueR.Value = Convert.ToDouble(txtSPC_UCL.Text) - Convert.ToDouble(txtSPC_Standard.Text) + gap;
                    CenterValueR.Value = gap;
                    LCLValueR.Value = Convert.ToDouble(txtSPC_Standard.Text) - Convert.ToDouble(txtSPC_LSL.Text);
                    LSLValueR.Value = Convert.ToDouble(txtSPC_Standard.Text) - Convert.ToDouble(txtSPC_LCL.Text);

                    // These titles use three decimals, so the example's USL reads "USL = 15.000";
                    // the X titles above use default double formatting.
                    USLValue_TitleR.Content = "USL = " + Convert.ToDouble(USLValueR.Value).ToString("F3");
                    UCLValue_TitleR.Content = "UCL = " + Convert.ToDouble(UCLValueR.Value).ToString("F3");
                    CenterValue_TitleR.Content = "CENTER = " + Convert.ToDouble(CenterValueR.Value).ToString("F3");
                    LCLValue_TitleR.Content = "LCL = " + Convert.ToDouble(LCLValueR.Value).ToString("F3");
                    LSLValue_TitleR.Content = "LSL = " + Convert.ToDouble(LSLValueR.Value).ToString("F3");

                    // This padding multiplies the value itself rather than its absolute size: an
                    // LSL of 3 and a USL of 15 give an axis from 2.997 to 15.015. DrawChartR may
                    // widen this range afterwards.
                    RangeValueR.MinValue = (double)LSLValueR.Value - ((double)LSLValueR.Value) * 0.001;
                    RangeValueR.MaxValue = (double)USLValueR.Value + ((double)USLValueR.Value) * 0.001;

                    // Each row becomes a day string plus its DATV1 value. The time of day is
                    // dropped, and a row without a creation time gets a null day.
                    List<SubMenu_Analysis.XRList> ret_src = new List<SubMenu_Analysis.XRList>();
                    for (int i = 0; i < ret.Count; i++)
                    {
                        ret_src.Add(new SubMenu_Analysis.XRList() { Argument = ret[i].DAT_CreateDT?.ToString("yyyy-MM-dd"), Value = ret[i].DATV1 });
                    }

                    // The yyyy-MM-dd strings sort in calendar order, and the default string
                    // comparer puts null days first. The grouping loop below needs this order,
                    // because it only merges a row with the row just before it.
                    ret_src = ret_src.OrderBy(m => m.Argument).ToList();

                    List<SubMenu_Analysis.XRList> ret_new = new List<SubMenu_Analysis.XRList>();
                    List<SubMenu_Analysis.XRList> ret_new_R = new List<SubMenu_Analysis.XRList>();
                    List<double> param = new List<double>();
                    // Walks the sorted rows, collecting values in param until the day changes. It
                    // then writes one X row with the day's mean and one R row with max minus min,
                    // both numbered from 1 and carrying the day's sample count. For example, day A
                    // with 5 and 7 and day B with 6 give X values 6 and 6 and R values 2 and 0; a
                    // day with one sample always has range 0.
                    for (int i = 0; i < ret_src.Count; i++)
                    {
                        if (i == 0)
                        {
                            param.Add(ret_src[i].Value);
                        }
                        else
                        {
                            if (ret_src[i - 1].Argument != ret_src[i].Argument)
                            {
                                ret_new.Add(new SubMenu_Analysis.XRList() { No = (ret_new.Count + 1).ToString(), Argument = ret_src[i - 1].Argument, Value = param.Average(), Count = param.Count });
                                ret_new_R.Add(new SubMenu_Analysis.XRList() { No = (ret_new_R.Count + 1).ToString(), Argument = ret_src[i - 1].Argument, Value = param.Max() - param.Min(), Count = param.Count });
                                param.Clear();
                            }

                            param.Add(ret_src[i].Value);
                        }

                        // The last row closes its day here, because no later row exists to trigger
                        // the day-change branch. With a single row, this branch and the i == 0
                        // branch both run.
                        if (i == ret_src.Count - 1)
                        {
                            ret_new.Add(new SubMenu_Analysis.XRList() { No = (ret_new.Count + 1).ToString(), Argument = ret_src[i].Argument, Value = param.Average(), Count = param.Count });
                            ret_new_R.Add(new SubMenu_Analysis.XRList() { No = (ret_new_R.Count + 1).ToString(), Argument = ret_src[i].Argument, Value = param.Max() - param.Min(), Count = param.Count });
                            param.Clear();
                        }
                    }

                    // Both lists hold the same days in the same order, with matching No values.
                    DrawChartX(ret_new);
                    DrawChartR(ret_new_R);
                }
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds one chart point per day and binds the same list to the X grid. The point argument
        /// carries a leading apostrophe, while the grid shows the day unchanged. Points are
        /// appended, so the caller clears _seriesX first, as btnSearch_Click does.
        /// </summary>
        private void DrawChartX(List<SubMenu_Analysis.XRList> ret)
        {
            try
            {
                for (int i = 0; i < ret.Count; i++)
                {
                    SeriesPoint sp = new SeriesPoint();
                    sp.Argument = "'" + ret[i].Argument;
                    sp.Value = ret[i].Value;
                    _seriesX.Points.Add(sp);
                }

                _gridX.ItemsSource = ret;
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Works like DrawChartX for the range series, then widens the R axis when a daily range
        /// falls outside the limit lines.
        /// </summary>
        private void DrawChartR(List<SubMenu_Analysis.XRList> ret)
        {
            try
            {
                for (int i = 0; i < ret.Count; i++)
                {
                    SeriesPoint sp = new SeriesPoint();
                    sp.Argument = "'" + ret[i].Argument;
                    sp.Value = ret[i].Value;
                    _seriesR.Points.Add(sp);
                }

                // An out-of-limit range moves the axis end to that exact value, without padding: a
                // USL line at 15 and a largest range of 17 set the maximum to 17. Max and Min
                // throw on an empty list, which the catch would report; btnSearch_Click always
                // passes at least one day.
                if (ret.Select(m => m.Value).Max() > Convert.ToDouble(USLValueR.Value))
                {
                    RangeValueR.MaxValue = ret.Select(m => m.Value).Max();
                }

                if (ret.Select(m => m.Value).Min() < Convert.ToDouble(LSLValueR.Value))
                {
                    RangeValueR.MinValue = ret.Select(m => m.Value).Min();
                }

                _gridR.ItemsSource = ret;
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Export needs both grids bound by a completed search. btnSearch_Click sets the grids to
        /// null before querying, so a search that got past the selection check but drew nothing
        /// blocks export.
        /// </summary>
        private void btnExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_gridX.ItemsSource == null || _gridR.ItemsSource == null)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // The casts expect the List instances bound by DrawChartX and DrawChartR. Any
                // other source type gives null, and reading Count then throws into the catch.
                List<SubMenu_Analysis.XRList> dt_x = _gridX.ItemsSource as List<SubMenu_Analysis.XRList>;
                List<SubMenu_Analysis.XRList> dt_r = _gridR.ItemsSource as List<SubMenu_Analysis.XRList>;

                if (dt_x.Count == 0 || dt_r.Count == 0)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // The export view receives the same list objects the grids show, in a separate
                // 1024 by 768 window opened without blocking this control.
                DevExpress.Xpf.Core.DXWindow window = new DevExpress.Xpf.Core.DXWindow();
                window.Width = 1024;
                window.Height = 768;
                window.Title = "SPC X Bar R Chart - 엑셀 내보내기";
                window.Content = new Report.Excel.ExportToExcel_XR(dt_x, dt_r);
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                window.Show();
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(String.Format("Exception : {0}", ex.Message));
            }
        }

        #region 공정, 설비 선택
        /// <summary>
        /// Loads the processes for the selected line. With no line selected the cast gives null,
        /// reading LIN_Idx throws, and the error box appears with the process list left empty.
        /// </summary>
        private void GetComboBoxListProcess()
        {
            try
            {
                cbProcess.ItemsSource = null;
                cbProcess.ItemsSource = LIB.XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, new XPCPROCESS() { LIN_Idx = (cbLine.SelectedItem as XPCLINE).LIN_Idx });
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void GetComboBoxListEquip()
        {
            try
            {
                cbEquip.ItemsSource = null;
                // Equipment is filtered by both the selected line and process; a line change
                // clears the process selection, and equipment waits for a process.
                if (cbProcess.SelectedItem == null) return;
                // The selected line is read here as well, so a process selection with no line
                // selected throws into the catch.
                cbEquip.ItemsSource = LIB.XProc.GetProc<XPCEQUIP>(eSP.XPCEQUIP_GET, new XPCEQUIP() { LIN_Idx = (cbLine.SelectedItem as XPCLINE).LIN_Idx, PRC_Idx = (cbProcess.SelectedItem as XPCPROCESS).PRC_Idx });
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// A model change reloads items through this method with a fresh XPCITEM whose fields are
        /// not assigned here, so the list does not follow the model choice.
        /// </summary>
        private void GetComboBoxListItem()
        {
            try
            {
                cbItem.ItemsSource = null;
                // The item combo is reloaded with item rows, as the constructor fills it.
                cbItem.ItemsSource = LIB.XProc.GetProc<XPCITEM>(eSP.XPCITEM_GET, new XPCITEM());
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void GetComboBoxListSpec()
        {
            try
            {
                cbSpec.ItemsSource = null;
                // Specs are filtered by the selected item; a model change clears it, and specs
                // wait for an item.
                if (cbItem.SelectedItem == null) return;
                cbSpec.ItemsSource = LIB.XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC() { ITM_Idx = (cbItem.SelectedItem as XPCITEM).ITM_Idx });
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region 콤보박스 Edit 이벤트..

        /// <summary>
        /// The handlers form two chains: line loads processes and process loads equipment, while
        /// model loads items, item loads specs and spec fills the limit boxes. An equipment change
        /// triggers nothing.
        /// </summary>
        private void cbLine_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            GetComboBoxListProcess();
        }

        private void cbProcess_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            GetComboBoxListEquip();
        }

        private void cbModel_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            GetComboBoxListItem();
        }

        private void cbEquip_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {

        }

        private void cbItem_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            GetComboBoxListSpec();
        }

        /// <summary>
        /// Looks the spec up again by its index and copies the first returned row's five limits
        /// into the text boxes that btnSearch_Click parses. An empty result makes ret[0] throw, and
        /// the boxes keep their previous limits.
        /// </summary>
        private void cbSpec_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                // An item change clears the selection; a picked spec fills the limits again.
                if (cbSpec.SelectedItem == null) return;
                XPCSPEC pc = new XPCSPEC();
                pc.SPC_Idx = (cbSpec.SelectedItem as XPCSPEC).SPC_Idx;

                List<XPCSPEC> ret = LIB.XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, pc);

                txtSPC_Standard.Text = ret[0].SPC_Standard.ToString();
                txtSPC_LCL.Text = ret[0].SPC_LCL.ToString();
                txtSPC_LSL.Text = ret[0].SPC_LSL.ToString();
                txtSPC_UCL.Text = ret[0].SPC_UCL.ToString();
                txtSPC_USL.Text = ret[0].SPC_USL.ToString();
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
    }
}
