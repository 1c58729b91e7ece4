using System.Windows.Controls.Ribbon;

namespace Twilight.Module.General.SettingsRibbon
{
    /// <summary>
    /// The Settings tab of the ribbon; resolved from the container, it carries its view model as
    /// DataContext.
    /// </summary>
    public partial class SettingsRibbonView : RibbonTab
    {
        public SettingsRibbonView(SettingsRibbonViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
