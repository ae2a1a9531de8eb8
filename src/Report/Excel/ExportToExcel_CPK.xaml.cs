/*
 * Writes a CPK histogram table into an embedded DevExpress spreadsheet control. The constructor
 * takes a List<SPCList>, starts a fresh workbook and names the sheet with today's date. It writes
 * a yellow, frozen header row from a ColumnOptions list, then one row per SPCList item. Any
 * exception, including a wrong argument type, ends the fill and shows an error box.
 */
using DevExpress.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DALSARIO.Menu.SubMenu_Analysis;

namespace DALSARIO.Report.Excel
{
    /// <summary>
    /// Describes one header column: its letter, its width in characters, its header text and its
    /// horizontal alignment.
    /// </summary>
    public class ColumnOptions
    {
        public string Cell { get; set; }
        public int Width { get; set; }
        public string Text { get; set; }
        public SpreadsheetHorizontalAlignment Alignment { get; set; }
    }

    public partial class ExportToExcel_CPK : UserControl
    {
        /// <summary>
        /// Only builds the control, leaving the spreadsheet without this table.
        /// </summary>
        public ExportToExcel_CPK()
        {
            InitializeComponent();
        }
        public ExportToExcel_CPK(Object obj)
        {
            InitializeComponent();
            try
            {
                // The as cast gives null for any other type, so data.Count below throws and the
                // catch reports it.
                List<SPCList> data = obj as List<SPCList>;
                // Headers are bin, bin start, middle value, bin end, normal distribution, bin
                // frequency and bin frequency percentage. Their order must match the SetValue
                // columns below.
                List<ColumnOptions> columns = new List<ColumnOptions>
                {
                    new ColumnOptions{Cell = "A", Width = 10, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "구간"},
                    new ColumnOptions{Cell = "B", Width = 18, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "구간 시작"},
                    new ColumnOptions{Cell = "C", Width = 18, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "중간 값"},
                    new ColumnOptions{Cell = "D", Width = 18, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "구간 끝"},
                    new ColumnOptions{Cell = "E", Width = 18, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "정규분포"},
                    new ColumnOptions{Cell = "F", Width = 18, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "구간 도수"},
                    new ColumnOptions{Cell = "G", Width = 18, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "구간 도수 백분율"}
                };

                // Replaces any existing document, so each export starts from an empty workbook.
                _spreadsheetControl.CreateNewDocument();
                Worksheet ws = _spreadsheetControl.ActiveWorksheet;
                RowCollection rows = ws.Rows;

                ws.Name = $@"SPC-CPK-CHART_{DateTime.Now.ToString("yyyy-MM-dd")}";
                // Freezes the top row so the header stays visible while scrolling.
                ws.FreezeRows(0);

                // With columns A through G this builds "A1:G1", the header range that gets the
                // yellow fill.
                string ColumnRange = columns[0].Cell + "1" + ":" + columns[columns.Count - 1].Cell + "1";
                _spreadsheetControl.Document.Range[ColumnRange].FillColor = DevExpress.Utils.DXColor.Yellow;
                for (int j = 0; j < columns.Count; j++)
                {
                    rows[0][j].SetValue(columns[j].Text);
                    // Setting the width on a header cell sizes the whole column.
                    rows[0][j].ColumnWidthInCharacters = columns[j].Width;
                    rows[0][j].Alignment.Horizontal = columns[j].Alignment;
                }

                for (int i = 0; i < data.Count; i++)
                {
                    // Item i goes to row i + 1, below the header, with fields in header order.
                    // Only the bin-number column is centred.
                    rows[i + 1][0].SetValue(data[i].No);
                    rows[i + 1][1].SetValue(data[i].GuganBegin);
                    rows[i + 1][2].SetValue(data[i].GuganCenter);
                    rows[i + 1][3].SetValue(data[i].GuganEnd);
                    rows[i + 1][4].SetValue(data[i].NormalDist);
                    rows[i + 1][5].SetValue(data[i].HistoCnt);
                    rows[i + 1][6].SetValue(data[i].HistoPer);
                    rows[i + 1][0].Alignment.Horizontal = SpreadsheetHorizontalAlignment.Center;
                }
            }
            catch (Exception ex)
            {
                // Reports failures with ex.Message. Anything written before the error stays in the
                // sheet.
                DXMessageBox.Show($"Excel 내보기에 실패하였습니다.\nException:{ex.Message}");
            }
        }
    }
}
