/*
 * Charts one measured value per row against spec and control limits and counts how many rows fall
 * inside or outside them. Line and model lists load at startup, and the change handlers cascade
 * from line to process to equipment and from model to item to spec. Picking a spec writes five
 * limit text boxes, which search parses. Search queries rows for the chosen equipment, item, spec
 * and dates, sets the axis, limit lines and counts, and DrawChart then plots the points and binds
 * the grid. The Excel button exports the list the grid holds.
 */
using DevExpress.Xpf.Editors;
using DALSARIO.Entities;
using DALSARIO.LIB;
using DALSARIO.Report.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;

namespace DALSARIO.Menu.SubMenu_Analysis_Auto
{
    /// <summary>
    /// Numbered row pairing a text argument with a numeric value and a count.
    /// </summary>
    public class XRList
    {
        public string No { get; set; }
        public string Argument { get; set; }
        public double Value { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// SubMenu_Analysis_Auto_Ralvorio.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_Analysis_Auto_Ralvorio : UserControl
    {
        /// <summary>
        /// Both date editors start at today's date, and the first line and model are selected so
        /// their change handlers can fill the dependent lists; a failed query shows a message
        /// instead of stopping construction.
        /// </summary>
        public SubMenu_Analysis_Auto_Ralvorio()
        {
            this.InitializeComponent();
            this.deStart_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd");
            this.deEnd_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd");

            // Placeholder rows are drawn before any query, so the screen has content even if the
            // list queries fail.
            SetRalvorio();

            try
            {
                this.cbLine.ItemsSource = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, new XPCLINE());
                this.cbLine.SelectedIndex = 0;
                this.cbModel.ItemsSource = XProc.GetProc<XPCMODEL>(eSP.XPCMODEL_GET, new XPCMODEL());
                this.cbModel.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Fills the series with 30 points all at 10, and the grid with 30 matching rows that carry
        /// a fixed timestamp, center 10, LCL/UCL 9.8 and 10.2, and LSL/USL 9.6 and 10.4; no server
        /// call is made.
        /// </summary>
        private void SetRalvorio()
        {
            this._series.Points.Clear();
            List<XPCDATA_XCHART> list = new List<XPCDATA_XCHART>();

            for (int i = 0; i < 30; i++)
            {
                SeriesPoint sp = new SeriesPoint();
                sp.Argument = (i+1).ToString();
                sp.Value = 10;
                this._series.Points.Add(sp);

                XPCDATA_XCHART chart = new XPCDATA_XCHART();
                chart.No = (i + 1).ToString();
                chart.DAT_CreateDT = DateTime.Parse("2020-07-29 00:00:00");
                chart.SPC_Standard = 10;
                chart.SPC_LCL = 9.8;
                chart.SPC_UCL = 10.2;
                chart.SPC_LSL = 9.6;
                chart.SPC_USL = 10.4;
                list.Add(chart);
            }

            this._grid.ItemsSource = list;
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                this._series.Points.Clear();

                // 서버와 통신                   
                XPCDATA_XCHART prm = new XPCDATA_XCHART();
                // If the equipment, item or spec list has no selection, the as-cast gives null and
                // reading its index throws, which ends in the catch below with the chart already
                // cleared.
                prm.EQU_Idx = (this.cbEquip.SelectedItem as XPCEQUIP).EQU_Idx;
                prm.ITM_Idx = (this.cbItem.SelectedItem as XPCSPEC).ITM_Idx;
                prm.SPC_Idx = (this.cbSpec.SelectedItem as XPCSPEC).SPC_Idx;
                prm.Start_DateTime = this.deStart_DateTime.DateTime;
                // The end date editor gives midnight, so adding 86,399 seconds moves it to
                // 23:59:59; picking the same day at both ends covers that whole day.
                prm.End_DateTime = this.deEnd_DateTime.DateTime.AddSeconds(86399);

                // A null result is treated as a communication failure and an empty list as no data
                // for the dates; both return with the chart left empty.
                List<XPCDATA_XCHART> list = XProc.GetProc<XPCDATA_XCHART>(eSP.XPCDATA_TC_CHART_GET, prm);

                if (list == null)
                {
                    DXMessageBox.Show("데이터 조회에 실패했습니다. 데이터베이스와의 통신 상태가 원활하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                if (list.Count == 0)
                {
                    DXMessageBox.Show("해당 날짜 조건에 일치하는 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                if (list.Count > 0)
                {
                    //X-Chart Range 계산하기
                    List<double> ChartRangeList = new List<double>();
                    // Collects each row's measured value, in query order, for the counts below.
                    for (int i = 0; i < list.Count; i++)
                    {
                        ChartRangeList.Add(list[i].DATV1);
                    }

                    this._series.Points.Clear();
                    // Y range starts at the spec limits; DrawChart widens it only where data
                    // falls outside them.
                    this.RangeValue.MinValue = Convert.ToDouble(this.txtSPC_LSL.Text);
                    this.RangeValue.MaxValue = Convert.ToDouble(this.txtSPC_USL.Text);

                    // Limit lines and titles take the text-box values, not the query result, so
                    // they show whatever the boxes currently hold.
                    this.LCLValue.Value = Convert.ToDouble(this.txtSPC_LCL.Text);
                    this.UCLValue.Value = Convert.ToDouble(this.txtSPC_UCL.Text);
                    this.CenterValue.Value = Convert.ToDouble(this.txtSPC_Standard.Text);
                    this.LSLValue.Value = Convert.ToDouble(this.txtSPC_LSL.Text);
                    this.USLValue.Value = Convert.ToDouble(this.txtSPC_USL.Text);

                    this.LCLValue_Title.Content = "LCL = " + this.LCLValue.Value;
                    this.UCLValue_Title.Content = "UCL = " + this.UCLValue.Value;
                    this.CenterValue_Title.Content = "CENTER = " + this.CenterValue.Value;
                    this.LSLValue_Title.Content = "LSL = " + this.LSLValue.Value;
                    this.USLValue_Title.Content = "USL = " + this.USLValue.Value;

                    // The total is stored as text and read back as the divisor for both
                    // percentages; it is at least 1 here because empty results have already
                    // returned.
                    this.x_count.Content = ChartRangeList.Count().ToString();
                    // All counts re-parse the limit text boxes, so an empty or non-numeric box
                    // throws here and the catch below shows it, with the chart and labels
                    // half-updated.
                    this.x_okCount.Content = ChartRangeList.Where(x => x >= Convert.ToDouble(this.txtSPC_LSL.Text) && x <= Convert.ToDouble(this.txtSPC_USL.Text)).Count();
                    // These tests are strict while the OK count is inclusive, so a value exactly
                    // at LSL or USL counts as OK, not over.
                    this.x_lslOver.Content = ChartRangeList.Where(x => x < Convert.ToDouble(this.txtSPC_LSL.Text)).Count();
                    this.x_uslOver.Content = ChartRangeList.Where(x => x > Convert.ToDouble(this.txtSPC_USL.Text)).Count();
                    this.x_lclOver.Content = ChartRangeList.Where(x => x < Convert.ToDouble(this.txtSPC_LCL.Text)).Count();
                    this.x_uclOver.Content = ChartRangeList.Where(x => x > Convert.ToDouble(this.txtSPC_UCL.Text)).Count();
                    // Percent of rows within LSL..USL inclusive, to two decimals: 27 of 30 rows
                    // inside gives 27 / 30 * 100 = 90.00 %.
                    this.x_ok_Standard.Content = ((Convert.ToDouble(ChartRangeList.Where(x => x >= Convert.ToDouble(this.txtSPC_LSL.Text) && x <= Convert.ToDouble(this.txtSPC_USL.Text)).Count()) / Convert.ToDouble(this.x_count.Content.ToString())) * 100).ToString("F2") + " %";
                    // Same formula with LCL..UCL as the bounds; with LCL 9.8, UCL 10.2, LSL 9.6
                    // and USL 10.4, a value of 10.3 counts in the line above but not here.
                    this.x_ok_Spec.Content = ((Convert.ToDouble(ChartRangeList.Where(x => x >= Convert.ToDouble(this.txtSPC_LCL.Text) && x <= Convert.ToDouble(this.txtSPC_UCL.Text)).Count()) / Convert.ToDouble(this.x_count.Content.ToString())) * 100).ToString("F2") + " %";

                    // Drawing comes last because DrawChart compares the data with the USL and LSL
                    // line values set above.
                    DrawChart(list);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Adds one point per row with arguments 1..n and rewrites each row's No to the same
        /// number, so grid rows and chart points line up, then binds the grid to that list.
        /// </summary>
        private void DrawChart(List<XPCDATA_XCHART> list)
        {
            try
            {
                for (int i = 0; i < list.Count; i++)
                {
                    SeriesPoint sp = new SeriesPoint();
                    sp.Argument = (i+1).ToString();
                    sp.Value = list[i].DATV1;

                    list[i].No = (i + 1).ToString();

                    this._series.Points.Add(sp);
                }

                // Stretches the Y range past the spec limits only where a value falls outside
                // them.
                if (list.Select(m => m.DATV1).Max() > Convert.ToDouble(this.USLValue.Value))
                {
                    // With USL 10.4 and a largest value of 10.6, the axis top becomes 10.6; the
                    // bottom is widened the same way below.
                    this.RangeValue.MaxValue = list.Select(m => m.DATV1).Max();
                }

                if(list.Select(m => m.DATV1).Min() < Convert.ToDouble(this.LSLValue.Value))
                {
                    this.RangeValue.MinValue = list.Select(m => m.DATV1).Min();
                }

                // An exception earlier in this method skips this bind and is swallowed, so the
                // grid keeps its previous rows.
                this._grid.ItemsSource = list;
            }
            catch
            { }
        }

        //엑셀 버튼
        private void btnExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // The grid always holds a list from SetRalvorio or a search, so export without a
                // search sends the fixed startup rows.
                if (this._grid.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // The export view gets the same list instance the grid shows, including the No
                // values DrawChart wrote.
                List<XPCDATA_XCHART> list = this._grid.ItemsSource as List<XPCDATA_XCHART>;

                if (list.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // Show opens the window without blocking, so this screen stays usable and several
                // export windows can be open at once.
                Window window = new DXWindow()
                {
                    Width = 1200,
                    Height = 768,
                    Title = "SPC X Chart - 엑셀 내보내기",
                    Content = new ExportToExcel_X(list),
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };

                window.Show();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(string.Format("Exception : {0}", ex.Message));
            }
        }
        #region - 콤보박스 데이터 조회

        /// <summary>
        /// Clearing ItemsSource first drops the old list, so a failed query or a missing line
        /// selection leaves the process list empty, with the exception swallowed.
        /// </summary>
        private void GetComboBoxListProcess()
        {
            try
            {
                this.cbProcess.ItemsSource = null;
                this.cbProcess.ItemsSource = XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, new XPCPROCESS() { LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx });
            }
            catch { }
        }

        /// <summary>
        /// Equipment needs both a line and a process selection; if either is null the cast throws,
        /// the catch swallows it, and the list stays empty.
        /// </summary>
        private void GetComboBoxListEquip()
        {
            try
            {
                this.cbEquip.ItemsSource = null;
                this.cbEquip.ItemsSource = XProc.GetProc<XPCEQUIP>(eSP.XPCEQUIP_GET, new XPCEQUIP() { LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx, PRC_Idx = (this.cbProcess.SelectedItem as XPCPROCESS).PRC_Idx });
            }
            catch { }
        }

        /// <summary>
        /// Loads the item list from a spec query with no filter set.
        /// </summary>
        private void GetComboBoxListItem()
        {
            try
            {
                this.cbItem.ItemsSource = null;
                this.cbItem.ItemsSource = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC());
            }
            catch { }
        }

        private void GetComboBoxListSpec()
        {
            try
            {
                this.cbSpec.ItemsSource = null;
                this.cbSpec.ItemsSource = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC() { ITM_Idx = (this.cbItem.SelectedItem as XPCSPEC).ITM_Idx });
            }
            catch { }
        }

        #endregion

        #region - 콤보박스 체인지드이벤트

        /// <summary>
        /// Line reloads process, process reloads equipment, model reloads items, and item reloads
        /// specs.
        /// </summary>
        private void cbLine_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.GetComboBoxListProcess();
        }

        private void cbProcess_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.GetComboBoxListEquip();
        }

        private void cbModel_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.GetComboBoxListItem();
        }

        private void cbItem_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.GetComboBoxListSpec();
        }

        private void cbSpec_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                // An item change clears the selection; a picked spec fills the limits again.
                if (this.cbSpec.SelectedItem == null) return;
                XPCSPEC item = new XPCSPEC();                
                item.SPC_Idx = (this.cbSpec.SelectedItem as XPCSPEC).SPC_Idx;
                // An empty result makes itm[0] throw, and the catch shows the failure.
                List<XPCSPEC> itm = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, item);
                // Only the first returned row is used.
                this.txtSPC_Standard.Text = itm[0].SPC_Standard.ToString();
                this.txtSPC_LCL.Text = itm[0].SPC_LCL.ToString();
                this.txtSPC_LSL.Text = itm[0].SPC_LSL.ToString();
                this.txtSPC_UCL.Text = itm[0].SPC_UCL.ToString();
                this.txtSPC_USL.Text = itm[0].SPC_USL.ToString();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion
    }
}
