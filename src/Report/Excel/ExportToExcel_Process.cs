using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Spreadsheet;
using DALSARIO.Entities;

namespace DALSARIO.Report.Excel
{
    /// <summary>
    /// Exports a List&lt;XPCPROCESS&gt; through ExportToExcel_Table.
    /// </summary>
    public class ExportToExcel_Process : ExportToExcel_Table
    {
        public ExportToExcel_Process(Object obj)
            : base("코드관리_공정정보", new List<ColumnOptions>()
            {
                new ColumnOptions{Cell="A", Width=10,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "번호" },
                new ColumnOptions{Cell="B", Width=25,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "공정명" },
            }, () => (obj as List<XPCPROCESS>).Select(r => new object[] { r.No, r.PRC_Name }))
        {
        }
    }
}
