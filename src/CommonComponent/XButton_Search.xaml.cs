/*
 * Search button that forwards left-button releases over the control as a Click event and leaves
 * the search itself to subscribers. thisButton's background moves between three blues: darker
 * while pressed, medium on hover and release, lightest after the pointer leaves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DALSARIO.CommonComponent
{
    public partial class XButton_Search : UserControl
    {
        public XButton_Search()
        {
            InitializeComponent();
            MouseLeftButtonUp += Button_MouseLeftButtonUp;
        }

        public event EventHandler Click;
        private void Button_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Calls subscribers only if any exist. The sender is this control and the args are the
            // mouse event's.
            if (Click != null)
                Click(sender, e);
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(0, 100, 180));
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing darkens the blue to (0, 80, 160) until release or leave changes it.
            thisButton.Background = new SolidColorBrush(Color.FromRgb(0, 80, 160));
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(0, 100, 180));
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(0, 120, 200));
        }
    }
}
