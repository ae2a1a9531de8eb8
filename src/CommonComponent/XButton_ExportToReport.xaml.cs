/*
 * Export-to-report button whose left-button release opens a notice box rather than exporting
 * anything. Like the other buttons, it recolours thisButton in rust shades on hover, press,
 * release and leave.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;

namespace DALSARIO.CommonComponent
{
    public partial class XButton_ExportToReport : UserControl
    {
        public XButton_ExportToReport()
        {
            InitializeComponent();
            MouseLeftButtonUp += Button_MouseLeftButtonUp;
        }

        public event EventHandler Click;
        private void Button_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Shows a modal DXMessageBox saying the feature is still being prepared, with an OK
            // button and an exclamation icon. The handler waits here until the user closes it.
            DXMessageBox.Show("현재 기능 준비중입니다.", "알림", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(180, 60, 30));
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing uses the darkest shade; hover and release share (180, 60, 30).
            thisButton.Background = new SolidColorBrush(Color.FromRgb(160, 40, 10));
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(180, 60, 30));
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(200, 80, 50));
        }
    }
}
