using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Spreadsheet;
using DALSARIO.Entities;

namespace DALSARIO.Report.Excel
{
    /// <summary>
    /// Exports a List&lt;XPCUSER&gt; through ExportToExcel_Table.
    /// </summary>
    public class ExportToExcel_User : ExportToExcel_Table
    {
        public ExportToExcel_User(Object obj)
            : base("설정_사용자정보", new List<ColumnOptions>()
            {
                new ColumnOptions{Cell="A", Width=10,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "번호" },
                new ColumnOptions{Cell="B", Width=25,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "아이디" },
                new ColumnOptions{Cell="C", Width=10,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "권한" },
            }, () => (obj as List<XPCUSER>).Select(r => new object[] { r.No, r.USR_ID, r.USR_Auth }))
        {
        }
    }
}
