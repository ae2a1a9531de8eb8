/*
 * Grey reset button that turns a left-button release over the control into a Click event for its
 * owner. The reset logic lives in whoever subscribes. Mouse handlers shade thisButton grey:
 * darkest while pressed, middle on hover and release, lightest once the pointer leaves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DALSARIO.CommonComponent
{
    public partial class XButton_Reset : UserControl
    {
        public XButton_Reset()
        {
            InitializeComponent();
            MouseLeftButtonUp += Button_MouseLeftButtonUp;
        }

        public event EventHandler Click;
        private void Button_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With no subscribers the event is null, and the check skips the call instead of
            // throwing. The sender passed on is this control.
            if (Click != null)
                Click(sender, e);
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(80, 90, 100));
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(60, 70, 80));
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(80, 90, 100));
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving sets the lightest grey, (100, 110, 120), whatever state came before.
            thisButton.Background = new SolidColorBrush(Color.FromRgb(100, 110, 120));
        }
    }
}
