using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Spreadsheet;
using DALSARIO.Entities;

namespace DALSARIO.Report.Excel
{
    /// <summary>
    /// Exports a List&lt;XPCEQUIP&gt; through ExportToExcel_Table.
    /// </summary>
    public class ExportToExcel_Equip : ExportToExcel_Table
    {
        public ExportToExcel_Equip(Object obj)
            : base("코드관리_설비정보", new List<ColumnOptions>()
            {
                new ColumnOptions{Cell="A", Width=10,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "번호" },
                new ColumnOptions{Cell="B", Width=25,Alignment=SpreadsheetHorizontalAlignment.Center,Text = "설비명" },
            }, () => (obj as List<XPCEQUIP>).Select(r => new object[] { r.No, r.EQU_Name }))
        {
        }
    }
}
