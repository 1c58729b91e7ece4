using System.Windows.Controls;

namespace Twilight.Module.General.LoadingDialog
{
    /// <summary>
    /// The loading dialog; MdDialogService gives it its view model as DataContext on each show.
    /// </summary>
    public partial class LoadingDialogView : UserControl
    {
        public LoadingDialogView()
        {
            InitializeComponent();
        }
    }
}
