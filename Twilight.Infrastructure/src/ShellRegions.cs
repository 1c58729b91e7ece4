using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace Twilight.Infrastructure
{
    /// <summary>
    /// The Shell's named places (MainWindow's XAML names them); a module puts its views there.
    /// </summary>
    public static class ShellRegions
    {
        public const string RibbonBar = "RibbonBar";
        public const string ResultTree = "ResultTreeRegion";
        public const string ResultTable = "ResultTableRegion";
        public const string ResultViewer = "ResultViewerRegion";

        public static void Show(string region, object view)
        {
            ((ContentControl)Application.Current.MainWindow.FindName(region)).Content = view;
        }

        /// <summary>Adds a tab to the Ribbon that the Shell's RibbonBar view holds.</summary>
        public static void AddRibbonTab(RibbonTab tab)
        {
            ((Ribbon)((ContentControl)Application.Current.MainWindow.FindName(RibbonBar)).Content).Items.Add(tab);
        }
    }
}
