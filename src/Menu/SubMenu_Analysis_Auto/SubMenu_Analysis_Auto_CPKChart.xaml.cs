/*
 * Drives a capability (CPK) chart screen whose combo boxes cascade: a line loads its processes, a
 * process loads its equipment, and an item loads its specs, whose first matching row fills the
 * limit text boxes. Search gathers the five selected indices and the date range, fetches
 * measurement rows through XProc, passes their DATV1 values and the USL/LSL settings to SPCCPK,
 * and DrawChart copies the results into labels, a 25-point bar and line chart, and a grid. Export
 * reads the grid's ItemsSource, so it has data only after a search has drawn a chart. Most
 * handlers catch their own exceptions and report them in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Charts;

using DALSARIO.Entities;
using DALSARIO.LIB;
using DALSARIO.Controller;
using DALSARIO.Report.Excel;

namespace DALSARIO.Menu.SubMenu_Analysis_Auto
{
    public partial class SubMenu_Analysis_Auto_CPKChart : UserControl
    {
        public SubMenu_Analysis_Auto_CPKChart()
        {
            InitializeComponent();
            try
            {
                // Start and end both begin at the current minute, so the first search covers a
                // zero-length span unless the user widens it.
                this.deStart_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                this.deEnd_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                this.cbLine.ItemsSource = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, new XPCLINE());
                this.cbLine.SelectedIndex = 0;
                this.cbItem.ItemsSource = XProc.GetProc<XPCITEM>(eSP.XPCITEM_GET, new XPCITEM());
                this.cbItem.SelectedIndex = 0;
            }
            catch (Exception err)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + err.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns false when equipment, process or spec has no selection. Line and item are not
        /// checked here, and an exception thrown during the checks falls through to true.
        /// </summary>
        private bool IsNullCheck()
        {
            try
            {

                if (this.cbEquip.SelectedItem == null)
                    return false;
                if (this.cbProcess.SelectedItem == null)
                    return false;
                if (this.cbSpec.SelectedItem == null)
                    return false;
            }
            catch { }
            return true;
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                if (!IsNullCheck())
                {
                    DXMessageBox.Show("조회할 항목을 바르게 선택하세요", "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                // Clearing before the query means stale points vanish even when the query fails or
                // returns no rows.
                this._seriesBar.Points.Clear();
                this._seriesLine.Points.Clear();

                XPCDATA_XCHART args = new XPCDATA_XCHART();

                // Each `as` cast yields null when nothing is selected, and reading its index then
                // throws; the catch below shows that error.
                args.LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx;
                args.PRC_Idx = (this.cbProcess.SelectedItem as XPCPROCESS).PRC_Idx;
                args.EQU_Idx = (this.cbEquip.SelectedItem as XPCEQUIP).EQU_Idx;
                args.ITM_Idx = (this.cbItem.SelectedItem as XPCITEM).ITM_Idx;
                args.SPC_Idx = (this.cbSpec.SelectedItem as XPCSPEC).SPC_Idx;

                args.Start_DateTime = deStart_DateTime.DateTime;
                args.End_DateTime = deEnd_DateTime.DateTime;

                // A null result and an empty list get different messages: null is reported as a
                // failed query and an empty list as no rows matching the dates.
                List<XPCDATA_XCHART> TempValue = XProc.GetProc<XPCDATA_XCHART>(eSP.XPCDATA_TC_CHART_GET, args);

                if (TempValue == null)
                {
                    DXMessageBox.Show("데이터 조회에 실패했습니다. 데이터베이스와의 통신 상태가 원활하지 않습니다.", "알림", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                if (TempValue.Count == 0)
                {
                    DXMessageBox.Show("해당 날짜 조건에 일치하는 데이터가 존재하지 않습니다.", "알림", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }
                if (TempValue.Count > 0)
                {
                    // Points are cleared again and the grid source is set to null. If CalcCPK or
                    // DrawChart then throws, the grid stays null and export reports that there is
                    // no data.
                    this._seriesBar.Points.Clear();
                    this._seriesLine.Points.Clear();
                    this._grid.ItemsSource = null;

                    // Every DATV1 value is converted to a string with ToString before InsertData
                    // receives the list.
                    List<string> valList = TempValue.Select(m => m.DATV1.ToString()).ToList();

                    //CPK Control
                    SPCCPK cpk = new SPCCPK(1);
                    cpk.InsertData(valList, null);
                    cpk.CalcCPK(
                        (this.ceIsUSL.IsChecked == true),
                        (this.ceIsLSL.IsChecked == true),
                        Convert.ToDouble(this.txtSPC_USL.Text),
                        Convert.ToDouble(this.txtSPC_LSL.Text));

                    DrawChart(cpk);
                }
            }
            catch (Exception err)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + err.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        private void DrawChart(SPCCPK cpk)
        {
            try
            {
                // Every label is filled before any chart work starts. A failure later in this
                // method therefore leaves the new figures beside an empty or partly drawn chart.
                this.cpk_count.Content = cpk.COUNT.ToString();

                this.cpk_usl.Content = cpk.USL.ToString();
                this.cpk_lsl.Content = cpk.LSL.ToString();
                this.cpk_max.Content = cpk.MAX.ToString();
                this.cpk_min.Content = cpk.MIN.ToString();
                this.cpk_r.Content = cpk.R.ToString();
                this.cpk_cp.Content = cpk.CP.ToString();
                this.cpk_cpk.Content = cpk.CPK.ToString();
                this.cpk_class.Content = cpk.CPKClass;
                this.cpk_sig.Content = (cpk.SIG).ToString();
                this.cpk_siglevel.Content = cpk.SIGLevel;
                // SIGRangeBegin and SIGRangeEnd must each hold at least six entries. "N3" uses the
                // current culture and keeps three decimals, so 1234.5 shows as "1,234.500" under
                // en-US.
                this.cpk_sd1.Content = cpk.SIGRangeBegin[0].ToString("N3") + " ~ " + cpk.SIGRangeEnd[0].ToString("N3");
                this.cpk_sd2.Content = cpk.SIGRangeBegin[1].ToString("N3") + " ~ " + cpk.SIGRangeEnd[1].ToString("N3");
                this.cpk_sd3.Content = cpk.SIGRangeBegin[2].ToString("N3") + " ~ " + cpk.SIGRangeEnd[2].ToString("N3");
                this.cpk_sd4.Content = cpk.SIGRangeBegin[3].ToString("N3") + " ~ " + cpk.SIGRangeEnd[3].ToString("N3");
                this.cpk_sd5.Content = cpk.SIGRangeBegin[4].ToString("N3") + " ~ " + cpk.SIGRangeEnd[4].ToString("N3");
                this.cpk_sd6.Content = cpk.SIGRangeBegin[5].ToString("N3") + " ~ " + cpk.SIGRangeEnd[5].ToString("N3");
                this.cpk_partsall.Content = cpk.PartsAll.ToString();

                // The axis range ends at the tallest histogram value. If HistoPer were empty, Max
                // would throw, and the catch below would report it.
                RangeValue.MaxValue = cpk.HistoPer.Max();

                List<SubMenu_Analysis.SPCList> tableValue = new List<SubMenu_Analysis.SPCList>();

                // Draws 25 bins. Index i is labelled i - 12, so i = 0 shows "-12", i = 12 shows
                // "0" and i = 24 shows "12". HistoPer, NormalDist, HistoCnt and the three Gugan
                // arrays each need at least 25 entries.
                for (int i = 0; i < 25; i++)
                {
                    //Bar Chart
                    SeriesPoint barPoint = new SeriesPoint();
                    barPoint.Argument = (i - 12).ToString();
                    // Within one bin, the bar and the curve share an argument label, so each bar
                    // lines up with its point on the normal-distribution curve.
                    barPoint.Value = cpk.HistoPer[i];

                    //Line Chart
                    SeriesPoint curvePoint = new SeriesPoint();
                    curvePoint.Argument = (i - 12).ToString();
                    curvePoint.Value = cpk.NormalDist[i];

                    //Add        
                    _seriesBar.Points.Add(barPoint);
                    _seriesLine.Points.Add(curvePoint);

                    // Each grid row copies the same bin, under the same signed label, as the two
                    // chart points above.
                    tableValue.Add(new SubMenu_Analysis.SPCList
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

                // The grid source is assigned only after all 25 rows are built, so export never
                // sees a partial list.
                this._grid.ItemsSource = tableValue;
            }
            catch (Exception err)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + err.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        private void btnExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._grid.ItemsSource == null)
                {
                    DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                // This is the same list instance that DrawChart gave the grid, and it is passed to
                // the export view as is.
                List<SubMenu_Analysis.SPCList> data = this._grid.ItemsSource as List<SubMenu_Analysis.SPCList>;
                if (data.Count == 0)
                {
                    DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                // Show opens a window that does not block the screen, so each click opens another
                // export window.
                DXWindow win = new DXWindow();

                win.Width = 1024;
                win.Height = 768;
                win.Title = "SPC CPK Chart - 엑셀 내보내기";
                win.Content = new ExportToExcel_CPK(data);
                win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                win.Show();
            }
            catch (Exception err)
            {
                // Unlike the other handlers, this one shows only the exception text, without an
                // error title or icon.
                DXMessageBox.Show(string.Format("Exception : {0}", err.Message));
            }
        }

        #region [COMBOBOX DATA BIND]
        private void GetComboBoxListProcess()
        {
            try
            {
                this.cbProcess.ItemsSource = null;
                // Processes are looked up by the selected line's LIN_Idx alone. With no line
                // selected, the cast yields null, and the catch shows the resulting error.
                this.cbProcess.ItemsSource = XProc.GetProc<XPCPROCESS>(eSP.XPCPROCESS_GET, new XPCPROCESS
                {
                    LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx
                });
            }
            catch (Exception err)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + err.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        private void GetComboBoxListEquip()
        {
            try
            {
                this.cbEquip.ItemsSource = null;
                // A line change clears the process selection; equipment waits for a process.
                if (this.cbProcess.SelectedItem == null) return;
                // Equipment is keyed by both line and process, so the selected line must still be
                // valid when this runs.
                this.cbEquip.ItemsSource = XProc.GetProc<XPCEQUIP>(eSP.XPCEQUIP_GET, new XPCEQUIP
                {
                    LIN_Idx = (this.cbLine.SelectedItem as XPCLINE).LIN_Idx,
                    PRC_Idx = (this.cbProcess.SelectedItem as XPCPROCESS).PRC_Idx
                });
            }
            catch (Exception err)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + err.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        private void GetComboBoxListItem()
        {
            try
            {
                this.cbItem.ItemsSource = null;
                // Reloads the item list, as the constructor fills it; only reached from the model
                // change handler.
                this.cbItem.ItemsSource = XProc.GetProc<XPCITEM>(eSP.XPCITEM_GET, new XPCITEM());
            }
            catch (Exception err)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + err.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        private void GetComboBoxListSpec()
        {
            try
            {
                this.cbSpec.ItemsSource = null;
                // Changing the item reloads specs, and the spec change handler then fills the
                // limit boxes. A model change clears the item selection; specs wait for an item.
                if (this.cbItem.SelectedItem == null) return;
                // Specs are looked up by item index alone. Unlike process and equipment, they do
                // not depend on the line.
                this.cbSpec.ItemsSource = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, new XPCSPEC
                {
                    ITM_Idx = (this.cbItem.SelectedItem as XPCITEM).ITM_Idx
                });
            }
            catch (Exception err)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + err.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Only reloads processes. Equipment is refreshed later through the process change handler.
        /// </summary>
        private void cbLine_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            GetComboBoxListProcess();
        }

        private void cbProcess_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            GetComboBoxListEquip();
        }

        /// <summary>
        /// Reloads the item list without any filter, because the XPCITEM argument is empty.
        /// </summary>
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
                if (this.cbSpec.SelectedItem == null) return;
                XPCSPEC param = new XPCSPEC();
                param.SPC_Idx = (this.cbSpec.SelectedItem as XPCSPEC).SPC_Idx;
                // Spec details are queried by SPC_Idx, and only the first returned row is read. An
                // empty result makes result[0] throw, which the catch shows.
                List<XPCSPEC> result = XProc.GetProc<XPCSPEC>(eSP.XPCSPEC_GET, param);

                // These five boxes are display values. Only USL and LSL are read back, when
                // btnSearch_Click runs CalcCPK.
                this.txtSPC_Standard.Text = result[0].SPC_Standard.ToString();
                this.txtSPC_LCL.Text = result[0].SPC_LCL.ToString();
                this.txtSPC_LSL.Text = result[0].SPC_LSL.ToString();
                this.txtSPC_UCL.Text = result[0].SPC_UCL.ToString();
                this.txtSPC_USL.Text = result[0].SPC_USL.ToString();
            }
            catch (Exception err)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + err.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
        #endregion
    }

    /// <summary>
    /// Has one property for each field DrawChart copies from a bin. HistoCnt is an int, and the
    /// other numeric columns are doubles.
    /// </summary>
    class SPCList
    {
        /// <summary>
        /// Holds a signed bin label as text, from "-12" to "12".
        /// </summary>
        public string No { get; set; }
        public double GuganBegin { get; set; }
        public double GuganCenter { get; set; }
        public double GuganEnd { get; set; }
        public double NormalDist { get; set; }
        public int HistoCnt { get; set; }
        public double HistoPer { get; set; }
    }    
}
