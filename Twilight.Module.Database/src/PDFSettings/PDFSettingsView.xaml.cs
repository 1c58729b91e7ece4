/*
 * Code-behind for the PDF graph settings control; its constructor only loads the XAML-defined
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Twilight.Module.Database.PDFSettings
{
    /// <summary>
    /// PDFSettingsView.xaml 的互動邏輯
    /// </summary>
    public partial class PDFSettingsView : UserControl
    {
        public PDFSettingsView()
        {
            InitializeComponent();
        }
    }
}
