using System.Windows.Controls;

namespace Twilight.Module.General.CopyLogsDialog
{
    /// <summary>
    /// The copy-logs dialog; MdDialogService gives it its view model as DataContext on each show.
    /// </summary>
    public partial class CopyLogsDialogView : UserControl
    {
        public CopyLogsDialogView()
        {
            InitializeComponent();
        }
    }
}
