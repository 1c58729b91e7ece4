/*
 * Code-behind for a user control that turns edits in a text box into a numeric offset on its view
 * model. On each text change it records the raw text, then pushes the value to the result view
 * model only when the text parses as a number.
 */
using System.Windows;
using System.Windows.Controls;

namespace Twilight.Module.Presentation.OTDRResult
{
    /// <summary>
    /// Interaction logic for OTDRTrace1.xaml
    /// </summary>
    public partial class OTDRTrace1 : UserControl
    {
        public OTDRTrace1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Last text entered for the offset
        /// </summary>
        private string LastFinalTrans { get; set; }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var vm = this.DataContext as OTDRResultViewModel;
            var txtBox = sender as TextBox;
            if (txtBox != null)
            {
            string finalTrans = txtBox.Text;
            // The text is stored before parsing, so unparseable input such as "abc" is kept here
            // too.
            LastFinalTrans = finalTrans;
            double offSet;
            // Text that fails to parse, such as an empty box, leaves OffSet at its previous value.
            // Parsing follows the current culture.
            if (double.TryParse(finalTrans, out offSet))
            {
                vm.OffSet = offSet;
            }
            }
        }
    }
}
