/*
 * Code-behind for the ribbon view: each time the selected tab changes, the newly selected tab gets
 * the application-wide "RibbonTabStyle" resource as its style.
 */
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace Twilight.Module.General.RibbonBar
{
    public partial class RibbonBarView : UserControl
    {
        public RibbonBarView()
        {
            InitializeComponent();
        }

        private void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (((sender as Ribbon).SelectedItem as RibbonTab)).Style = System.Windows.Application.Current.FindResource("RibbonTabStyle") as System.Windows.Style;
        }
    }
}
