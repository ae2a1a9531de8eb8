/*
 * Code-behind for the dashboard menu. Its single label opens a separate dashboard window instead
 * of going through XNavControl.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DALSARIO.Controller;
using DALSARIO.Menu.SubMenu_Dashboard;

namespace DALSARIO.Menu
{
    /// <summary>
    /// Menu_Dashboard.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Menu_Dashboard : UserControl
    {
        List<Label> _subMenuButtonList;

        public Menu_Dashboard()
        {
            this.InitializeComponent();

            // With only one label in the list, navContent_Click simply makes btnDashboard bold.
            this._subMenuButtonList = new List<Label>() { this.btnDashboard };

            this.btnDashboard.MouseLeftButtonUp += (s, e) =>
            {
                // A new dashboard window is created and shown on each click.
                new SubMenu_DORVEZA_DashBoard().Show();
            };
        }

        private void navContent_Click(object s, MouseButtonEventArgs e)
        {
            foreach (var x in this._subMenuButtonList) { x.FontWeight = FontWeights.Normal; }
            (s as Label).FontWeight = FontWeights.Bold;
        }
    }
}
