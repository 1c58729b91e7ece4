using System.Windows.Controls.Ribbon;

namespace Twilight.Module.General.ToolsRibbon
{
    /// <summary>
    /// The Tools tab of the ribbon; resolved from the container, it carries its view model as
    /// DataContext.
    /// </summary>
    public partial class ToolsRibbonView : RibbonTab
    {
        public ToolsRibbonView(ToolsRibbonViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
