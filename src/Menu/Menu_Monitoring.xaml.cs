/*
 * Code-behind for a user control whose only behaviour is building its XAML-defined content.
 */
using System.Windows.Controls;



namespace DALSARIO.Menu
{
  public partial class Menu_Monitoring : UserControl
    {
        public Menu_Monitoring()
        {
        InitializeComponent();
        }
    }
}
