/*
 * Code-behind for a navigation menu whose section headers expand and collapse: clicking a header
 * Border asks XNavControl whether it is open and then closes or opens it to flip its state.
 */
using DALSARIO.Controller;
using DALSARIO.LIB;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq.Expressions;
using DevExpress.Spreadsheet;
using DevExpress.Xpf.Spreadsheet;
using DALSARIO.Entities;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace DALSARIO.Menu
{
    /// <summary>
    /// Menu1.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Menu1 : UserControl
    {
        public Menu1()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Toggle handler. The sender must be a Border, because a failed cast gives null and that
        /// null would be passed to XNavControl.
        /// </summary>
        private void NavHeader_Click(object s, MouseButtonEventArgs e)
        {
            Border header = s as Border;
            if (XNavControl.IsOpen(header))
                XNavControl.Close(header);
            else
                XNavControl.Open(header);
        }
    }
}
