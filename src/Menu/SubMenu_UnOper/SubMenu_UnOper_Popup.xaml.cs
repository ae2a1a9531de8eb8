using System.Windows;
using System.Windows.Controls;

namespace DALSARIO.Menu.SubMenu_UnOper
{
    /// <summary>
    /// SubMenu_UnOper_Popup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_UnOper_Popup : UserControl
    {
        /// <summary>
        /// This control defines no behaviour beyond its XAML layout.
        /// </summary>
        public SubMenu_UnOper_Popup()
        {
            InitializeComponent();
        }
    }
}
