/*
 * Fills the control's spreadsheet with a list of XPCLINE records passed in as a plain object. The
 * parameterless constructor only loads the XAML. The object constructor starts a new workbook and
 * names the active sheet with the current date. It colors and fills a header row from a
 * ColumnOptions list, then writes one row per record below it. Any exception is caught and
 * reported in a message box, and whatever was already written stays in the control.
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
    /// ExportToExcel_Line.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExportToExcel_Line : UserControl
    {
        public ExportToExcel_Line()
        {
            InitializeComponent();
        }
        public ExportToExcel_Line(Object obj)
        {
            InitializeComponent();
            try
            {
                // The "as" cast yields null for a null argument or any other type; the loop over
                // list.Count then throws, and the catch reports it after the header row is already
                // written.
                var list = obj as List<XPCLINE>;

                List<ColumnOptions> columnOptions = new List<ColumnOptions>()
                {
                    new ColumnOptions{Cell="A", Width=10,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "번호" },
                    new ColumnOptions{Cell="B", Width=25,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "라인명" },
                    new ColumnOptions{Cell="C", Width=25,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "위치" },
                    new ColumnOptions{Cell="D", Width=25,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "메모" },
                };
                // A fresh document is created before the active worksheet is read, so every write
                // below goes into a blank sheet.
                _spreadsheetControl.CreateNewDocument();

                Worksheet worksheet = this._spreadsheetControl.ActiveWorksheet;
                RowCollection rowCollection = worksheet.Rows;
                // The sheet name ends with the current date formatted as yyyy-MM-dd.
                worksheet.Name = string.Format("코드관리_라인정보_{0}", DateTime.Now.ToString("yyyy-MM-dd"));
                worksheet.FreezeRows(0);
                // The letters of the first and last options plus int 1 give the header range: "A"
                // and "D" make "A1:D1".
                string range = columnOptions[0].Cell + 1 + ":" + columnOptions[columnOptions.Count - 1].Cell + 1;
                this._spreadsheetControl.Document.Range[range].FillColor = DevExpress.Utils.DXColor.Yellow;
                for (int i = 0; i < columnOptions.Count; i++)
                {
                    // Headers are placed by index i, not by the Cell letter.
                    rowCollection[0][i].SetValue(columnOptions[i].Text);
                    // The width is set through a header cell, but it sizes that cell's whole
                    // column, so the data rows share it.
                    rowCollection[0][i].ColumnWidthInCharacters = columnOptions[i].Width;
                    rowCollection[0][i].Alignment.Horizontal = columnOptions[i].Alignment;
                }

                // Record i lands on row index i + 1 because index 0 is the header; an empty list
                // leaves only the header.
                for (int i = 0; i < list.Count; i++)
                {
                    rowCollection[i + 1][0].SetValue(list[i].No);
                    rowCollection[i + 1][1].SetValue(list[i].LIN_Name);
                    rowCollection[i + 1][2].SetValue(list[i].LIN_Place);
                    rowCollection[i + 1][3].SetValue(list[i].LIN_Memo);

                    // Only the number column is centered on data rows; the other columns keep the
                    // sheet's default alignment.
                    rowCollection[i + 1][0].Alignment.Horizontal = SpreadsheetHorizontalAlignment.Center;
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(string.Format("Excel 내보기에 실패하였습니다.\nException:{0}", ex.Message));
            }
        }
    }
}
