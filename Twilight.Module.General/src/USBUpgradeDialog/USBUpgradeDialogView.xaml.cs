using System.Windows.Controls;

namespace Twilight.Module.General.USBUpgradeDialog
{
    /// <summary>
    /// The USB drive dialog; resolved from the container, it carries its view model as DataContext.
    /// </summary>
    public partial class USBUpgradeDialogView : UserControl
    {
        public USBUpgradeDialogView(USBUpgradeDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
