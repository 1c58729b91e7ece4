using System.Windows;

namespace Twilight
{
    /// <summary>
    /// The Shell: the dialog host "RootRegion", the ribbon and the places that the modules fill
    /// (see Twilight.Infrastructure.ShellRegions).
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
