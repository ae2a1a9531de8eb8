/*
 * Fills the embedded spreadsheet control with a new one-sheet workbook listing equipment. It
 * writes a header row with widths and centred titles, then one row per list item holding its No
 * and EQU_Name. All the work happens in the constructor. Any exception is shown in a message box,
 * and the sheet keeps whatever was written before it.
 */
using System;
using System.Windows.Controls;
using DevExpress.Spreadsheet;
using DevExpress.Xpf.Core;
using DALSARIO.Entities;
using System.Collections.Generic;

namespace DALSARIO.Report.Excel
{
    /// <summary>
    /// ExportToExcel_Equip.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExportToExcel_Equip : UserControl
    {
        /// <summary>
        /// Writes a List&lt;XPCEQUIP&gt; under a yellow header row, as ExportToExcel_Line does.
        /// </summary>
        public ExportToExcel_Equip(Object obj)
        {
            InitializeComponent();
            try
            {
                // An object that is not a List<XPCEQUIP> gives null here, and the first list.Count
                // then throws into the catch below.
                var list = obj as List<XPCEQUIP>;

                List<ColumnOptions> columnOptions = new List<ColumnOptions>()
                {
                    new ColumnOptions{Cell="A", Width=10,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "번호" },
                    new ColumnOptions{Cell="B", Width=25,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "설비명" },
                };
                _spreadsheetControl.CreateNewDocument();

                Worksheet worksheet = this._spreadsheetControl.ActiveWorksheet;
                RowCollection rowCollection = worksheet.Rows;
                worksheet.Name = string.Format("코드관리_설비정보_{0}", DateTime.Now.ToString("yyyy-MM-dd"));
                // Row offset 0 freezes the header row so it stays in view while scrolling.
                worksheet.FreezeRows(0);
                // The cell letter and the number 1 join as text: "A" + 1 + ":" + "B" + 1 gives
                // "A1:B1", the header row across every listed column.
                string range = columnOptions[0].Cell + 1 + ":" + columnOptions[columnOptions.Count - 1].Cell + 1;
                this._spreadsheetControl.Document.Range[range].FillColor = DevExpress.Utils.DXColor.Yellow;
                for (int i = 0; i < columnOptions.Count; i++)
                {
                    rowCollection[0][i].SetValue(columnOptions[i].Text);
                    // Setting the width on a header cell sizes its whole column.
                    rowCollection[0][i].ColumnWidthInCharacters = columnOptions[i].Width;
                    rowCollection[0][i].Alignment.Horizontal = columnOptions[i].Alignment;
                }

                for (int i = 0; i < list.Count; i++)
                {
                    // Data starts on sheet row 2 (index i + 1), below the header.
                    rowCollection[i + 1][0].SetValue(list[i].No);
                    rowCollection[i + 1][1].SetValue(list[i].EQU_Name);

                    // Only the number column is centred; the name keeps the default alignment.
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
