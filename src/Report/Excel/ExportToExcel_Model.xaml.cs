/*
 * Shows XPCMODEL records as a three-column spreadsheet of number, model name and memo. The
 * constructor that takes an object casts its argument and opens a blank document. It names the
 * sheet with today's date, colours and fills header row 1, then writes each record to the rows
 * beneath. Any exception ends the export with a message box.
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
    /// ExportToExcel_Model.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExportToExcel_Model : UserControl
    {
        public ExportToExcel_Model()
        {
            InitializeComponent();
        }

        public ExportToExcel_Model(object obj)
        {
            InitializeComponent();

            try
            {
                // An obj of another type becomes null here. The failure only appears at
                // list.Count, after the header row is done, and is handled by the catch.
                var list = obj as List<XPCMODEL>;

                var columns = new List<ColumnOptions>
                {
                    new ColumnOptions { Cell = "A", Width = 10, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "번호" },
                    new ColumnOptions { Cell = "B", Width = 25, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "모델명" },
                    new ColumnOptions { Cell = "C", Width = 25, Alignment = SpreadsheetHorizontalAlignment.Center, Text = "메모" }
                };

                _spreadsheetControl.CreateNewDocument();

                var ws = _spreadsheetControl.ActiveWorksheet;
                var rows = ws.Rows;

                _spreadsheetControl.ActiveWorksheet.Name = $"코드관리_모델정보_{DateTime.Now.ToString("yyyy-MM-dd")}";
                // Row offset 0 freezes just the top row, so the headers stay in view while
                // scrolling.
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
                    // Row i + 1 puts record i under the header, so three records fill rows 2–4.
                    rows[i + 1][0].SetValue(list[i].No);
                    rows[i + 1][1].SetValue(list[i].MDL_Name);
                    rows[i + 1][2].SetValue(list[i].MDL_Memo);

                    // Only column A is centered in data rows.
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
