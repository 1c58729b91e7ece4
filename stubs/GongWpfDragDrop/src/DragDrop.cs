// Stand-in for GongSolutions.Wpf.DragDrop.DragDrop of the gong-wpf-dragdrop library: the attached
// properties that make an ItemsControl a drag source (dragging its selected items) and a drop target
// (asking its DropHandler about the item under the mouse).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop.Utilities;

namespace GongSolutions.Wpf.DragDrop
{
    public static class DragDrop
    {
        /// <summary>Format under which the dragged items travel in the DataObject.</summary>
        public const string DataFormat = "GongSolutions.Wpf.DragDrop";

        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new UIPropertyMetadata(false, OnIsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new UIPropertyMetadata(false, OnIsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop), new PropertyMetadata(null));

        // State of the one mouse gesture that can be under way.
        private static ItemsControl _dragSource;
        private static Point _dragStart;
        private static object _clickedItem;
        private static bool _selectionDeferred;
        private static Adorner _dropAdorner;

        public static bool GetIsDragSource(UIElement target) => (bool)target.GetValue(IsDragSourceProperty);
        public static void SetIsDragSource(UIElement target, bool value) => target.SetValue(IsDragSourceProperty, value);

        public static bool GetIsDropTarget(UIElement target) => (bool)target.GetValue(IsDropTargetProperty);
        public static void SetIsDropTarget(UIElement target, bool value) => target.SetValue(IsDropTargetProperty, value);

        public static IDropTarget GetDropHandler(UIElement target) => (IDropTarget)target.GetValue(DropHandlerProperty);
        public static void SetDropHandler(UIElement target, IDropTarget value) => target.SetValue(DropHandlerProperty, value);

