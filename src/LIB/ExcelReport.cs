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
        public ExcelReport(DevExpress.Spreadsheet.Worksheet workbook)
        {
            // The workbook argument is only reassigned here, so the caller's reference never
            // points at this control's sheet.
            InitializeComponent();

            workbook = _spreadsheetControl.ActiveWorksheet;
        }
    }
}
