/*
 * Builds a spreadsheet of XPCITEM records inside the control. The constructor that takes an object
 * casts it to a list and starts a blank document. It then names the sheet, freezes the header,
 * fills a yellow header row from the ColumnOptions table and writes one row per item below it. An
 * exception at any step is shown in a message box, and the sheet keeps whatever was already
 * written.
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
    /// ExportToExcel_Item.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExportToExcel_Item : UserControl
    {
        public ExportToExcel_Item()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If obj is not a List&lt;XPCITEM&gt;, the cast gives null. The header row is still
        /// written, and the exception only comes when list.Count is read, where the catch reports
        /// it.
        /// </summary>
        public ExportToExcel_Item(object obj)
        {
            InitializeComponent();

            try
            {
                var list = obj as List<XPCITEM>;

                var columns = new List<ColumnOptions>
                {
                    new ColumnOptions { Cell = "A", Width = 10, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "번호" },
                    new ColumnOptions { Cell = "B", Width = 25, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "품목명" },
                    new ColumnOptions { Cell = "C", Width = 10, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "작업 구분 띠" },
                    new ColumnOptions { Cell = "D", Width = 30, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "메모" }
                };

                // Starts a new blank document, so the worksheet and rows read next belong to it;
                // reading them before this call would point at the replaced document.
                _spreadsheetControl.CreateNewDocument();

                var ws = _spreadsheetControl.ActiveWorksheet;
                var rows = ws.Rows;

                _spreadsheetControl.ActiveWorksheet.Name = $"코드관리_품목정보_{DateTime.Now.ToString("yyyy-MM-dd")}";
                _spreadsheetControl.ActiveWorksheet.FreezeRows(0);

                // Range 설정
                string selThisRange = $"{columns[0].Cell}1:{columns[columns.Count - 1].Cell}1";
                _spreadsheetControl.Document.Range[selThisRange].FillColor = DXColor.Yellow;

                // 머릿글 쓰기
                for (int i = 0; i < columns.Count; i++)
                {
                    rows[0][i].SetValue(columns[i].Text);
                    rows[0][i].ColumnWidthInCharacters = columns[i].Width;
                    rows[0][i].Alignment.Horizontal = columns[i].Alignment;
                }

                // 내용 쓰기
                for (int i = 0; i < list.Count; i++)
                {
                    // Item i goes one row below the header, so list[0] fills row 2. Zero-based
                    // cell indexes 0–3 are columns A–D, in the same order as the headers.
                    rows[i + 1][0].SetValue(list[i].No);
                    rows[i + 1][1].SetValue(list[i].ITM_Name);
                    rows[i + 1][2].SetValue(list[i].ITM_Number);
                    rows[i + 1][3].SetValue(list[i].ITM_Memo);
                    
                    // Only the number column is centered in data rows; the other data cells keep
                    // the default alignment.
                    rows[i + 1][0].Alignment.Horizontal = SpreadsheetHorizontalAlignment.Center;
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show($"Excel 내보기에 실패하였습니다.\nException:{ex.Message}");
            }
        }
    }
}
