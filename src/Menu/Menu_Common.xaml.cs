/*
 * Code-behind for a WPF user control whose constructor only loads the XAML-defined layout through
 * InitializeComponent and adds no logic.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Spreadsheet;
using DevExpress.Spreadsheet;
using DALSARIO.Entities;


namespace DALSARIO.Menu
{
    /// <summary>
    /// Menu_Common.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Menu_Common : UserControl
    {
        public Menu_Common()
        {
            InitializeComponent();
        }
    }
}
