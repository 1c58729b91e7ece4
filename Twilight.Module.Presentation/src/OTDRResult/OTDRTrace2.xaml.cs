/*
 * Code-behind for a trace user control whose only logic forwards a typed offset to the trace view
 * model. Each text change is parsed as a double, and only a successful parse updates OffSet.
 */
using System.Windows;
using System.Windows.Controls;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Model.DataSeries;
using System.Windows.Media.Effects;
using SciChart.Data.Model;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Annotations;
using System.Windows.Media.Animation;

namespace Twilight.Module.Presentation.OTDRResult
{
    /// <summary>
    /// Interaction logic for OTDRTrace2.xaml
    /// </summary>
    public partial class OTDRTrace2 : UserControl
    {
        public OTDRTrace2()
        {
            InitializeComponent();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The data context is cast to the trace view model here, not to the result view model
            // that the first trace control uses.
            var vm = this.DataContext as OTDRTraceViewModel;
            var txtBox = sender as TextBox; 
            if (txtBox != null)
            {
                string attValue = txtBox.Text;
                double offSet;
                // Partial input like "-" or "" fails the parse and is ignored, so OffSet keeps its
                // last valid value while the user is typing.
                if (double.TryParse(attValue, out offSet))
                {
                    vm.OffSet = offSet;
                }
            }

        }
    }
}
