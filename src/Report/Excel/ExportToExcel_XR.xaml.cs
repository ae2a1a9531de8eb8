using System;
using System.Windows.Controls;
using System.Windows;
using DevExpress.Spreadsheet;
using DevExpress.Xpf.Spreadsheet;
using DevExpress.Xpf.Core;
using System.Collections.Generic;
using DALSARIO.Entities;
using DALSARIO.Menu.SubMenu_Analysis;

namespace DALSARIO.Report.Excel
{
    /// <summary>
    /// ExportToExcel_XR.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExportToExcel_XR : UserControl
    {
        /// <summary>
        /// Leaves the spreadsheet empty. Only the two-list overload builds the sheets.
        /// </summary>
        public ExportToExcel_XR()
        {
            InitializeComponent();
        }
        /// <summary>
        /// obj fills the first sheet (X Bar) and objR the second (R), each a List&lt;XRList&gt;.
        /// </summary>
        public ExportToExcel_XR(Object obj, Object objR)
        {
            InitializeComponent();
            try
            {
                // If obj is not a List<XRList>, list is null and list.Count throws. The second
                // sheet is then never created, and the catch shows the message.
                var list = obj as List<XRList>;

                List<ColumnOptions> columnOptions = new List<ColumnOptions>()
                {
                    new ColumnOptions { Cell="A", Width=10,Alignment=SpreadsheetHorizontalAlignment.Center, Text = "No" },
                    new ColumnOptions { Cell="B", Width=18,Alignment=SpreadsheetHorizontalAlignment.Center, Text = "일자" },
                    new ColumnOptions { Cell="C", Width=18,Alignment=SpreadsheetHorizontalAlignment.Center, Text = "값" },
                    new ColumnOptions { Cell="D", Width=18,Alignment=SpreadsheetHorizontalAlignment.Center, Text = "개수" },
                };
                // Resets the document so the first sheet is blank before ActiveWorksheet is taken.
                _spreadsheetControl.CreateNewDocument();

                Worksheet worksheet = this._spreadsheetControl.ActiveWorksheet;
                RowCollection rowCollection = worksheet.Rows;
                // The X Bar and R sheet names differ in their prefix. Sheet names must be unique
                // within one workbook, and both use the same date.
                worksheet.Name = string.Format("SPC-X Bar-CHART_{0}", DateTime.Now.ToString("yyyy-MM-dd"));
                worksheet.FreezeRows(0);
                // "A" and "D" joined with int 1 give "A1:D1".
                string range = columnOptions[0].Cell + 1 + ":" + columnOptions[columnOptions.Count - 1].Cell + 1;
                this._spreadsheetControl.Document.Range[range].FillColor = DevExpress.Utils.DXColor.Yellow;
                for (int i = 0; i < columnOptions.Count; i++)
                {
                    rowCollection[0][i].SetValue(columnOptions[i].Text);
                    rowCollection[0][i].ColumnWidthInCharacters = columnOptions[i].Width;
                    rowCollection[0][i].Alignment.Horizontal = columnOptions[i].Alignment;
                }

                // Data rows begin at index 1 under the header. An empty list gives a header-only
                // sheet.
                for (int i = 0; i < list.Count; i++)
                {
                    rowCollection[i + 1][0].SetValue(list[i].No);
                    rowCollection[i + 1][1].SetValue(list[i].Argument);
                    rowCollection[i + 1][2].SetValue(list[i].Value);
                    rowCollection[i + 1][3].SetValue(list[i].Count);
                }

                // 두번째 page
                var listR = objR as List<XRList>;

                // Appended after the first sheet. The first sheet stays active, so it is the one
                // shown.
                Worksheet worksheetR = this._spreadsheetControl.Document.Worksheets.Add();
                RowCollection rowCollectionR = worksheetR.Rows;
                worksheetR.Name = string.Format("SPC-R-CHART_{0}", DateTime.Now.ToString("yyyy-MM-dd"));
                worksheetR.FreezeRows(0);
                // The same columnOptions is reused, so both sheets share headers, widths and the
                // header range.
                string rangeR = columnOptions[0].Cell + 1 + ":" + columnOptions[columnOptions.Count - 1].Cell + 1;
                // The fill is applied through worksheetR.Range, so it colors this sheet and not
                // the active one.
                worksheetR.Range[rangeR].FillColor = DevExpress.Utils.DXColor.Yellow;

                for (int i = 0; i < columnOptions.Count; i++)
                {
                    rowCollectionR[0][i].SetValue(columnOptions[i].Text);
                    rowCollectionR[0][i].ColumnWidthInCharacters = columnOptions[i].Width;
                    rowCollectionR[0][i].Alignment.Horizontal = columnOptions[i].Alignment;
                }

                // A null objR throws here, after the first sheet is already complete, leaving a
                // filled first sheet and a blank second one.
                for (int i = 0; i < listR.Count; i++)
                {
                    rowCollectionR[i + 1][0].SetValue(listR[i].No);
                    rowCollectionR[i + 1][1].SetValue(listR[i].Argument);
                    rowCollectionR[i + 1][2].SetValue(listR[i].Value);
                    rowCollectionR[i + 1][3].SetValue(listR[i].Count);
                }

            }
            catch (Exception ex)
            {
                DXMessageBox.Show(string.Format("Excel 내보기에 실패하였습니다.\nException:{0}", ex.Message));
            }
        }
    }
}
