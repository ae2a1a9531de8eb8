using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Spreadsheet;
using System.Windows;
using System.Windows.Controls;

namespace DALSARIO.LIB
{
    public partial class ExcelReport : UserControl
    {
        /// <summary>
        /// 엑셀내보내기 
        /// </summary>
        public ExcelReport(DevExpress.Spreadsheet.Worksheet worksheet)
        {
            // The given sheet is copied into this control's active sheet, which is shown.
            InitializeComponent();

            _spreadsheetControl.ActiveWorksheet.CopyFrom(worksheet);
        }
    }
}
