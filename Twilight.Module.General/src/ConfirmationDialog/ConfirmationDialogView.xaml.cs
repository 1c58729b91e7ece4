using System.Windows.Controls;

namespace Twilight.Module.General.ConfirmationDialog
{
    /// <summary>
    /// The confirmation dialog; MdDialogService gives it its view model as DataContext on each show.
    /// </summary>
    public partial class ConfirmationDialogView : UserControl
    {
        public ConfirmationDialogView()
        {
            InitializeComponent();
        }
    }
}
