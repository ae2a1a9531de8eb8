/*
 * Code-behind for the analysis menu, which offers four manual chart screens, four automatic chart
 * screens and one more automatic screen. Each label's click handler builds a brand-new screen
 * control and passes it, with the label's displayed text, to XNavControl.ContentClick. Separately,
 * navContent_Click tracks the visual selection: it clears bold from every label in the shared list
 * and then bolds the clicked one.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DALSARIO.Controller;
using DALSARIO.Menu.SubMenu_Analysis;
using DALSARIO.Menu.SubMenu_Analysis_Auto;

namespace DALSARIO.Menu
{
    /// <summary>
    /// Menu_Analysis.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Menu_Analysis : UserControl
    {
        /// <summary>
        /// Holds every selectable label of this menu. navContent_Click walks this list to reset
        /// fonts, so a label left out of it would stay bold after another label is chosen.
        /// </summary>
        List<Label> _subMenuButtonList;

        public Menu_Analysis()
        {
            this.InitializeComponent();

            // All nine chart labels, manual and auto, share one highlight group, so only one of
            // them is bold at a time.
            this._subMenuButtonList = new List<Label>() { this.btnXChart, this.btnXRChart, this.btnRChart, this.btnCPKChart,
                                                          this.btnXChartAuto, this.btnXRChartAuto, this.btnRChartAuto, this.btnCPKChartAuto, this.btnRalvorio };

            // The screen is created inside the handler, so each click makes a fresh instance
            // instead of reusing an earlier one. The label's Content is turned into a string with
            // ToString and used as the caption.
            this.btnXChart.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Analysis_XChart());
            };

            this.btnXRChart.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Analysis_XRChart());
            };

            this.btnRChart.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Analysis_RChart());
            };

            this.btnCPKChart.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Analysis_CPKChart());
            };

            this.btnXChartAuto.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Analysis_Auto_XChart());
            };

            this.btnXRChartAuto.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Analysis_Auto_XRChart());
            };

            this.btnRChartAuto.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Analysis_Auto_RChart());
            };

            this.btnCPKChartAuto.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Analysis_Auto_CPKChart());
            };

            this.btnRalvorio.MouseLeftButtonUp += (s, e) =>
            {
                XNavControl.ContentClick((s as Label).Content.ToString(), new SubMenu_Analysis_Auto_Ralvorio());
            };
        }

        /// <summary>
        /// Resets all nine labels to normal weight before bolding the sender, so clicking the same
        /// label again leaves it bold. The sender must be a Label.
        /// </summary>
        private void navContent_Click(object s, MouseButtonEventArgs e)
        {
            foreach (var x in this._subMenuButtonList) { x.FontWeight = FontWeights.Normal; }
            (s as Label).FontWeight = FontWeights.Bold;
        }
    }
}
