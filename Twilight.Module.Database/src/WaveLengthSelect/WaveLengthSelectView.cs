/*
 * Code-behind that keeps at most one of the ShortWavelength and LongWavelength check boxes
 * checked, clearing the other whenever one becomes checked.
 */
using System.Windows;
using System.Windows.Controls;

namespace Twilight.Module.Database.WaveLengthSelect
{
    /// <summary>
    /// WaveLengthSelectView Interact logic.
    /// </summary>
    public partial class WaveLengthSelectView : UserControl
    {
        /// <summary>
        /// This class represents WaveLengthSelectView object.
        /// </summary>
        public WaveLengthSelectView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Single choice only.
        /// </summary>
        /// <param name="sender">  Controller sender object. </param>
        /// <param name="e">  Event parameter object. </param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var ck = sender as CheckBox;
            var ckName = ck.Name;

            if (ck.IsChecked == true)
            {
                // num counts the other box when it is checked; with two boxes it never exceeds 1.
                var num = 0;
                if (ckName != "ShortWavelength" && ShortWavelength.IsChecked == true) num++;
                if (ckName != "LongWavelength" && LongWavelength.IsChecked == true) num++;

                if (num >= 1)
                {
                    // Example: Short is checked and the user checks Long. num becomes 1, Short is
                    // not the sender and is checked, so it is cleared and the handler returns.
                    if (ckName != "ShortWavelength" && ShortWavelength.IsChecked == true)
                    {
                        ShortWavelength.IsChecked = false;
                        return;
                    }

                    if (ckName != "LongWavelength" && LongWavelength.IsChecked == true)
                    {
                        LongWavelength.IsChecked = false;
                        return;
                    }
                }
            }
        }
    }
}
