/*
 * Shows an SPC range chart page for measurement data. A chain of combo loaders fills each box from
 * the box before it: line, then process, then equipment, and model, then item, then spec. The spec
 * handler copies that spec's center, control and spec limits into text boxes. The search button
 * queries measurements for the chosen equipment, item, spec and date span, reads the limits back
 * from those text boxes, and splits the rows into consecutive groups of the group-count size.
 * DrawChart then plots one summary row per group and binds the grid, and the export button opens
 * that grid list in an Excel export window.
 */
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

namespace DALSARIO.Menu.SubMenu_Analysis
{
    /// <summary>
    /// SubMenu_Analysis_RChart.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_Analysis_RChart : UserControl
    {
        /// <summary>
        /// Both date editors start on today, so a first search covers one day. Line and model lists
        /// load with their first entry selected. If the line lookup throws, the model lookup is
        /// skipped and one message reports the failure.
        /// </summary>
        public SubMenu_Analysis_RChart()
        {
            InitializeComponent();

            deStart_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd");
            deEnd_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd");

            #region [ LINE 데이터 조회 ]
            try
            {
                cbLine.ItemsSource = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, new XPCLINE());
                cbLine.SelectedIndex = 0;

                // Selecting the first model loads the items, and through them the specs.
                cbModel.ItemsSource = XProc.GetProc<XPCMODEL>(eSP.XPCMODEL_GET, new XPCMODEL());
                cbModel.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다." + "\nERROR MSG: " + ex.Message, "ERROR",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            #endregion
        }

        #region [ 데이터 조회 Click ]
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing the series and the grid first means a failed or empty search leaves
                // nothing from the previous run on screen, and export then reports no data.
                _series.Points.Clear();
                _grid.ItemsSource = null;

                XPCDATA_XCHART param = new XPCDATA_XCHART();
                // An empty combo selection makes this a null dereference. The exception is
                // shown by the catch at the end of the method.
                param.EQU_Idx = (cbEquip.SelectedItem as XPCEQUIP).EQU_Idx;
                param.ITM_Idx = (cbItem.SelectedItem as XPCSPEC).ITM_Idx;
                param.SPC_Idx = (cbSpec.SelectedItem as XPCSPEC).SPC_Idx;
                param.Start_DateTime = deStart_DateTime.DateTime;
                // For an end date held at midnight, adding 86399 seconds gives 23:59:59 of that
                // day, so rows from the whole end date fall inside the span.
                param.End_DateTime = deEnd_DateTime.DateTime.AddSeconds(86399);



                List<XPCDATA_XCHART> ret = XProc.GetProc<XPCDATA_XCHART>(eSP.XPCDATA_TC_CHART_GET, param);

                // A null result is reported as a database communication failure, separate from an
                // empty list, which means no rows matched the span.
                if (ret == null)
                {
                    DXMessageBox.Show("데이터 조회에 실패했습니다. 데이터베이스와의 통신 상태가 원활하지 않습니다.",
                        "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else if (ret.Count == 0)
                {
                    DXMessageBox.Show("해당 날짜 조건에 일치하는 데이터가 존재하지 않습니다.", "알림",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else if (ret.Count > 0)
                {
                    /// USLValue ~ LSLValue 정보를 설정해준다.
                    USLValue.Value = Convert.ToDouble(txtSPC_USL.Text);
                    // These limits, like USL above, come from the text boxes rather than the spec
                    // record, so they hold whatever the spec handler last wrote or the user typed.
                    // Text that is not a number throws, and the catch shows it.
                    UCLValue.Value = Convert.ToDouble(txtSPC_UCL.Text);
                    CenterValue.Value = Convert.ToDouble(txtSPC_Standard.Text);
                    LCLValue.Value = Convert.ToDouble(txtSPC_LCL.Text);
                    LSLValue.Value = Convert.ToDouble(txtSPC_LSL.Text);

                    USLValue_Title.Content = "USL = " + USLValue.Value;
                    UCLValue_Title.Content = "UCL = " + UCLValue.Value;
                    CenterValue_Title.Content = "CENTER = " + CenterValue.Value;
                    LCLValue_Title.Content = "LCL = " + LCLValue.Value;
                    LSLValue_Title.Content = "LSL = " + LSLValue.Value;

                    /// 차트 범위를 LSL ~ USL 기준으로 설정해줌.
                    RangeValue.MinValue = LSLValue.Value;
                    // The axis starts at LSL to USL; DrawChart widens either end if a group value
                    // falls outside.
                    RangeValue.MaxValue = USLValue.Value;

                    r_count.Content = ret.Count.ToString();
                    r_groupcount.Content = txtSPC_GroupCount.Text.ToString();
                    r_center.Content = txtSPC_Standard.Text.ToString();
                    r_lcl.Content = txtSPC_LCL.Text.ToString();
                    r_ucl.Content = txtSPC_UCL.Text.ToString();
                    r_lsl.Content = txtSPC_LSL.Text.ToString();
                    r_usl.Content = txtSPC_USL.Text.ToString();

                    // These three labels summarise DATV1 over every returned row, not over the
                    // groups.
                    r_max.Content = ret.Select(m => m.DATV1).Max().ToString();
                    r_min.Content = ret.Select(m => m.DATV1).Min().ToString();
                    r_average.Content = ret.Select(m => m.DATV1).Average().ToString();

                    #region [ R-Chart Data 등록 ]
                    List<XPCDATA_RCHART> RCharts = new List<XPCDATA_RCHART>();
                    int no = 1;
                    // Convert.ToInt32 throws on non-integer text. The catch below then shows it,
                    // and the chart stays empty.
                    int gcnum = Convert.ToInt32(txtSPC_GroupCount.Text);

                    #region [ Group Count = 1 -> 그룹핑 없이 데이터별 최대/최소값 처리. ]
                    // This branch tests the text, not gcnum, so text such as "01" parses to 1 but
                    // takes the grouping branch. That branch then builds one-row groups with the
                    // same values.
                    if (txtSPC_GroupCount.Text == "1")
                    {
                        for (int i = 0; i < ret.Count; i++)
                        {
                            XPCDATA_RCHART item = new XPCDATA_RCHART();
                            item.No = no.ToString();
                            // With gcnum 1 the label reads like "3 - 3" for the third row.
                            item.Gugan = (i + 1).ToString() +
                                " - " + (i + gcnum).ToString();
                            // With one row per point, max, min and Gugan_R all equal the raw
                            // value.
                            item.Gugan_Max = ret[i].DATV1;
                            item.Gugan_Min = ret[i].DATV1;
                            item.Gugan_R = ret[i].DATV1;
                            item.LCL = Convert.ToDouble(LCLValue.Value);
                            item.UCL = Convert.ToDouble(UCLValue.Value);
                            item.LSL = Convert.ToDouble(LSLValue.Value);
                            item.USL = Convert.ToDouble(USLValue.Value);

                            RCharts.Add(item);

                            no++;
                        }
                    }
                    #endregion
                    
                    #region [ Group Count > 1 -> 그룹핑 하여 그룹별 최대/최소값 처리. ]
                    else
                    {
                        // i advances by gcnum at the end of each pass, so each group takes the
                        // next gcnum rows in query order.
                        for (int i = 0; i < ret.Count;)
                        {
                            XPCDATA_RCHART item = new XPCDATA_RCHART();
                            item.No = no.ToString();
                            item.Gugan = (i + 1).ToString() +
                                " - " + (i + gcnum).ToString();

                            List<double> values = new List<double>();
                            // The bound check lets the last group be short. With 10 rows and gcnum
                            // 4, the groups cover rows 1-4, 5-8 and 9-10. The third pass adds
                            // indexes 8 and 9, and because index 9 is the last row, its label
                            // changes from "9 - 12" to "9 - 10".
                            for (int j = 0; j < gcnum; j++)
                            {
                                if ((i + j) < ret.Count)
                                {
                                    values.Add(ret[i + j].DATV1);
                                    if ((i + j) == ret.Count - 1)
                                    {
                                        item.Gugan = (i + 1).ToString() + " - " + ret.Count.ToString();
                                    }
                                }
                            }

                            // Gugan_R is the mean of the group's values, and it is what DrawChart
                            // plots. A group count of zero or less leaves values empty, so Max
                            // throws here and the catch reports it before i could stop advancing.
                            item.Gugan_Max = values.Max();
                            item.Gugan_Min = values.Min();
                            item.Gugan_R = values.Average();
                            item.LCL = Convert.ToDouble(LCLValue.Value);
                            item.UCL = Convert.ToDouble(UCLValue.Value);
                            item.LSL = Convert.ToDouble(LSLValue.Value);
                            item.USL = Convert.ToDouble(USLValue.Value);

                            RCharts.Add(item);

                            no++;
                            i = i + gcnum;
                        }
                    }
                    #endregion

                    // RCharts holds at least one row here, since ret had at least one.
                    DrawChart(RCharts);

                    #endregion
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region [ 차트 ~ 그리드 데이터 바인딩 Method ]
        /// <summary>
        /// Plots one point per summary row, with arguments numbered from 1 in list order and
        /// Gugan_R as the value, then binds the same list to the grid. The empty catch swallows any
        /// error. If it fires before the binding, the grid keeps the null set by btnSearch_Click,
        /// so export reports no data.
        /// </summary>
        private void DrawChart(List<XPCDATA_RCHART> ret)
        {
            try
            {
                for (int i = 0; i < ret.Count; i++)
                {
                    SeriesPoint sp = new SeriesPoint();
                    sp.Argument = (i + 1).ToString();
                    sp.Value = ret[i].Gugan_R;

                    _series.Points.Add(sp);
                }

                /// 데이터 최대값 / 최소값이 USLValue / LSLValue 범위를 벗어날 시 해당 데이터 최대/최소값으로 범위 조정해줌.
                if(ret.Select(m=>m.Gugan_R).Max() > Convert.ToDouble(USLValue.Value))
                {
                    // Only an exceeded side moves. With LSL 1, USL 5 and group values from 0.5 to
                    // 6, the range becomes 0.5 to 6. Values inside 1 to 5 keep the range set by
                    // btnSearch_Click.
                    RangeValue.MaxValue = ret.Select(m => m.Gugan_R).Max();
                }
                if(ret.Select(m=>m.Gugan_R).Min() < Convert.ToDouble(LSLValue.Value))
                {
                    RangeValue.MinValue = ret.Select(m => m.Gugan_R).Min();
                }

                _grid.ItemsSource = ret;
            }
            catch
            {

            }
        }
        #endregion

        #region [ 엑셀 내보내기 Click ]
        private void btnExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // A null source means no search has bound data yet, or the last one failed or was
                // cleared.
                if (_grid.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.",
                       "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    List<XPCDATA_RCHART> list = _grid.ItemsSource as List<XPCDATA_RCHART>;

                    if (list.Count == 0)
                    {
                        DXMessageBox.Show("데이터가 존재하지 않습니다." +
                            "\n데이터를 생성한 후에 다시 시도하세요.",
                            "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        // The export window does not block the page. Each search builds a new
                        // list, so an open export window keeps its rows after a later search.
                        DXWindow dw = new DXWindow
                        {
                            Width = 1024,
                            Height = 768,
                            Title = "SPC R Chart - 엑셀 내보내기",
                            Content = new ExportToExcel_R(list),
                            WindowStartupLocation = WindowStartupLocation.CenterScreen
                        };
                        dw.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(string.Format("Exception : {0}", ex.Message));
            }
        }
        #endregion

        #region [ 라인 데이터 -> 공정 데이터 조회 Method ]
        private void GetComboBoxListProcess()
        {
            try
            {
                // Clearing first means a failed lookup, including one with no selected line,
                // leaves the box empty instead of showing another line's processes. The empty
                // catch hides the error.
                cbProcess.ItemsSource = null;

                cbProcess.ItemsSource = XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, new XPCPROCESS
                {
                    LIN_Idx = (cbLine.SelectedItem as XPCLINE).LIN_Idx
                });
            }
            catch
            {

            }
        }
        #endregion

        #region [ 공정 데이터 -> 설비 데이터 조회 Method ]
        private void GetComboBoxListEquip()
        {
            try
            {
                cbEquip.ItemsSource = null;

                // Equipment is filtered by both the selected line and the selected process, so if
                // either is missing the box stays empty.
                cbEquip.ItemsSource = XProc.GetProc<XPCEQUIP>(eSP.XPCEQUIP_GET, new XPCEQUIP
                {
                    LIN_Idx = (cbLine.SelectedItem as XPCLINE).LIN_Idx,
                    PRC_Idx = (cbProcess.SelectedItem as XPCPROCESS).PRC_Idx
                });
            }
            catch
            {

            }
        }
        #endregion

        #region [ 모델 데이터 -> 아이템 데이터 조회 Method ]
        private void GetComboBoxListItem()
        {
            try
            {
                cbItem.ItemsSource = null;

                // The filter object is empty, so the item list does not depend on the model
                // selection.
                cbItem.ItemsSource = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC { });
            }
            catch
            {

            }
        }
        #endregion

        #region [ 아이템 데이터 -> 검사항목 데이터 조회 Method ]
        private void GetComboBoxListSpec()
        {
            try
            {
                cbSpec.ItemsSource = null;

                // Specs are narrowed to the selected item's ITM_Idx. btnSearch_Click later reads
                // ITM_Idx from cbItem and SPC_Idx from cbSpec, both as XPCSPEC.
                cbSpec.ItemsSource = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC
                {
                    ITM_Idx = (cbItem.SelectedItem as XPCSPEC).ITM_Idx
                });
            }
            catch
            {

            }
        }
        #endregion
        
        #region [ cbLine ~ cbSpec Changed Event ]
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

        private void cbItem_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            GetComboBoxListSpec();
        }

        private void cbSpec_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                // An item change clears the selection; a picked spec fills the limits again.
                if (cbSpec.SelectedItem == null) return;
                // The spec is fetched again by SPC_Idx rather than read from the selected row. Its
                // values are copied into the text boxes that btnSearch_Click parses; the group
                // count box is not set here.
                XPCSPEC p = new XPCSPEC();
                p.SPC_Idx = (cbSpec.SelectedItem as XPCSPEC).SPC_Idx;

                List<XPCSPEC> ret = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, p);

                // Only the first returned row is used. An empty result throws, and the catch shows
                // the failure.
                txtSPC_Standard.Text = ret[0].SPC_Standard.ToString();
                txtSPC_LCL.Text = ret[0].SPC_LCL.ToString();
                txtSPC_LSL.Text = ret[0].SPC_LSL.ToString();
                txtSPC_UCL.Text = ret[0].SPC_UCL.ToString();
                txtSPC_USL.Text = ret[0].SPC_USL.ToString();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
    }
}
