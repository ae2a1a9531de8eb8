/*
 * Settings menu that opens the database or user sub-menu through XNavControl.ContentClick when one
 * of its labels is clicked, and bolds the clicked label among its sub-menu labels.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

using DALSARIO.Controller;


namespace DALSARIO.Menu
{
  public partial class Menu_Setting : UserControl
    {
        private List<Label> _subMenuButtonList;

        public Menu_Setting()
        {
            InitializeComponent();

            // Only these two labels are reset to normal weight by navContent_Click.
            this._subMenuButtonList = new List<Label>() { this.btnDatabase, this.btnUser };

            // Each click passes the label's text and a newly constructed sub-menu control, so no
            // sub-menu instance is reused between clicks.
            this.btnDatabase.MouseLeftButtonUp += (s, e) => { XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Setting.SubMenu_Setting_Database()); };
            this.btnUser.MouseLeftButtonUp += (s, e) => { XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Setting.SubMenu_Setting_Users()); };
        }

        private void navContent_Click(object s, MouseButtonEventArgs e)
        {
            foreach (Label each in this._subMenuButtonList)
            {
                each.FontWeight = System.Windows.FontWeights.Normal;
            }

            (s as Label).FontWeight = System.Windows.FontWeights.Bold;
        }
    }
}
