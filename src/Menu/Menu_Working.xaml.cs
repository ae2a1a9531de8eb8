/*
 * Code-behind for the work menu. Its only entry opens the work-order settings screen through
 * XNavControl.ContentClick, and navContent_Click makes that entry bold.
 */
using DALSARIO.Controller;
using DALSARIO.LIB;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Linq.Expressions;
using DevExpress.Spreadsheet;
using DevExpress.Xpf.Spreadsheet;
using DALSARIO.Entities;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System.Windows.Threading;
using System.Windows.Shell;
using DALSARIO.Menu.SubMenu_Work;

namespace DALSARIO.Menu
{
    /// <summary>
    /// Menu_Working.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Menu_Working : UserControl
    {
        List<Label> _subMenuButtonList;

        public Menu_Working()
        {
            this.InitializeComponent();

            this._subMenuButtonList = new List<Label>() { this.btnWorkOrder };

            // A new SubMenu_WorkOrderSetting is built on every click and passed along with the
            // label's caption.
            this.btnWorkOrder.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_WorkOrderSetting());
            };
        }

        /// <summary>
        /// The sender must be a Label. With only one entry in the list, the reset-then-bold pass
        /// just marks btnWorkOrder bold.
        /// </summary>
        private void navContent_Click(object s, MouseButtonEventArgs e)
        {
            foreach (var x in this._subMenuButtonList) { x.FontWeight = FontWeights.Normal; }
            (s as Label).FontWeight = FontWeights.Bold;
        }
    }
}
