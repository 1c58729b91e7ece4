// Stand-in for GongSolutions.Wpf.DragDrop.Utilities of the gong-wpf-dragdrop library: finding the
// item (and its container) of an ItemsControl under an element, nested containers included.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop.Utilities
{
    public static class ItemsControlExtensions
    {
        /// <summary>
        /// Walks up from <paramref name="element"/> towards <paramref name="itemsControl"/> and
        /// returns the data item of the first item container met (a TreeViewItem of any depth, a
        /// DataGridRow...), or null when the element lies on no item.
        /// </summary>
        public static object GetItemContaining(this ItemsControl itemsControl, DependencyObject element, out UIElement container)
        {
            container = null;
            for (var current = element; current != null && current != itemsControl; current = GetParent(current))
            {
                var owner = ItemsControl.ItemsControlFromItemContainer(current);
                // Only items of this control or of its nested item containers (TreeViewItems)
                // count, not the cells that a DataGridRow's own template generates.
                if (owner == null || (owner != itemsControl && ItemsControl.ItemsControlFromItemContainer(owner) == null)) continue;
                var item = owner.ItemContainerGenerator.ItemFromContainer(current);
                if (item == DependencyProperty.UnsetValue) continue;
                container = current as UIElement;
                return item;
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            // Text runs and other content elements are not visuals: follow their logical parent.
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
                return VisualTreeHelper.GetParent(element);
            return LogicalTreeHelper.GetParent(element);
        }
    }
}
