/*
 * Code-behind that only builds the panel's XAML-defined content, with no logic.
 */
using System.Windows.Controls;

namespace DALSARIO.CommonComponent
{
    public partial class XLoadingPanel : UserControl
    {
        public XLoadingPanel()
        {
            InitializeComponent();
        }
    }
}
