using System.Windows.Controls;

namespace Twilight.Module.General.MessageDialog
{
    /// <summary>
    /// The message dialog; MdDialogService gives it its view model as DataContext on each show.
    /// </summary>
    public partial class MessageDialogView : UserControl
    {
        public MessageDialogView()
        {
            InitializeComponent();
        }
    }
}
