/*
 * Lets the user pick a line, process, equipment, item and spec through chained combo boxes, then
 * queries measured values for a date range and plots them against the spec's LCL, UCL, LSL and
 * USL. Each EditValueChanged handler reloads the next box down through XProc.GetProc, and picking
 * a spec fills the five limit text boxes that the search reads. btnSearch_Click turns the query
 * result into totals, out-of-limit counts and two pass rates, then hands the rows to DrawChart,
 * which numbers them, plots them, widens the value range and binds them to the grid. The grid's
 * ItemsSource is the state the Excel export reads, so export works only after a search has filled
 * it.
 */
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DALSARIO.LIB;
using DALSARIO.Entities;
using DALSARIO.Report.Excel;

namespace DALSARIO.Menu.SubMenu_Analysis
{
    public partial class SubMenu_Analysis_XChart : UserControl
    {
        /// <summary>
        /// Both date boxes are seeded as text in yyyy-MM-dd form so they start on today, and a
        /// failure loading the line or model lists is shown in a message box instead of leaving the
        /// constructor as an exception.
        /// </summary>
        public SubMenu_Analysis_XChart()
        {
            this.InitializeComponent();

            this.deStart_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd");
            this.deEnd_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd");

            try
            {
                // 라인
                this.cbLine.ItemsSource = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, new XPCLINE());
                // The first line becomes the default, and cbLine_EditValueChanged loads processes
                // for whichever line is selected.
                this.cbLine.SelectedIndex = 0;

                // 모델
                this.cbModel.ItemsSource = XProc.GetProc<XPCMODEL>(eSP.XPCMODEL_GET, new XPCMODEL());
                // cbModel_EditValueChanged reloads the item list whenever the model selection
                // changes.
                this.cbModel.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Queries the chosen equipment, item and spec over whole days from the start to the end
        /// date, then fills the limit lines, the summary labels and, through DrawChart, the chart
        /// and grid; every exception, including a bad number in a limit box, ends in the message
        /// box of the final catch.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try {
                // Clearing first means a search that fails or finds nothing leaves an empty chart,
                // not the previous result.
                this._series.Points.Clear();

                // ComboBox ( 장비 / 항목 / 사양 )
                XPCDATA_XCHART model = new XPCDATA_XCHART();
                // A null selection in any of these three combo boxes throws here, and the catch
                // at the end of the method shows it.
                model.EQU_Idx = (this.cbEquip.SelectedItem as XPCEQUIP).EQU_Idx;
                model.ITM_Idx = (this.cbItem.SelectedItem as XPCSPEC).ITM_Idx;
                model.SPC_Idx = (this.cbSpec.SelectedItem as XPCSPEC).SPC_Idx;

                // DateEdit
                // 시작 시간 00시 00분 00초 - 끝나는 시간 23시 59분 59초 제한
                model.Start_DateTime = this.deStart_DateTime.DateTime;
                // 86399 seconds is 23 h 59 m 59 s, so an end date at 00:00:00 becomes 23:59:59 of
                // that day and the whole end day is included.
                model.End_DateTime = this.deEnd_DateTime.DateTime.AddSeconds(86399);

                // A null result is treated as a failed database call and an empty list as no
                // matching data; the two checks below tell them apart.
                List<XPCDATA_XCHART> list = XProc.GetProc<XPCDATA_XCHART>(eSP.XPCDATA_TC_CHART_GET, model);

                // 조회 실패
                if (list == null)
                {
                    DXMessageBox.Show("데이터 조회에 실패했습니다. 데이터베이스와의 통신 상태가 원활하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // 데이터가 없는 경우...
                if (list.Count == 0)
                {
                    DXMessageBox.Show("해당 날짜 조건에 일치하는 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                
                // 데이터가 존재할 때 ~처리
                if (list.Count > 0)
                {
                    // DATV1 - X로 사용할 데이터
                    List<double> DATV1_LIST = new List<double>();
                    // DATV1_LIST feeds the counts and rates below. The OK count includes values
                    // equal to LSL or USL while the over counts are strict: with LSL 10, USL 20
                    // and values 9, 10, 15, 21 the total is 4, OK 2, LSL over 1 and USL over 1,
                    // and the rate within LSL..USL is 2 / 4 * 100 = 50.00 %. x_ok_Spec does the
                    // same within LCL..UCL. The divisor is parsed back from the x_count label and
                    // cannot be zero here because Count > 0.
                    for (int i = 0; i < list.Count; i++)
                    {
                        DATV1_LIST.Add(list[i].DATV1);
                    }

                    // X Chart 초기화
                    this._series.Points.Clear();

                    // Y축 최소값 & 최대값: LSL ~ USL, widened to the data in DrawChart
                    this.RangeValue.MinValue = Convert.ToDouble(this.txtSPC_LSL.Text);
                    this.RangeValue.MaxValue = Convert.ToDouble(this.txtSPC_USL.Text);

                    // 기준선(Line) 표시
                    this.LCLValue.Value = Convert.ToDouble(this.txtSPC_LCL.Text);
                    this.UCLValue.Value = Convert.ToDouble(this.txtSPC_UCL.Text);
                    this.CenterValue.Value = Convert.ToDouble(this.txtSPC_Standard.Text);
                    this.LSLValue.Value = Convert.ToDouble(this.txtSPC_LSL.Text);
                    this.USLValue.Value = Convert.ToDouble(this.txtSPC_USL.Text);

                    // 기준선(Line) Title 표시
                    this.LCLValue_Title.Content = "LCL = " + this.LCLValue.Value;
                    this.UCLValue_Title.Content = "UCL = " + this.UCLValue.Value;
                    this.CenterValue_Title.Content = "CENTER = " + this.CenterValue.Value;
                    this.LSLValue_Title.Content = "LSL = " + this.LSLValue.Value;
                    this.USLValue_Title.Content = "USL = " + this.USLValue.Value;

                    // TOTAL
                    this.x_count.Content = DATV1_LIST.Count().ToString();

                    // OK (SPEC)
                    this.x_okCount.Content = DATV1_LIST.Where(cnt => cnt >= Convert.ToDouble(this.txtSPC_LSL.Text) && cnt <= Convert.ToDouble(this.txtSPC_USL.Text)).Count();

                    // LSL_Over
                    this.x_lslOver.Content = DATV1_LIST.Where(cnt => cnt < Convert.ToDouble(this.txtSPC_LSL.Text)).Count();

                    // USL_Over
                    this.x_uslOver.Content = DATV1_LIST.Where(cnt => cnt > Convert.ToDouble(this.txtSPC_USL.Text)).Count();

                    // LCL_Over
                    this.x_lclOver.Content = DATV1_LIST.Where(cnt => cnt < Convert.ToDouble(this.txtSPC_LCL.Text)).Count();

                    // UCL_Over
                    this.x_uclOver.Content = DATV1_LIST.Where(cnt => cnt > Convert.ToDouble(this.txtSPC_UCL.Text)).Count();

                    // 양품율(Standard)
                    this.x_ok_Standard.Content = ((Convert.ToDouble(DATV1_LIST.Where(cnt => cnt >= Convert.ToDouble(this.txtSPC_LSL.Text) && cnt <= Convert.ToDouble(this.txtSPC_USL.Text)).Count()) / (Convert.ToDouble(this.x_count.Content.ToString()))) * 100).ToString("F2") + " %";
                    // 양품율(Spec)
                    this.x_ok_Spec.Content = ((Convert.ToDouble(DATV1_LIST.Where(cnt => cnt >= Convert.ToDouble(this.txtSPC_LCL.Text) && cnt <= Convert.ToDouble(this.txtSPC_UCL.Text)).Count()) / (Convert.ToDouble(this.x_count.Content.ToString()))) * 100).ToString("F2") + " %";

                    // Chart에 그려주기
                    this.DrawChart(list);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Plots one point per row in query order, numbers the rows to match the chart arguments,
        /// stretches the value range over outliers and binds the rows to the grid. Its empty catch
        /// means a failure here leaves the chart partly drawn and the grid on its old rows with no
        /// message. It relies on the caller passing a non-empty list, since Max and Min throw on an
        /// empty sequence.
        /// </summary>
        private void DrawChart(List<XPCDATA_XCHART> list)
        {
            try
            {
                // Chart에 그래프 표시
                for (int i = 0; i < list.Count; i++)
                {
                    SeriesPoint point = new SeriesPoint();
                    // Arguments are 1-based positions as strings, and No gets the same value, so
                    // grid row n and chart point n are the same measurement.
                    point.Argument = (i + 1).ToString();
                    point.Value = list[i].DATV1;
                    list[i].No = (i + 1).ToString();
                    this._series.Points.Add(point);
                }

                // USL 최대값 체크 후 Range 추가
                if(list.Select(m => m.DATV1).Max() > Convert.ToDouble(this.USLValue.Value))
                {
                    // Example: USL 20 and a largest value of 23 lift the maximum to 23, while
                    // values all at or under 20 leave it at USL.
                    this.RangeValue.MaxValue = list.Select(m => m.DATV1).Max();
                }

                // LSL 최소값 체크 후 Range 추가
                if (list.Select(m => m.DATV1).Min() < Convert.ToDouble(this.LSLValue.Value))
                {
                    // Likewise, a smallest value below LSL lowers the minimum to that value so the
                    // point stays inside the visible range.
                    this.RangeValue.MinValue = list.Select(m => m.DATV1).Min();
                }

                // Grid에 데이터 표시
                this._grid.ItemsSource = list;
            } catch { }
        }

        /// <summary>
        /// Reads back the rows DrawChart bound to the grid, so the export carries the No numbers
        /// and the data of the last search that reached DrawChart; before any such search the grid
        /// source is null and the user is told there is nothing to export.
        /// </summary>
        private void btnExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // 내보내기 할 정보가 없는 경우 반려
                if (this._grid.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Grid.ItemsSource
                List<XPCDATA_XCHART> list = this._grid.ItemsSource as List<XPCDATA_XCHART>;

                if (list.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // 엑셀로 내보내기
                new DXWindow()
                {
                    // The window is opened with Show rather than ShowDialog, so it is modeless and
                    // this view stays usable while it is open.
                    Width = 1200,
                    Height = 768,
                    Title = "SPC X Chart - 엑셀 내보내기",
                    Content = new ExportToExcel_X(list),
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                }.Show();
            } catch (Exception ex)
            {
                DXMessageBox.Show(string.Format("Exception : {0}", ex.Message));
            }
        }

        /// <summary>
        /// Reloads processes for the selected line. ItemsSource is set to null before the query, so
        /// when the line selection is null the cast throws inside the empty catch and the process
        /// box is left with no list.
        /// </summary>
        private void GetComboBoxListProcess()
        {
            try {
                this.cbProcess.ItemsSource = null;
                this.cbProcess.ItemsSource = XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, new XPCPROCESS() { LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx });
            } catch { }
        }

        /// <summary>
        /// Equipment is filtered by both line and process, so it depends on two selections above
        /// it; either being null ends in the empty catch with no list.
        /// </summary>
        private void GetComboBoxListEquip()
        {
            try {
                this.cbEquip.ItemsSource = null;
                this.cbEquip.ItemsSource = XProc.GetProc<XPCEQUIP>(eSP.XPCEQUIP_GET, new XPCEQUIP()
                {
                    // 라인 & 프로세스
                    LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx,
                    PRC_Idx = (this.cbProcess.SelectedItem as XPCPROCESS).PRC_Idx
                });
            } catch { }
        }

        /// <summary>
        /// The request is a new XPCSPEC with no fields set here, so nothing from the selected model
        /// is passed into the item query.
        /// </summary>
        private void GetComboBoxListItem()
        {
            try {
                this.cbItem.ItemsSource = null;
                this.cbItem.ItemsSource = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC());
            } catch { }
        }

        /// <summary>
        /// Uses the same stored procedure as the item list, narrowed to the selected item's
        /// ITM_Idx.
        /// </summary>
        private void GetComboBoxListSpec()
        {
            try {
                this.cbSpec.ItemsSource = null;
                this.cbSpec.ItemsSource = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC() { ITM_Idx = (this.cbItem.SelectedItem as XPCSPEC).ITM_Idx });

            } catch { }
        }

        /// <summary>
        /// These handlers form the chains Line to Process to Equipment and Model to Item to Spec;
        /// each reloads only the next box, and the step after that is taken by that box's own
        /// handler.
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

        /// <summary>
        /// Copies the standard value and the four limits of the chosen spec into the text boxes
        /// that btnSearch_Click parses.
        /// </summary>
        private void cbSpec_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                // An item change clears the selection; a picked spec fills the limits again.
                if (this.cbSpec.SelectedItem == null) return;
                // 사양에 대한 ComboBox 선택 이벤트 변경시
                XPCSPEC model = new XPCSPEC();
                model.SPC_Idx = (this.cbSpec.SelectedItem as XPCSPEC).SPC_Idx;
                // Only the first row of the result is used; an empty result throws on list[0] and
                // is shown by the catch.
                List<XPCSPEC> list = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, model);

                // TextEdit 초기값 셋팅 ~처리
                this.txtSPC_Standard.Text = list[0].SPC_Standard.ToString();
                this.txtSPC_LCL.Text = list[0].SPC_LCL.ToString();
                this.txtSPC_LSL.Text = list[0].SPC_LSL.ToString();
                this.txtSPC_UCL.Text = list[0].SPC_UCL.ToString();
                this.txtSPC_USL.Text = list[0].SPC_USL.ToString();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
