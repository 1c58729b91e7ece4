using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Twilight.Module.Database.ResultTree
{
    /// <summary>
    /// The result tree. Selecting a node hands it to the view model, which lists its results in
    /// the table; a node's name is edited in place after Rename.
    /// </summary>
    public partial class ResultTreeView : UserControl
    {
        public ResultTreeView(ResultTreeViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void ResultTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ((ResultTreeViewModel)DataContext).SelectedHierarchy = e.NewValue as HierarchyViewModel;
        }

        private void NameEditor_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var textBox = (TextBox)sender;
            if (textBox.IsVisible)
            {
                textBox.Focus();
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// Leaving the box stores the name (the binding updates on lost focus) and ends editing.
        /// </summary>
        private void NameEditor_LostFocus(object sender, RoutedEventArgs e)
        {
            ((HierarchyViewModel)((TextBox)sender).DataContext).IsEditing = false;
        }

        private void NameEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var textBox = (TextBox)sender;
                textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                ((HierarchyViewModel)textBox.DataContext).IsEditing = false;
            }
        }
    }
}
