/*
 * Lets the user pick a line, process, equipment, item and spec from chained combo boxes and fetch
 * measurements for a date range. The DATV1 values go into SPCCPK, and the results are shown as
 * capability labels, a 25-bin histogram with a curve, and a grid. Each combo change reloads the
 * next list, and picking a spec fills the limit text boxes. A search reads the current selections
 * and the USL/LSL text, so a spec must be chosen before searching. The grid's list is what the
 * Excel export reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DALSARIO.Entities;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Charts;
using DevExpress.Spreadsheet;
using DALSARIO.Controller;
using System.Data;
using DALSARIO.LIB;

namespace DALSARIO.Menu.SubMenu_Analysis
{
    public partial class SubMenu_Analysis_CPKChart : UserControl
    {
        /// <summary>
        /// Sets both date editors to today, so a first search covers a single day, and loads the
        /// line and model lists with their first entries selected.
        /// </summary>
        public SubMenu_Analysis_CPKChart()
        {
            InitializeComponent();

            try
            {
                this.deStart_DateTime.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
                this.deEnd_DateTime.Text = System.DateTime.Now.ToString("yyyy-MM-dd");

                cbLine.ItemsSource = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, new XPCLINE());
                cbLine.SelectedIndex = 0;

                cbModel.ItemsSource = XProc.GetProc<XPCMODEL>(eSP.XPCMODEL_GET, new XPCMODEL());
                cbModel.SelectedIndex = 0;

            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다." + "\n" + "ERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Builds the query from the selected equipment, item and spec and the date range, then
        /// fetches the rows. It hands their DATV1 values to SPCCPK with the limit settings and
        /// draws the result.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                _seriesBar.Points.Clear();
                _seriesLine.Points.Clear();

                XPCDATA_XCHART p = new XPCDATA_XCHART();
                // If no item is selected, the as-cast gives null and the member access throws; the
                // catch below turns that into the error message.
                p.EQU_Idx = (cbEquip.SelectedItem as XPCEQUIP).EQU_Idx;
                p.ITM_Idx = (cbItem.SelectedItem as XPCSPEC).ITM_Idx;
                p.SPC_Idx = (cbSpec.SelectedItem as XPCSPEC).SPC_Idx;
                p.Start_DateTime = this.deStart_DateTime.DateTime;
                // Adding 86399 seconds moves the end to 23:59:59 of the chosen day, so an end date
                // picked at midnight still includes that whole day.
                p.End_DateTime = this.deEnd_DateTime.DateTime.AddSeconds(86399);

                List<XPCDATA_XCHART> TotalList = XProc.GetProc<XPCDATA_XCHART>(eSP.XPCDATA_TC_CHART_GET, p);

                // A null list and an empty list lead to different messages: the first is treated
                // as a failed query and the second as no matching data.
                if (TotalList == null)
                {
                    DXMessageBox.Show("데이터 조회에 실패했습니다." + " " + "데이터베이스와의 통신 상태가 원활하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else if (TotalList.Count == 0)
                {
                    DXMessageBox.Show("해당 날짜 조건에 일치하는 데이터가 존재하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (TotalList.Count > 0)
                {
                    _seriesBar.Points.Clear();
                    _seriesLine.Points.Clear();
                    _grid.ItemsSource = null;

                    // Only DATV1 is used, and it is turned into strings because InsertData takes a
                    // string list.
                    List<string> measurements = TotalList.Select(m=> m.DATV1.ToString()).ToList();

                    SPCCPK cpk = new SPCCPK(1);

                    cpk.InsertData(measurements, null);
                    cpk.CalcCPK(ceIsUSL.IsChecked == true, ceIsLSL.IsChecked == true, Convert.ToDouble(txtSPC_USL.Text), Convert.ToDouble(txtSPC_LSL.Text));

                    DrawChart(cpk);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다." + "\n" + "ERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Copies the SPCCPK figures into the labels, then builds the bar series, the curve series
        /// and the grid rows from the same 25 bins. Errors are swallowed, so labels set before a
        /// failure keep their new values.
        /// </summary>
        private void DrawChart(SPCCPK cpk)
        {
            try
            {
                cpk_count.Content = cpk.COUNT.ToString();
                cpk_usl.Content = cpk.USL.ToString();
                cpk_lsl.Content = cpk.LSL.ToString();
                cpk_max.Content = cpk.MAX.ToString();
                cpk_min.Content = cpk.MIN.ToString();
                cpk_r.Content = cpk.R.ToString();
                cpk_cp.Content = cpk.CP.ToString();
                cpk_cpk.Content = cpk.CPK.ToString();
                cpk_class.Content = cpk.CPKClass;
                cpk_sig.Content = cpk.SIG.ToString();
                cpk_siglevel.Content = cpk.SIGLevel;

                // Each of the six label pairs shows SIGRangeBegin[k] to SIGRangeEnd[k] with three
                // decimals, for indices 0 to 5.
                cpk_sd1.Content = cpk.SIGRangeBegin[0].ToString("N3") + " ~ " + cpk.SIGRangeEnd[0].ToString("N3");
                cpk_sd2.Content = cpk.SIGRangeBegin[1].ToString("N3") + " ~ " + cpk.SIGRangeEnd[1].ToString("N3");
                cpk_sd3.Content = cpk.SIGRangeBegin[2].ToString("N3") + " ~ " + cpk.SIGRangeEnd[2].ToString("N3");
                cpk_sd4.Content = cpk.SIGRangeBegin[3].ToString("N3") + " ~ " + cpk.SIGRangeEnd[3].ToString("N3");
                cpk_sd5.Content = cpk.SIGRangeBegin[4].ToString("N3") + " ~ " + cpk.SIGRangeEnd[4].ToString("N3");
                cpk_sd6.Content = cpk.SIGRangeBegin[5].ToString("N3") + " ~ " + cpk.SIGRangeEnd[5].ToString("N3");

                cpk_partsall.Content = cpk.PartsAll.ToString();

                // Get Max % of Histo - Y axis 에서 쓰임 
                RangeValue.MaxValue = cpk.HistoPer.Max();

                // Collects one grid row per bin, matching the chart points.
                List<SPCList> totalList = new List<SPCList>();

                // Distribution Chart
                for (int i = 0; i < 25; i++)
                {
                    SeriesPoint barPoint = new SeriesPoint();
                    barPoint.Argument = (i - 12).ToString();
                    barPoint.Value = cpk.HistoPer[i];

                    SeriesPoint curvePoint = new SeriesPoint();
                    curvePoint.Argument = (i - 12).ToString();
                    curvePoint.Value = cpk.NormalDist[i];

                    _seriesBar.Points.Add(barPoint);
                    _seriesLine.Points.Add(curvePoint);

                    totalList.Add(new SPCList()
                    {
                        No = (i - 12).ToString(),
                        GuganBegin = cpk.GuganBegin[i],
                        GuganCenter = cpk.GuganCenter[i],
                        GuganEnd = cpk.GuganEnd[i],
                        NormalDist = cpk.NormalDist[i],
                        HistoCnt = cpk.HistoCnt[i],
                        HistoPer = cpk.HistoPer[i]
                    });
                }

                // The grid keeps this List<SPCList>, and the export handler casts ItemsSource back
                // to that type.
                _grid.ItemsSource = totalList;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens a separate window that exports the grid rows, after checking that the rows exist
        /// and are not empty.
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

                // If ItemsSource is some other type, the cast gives null, Count throws, and the
                // catch shows the exception text.
                List<SPCList> list = _grid.ItemsSource as List<SPCList>;

                if (list.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다." + "\n" + "데이터를 생성한 후에 다시 시도하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // The window is shown non-modally, so this control stays usable while the export
                // view is open.
                DXWindow wnd = new DXWindow()
                {
                    Width = 1024,
                    Height = 768,
                    Title = "SPC CPK Chart - 엑셀 내보내기",
                    Content = new Report.Excel.ExportToExcel_CPK(list),
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };

                wnd.Show();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(string.Format("Exception : {0}", ex.Message));
            }
        }

        /// <summary>
        /// Reloads processes for the selected line. Clearing ItemsSource first means a failed query
        /// leaves the box empty instead of showing the previous line's processes, because the catch
        /// does nothing.
        /// </summary>
        private void GetComboBoxListProcess()
        {
            try
            {
                cbProcess.ItemsSource = null;
                cbProcess.ItemsSource = XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, new XPCPROCESS() { LIN_Idx = (cbLine.SelectedItem as XPCLINE).LIN_Idx });
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reloads equipment filtered by both the selected line and the selected process; a missing
        /// selection throws and leaves the list empty.
        /// </summary>
        private void GetComboBoxListEquip()
        {
            try
            {
                cbEquip.ItemsSource = null;
                cbEquip.ItemsSource = XProc.GetProc<XPCEQUIP>(eSP.XPCEQUIP_GET, new XPCEQUIP() { LIN_Idx = (cbLine.SelectedItem as XPCLINE).LIN_Idx, PRC_Idx = (cbProcess.SelectedItem as XPCPROCESS).PRC_Idx });
            }
            catch
            {
            }
        }
        /// <summary>
        /// Loads items with an empty XPCSPEC filter, so the chosen model does not narrow this list.
        /// </summary>
        private void GetComboBoxListItem()
        {
            try
            {
                cbItem.ItemsSource = null;
                cbItem.ItemsSource = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC());
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reloads specs for the selected item, which is why a change of item clears the spec
        /// selection.
        /// </summary>
        private void GetComboBoxListSpec()
        {
            try
            {
                cbSpec.ItemsSource = null;
                cbSpec.ItemsSource = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC() { ITM_Idx = (cbItem.SelectedItem as XPCSPEC).ITM_Idx });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each handler below reloads only the next list in the chain: line to process, process to
        /// equipment, model to item, item to spec.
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
        private void cbItem_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            GetComboBoxListSpec();
        }
        /// <summary>
        /// Copies the standard, control and spec limits of the chosen spec into the text boxes that
        /// the search later reads for USL and LSL.
        /// </summary>
        private void cbSpec_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                // An item change clears the selection; a picked spec fills the limits again.
                if (cbSpec.SelectedItem == null) return;
                // The spec is fetched again by SPC_Idx alone, and only the first returned row is
                // used.
                XPCSPEC searchModel = new XPCSPEC();
                searchModel.SPC_Idx = (cbSpec.SelectedItem as XPCSPEC).SPC_Idx;

                List<XPCSPEC> TotalList = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, searchModel);

                // An empty result throws on index 0, and the catch shows the failure.
                txtSPC_Standard.Text = TotalList[0].SPC_Standard.ToString();
                txtSPC_LCL.Text = TotalList[0].SPC_LCL.ToString();
                txtSPC_LSL.Text = TotalList[0].SPC_LSL.ToString();
                txtSPC_UCL.Text = TotalList[0].SPC_UCL.ToString();
                txtSPC_USL.Text = TotalList[0].SPC_USL.ToString();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다." + "\n" + "ERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }

    /// <summary>
    /// One grid and export row per histogram bin: No is the bin label from -12 to 12, and the other
    /// fields are copied from the matching SPCCPK array entries.
    /// </summary>
    class SPCList
    {
        public string No { get; set; }
        public double GuganBegin { get; set; }
        public double GuganCenter { get; set; }
        public double GuganEnd { get; set; }
        public double NormalDist { get; set; }
        public int HistoCnt { get; set; }
        public double HistoPer { get; set; }
    }
}
