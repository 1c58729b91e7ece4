using System.Windows.Controls;

namespace Twilight.Module.General.YesNoCancelDialog
{
    /// <summary>
    /// The yes/no/cancel dialog; MdDialogService gives it its view model as DataContext on each show.
    /// </summary>
    public partial class YesNoCancelDialogView : UserControl
    {
        public YesNoCancelDialogView()
        {
            InitializeComponent();
        }
    }
}
