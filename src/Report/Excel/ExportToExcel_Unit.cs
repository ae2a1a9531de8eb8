using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Spreadsheet;
using DALSARIO.Entities;

namespace DALSARIO.Report.Excel
{
    /// <summary>
    /// Exports a List&lt;XPCCODE&gt; through ExportToExcel_Table.
    /// </summary>
    public class ExportToExcel_Unit : ExportToExcel_Table
    {
        public ExportToExcel_Unit(Object obj)
            : base("코드관리_단위정보", new List<ColumnOptions>()
            {
                new ColumnOptions{Cell="A", Width=10,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "번호" },
                new ColumnOptions{Cell="B", Width=25,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "단위명" },
            }, () => (obj as List<XPCCODE>).Select(r => new object[] { r.No, r.COM_Name }))
        {
        }
    }
}
