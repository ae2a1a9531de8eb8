/*
 * A green "add" button built as a user control. Releasing the left mouse button over the control
 * raises Click, while the border handlers repaint thisButton to give hover and press feedback.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DALSARIO.CommonComponent
{
    /// <summary>
    /// XButton_Add.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class XButton_Add : UserControl
    {
        public event EventHandler Click;

        public XButton_Add()
        {
            InitializeComponent();
            // Click is tied to the button's release, not its press, and the mouse event args are
            // passed through as plain EventArgs.
            this.MouseLeftButtonUp += Button_MouseLeftButtonUp;
        }

        private void Button_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if(Click != null) Click(sender, e);
        }

        private void Border_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            thisButton.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(150, 180, 0));
        }

        private void Border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Pressing darkens the background to 130,160,0. Hover and release use 150,180,0, and
            // leaving restores the lighter 170,200,0.
            thisButton.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(130, 160, 0));
        }

        private void Border_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            thisButton.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(150, 180, 0));
        }

        private void Border_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            thisButton.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(170, 200, 0));
        }
    }
}
