/*
 * Code-behind for the code-management menu, which has eight entries: line, process, equipment,
 * model, item, spec, the Unoper entry and unit. Each label click builds a new management screen
 * and passes it, with the label's text, to XNavControl.ContentClick. navContent_Click keeps a
 * single bold label across the list.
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
using DALSARIO.Menu.SubMenu_Code;

namespace DALSARIO.Menu
{
    /// <summary>
    /// Menu_Code.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Menu_Code : UserControl
    {
        /// <summary>
        /// Holds all eight labels of the menu. The bold reset in navContent_Click reaches only the
        /// labels listed here.
        /// </summary>
        List<Label> _subMenuButtonList;
        
        public Menu_Code()
        {
            this.InitializeComponent();

            this._subMenuButtonList = new List<Label>() { this.btnLine, this.btnProcess, this.btnEquip, this.btnModel, 
                                                          this.btnItem, this.btnSpec, this.btnUnoper, this.btnUnit };

            // Each handler casts its sender back to Label to read the caption, and builds the
            // screen anew on every click.
            this.btnLine.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Code_Line());
            };

            this.btnProcess.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Code_Process());
            };

            this.btnEquip.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Code_Equip());
            };

            this.btnModel.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Code_Model());
            };

            this.btnItem.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Code_Item());
            };

            this.btnSpec.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Code_Spec());
            };

            this.btnUnoper.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Code_UnOper());
            };

            // The unit entry opens SubMenu_ComCode_Unit. Its name does not follow the
            // SubMenu_Code_ pattern used by the other seven entries.
            this.btnUnit.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_ComCode_Unit());
            };
        }
        
        /// <summary>
        /// Clears bold from every listed label, then bolds the sender. For a click on btnSpec, all
        /// eight labels go to normal weight and only btnSpec ends up bold.
        /// </summary>
        private void navContent_Click(object s, MouseButtonEventArgs e)
        {
            foreach (var x in this._subMenuButtonList) { x.FontWeight = FontWeights.Normal; }
            (s as Label).FontWeight = FontWeights.Bold;
        }
    }
}