        #region Drag source

        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ItemsControl source)) return;
            source.PreviewMouseLeftButtonDown -= DragSource_PreviewMouseLeftButtonDown;
            source.PreviewMouseMove -= DragSource_PreviewMouseMove;
            source.PreviewMouseLeftButtonUp -= DragSource_PreviewMouseLeftButtonUp;
            if ((bool)e.NewValue)
            {
                source.PreviewMouseLeftButtonDown += DragSource_PreviewMouseLeftButtonDown;
                source.PreviewMouseMove += DragSource_PreviewMouseMove;
                source.PreviewMouseLeftButtonUp += DragSource_PreviewMouseLeftButtonUp;
            }
        }

        private static void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var source = (ItemsControl)sender;
            _dragSource = null;
            _selectionDeferred = false;
            var item = source.GetItemContaining(e.OriginalSource as DependencyObject, out _);
            if (item == null || e.ClickCount != 1) return;

            _dragSource = source;
            _dragStart = e.GetPosition(source);
            _clickedItem = item;

            // A plain click on one row of a multi-selection would select that row alone before the
            // drag could start: the selection change waits for the button to come up undragged.
            var selected = GetSelectedItems(source);
            if (selected.Count > 1 && selected.Contains(item) && Keyboard.Modifiers == ModifierKeys.None)
            {
                _selectionDeferred = true;
                e.Handled = true;
            }
        }

        private static void DragSource_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_selectionDeferred && sender == _dragSource && sender is Selector selector)
            {
                selector.SelectedItem = _clickedItem;
            }
            _dragSource = null;
            _selectionDeferred = false;
        }

        private static void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            var source = (ItemsControl)sender;
            if (_dragSource != source) return;
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                _dragSource = null;
                return;
            }

            var offset = e.GetPosition(source) - _dragStart;
            if (Math.Abs(offset.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(offset.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            _dragSource = null;
            _selectionDeferred = false;

            // The selection is dragged when the pressed item belongs to it, else the pressed item.
            var selected = GetSelectedItems(source);
            object data = _clickedItem;
            if (selected.Count > 1 && selected.Contains(_clickedItem))
                data = selected.Cast<object>().ToList();

            System.Windows.DragDrop.DoDragDrop(source, new DataObject(DataFormat, data),
                DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
            e.Handled = true;
        }

        private static IList GetSelectedItems(ItemsControl source)
        {
            switch (source)
            {
                case MultiSelector multiSelector:
                    return multiSelector.SelectedItems;
                case ListBox listBox:
                    return listBox.SelectedItems;
                case TreeView treeView:
                    return treeView.SelectedItem == null ? new List<object>() : new List<object> { treeView.SelectedItem };
                case Selector selector:
                    return selector.SelectedItem == null ? new List<object>() : new List<object> { selector.SelectedItem };
                default:
                    return new List<object>();
            }
        }

        #endregion

        #region Drop target

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ItemsControl target)) return;
            target.PreviewDragEnter -= DropTarget_PreviewDragOver;
            target.PreviewDragOver -= DropTarget_PreviewDragOver;
            target.PreviewDragLeave -= DropTarget_PreviewDragLeave;
            target.PreviewDrop -= DropTarget_PreviewDrop;
            target.AllowDrop = (bool)e.NewValue;
            if ((bool)e.NewValue)
            {
                target.PreviewDragEnter += DropTarget_PreviewDragOver;
                target.PreviewDragOver += DropTarget_PreviewDragOver;
                target.PreviewDragLeave += DropTarget_PreviewDragLeave;
                target.PreviewDrop += DropTarget_PreviewDrop;
            }
        }

        private static DropInfo CreateDropInfo(ItemsControl target, DragEventArgs e, out UIElement container)
        {
            var data = e.Data.GetDataPresent(DataFormat) ? e.Data.GetData(DataFormat) : e.Data;
            var item = target.GetItemContaining(e.OriginalSource as DependencyObject, out container);
            return new DropInfo(data, item);
        }

        private static void DropTarget_PreviewDragOver(object sender, DragEventArgs e)
        {
            var target = (ItemsControl)sender;
            var handler = GetDropHandler(target);
            var dropInfo = CreateDropInfo(target, e, out var container);
            handler?.DragOver(dropInfo);

            // With no DropHandler set, this stub refuses every drop, unlike gong-wpf-dragdrop,
            // which then falls back to its default drop handler.
            e.Effects = handler == null ? DragDropEffects.None : dropInfo.Effects & e.AllowedEffects;
            ShowAdorner(e.Effects != DragDropEffects.None ? dropInfo.DropTargetAdorner : null, container);
            e.Handled = true;
        }

        private static void DropTarget_PreviewDragLeave(object sender, DragEventArgs e)
        {
            ShowAdorner(null, null);
            e.Handled = true;
        }

        private static void DropTarget_PreviewDrop(object sender, DragEventArgs e)
        {
            ShowAdorner(null, null);
            var target = (ItemsControl)sender;
            var handler = GetDropHandler(target);
            var dropInfo = CreateDropInfo(target, e, out _);
            handler?.Drop(dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        /// <summary>Puts an adorner of <paramref name="adornerType"/> on the container, removing the last one.</summary>
        private static void ShowAdorner(Type adornerType, UIElement container)
        {
            // A tree item's own row is marked, not the subtree below it.
            if (container is TreeViewItem treeViewItem && treeViewItem.Template?.FindName("PART_Header", treeViewItem) is UIElement header)
                container = header;

            if (_dropAdorner != null)
            {
                if (adornerType != null && _dropAdorner.GetType() == adornerType && _dropAdorner.AdornedElement == container)
                    return;
                AdornerLayer.GetAdornerLayer(_dropAdorner.AdornedElement)?.Remove(_dropAdorner);
                _dropAdorner = null;
            }

            if (adornerType == null || container == null) return;
            var layer = AdornerLayer.GetAdornerLayer(container);
            if (layer == null) return;
            _dropAdorner = (Adorner)Activator.CreateInstance(adornerType, container);
            layer.Add(_dropAdorner);
        }

        #endregion
    }
}
