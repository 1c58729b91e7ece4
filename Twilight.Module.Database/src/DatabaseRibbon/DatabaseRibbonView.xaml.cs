using System.Windows.Controls.Ribbon;

namespace Twilight.Module.Database.DatabaseRibbon
{
    /// <summary>
    /// The Database tab of the Shell's ribbon: one button per command of DatabaseRibbonViewModel.
    /// </summary>
    public partial class DatabaseRibbonView : RibbonTab
    {
        public DatabaseRibbonView(DatabaseRibbonViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
