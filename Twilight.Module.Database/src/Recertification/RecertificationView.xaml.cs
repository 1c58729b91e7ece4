using System.Windows.Controls;

namespace Twilight.Module.Database.Recertification
{
    /// <summary>
    /// Closes its DialogHost with true (recertify) or false (cancel).
    /// </summary>
    public partial class RecertificationView : UserControl
    {
        public RecertificationView(RecertificationViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
