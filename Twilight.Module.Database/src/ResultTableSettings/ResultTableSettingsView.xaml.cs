/*
 * Code-behind for a settings control used both for the result table and for PDF configuration. The
 * two cases are told apart by comparing the Title text with the localized PDFConfiguration string.
 * In the PDF case, loading swaps the RL and NEXT labels to their resource texts and hides the US
 * test time option. Also in the PDF case, the Checked handler unchecks one other option whenever
 * two or more of the other five are already on.
 */
using System.Windows;
using System.Windows.Controls;
using Twilight.Infrastructure.Globalization;

namespace Twilight.Module.Database.ResultTableSettings
{
    /// <summary>
    /// ResultTableSettingsView.xaml 的互動邏輯
    /// </summary>
    public partial class ResultTableSettingsView : UserControl
    {
        public ResultTableSettingsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expects the sender to be one of the six option boxes. The Name comparisons skip the box
        /// just checked, so that box is never counted or unchecked itself.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Outside PDF configuration the handler does nothing, so any number of options may
            // stay checked.
            if (this.Title.Text == Twilight.Infrastructure.Globalization.Resources.PDFConfiguration)
            {
                CheckBox cb = sender as CheckBox;
                string name = cb.Name;
                bool? isSelected = cb.IsChecked;
                if (isSelected == true)
                {
                    // 图例中若选择两个以上的线型则从最先开始选择的其他线型取消选择
                    int lineCount = 0;
                    // First pass: counts how many of the other five boxes are already checked.
                    if (name != "IsRL")
                    {
                        isSelected = IsRL.IsChecked;
                        if (isSelected == true)
                            ++lineCount;
                    }
                    if (name != "IsNext")
                    {
                        isSelected = IsNext.IsChecked;
                        if (isSelected == true)
                            ++lineCount;
                    }
                    if (name != "IsIL")
                    {
                        isSelected = IsIL.IsChecked;
                        if (isSelected == true)
                            ++lineCount;
                    }
                    if (name != "IsDelay")
                    {
                        isSelected = IsDelay.IsChecked;
                        if (isSelected == true)
                            ++lineCount;
                    }
                    if (name != "IsDelaySkew")
                    {
                        isSelected = IsDelaySkew.IsChecked;
                        if (isSelected == true)
                            ++lineCount;
                    }
                    if (name != "IsResistance")
                    {
                        isSelected = IsResistance.IsChecked;
                        if (isSelected == true)
                            ++lineCount;
                    }
                    // Second pass: unchecks the first other checked box in the fixed order RL,
                    // Next, IL, Delay, DelaySkew, Resistance, then stops. Example: with IsRL and
                    // IsDelay on, checking IsIL gives lineCount 2, so IsRL is cleared and IsDelay
                    // and IsIL remain. Setting IsChecked to false raises Unchecked, not Checked.
                    if (lineCount >= 2)
                    {
                        if (name != "IsRL")
                        { 
                            isSelected = IsRL.IsChecked;
                            if (isSelected == true)
                            {
                                IsRL.IsChecked = false;
                                return;
                            }
                        }
                        if (name != "IsNext")
                        {
                            isSelected = IsNext.IsChecked;
                            if (isSelected == true)
                            {
                                IsNext.IsChecked = false;
                                return;
                            }
                        }
                        if (name != "IsIL")
                        {
                            isSelected = IsIL.IsChecked;
                            if (isSelected == true)
                            {
                                IsIL.IsChecked = false;
                                return;
                            }
                        }
                        if (name != "IsDelay")
                        {
                            isSelected = IsDelay.IsChecked;
                            if (isSelected == true)
                            {
                                IsDelay.IsChecked = false;
                                return;
                            }
                        }
                        if (name != "IsDelaySkew")
                        {
                            isSelected = IsDelaySkew.IsChecked;
                            if (isSelected == true)
                            {
                                IsDelaySkew.IsChecked = false;
                                return;
                            }
                        }
                        if (name != "IsResistance")
                        {
                            isSelected = IsResistance.IsChecked;
                            if (isSelected == true)
                            {
                                IsResistance.IsChecked = false;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the PDF configuration case changes anything here; for the result table, the labels
        /// and the time option stay as the XAML defines them.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // PDF设置页面的附加设置
            if (this.Title.Text == Twilight.Infrastructure.Globalization.Resources.PDFConfiguration)
            {
                this.RL.Text = Twilight.Infrastructure.Globalization.Resources.RL;
                this.NEXT.Text = Twilight.Infrastructure.Globalization.Resources.NEXT;
                // Collapsed rather than Hidden, so the option takes up no layout space.
                this.USTestTime.Visibility = Visibility.Collapsed;
            }
        }
    }
}
