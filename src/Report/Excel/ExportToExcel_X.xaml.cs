/*
 * Fills the control's spreadsheet with a list of XPCDATA_XCHART records passed as a plain object,
 * producing one row per measurement. The object constructor creates a new workbook and names the
 * active sheet with the current date. It colors the header range and writes eight headers with
 * widths and alignment from a ColumnOptions list. Each record then supplies its number, creation
 * date, standard value, lower and upper control limits, lower and upper spec limits, and the
 * measured value. Any exception is caught and shown in a message box, and rows written before it
 * stay in the sheet.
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
    /// ExportToExcel_X.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExportToExcel_X : UserControl
    {
        public ExportToExcel_X()
        {
            InitializeComponent();
        }
        public ExportToExcel_X(Object obj)
        {
            InitializeComponent();
            try
            {
                // The "as" cast gives null for a null or mistyped argument; list.Count then throws
                // and the catch reports it after the header row is filled.
                var list = obj as List<XPCDATA_XCHART>;

                List<ColumnOptions> columnOptions = new List<ColumnOptions>()
                {
                    new ColumnOptions { Cell="A", Width=10,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "번호" },
                    new ColumnOptions { Cell="B", Width=15,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "날짜" },
                    new ColumnOptions { Cell="C", Width=15,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "기준값" },
                    new ColumnOptions { Cell="D", Width=15,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "관리하한" },
                    new ColumnOptions { Cell="E", Width=15,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "관리상한" },
                    new ColumnOptions { Cell="F", Width=15,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "규격하한" },
                    new ColumnOptions { Cell="G", Width=15,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "규격상한" },
                    new ColumnOptions { Cell="H", Width=15,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "측정 데이터" },
                };
                // The new document must exist before ActiveWorksheet is read, so the writes go to
                // a blank sheet.
                _spreadsheetControl.CreateNewDocument();

                Worksheet worksheet = this._spreadsheetControl.ActiveWorksheet;
                RowCollection rowCollection = worksheet.Rows;
                // The sheet name ends in the current date as yyyy-MM-dd.
                worksheet.Name = string.Format("SPC-X-CHART_{0}", DateTime.Now.ToString("yyyy-MM-dd"));
                worksheet.FreezeRows(0);
                // A string plus int concatenates, so the first and last option letters "A" and "H"
                // give the range "A1:H1".
                string range = columnOptions[0].Cell + 1 + ":" + columnOptions[columnOptions.Count - 1].Cell + 1;
                this._spreadsheetControl.Document.Range[range].FillColor = DevExpress.Utils.DXColor.Yellow;
                for (int i = 0; i < columnOptions.Count; i++)
                {
                    // Headers are placed by list index i, so the option order, not the Cell
                    // letter, decides the column.
                    rowCollection[0][i].SetValue(columnOptions[i].Text);
                    // A width set on the header cell applies to the whole column, data rows
                    // included.
                    rowCollection[0][i].ColumnWidthInCharacters = columnOptions[i].Width;
                    rowCollection[0][i].Alignment.Horizontal = columnOptions[i].Alignment;
                }

                // Each item goes on row i + 1, because row 0 holds the header. Columns 0–7 receive
                // values in the header order.
                for (int i = 0; i < list.Count; i++)
                {
                    // The write order has to match the header order: index 2 is the standard
                    // value, 3–4 the control limits, 5–6 the spec limits, 7 the measurement.
                    rowCollection[i + 1][0].SetValue(list[i].No);
                    rowCollection[i + 1][1].SetValue(list[i].DAT_CreateDT);
                    rowCollection[i + 1][2].SetValue(list[i].SPC_Standard);
                    rowCollection[i + 1][3].SetValue(list[i].SPC_LCL);
                    rowCollection[i + 1][4].SetValue(list[i].SPC_UCL);
                    rowCollection[i + 1][5].SetValue(list[i].SPC_LSL);
                    rowCollection[i + 1][6].SetValue(list[i].SPC_USL);
                    rowCollection[i + 1][7].SetValue(list[i].DATV1);

                    // Unlike the header, the number column is right-aligned on data rows, and the
                    // date column is centered.
                    rowCollection[i + 1][0].Alignment.Horizontal = SpreadsheetHorizontalAlignment.Right;
                    rowCollection[i + 1][1].Alignment.Horizontal = SpreadsheetHorizontalAlignment.Center;

                    rowCollection[i + 1][8].Alignment.Horizontal = SpreadsheetHorizontalAlignment.Center;
                    rowCollection[i + 1][10].Alignment.Horizontal = SpreadsheetHorizontalAlignment.Center;
                }
            }
            catch (Exception ex)
            {
                // The exception message is included in the shown text.
                DXMessageBox.Show(string.Format("Excel 내보기에 실패하였습니다.\nException:{0}", ex.Message));
            }
        }
    }
}
