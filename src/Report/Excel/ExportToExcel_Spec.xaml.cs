/*
 * Exports XPCSPEC records to a spreadsheet inside the control, one row per spec and eleven columns
 * from number to memo. The constructor that takes an object casts its argument and starts a blank
 * document. It names and freezes the sheet, highlights the header row, writes the ColumnOptions
 * headers, then writes each record's fields by column index. A failure at any step is caught and
 * shown in a message box, and the rows already written stay in the sheet.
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
    /// ExportToExcel_Spec.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExportToExcel_Spec : UserControl
    {
        public ExportToExcel_Spec()
        {
            InitializeComponent();
        }

        public ExportToExcel_Spec(object obj)
        {
            InitializeComponent();

            try
            {
                // If obj is not a List<XPCSPEC>, list is null. The header row is still produced,
                // and the exception comes at list.Count and is caught.
                var list = obj as List<XPCSPEC>;

                // Eleven entries give eleven header cells, A through K. Only the first and last
                // Cell values are read, to build the fill range; every header is placed by its
                // index, so the Cell letters of the middle entries have no effect.
                var columns = new List<ColumnOptions>
                {
                    new ColumnOptions { Cell = "A", Width = 10, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "번호" },
                    new ColumnOptions { Cell = "C", Width = 10, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "품번" },
                    new ColumnOptions { Cell = "D", Width = 30, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "작업구분띠" },
                    new ColumnOptions { Cell = "E", Width = 30, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "관리항목명" },
                    new ColumnOptions { Cell = "F", Width = 30, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "수집순서" },
                    new ColumnOptions { Cell = "G", Width = 30, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "기준값" },
                    new ColumnOptions { Cell = "H", Width = 30, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "관리한계-상한(UCL)" },
                    new ColumnOptions { Cell = "I", Width = 30, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "관리한계-하한(LCL)" },
                    new ColumnOptions { Cell = "J", Width = 30, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "규격한계-상한(USL)" },
                    new ColumnOptions { Cell = "K", Width = 30, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "규격한계-하한(LSL)" },
                    new ColumnOptions { Cell = "K", Width = 30, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "메모" }
                };

                // Replaces the control's document with a blank one before the worksheet and its
                // rows are taken from it.
                _spreadsheetControl.CreateNewDocument();

                var ws = _spreadsheetControl.ActiveWorksheet;
                var rows = ws.Rows;

                _spreadsheetControl.ActiveWorksheet.Name = $"코드관리_스펙정보_{DateTime.Now.ToString("yyyy-MM-dd")}";
                // Offset 0 freezes only the first row, so the headers stay visible.
                _spreadsheetControl.ActiveWorksheet.FreezeRows(0);

                // Range 설정
                string selThisRange = $"{columns[0].Cell}1:{columns[columns.Count - 1].Cell}1";
                // Eleven columns give the range "A1:K1", so the yellow fill spans every header.
                _spreadsheetControl.Document.Range[selThisRange].FillColor = DXColor.Yellow;

                // 머릿글 쓰기
                for (int i = 0; i < columns.Count; i++)
                {
                    // Header i goes to zero-based column i, so the eleventh header lands in K.
                    rows[0][i].SetValue(columns[i].Text);
                    rows[0][i].ColumnWidthInCharacters = columns[i].Width;
                    rows[0][i].Alignment.Horizontal = columns[i].Alignment;
                }

                // 내용 쓰기
                for (int i = 0; i < list.Count; i++)
                {
                    // Record i fills row i + 2 in spreadsheet terms; for example, list[0] goes to
                    // row 2. Indexes 0–10 cover columns A–K, one field each, so this list of
                    // fields and the header list must keep the same length and order.
                    rows[i + 1][0].SetValue(list[i].No);
                    rows[i + 1][1].SetValue(list[i].ITM_Name);
                    rows[i + 1][2].SetValue(list[i].ITM_Number);
                    rows[i + 1][3].SetValue(list[i].SPC_Name);
                    rows[i + 1][4].SetValue(list[i].SPC_Number);
                    rows[i + 1][5].SetValue(list[i].SPC_Standard);
                    rows[i + 1][6].SetValue(list[i].SPC_UCL);
                    rows[i + 1][7].SetValue(list[i].SPC_LCL);
                    rows[i + 1][8].SetValue(list[i].SPC_USL);
                    rows[i + 1][9].SetValue(list[i].SPC_LSL);
                    rows[i + 1][10].SetValue(list[i].SPC_Memo);
                    
                    // Only the number column is centered in data rows.
                    rows[i + 1][0].Alignment.Horizontal = SpreadsheetHorizontalAlignment.Center;
                }
            }
            catch (Exception ex)
            {
                // The message shows the exception text; the control stays open with the partial
                // sheet.
                DXMessageBox.Show($"Excel 내보기에 실패하였습니다.\nException:{ex.Message}");
            }
        }
    }
}
