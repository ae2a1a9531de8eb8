/*
 * Green export-to-Excel button that only forwards a left-button release over the control as its
 * own Click event. It does no exporting itself; subscribers do the work. Four mouse handlers swap
 * the green background of thisButton: darkest while pressed, middle on hover and release, lightest
 * after the pointer leaves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Spreadsheet;

using DevExpress.Utils;
using DevExpress.Xpf.Spreadsheet;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;

namespace DALSARIO.CommonComponent
{
    public partial class XButton_ExportToExcel : UserControl
    {
        public XButton_ExportToExcel()
        {
            InitializeComponent();
            MouseLeftButtonUp += Button_MouseLeftButtonUp;
        }

        public event EventHandler Click;
        private void Button_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Raised only when at least one handler is attached, so an unhandled release is
            // harmless. The sender is this control.
            if (Click != null)
                Click(sender, e);
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(10, 100, 50));
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing uses the darkest green, (0, 80, 30). The next release or hover puts back
            // (10, 100, 50).
            thisButton.Background = new SolidColorBrush(Color.FromRgb(0, 80, 30));
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(10, 100, 50));
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(30, 120, 70));
        }
    }
}
