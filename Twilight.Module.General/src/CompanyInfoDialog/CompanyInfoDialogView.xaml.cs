using System.Windows.Controls;

namespace Twilight.Module.General.CompanyInfoDialog
{
    /// <summary>
    /// The company info dialog; resolved from the container, it carries its view model as
    /// DataContext.
    /// </summary>
    public partial class CompanyInfoDialogView : UserControl
    {
        public CompanyInfoDialogView(CompanyInfoDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
