using System.Windows.Controls;

namespace Twilight.Module.Database.LabelScheme
{
    /// <summary>
    /// Closes its DialogHost with true (build the hierarchy) or false (cancel).
    /// </summary>
    public partial class LabelSchemeView : UserControl
    {
        public LabelSchemeView(LabelSchemeViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
