/*
 * Lays out XPCDATA_RCHART rows as an eight-column spreadsheet. Each row holds a Gugan value, its
 * min, max and R values, and the control and specification limits. The constructor that takes an
 * object casts it to a list, starts a blank document, names the sheet and freezes the header. It
 * then fills the highlighted header row and writes one row per entry. Any exception is caught and
 * shown in a message box, and whatever was written before it stays in the sheet.
 */
using DevExpress.Spreadsheet;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Spreadsheet;
using DALSARIO.Entities;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DALSARIO.Report.Excel
{
    /// <summary>
    /// ExportToExcel_R.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExportToExcel_R : UserControl
    {
        public ExportToExcel_R()
        {
            InitializeComponent();
        }

        public ExportToExcel_R(object obj)
        {
            InitializeComponent();

            try
            {
                // A null result from this cast is not checked. The headers still appear, and
                // list.Count then throws into the catch.
                var list = obj as List<XPCDATA_RCHART>;

                var columns = new List<ColumnOptions>
                {
                    new ColumnOptions { Cell = "A", Width = 10, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "구간" },
                    new ColumnOptions { Cell = "B", Width = 18, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "구간 MIN 값" },
                    new ColumnOptions { Cell = "C", Width = 18, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "구간 MAX 값" },
                    new ColumnOptions { Cell = "D", Width = 18, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "구간 R 값" },
                    new ColumnOptions { Cell = "E", Width = 18, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "관리하한(LCL)" },
                    new ColumnOptions { Cell = "F", Width = 18, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "관리상한(UCL)" },
                    new ColumnOptions { Cell = "G", Width = 18, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "규격하한(LSL)" },
                    new ColumnOptions { Cell = "H", Width = 18, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "규격상한(USL)" }
                };

                // Starts a fresh document, which must exist before ActiveWorksheet and Rows are
                // read from it.
                _spreadsheetControl.CreateNewDocument();

                var ws = _spreadsheetControl.ActiveWorksheet;
                var rows = ws.Rows;

                // The sheet name ends with the current date in yyyy-MM-dd form, so exports from
                // different days get different names.
                _spreadsheetControl.ActiveWorksheet.Name = $"R-CPK-CHART_{DateTime.Now.ToString("yyyy-MM-dd")}";
                _spreadsheetControl.ActiveWorksheet.FreezeRows(0);

                // Range 설정
                string selThisRange = $"{columns[0].Cell}1:{columns[columns.Count - 1].Cell}1";
                // The first and last Cell letters give the range A1:H1, which is exactly the eight
                // header cells written below.
                _spreadsheetControl.Document.Range[selThisRange].FillColor = DXColor.Yellow;

                // 머릿글 쓰기
                for (int i = 0; i < columns.Count; i++)
                {
                    // Header i is placed by its position in the list (index 0 is column A), not by
                    // its Cell letter.
                    rows[0][i].SetValue(columns[i].Text);
                    rows[0][i].ColumnWidthInCharacters = columns[i].Width;
                    rows[0][i].Alignment.Horizontal = columns[i].Alignment;
                }

                // 내용 쓰기
                for (int i = 0; i < list.Count; i++)
                {
                    // The value order LCL, UCL, LSL, USL matches the header order in columns E–H.
                    // Keep both lists in step if either one changes.
                    rows[i + 1][0].SetValue(list[i].Gugan);
                    rows[i + 1][1].SetValue(list[i].Gugan_Min);
                    rows[i + 1][2].SetValue(list[i].Gugan_Max);
                    rows[i + 1][3].SetValue(list[i].Gugan_R);
                    rows[i + 1][4].SetValue(list[i].LCL);
                    rows[i + 1][5].SetValue(list[i].UCL);
                    rows[i + 1][6].SetValue(list[i].LSL);
                    rows[i + 1][7].SetValue(list[i].USL);
                    
                    rows[i + 1][0].Alignment.Horizontal = SpreadsheetHorizontalAlignment.Center;
                }
            }
            catch (Exception ex)
            {
                // Reports the failure together with the exception text.
                DXMessageBox.Show($"Excel 내보기에 실패하였습니다.\nException:{ex.Message}");
            }
        }
    }
}
