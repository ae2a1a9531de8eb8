/*
 * Opens a non-modal 1024×768 window, centred on the screen, that shows a copy of the given
 * worksheet in an ExcelReport. If building or showing it throws, the exception message is shown in
 * a message box instead.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Spreadsheet;
using DALSARIO.LIB;
using System;
using System.Windows;

namespace DALSARIO.Controller
{
    public static class ExportToExcel
    {
        public static void Open(DevExpress.Spreadsheet.Worksheet worksheet)
        {
            try
            {
                DXWindow exportWindow = new DXWindow
                {
                    Width = 1024,
                    Height = 768,
                    Content = new ExcelReport(worksheet),
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                };
                exportWindow.Show();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(string.Format("엑셀로 내보내는 과정에서 오류가 발생했습니다.\nException : {0}", ex.Message));
            }
        }
    }
}
