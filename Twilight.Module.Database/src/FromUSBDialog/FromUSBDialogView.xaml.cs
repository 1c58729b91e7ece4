using System.Windows.Controls;

namespace Twilight.Module.Database.FromUSBDialog
{
    /// <summary>
    /// Closes its DialogHost with true (import) or false (cancel).
    /// </summary>
    public partial class FromUSBDialogView : UserControl
    {
        public FromUSBDialogView(FromUSBDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
