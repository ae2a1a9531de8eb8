/*
 * Builds an R chart screen: cascading combo boxes select a line, process, equipment, item and
 * spec, and the spec's limit values are loaded into text boxes. The search button checks the
 * selections and queries measurement rows for the chosen keys and date span through
 * LIB.XProc.GetProc. It then derives the chart's limit lines from the limit text boxes and splits
 * the rows into consecutive groups whose size comes from txtSPC_GroupCount. Each group becomes one
 * XPCDATA_RCHART row, which DrawChart plots and binds to the grid. The Excel export reads the
 * grid's list, so it has data only after a search that reached DrawChart.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Linq;

namespace DALSARIO.Menu.SubMenu_Analysis_Auto
{
    public partial class SubMenu_Analysis_Auto_RChart : UserControl
    {
        /// <summary>
        /// Fills the line and item combos from the database and selects their first entries; the
        /// process, equipment and spec lists are filled later by the change handlers.
        /// </summary>
        public SubMenu_Analysis_Auto_RChart()
        {
            InitializeComponent();

            // Both pickers start at the current minute, so the default search window has no length
            // until the user moves one of them.
            deStart_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            deEnd_DateTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");

            // If a query fails here, its combo keeps no list and an error box is shown, so the
            // exception does not escape the constructor.
            try
            {
                cbLine.ItemsSource = LIB.XProc.GetProc<Entities.XPCLINE>(eSP.XPCLINE_GET, new Entities.XPCLINE());
                cbLine.SelectedIndex = 0;

                cbItem.ItemsSource = LIB.XProc.GetProc<Entities.XPCITEM>(eSP.XPCITEM_GET, new Entities.XPCITEM());
                cbItem.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns false when equipment, process or spec has no selection. Line and item are not
        /// checked here; if one of them is empty, the casts in btnSearch_Click throw and that
        /// method's catch reports it. An exception inside these checks is swallowed, and the method
        /// then returns true.
        /// </summary>
        private bool IsNullCheck()
        {
            try
            {
                if (this.cbEquip.SelectedItem == null) { return false; }
                if (this.cbProcess.SelectedItem == null) { return false; }
                if (this.cbSpec.SelectedItem == null) { return false; }
            }
            catch { }

            return true;
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsNullCheck() == false)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("조회할 항목을 바르게 선택하세요", "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                // The old points and grid rows are cleared before the query, so a search that
                // fails or finds nothing leaves both the chart and the grid blank.
                this._series.Points.Clear();
                this._grid.ItemsSource = null;

                // The filter carries the key of each selected entry plus the date span. An "as"
                // cast gives null for a missing selection, and the property access then throws
                // into the catch at the end.
                Entities.XPCDATA_XCHART xpc = new Entities.XPCDATA_XCHART();
                xpc.LIN_Idx = (cbLine.SelectedItem as Entities.XPCLINE).LIN_Idx;
                xpc.PRC_Idx = (cbProcess.SelectedItem as Entities.XPCPROCESS).PRC_Idx;
                xpc.EQU_Idx = (cbEquip.SelectedItem as Entities.XPCEQUIP).EQU_Idx;
                xpc.ITM_Idx = (cbItem.SelectedItem as Entities.XPCITEM).ITM_Idx;
                xpc.SPC_Idx = (cbSpec.SelectedItem as Entities.XPCSPEC).SPC_Idx;
                xpc.Start_DateTime = this.deStart_DateTime.DateTime;
                xpc.End_DateTime = this.deEnd_DateTime.DateTime;

                // A null result is reported as a connection problem and an empty list as no data
                // in the date range; both end the search.
                var ret = LIB.XProc.GetProc<Entities.XPCDATA_XCHART>(eSP.XPCDATA_TC_CHART_GET, xpc);

                if (ret == null)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패했습니다. 데이터베이스와의 통신 상태가 원활하지 않습니다.", "알림", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                if (ret.Count == 0)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("해당 날짜 조건에 일치하는 데이터가 존재하지 않습니다.", "알림", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                if (ret.Count > 0)
                {
                    this.CenterValue.Value = Convert.ToDouble(this.txtSPC_Standard.Text);
                    this.LCLValue.Value = Convert.ToDouble(this.txtSPC_Standard.Text) - Convert.ToDouble(this.txtSPC_LSL.Text);
                    this.LSLValue.Value = Convert.ToDouble(this.txtSPC_Standard.Text) - Convert.ToDouble(this.txtSPC_LCL.Text);

                    // Value is the USL minus LSL width; it is added to both the USL and UCL lines
                    // below and later becomes the center line.
                    double Value = Convert.ToDouble(this.txtSPC_USL.Text) - Convert.ToDouble(this.txtSPC_LSL.Text);
                    this.USLValue.Value = Convert.ToDouble(this.txtSPC_USL.Text) - Convert.ToDouble(this.txtSPC_Standard.Text) + Value;
                    this.UCLValue.Value = Convert.ToDouble(this.txtSPC_UCL.Text) - Convert.ToDouble(this.txtSPC_Standard.Text) + Value;

                    this.USLValue_Title.Content = "USL = " + this.USLValue.Value;
                    this.UCLValue_Title.Content = "UCL = " + this.UCLValue.Value;
                    this.CenterValue_Title.Content = "CENTER = " + this.CenterValue.Value;
                    this.LCLValue_Title.Content = "LCL = " + this.LCLValue.Value;
                    this.LSLValue_Title.Content = "LSL = " + this.LSLValue.Value;

                    // The axis range is padded by 0.1 percent of the outer lines; for example, LSL
                    // 10 and USL 20 give a range of 9.99 to 20.02. DrawChart can widen it further.
                    this.RangeValue.MinValue = (double)this.LSLValue.Value - (double)this.LSLValue.Value * 0.001;
                    this.RangeValue.MaxValue = (double)this.USLValue.Value + (double)this.USLValue.Value * 0.001;


                    // The center line is replaced by the width after the axis range is set, and
                    // the titles below are rewritten to three decimals, replacing the ones set
                    // just above.
                    this.CenterValue.Value = Value;

                    this.USLValue_Title.Content = "USL = " + Convert.ToDouble(this.USLValue.Value).ToString("F3");
                    this.UCLValue_Title.Content = "UCL = " + Convert.ToDouble(this.UCLValue.Value).ToString("F3");
                    this.CenterValue_Title.Content = "CENTER = " + Convert.ToDouble(this.CenterValue.Value).ToString("F3");
                    this.LCLValue_Title.Content = "LCL = " + Convert.ToDouble(this.LCLValue.Value).ToString("F3");
                    this.LSLValue_Title.Content = "LSL = " + Convert.ToDouble(this.LSLValue.Value).ToString("F3");
                    
                    // r_count is the number of raw rows, not the number of groups; the group count
                    // label copies the text box as typed.
                    this.r_count.Content = ret.Count.ToString();
                    this.r_groupcount.Content = this.txtSPC_GroupCount.Text.ToString();

                    this.r_center.Content = this.txtSPC_Standard.Text.ToString();
                    this.r_lcl.Content = this.txtSPC_LCL.Text.ToString();
                    this.r_ucl.Content = this.txtSPC_UCL.Text.ToString();
                    this.r_lsl.Content = this.txtSPC_LSL.Text.ToString();
                    this.r_usl.Content = this.txtSPC_USL.Text.ToString();

                    // Max, min and average are taken over the raw DATV1 values of all rows, not
                    // over the group ranges.
                    this.r_max.Content = ret.Select(m => m.DATV1).Max().ToString();
                    this.r_min.Content = ret.Select(m => m.DATV1).Min().ToString();
                    this.r_average.Content = ret.Select(m => m.DATV1).Average().ToString();




                    List<Entities.XPCDATA_RCHART> list = new List<Entities.XPCDATA_RCHART>();

                    // i numbers the groups from 1 and fills the No column.
                    int i = 1;
                    // Convert.ToInt32 throws on a group size that is not a whole number. The catch
                    // at the end of this method then shows it, after the chart and grid were
                    // already cleared.
                    int s = Convert.ToInt32(this.txtSPC_GroupCount.Text);

                    // The test is on the text itself. In this branch each row is its own group,
                    // and the range column holds the measured value itself, so the chart plots
                    // individual values.
                    if (this.txtSPC_GroupCount.Text == "1")
                    {
                        for (int j = 0; j < ret.Count; j++)
                        {
                            Entities.XPCDATA_RCHART xc = new Entities.XPCDATA_RCHART();
                            xc.No = i.ToString();
                            // With s equal to 1 the label reads "n - n"; for example, the third
                            // row gives "3 - 3".
                            xc.Gugan = (j + 1).ToString() + " - " + (j + s).ToString();

                            xc.Gugan_Max = ret[j].DATV1;
                            xc.Gugan_Min = ret[j].DATV1;
                            xc.Gugan_R = ret[j].DATV1;

                            xc.LCL = Convert.ToDouble(this.LCLValue.Value);
                            xc.UCL = Convert.ToDouble(this.UCLValue.Value);

                            xc.LSL = Convert.ToDouble(this.LSLValue.Value);
                            xc.USL = Convert.ToDouble(this.USLValue.Value);

                            list.Add(xc);
                            i++;
                        }
                    }
                    else
                    {
                        // Steps through the rows s at a time. For example, 7 rows with s = 3 start
                        // groups at j = 0, 3 and 6.
                        for (int j = 0; j < ret.Count; j+=s)
                        {
                            Entities.XPCDATA_RCHART xc = new Entities.XPCDATA_RCHART();
                            xc.No = i.ToString();
                            xc.Gugan = (j + 1).ToString() + " - " + (j + s).ToString();

                            List<double> s2 = new List<double>();

                            // The bounds check lets the last group be short. When the group
                            // reaches the final row, its label is cut to the row count, so the
                            // third group above reads "7 - 7" rather than "7 - 9".
                            for (int x = 0; x < s; x++)
                            {
                                if (j + x < ret.Count)
                                {
                                    s2.Add(ret[j + x].DATV1);

                                    if (j + x == ret.Count - 1)
                                    {
                                        xc.Gugan = (j + 1).ToString() + " - " + ret.Count.ToString();
                                    }
                                }
                            }

                            // R is the group's maximum minus its minimum. s2 always holds at least
                            // one value, because j stays below ret.Count.
                            xc.Gugan_Max = s2.Max();
                            xc.Gugan_Min = s2.Min();
                            xc.Gugan_R = s2.Max() - s2.Min();

                            // Every group row carries the same limit values, so the grid and the
                            // export show them on each line.
                            xc.LCL = Convert.ToDouble(this.LCLValue.Value);
                            xc.UCL = Convert.ToDouble(this.UCLValue.Value);

                            xc.LSL = Convert.ToDouble(this.LSLValue.Value);
                            xc.USL = Convert.ToDouble(this.USLValue.Value);


                            list.Add(xc);
                            i++;
                        }
                    }

                    // This is reached only with at least one group, so the Max and Min calls in
                    // DrawChart have input.
                    this.DrawChart(list);
                }
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds one point per group, with a 1-based argument and the group's R as its value. It
        /// then widens the axis range to include any R above the USL line or below the LSL line,
        /// and binds the list to the grid. Exceptions are swallowed; if one occurs before the
        /// binding, the grid stays null and the export reports no data.
        /// </summary>
        private void DrawChart(List<Entities.XPCDATA_RCHART> ret)
        {
            try
            {
                for (int i = 0; i < ret.Count; i++)
                {
                    DevExpress.Xpf.Charts.SeriesPoint point = new DevExpress.Xpf.Charts.SeriesPoint();
                    point.Argument = (i + 1).ToString();
                    point.Value = ret[i].Gugan_R;
                    this._series.Points.Add(point);
                }


                // For example, with a USL line of 20 and a largest R of 25, the axis maximum
                // becomes exactly 25, with no padding.
                if (ret.Select(m => m.Gugan_R).Max() > Convert.ToDouble(this.USLValue.Value))
                {
                    this.RangeValue.MaxValue = ret.Select(m => m.Gugan_R).Max();
                }

                if (ret.Select(m => m.Gugan_R).Min() < Convert.ToDouble(this.LSLValue.Value))
                {
                    this.RangeValue.MinValue = ret.Select(m => m.Gugan_R).Min();
                }
                


                this._grid.ItemsSource = ret;
                

            }
            catch
            {

            }
        }

        /// <summary>
        /// Opens a separate window, without blocking, that hands the grid's current group list to
        /// ExportToExcel_R.
        /// </summary>
        private void btnExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if(this._grid.ItemsSource == null)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("내보내기 할 데이터가 존재하지 않습니다.", "알림", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                // The only binding of the grid in this control is the XPCDATA_RCHART list set in
                // DrawChart, so this cast yields that list.
                List<Entities.XPCDATA_RCHART> ret = this._grid.ItemsSource as List<Entities.XPCDATA_RCHART>;
                
                if (ret.Count == 0)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("데이터가 존재하지 않습니다.\n데이터를 생성한 후에 다시 시도하세요.", "알림", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }


                DevExpress.Xpf.Core.DXWindow window = new DevExpress.Xpf.Core.DXWindow()
                {
                    Width = 1024,
                    Height = 768,
                    Title = "SPC R Chart - 엑셀 내보내기",
                    Content = new Report.Excel.ExportToExcel_R(ret),
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen
                };

                window.Show();
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(string.Format("Exception : {0}", ex.Message));
                return;
            }
        }

        /// <summary>
        /// Reloads the processes for the selected line. With no line selected, the cast gives null,
        /// the access throws, the empty catch swallows it, and the combo stays cleared.
        /// </summary>
        private void GetComboBoxListProcess()
        {
            try
            {
                this.cbProcess.ItemsSource = null;
                this.cbProcess.ItemsSource = LIB.XProc.GetProc<Entities.XPCPROCESS>(eSP.XPCPROCESS_GET, new Entities.XPCPROCESS() { LIN_Idx = (this.cbLine.SelectedItem as Entities.XPCLINE).LIN_Idx });
            }
            catch { }
        }

        /// <summary>
        /// The equipment query needs both the line and the process keys, so it is rerun from the
        /// process change handler.
        /// </summary>
        private void GetComboBoxListEquip()
        {
            try
            {
                this.cbEquip.ItemsSource = null;
                this.cbEquip.ItemsSource = LIB.XProc.GetProc<Entities.XPCEQUIP>(eSP.XPCEQUIP_GET, new Entities.XPCEQUIP()
                {
                    LIN_Idx = (this.cbLine.SelectedItem as Entities.XPCLINE).LIN_Idx,
                    PRC_Idx = (this.cbProcess.SelectedItem as Entities.XPCPROCESS).PRC_Idx,
                });
            }
            catch { }
        }

        /// <summary>
        /// Items are fetched with an empty filter, so the full list is loaded regardless of the
        /// other selections.
        /// </summary>
        private void GetComboBoxListItem()
        {
            try
            {
                this.cbItem.ItemsSource = null;
                this.cbItem.ItemsSource = LIB.XProc.GetProc<Entities.XPCITEM>(eSP.XPCITEM_GET, new Entities.XPCITEM());
            }
            catch { }
        }

        /// <summary>
        /// Specs are filtered by the key of the selected item; with no item selected, the combo
        /// stays cleared.
        /// </summary>
        private void GetComboBoxListSpec()
        {
            try
            {
                this.cbSpec.ItemsSource = null;
                this.cbSpec.ItemsSource = LIB.XProc.GetProc<Entities.XPCSPEC>(eSP.XPCSPEC_GET, new Entities.XPCSPEC() { ITM_Idx = (this.cbItem.SelectedItem as Entities.XPCITEM).ITM_Idx });
            }
            catch { }
        }

        private void cbEquip_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {

        }

        /// <summary>
        /// The handlers chain the reloads: a line change reloads processes, a process change
        /// reloads equipment, and an item change reloads specs.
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
        /// A model change reloads the full item list, which in turn refreshes the specs through the
        /// item handler.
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
                // The spec is queried again by its key alone to read its limit values into the
                // text boxes that btnSearch_Click parses.
                Entities.XPCSPEC xc = new Entities.XPCSPEC();
                xc.SPC_Idx = (this.cbSpec.SelectedItem as Entities.XPCSPEC).SPC_Idx;

                var ret = LIB.XProc.GetProc<Entities.XPCSPEC>(eSP.XPCSPEC_GET, xc);

                // If the spec query returns no rows, ret[0] throws and the catch shows the failure.
                this.txtSPC_Standard.Text = ret[0].SPC_Standard.ToString();
                this.txtSPC_LCL.Text = ret[0].SPC_LCL.ToString();
                this.txtSPC_LSL.Text = ret[0].SPC_LSL.ToString();
                this.txtSPC_UCL.Text = ret[0].SPC_UCL.ToString();
                this.txtSPC_USL.Text = ret[0].SPC_USL.ToString();
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
    }
}
