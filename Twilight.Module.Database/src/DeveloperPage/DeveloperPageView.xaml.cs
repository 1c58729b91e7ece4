/*
 * WPF code-behind for a user control whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Twilight.Module.Database.DeveloperPage
{
    /// <summary>
    /// DeveloperPageView.xaml 的互動邏輯
    /// </summary>
    public partial class DeveloperPageView : UserControl
    {
        public DeveloperPageView()
        {
            InitializeComponent();
        }
    }
}
