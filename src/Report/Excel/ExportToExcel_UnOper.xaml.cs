/*
 * Fills the control's spreadsheet with a list of XPCUNOPER records passed in as a plain object,
 * using three columns. The object constructor creates a new workbook and names the active sheet
 * with the current date. It colors the header range yellow and writes header text, widths and
 * alignment from a ColumnOptions list. It then writes one data row per record. Any failure is
 * caught and shown in a message box, and cells written before the failure remain.
 */
using System;
using System.Windows.Controls;
using DevExpress.Spreadsheet;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Spreadsheet;
using DALSARIO.Entities;
using System.Collections.Generic;

namespace DALSARIO.Report.Excel
{
    /// <summary>
    /// ExportToExcel_UnOper.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExportToExcel_UnOper : UserControl
    {
        public ExportToExcel_UnOper()
        {
            InitializeComponent();
        }
        public ExportToExcel_UnOper(Object obj)
        {
            InitializeComponent();
            try
            {
                // A null argument or a different type makes list null, so list.Count below throws
                // and control jumps to the catch with the header already in place.
                var list = obj as List<XPCUNOPER>;

                List<ColumnOptions> columnOptions = new List<ColumnOptions>()
                {
                    new ColumnOptions{Cell="A", Width=10,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "번호" },
                    new ColumnOptions{Cell="B", Width=25,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "비가동 명" },
                    new ColumnOptions{Cell="C", Width=25,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "메모" },
                };
                // The workbook is replaced first so the active worksheet fetched next starts
                // empty.
                _spreadsheetControl.CreateNewDocument();

                Worksheet worksheet = this._spreadsheetControl.ActiveWorksheet;
                RowCollection rowCollection = worksheet.Rows;
                worksheet.Name = string.Format("코드관리_비가동 정보_{0}", DateTime.Now.ToString("yyyy-MM-dd"));
                worksheet.FreezeRows(0);
                // String and int concatenate here, so the range runs from the first to the last
                // option's Cell letter: "A" and "C" give "A1:C1".
                string range = columnOptions[0].Cell + 1 + ":" + columnOptions[columnOptions.Count - 1].Cell + 1;
                this._spreadsheetControl.Document.Range[range].FillColor = DevExpress.Utils.DXColor.Yellow;
                for (int i = 0; i < columnOptions.Count; i++)
                {
                    // Header cells are placed by list position i, not by the Cell letter.
                    rowCollection[0][i].SetValue(columnOptions[i].Text);
                    // Setting the width on the header cell changes the width of the entire column,
                    // which the data rows use too.
                    rowCollection[0][i].ColumnWidthInCharacters = columnOptions[i].Width;
                    rowCollection[0][i].Alignment.Horizontal = columnOptions[i].Alignment;
                }

                // Rows are offset by one to sit under the header, so the first record goes to
                // index 1 (sheet row 2).
                for (int i = 0; i < list.Count; i++)
                {
                    rowCollection[i + 1][0].SetValue(list[i].No);
                    rowCollection[i + 1][1].SetValue(list[i].UOP_Name);
                    rowCollection[i + 1][2].SetValue(list[i].UOP_Memo);

                    // Just the number column is centered on each data row; the name and memo
                    // columns keep default alignment.
                    rowCollection[i + 1][0].Alignment.Horizontal = SpreadsheetHorizontalAlignment.Center;
                }
            }
            catch (Exception ex)
            {
                // The exception message is embedded in the text, and the control still shows the
                // partial sheet.
                DXMessageBox.Show(string.Format("Excel 내보기에 실패하였습니다.\nException:{0}", ex.Message));
            }
        }
    }
}
