/*
 * Red delete button that raises a plain Click event on any left-button release over the control
 * and recolours thisButton from four mouse handlers. Hover and release share one red shade,
 * pressing darkens it and leaving sets the lightest shade. The colour follows pointer state with
 * no stored fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DALSARIO.CommonComponent
{
    public partial class XButton_Delete : UserControl
    {
        public XButton_Delete()
        {
            InitializeComponent();
            MouseLeftButtonUp += Button_MouseLeftButtonUp;
        }

        public event EventHandler Click;
        private void Button_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The null check keeps a release with no subscribers from throwing. Subscribers get
            // this control as sender and the MouseButtonEventArgs as plain EventArgs.
            if (Click != null)
                Click(sender, e);
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(220, 80, 60));
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(200, 60, 40));
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(220, 80, 60));
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(240, 100, 80));
        }
    }
}
