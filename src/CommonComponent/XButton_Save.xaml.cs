/*
 * Blue save button that re-raises each left-button release over the control as its own Click
 * event, so the owning screen performs the save. Four mouse handlers set thisButton's background
 * to one of three blues according to hover, press and leave.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DALSARIO.CommonComponent
{
    public partial class XButton_Save : UserControl
    {
        public XButton_Save()
        {
            InitializeComponent();
            MouseLeftButtonUp += Button_MouseLeftButtonUp;
        }

        public event EventHandler Click;
        private void Button_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The null check avoids a NullReferenceException when nobody has subscribed. Handlers
            // receive this control and the original mouse arguments.
            if (Click != null)
                Click(sender, e);
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(80, 130, 230));
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // While pressed the button shows the darkest blue, (60, 110, 210).
            thisButton.Background = new SolidColorBrush(Color.FromRgb(60, 110, 210));
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(80, 130, 230));
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            thisButton.Background = new SolidColorBrush(Color.FromRgb(100, 150, 250));
        }
    }
}
