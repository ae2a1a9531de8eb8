using System;
using System.Windows.Controls;
using DevExpress.Spreadsheet;
using DevExpress.Xpf.Core;
using System.Collections.Generic;

namespace DALSARIO.Report.Excel
{
    /// <summary>
    /// ExportToExcel_Table.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExportToExcel_Table : UserControl
    {
        /// <summary>
        /// Writes one sheet row for each row of values under a yellow header row, as
        /// ExportToExcel_Line does. The rows are read inside the try, so a list of the wrong type
        /// shows the failure message.
        /// </summary>
        protected ExportToExcel_Table(string sheetName, List<ColumnOptions> columnOptions, Func<IEnumerable<object[]>> rows)
        {
            InitializeComponent();
            try
            {
                _spreadsheetControl.CreateNewDocument();

                Worksheet worksheet = this._spreadsheetControl.ActiveWorksheet;
                RowCollection rowCollection = worksheet.Rows;
                worksheet.Name = string.Format("{0}_{1}", sheetName, DateTime.Now.ToString("yyyy-MM-dd"));
                worksheet.FreezeRows(0);
                string range = columnOptions[0].Cell + 1 + ":" + columnOptions[columnOptions.Count - 1].Cell + 1;
                this._spreadsheetControl.Document.Range[range].FillColor = DevExpress.Utils.DXColor.Yellow;
                for (int i = 0; i < columnOptions.Count; i++)
                {
                    rowCollection[0][i].SetValue(columnOptions[i].Text);
                    rowCollection[0][i].ColumnWidthInCharacters = columnOptions[i].Width;
                    rowCollection[0][i].Alignment.Horizontal = columnOptions[i].Alignment;
                }

                int row = 1;
                foreach (object[] values in rows())
                {
                    for (int i = 0; i < values.Length; i++)
                        rowCollection[row][i].SetValue(values[i]);

                    rowCollection[row][0].Alignment.Horizontal = SpreadsheetHorizontalAlignment.Center;
                    row++;
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(string.Format("Excel 내보기에 실패하였습니다.\nException:{0}", ex.Message));
            }
        }
    }
}
