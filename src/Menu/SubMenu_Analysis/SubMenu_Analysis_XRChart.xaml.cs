/*
 * Draws an X-bar and R control chart, with matching grids, for measurements of one equipment, item
 * and spec over a date range. The constructor loads the line and model lists, and each selection
 * handler reloads the list below it: line to process to equipment, and model to item to spec.
 * Picking a spec fills the limit text boxes. The search reads those boxes and the selections,
 * groups the fetched values by day, and passes the daily averages and ranges to DrawChartX and
 * DrawChartR. Those methods set the grid sources, which the Excel export later reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Charts;
using DALSARIO.Entities;
using DALSARIO.LIB;
using DALSARIO.Report.Excel;
using DevExpress.Xpf.Core;

namespace DALSARIO.Menu.SubMenu_Analysis
{
    /// <summary>
    /// SubMenu_Analysis_XRChart.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_Analysis_XRChart : UserControl
    {
        /// <summary>
        /// Both date boxes start on today's date, so a first search covers only the current day.
        /// </summary>
        public SubMenu_Analysis_XRChart()
        {
            InitializeComponent();
            deStart_DateTime.Text
                = DateTime.Now.ToString("yyyy-MM-dd");
            deEnd_DateTime.Text
                = DateTime.Now.ToString("yyyy-MM-dd");

            try
            {
                // If either stored-procedure call throws, the error is shown and the model list
                // may stay unloaded.
                cbLine.ItemsSource
                    = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, new XPCLINE());
                cbLine.SelectedIndex = 0;

                cbModel.ItemsSource
                    = XProc.GetProc<XPCMODEL>(eSP.XPCMODEL_GET, new XPCMODEL());
                cbModel.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message,
                                                        "ERROR",
                                                        MessageBoxButton.OK,
                                                        MessageBoxImage.Error);
                return;
            }
        }
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing both grid sources first means a failed or empty search leaves them
                // null, and btnExportToExcel_Click then refuses to export.
                _gridX.ItemsSource = null;
                _gridR.ItemsSource = null;

                _seriesX.Points.Clear();
                _seriesR.Points.Clear();
                XPCDATA_XCHART param = new XPCDATA_XCHART();
                // A missing equipment, item or spec selection makes these casts yield null. The
                // member access then throws, and the outer catch shows it.
                param.EQU_Idx = (cbEquip.SelectedItem as XPCEQUIP).EQU_Idx;
                param.ITM_Idx = (cbItem.SelectedItem as XPCSPEC).ITM_Idx;
                param.SPC_Idx = (cbSpec.SelectedItem as XPCSPEC).SPC_Idx;
                param.Start_DateTime = deStart_DateTime.DateTime;
                // The end date is taken at its start of day, so adding 24 * 3600 - 1 = 86399
                // seconds moves it to 23:59:59 of that day and includes the whole end day.
                param.End_DateTime = deEnd_DateTime.DateTime.AddSeconds(24 * 3600 - 1);


                List<XPCDATA_XCHART> ret = XProc.GetProc<XPCDATA_XCHART>(eSP.XPCDATA_TC_CHART_GET, param);


                // A null result and an empty list are told apart: null is reported as a connection
                // failure, and an empty list as no data in the date range.
                if (ret == null)
                {
                    DXMessageBox.Show("데이터 조회에 실패했습니다. 데이터베이스와의 통신 상태가 원활하지 않습니다.",
                                                        "알림",
                                                        MessageBoxButton.OK,
                                                        MessageBoxImage.Error);
                    return;
                }

                else if (ret.Count == 0)
                {
                    DXMessageBox.Show("해당 날짜 조건에 일치하는 데이터가 존재하지 않습니다.",
                                                        "알림",
                                                        MessageBoxButton.OK,
                                                        MessageBoxImage.Error);
                    return;
                }

                else if (ret.Count > 0)
                {
                    // These values are parsed from the read-only boxes filled by
                    // cbSpec_EditValueChanged. If a box is empty or not numeric, Convert throws.
                    // The outer catch then shows it, with the charts left empty.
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

                    // The X chart axis range starts at the spec limits LSL..USL; DrawChartX widens
                    // it only if a daily average falls outside.
                    RangeValue.MinValue = LSLValue.Value;
                    RangeValue.MaxValue = USLValue.Value;

                    // The R chart lines are derived from the spec values. With LSL 9, LCL 9.5,
                    // Standard 10, UCL 10.5, USL 11: range = 2, USL line = (11 - 10) + 2 = 3, UCL
                    // line = (10.5 - 10) + 2 = 2.5, center = 2, LCL line = 10 - 9 = 1, LSL line =
                    // 10 - 9.5 = 0.5.
                    double range = Convert.ToDouble(txtSPC_USL.Text) - Convert.ToDouble(txtSPC_LSL.Text);

                    USLValueR.Value = (Convert.ToDouble(txtSPC_USL.Text) - Convert.ToDouble(txtSPC_Standard.Text)) + range;
                    UCLValueR.Value = (Convert.ToDouble(txtSPC_UCL.Text) - Convert.ToDouble(txtSPC_Standard.Text)) + range;
                    CenterValueR.Value = range;
                    LCLValueR.Value = Convert.ToDouble(txtSPC_Standard.Text) - Convert.ToDouble(txtSPC_LSL.Text);
                    LSLValueR.Value = Convert.ToDouble(txtSPC_Standard.Text) - Convert.ToDouble(txtSPC_LCL.Text);

                    USLValue_TitleR.Content = "USL = " + Convert.ToDouble(USLValueR.Value).ToString("F3");
                    UCLValue_TitleR.Content = "UCL = " + Convert.ToDouble(UCLValueR.Value).ToString("F3");
                    CenterValue_TitleR.Content = "CENTER = " + Convert.ToDouble(CenterValueR.Value).ToString("F3");
                    LCLValue_TitleR.Content = "LCL = " + Convert.ToDouble(LCLValueR.Value).ToString("F3");
                    LSLValue_TitleR.Content = "LSL = " + Convert.ToDouble(LSLValueR.Value).ToString("F3");

                    // The R chart axis starts from the derived LSL..USL lines; DrawChartR may
                    // widen it to fit the ranges.
                    RangeValueR.MinValue = LSLValueR.Value;
                    RangeValueR.MaxValue = USLValueR.Value;

                    List<XRList> RetList = new List<XRList>();

                    // Each raw row keeps only its creation day as text and its DATV1 value. A row
                    // with no creation time gets a null Argument.
                    for(int i=0; i<ret.Count; i++)
                    {
                        RetList.Add(new XRList()
                        {
                            Argument = ret[i].DAT_CreateDT?.ToString("yyyy-MM-dd"),
                            Value = ret[i].DATV1,
                        });
                    }

                    // "yyyy-MM-dd" text sorts in date order, so after this sort all rows of one
                    // day sit next to each other. The grouping loop below needs that order.
                    RetList = RetList.OrderBy(m => m.Argument).ToList();

                    List<XRList> _ListX = new List<XRList>();
                    List<XRList> _ListR = new List<XRList>();

                    List<double> _subGroup = new List<double>();

                    // One pass over the sorted rows. _subGroup collects the values of the current
                    // day. When the day changes, the previous day is closed into one X entry
                    // (average) and one R entry (max minus min). The last row closes whatever
                    // remains. For days A, A, B with values 1, 3, 5, this gives X = A:2 (count 2)
                    // and B:5 (count 1), and R = A:2 and B:0. A day with one row always gets range
                    // 0.
                    for (int i = 0; i < RetList.Count; i++)
                    {
                        if(i == 0)
                        {
                            _subGroup.Add(RetList[i].Value);
                        }
                        else
                        {
                            if(RetList[i - 1].Argument != RetList[i].Argument)
                            {
                                // No is the 1-based position of the entry in its list, kept as
                                // text for the grid.
                                _ListX.Add(new XRList()
                                {
                                    No = (_ListX.Count + 1).ToString(),
                                    Argument = RetList[i-1].Argument,
                                    Value = _subGroup.Average(),
                                    Count = _subGroup.Count
                                });

                                _ListR.Add(new XRList()
                                {
                                    No = (_ListR.Count + 1).ToString(),
                                    Argument = RetList[i-1].Argument,
                                    Value = _subGroup.Max() - _subGroup.Min(),
                                    Count = _subGroup.Count
                                });

                                _subGroup.Clear();
                            }

                            _subGroup.Add(RetList[i].Value);
                        }

                        // This check comes after the day-change check, so on the last row the
                        // value is already in _subGroup. A single row overall is both first and
                        // last, and it yields one entry.
                        if(i == RetList.Count - 1)
                        {
                            _ListX.Add(new XRList()
                            {
                                No = (_ListX.Count + 1).ToString(),
                                Argument = RetList[i].Argument,
                                Value = _subGroup.Average(),
                                Count = _subGroup.Count
                            });

                            _ListR.Add(new XRList()
                            {
                                No = (_ListR.Count + 1).ToString(),
                                Argument = RetList[i].Argument,
                                Value = _subGroup.Max() - _subGroup.Min(),
                                Count = _subGroup.Count
                            });

                            _subGroup.Clear();
                        }
                    }

                    // The ret.Count > 0 branch always produces at least one entry in each list, so
                    // the Max and Min calls inside the draw methods do not see an empty list.
                    DrawChartX(_ListX);
                    DrawChartR(_ListR);

                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds one point per daily average, with the day text after a leading apostrophe as the
        /// argument. The axis range is then stretched to include any average beyond the USL or LSL
        /// value. Errors are swallowed, so a failure can leave some points added and the grid
        /// unset.
        /// </summary>
        private void DrawChartX(List<XRList> ret)
        {
            try
            {
                for (int i = 0; i < ret.Count; i++)
                {
                    SeriesPoint _point = new SeriesPoint();
                    _point.Argument = "'" + ret[i].Argument;
                    _point.Value = Convert.ToDouble(ret[i].Value);
                    _seriesX.Points.Add(_point);
                }

                // With USL 11 and a largest average of 11.4, MaxValue becomes 11.4, so the point
                // stays inside the visible range.
                if (ret.Select(m => m.Value).Max() > Convert.ToDouble(USLValue.Value))
                {
                    RangeValue.MaxValue = ret.Select(m => m.Value).Max();
                }
                if (ret.Select(m => m.Value).Min() < Convert.ToDouble(LSLValue.Value))
                {
                    RangeValue.MinValue = ret.Select(m => m.Value).Min();
                }

                _gridX.ItemsSource = ret;
            }
            catch { }
        }

        /// <summary>
        /// Works like DrawChartX, but for the daily ranges. It compares them with the derived USL
        /// and LSL lines of the R chart and fills _gridR.
        /// </summary>
        private void DrawChartR(List<XRList> ret)
        {
            try
            {
                for (int i = 0; i < ret.Count; i++)
                {
                    SeriesPoint _point = new SeriesPoint();
                    _point.Argument = "'" + ret[i].Argument;
                    _point.Value = Convert.ToDouble(ret[i].Value);
                    _seriesR.Points.Add(_point);
                }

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
            catch { }

        }
        /// <summary>
        /// Export needs both grids to hold non-empty lists from a successful search. It then opens
        /// a separate window that builds the Excel output from the two lists.
        /// </summary>
        private void btnExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_gridX.ItemsSource == null || _gridR.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.",
                                                        "알림",
                                                        MessageBoxButton.OK,
                                                        MessageBoxImage.Error);
                    return;
                }

                // Apart from being cleared to null, these grid sources are only set by DrawChartX
                // and DrawChartR, both with List<XRList>, so these casts get back the search
                // results.
                List<XRList> listX = _gridX.ItemsSource as List<XRList>;
                List<XRList> listR = _gridR.ItemsSource as List<XRList>;

                if (listX.Count == 0 || listR.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.",
                                                        "알림",
                                                        MessageBoxButton.OK,
                                                        MessageBoxImage.Error);
                    return;
                }

                // Show opens the window without blocking, so the control stays usable while the
                // export window is open.
                new DXWindow
                {
                    Width = 1024,
                    Height = 768,
                    Title = "SPC X Bar R Chart - 엑셀 내보내기",
                    Content = new ExportToExcel_XR(listX, listR),
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                }.Show();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// 공정을 불러옵니다.
        /// </summary>
        private void GetComboBoxListProcess()
        {
            try
            {
                // The list is cleared before the query. If no line is selected, the cast yields
                // null, the member access throws, and the empty catch leaves the process list
                // empty.
                cbProcess.ItemsSource = null;
                XPCPROCESS param = new XPCPROCESS();
                param.LIN_Idx = (cbLine.SelectedItem as XPCLINE).LIN_Idx;

                cbProcess.ItemsSource
                    = XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, param);
            }
            catch { }
        }

        /// <summary>
        /// 설비를 불러옵니다.
        /// </summary>
        private void GetComboBoxListEquip()
        {
            try
            {
                cbEquip.ItemsSource = null;
                XPCEQUIP param = new XPCEQUIP();
                // Equipment is filtered by both the selected line and the selected process. Either
                // one missing leaves the list empty through the swallowed exception.
                param.LIN_Idx = (cbLine.SelectedItem as XPCLINE).LIN_Idx;
                param.PRC_Idx = (cbProcess.SelectedItem as XPCPROCESS).PRC_Idx;

                cbEquip.ItemsSource
                    = XProc.GetProc<XPCEQUIP>(eSP.XPCEQUIP_GET, param);
            }
            catch { }
        }

        private void GetComboBoxListItem()
        {
            try
            {
                // The item query sends an XPCSPEC with no fields set, so the list does not depend
                // on the selected model, even though a model change triggers it.
                XPCSPEC param = new XPCSPEC();

                cbItem.ItemsSource = null;

                cbItem.ItemsSource
                    = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, param);

            }
            catch { }
        }

        private void GetComboBoxListSpec()
        {
            try
            {
                cbSpec.ItemsSource = null;

                XPCSPEC param = new XPCSPEC();
                // Specs are fetched with the same stored procedure as items, filtered by the
                // chosen item's ITM_Idx.
                param.ITM_Idx = (cbItem.SelectedItem as XPCSPEC).ITM_Idx;

                cbSpec.ItemsSource
                    = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, param);
            }
            catch { }
        }

        /// <summary>
        /// Each handler reloads only the next list down. Lists further down change only through
        /// their own handlers, when the reload changes their parent's value.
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

        private void cbItem_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            GetComboBoxListSpec();
        }

        private void cbSpec_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                // An item change clears the selection; a picked spec fills the limits again.
                if (cbSpec.SelectedItem == null) return;
                // The same XPCSPEC_GET procedure is queried again by SPC_Idx to get the limit
                // values for the picked spec.
                XPCSPEC param = new XPCSPEC();
                param.SPC_Idx = (cbSpec.SelectedItem as XPCSPEC).SPC_Idx;

                List<XPCSPEC> ret = new List<XPCSPEC>();
                ret = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, param);

                // Only the first returned row is used. An empty result throws here, and the catch
                // shows the failure.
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
    }

    /// <summary>
    /// One row for both the raw values and the chart and grid data. In the raw list only Argument
    /// (day text) and Value are set. In the X and R lists, Value is the daily average or the daily
    /// range, No is the 1-based position, and Count is the number of values in that day.
    /// </summary>
    public class XRList
    {
        public string No { get; set; }
        public string Argument { get; set; }
        public double Value { get; set; }
        public int Count { get; set; }
    }
}
