// Stand-in for GongSolutions.Wpf.DragDrop.DropTargetAdorners and DropTargetHighlightAdorner of the
// gong-wpf-dragdrop library: the adorner that marks the item a drop would land on.
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    public static class DropTargetAdorners
    {
        /// <summary>Draws a frame around the target item.</summary>
        public static Type Highlight => typeof(DropTargetHighlightAdorner);
    }

    public class DropTargetHighlightAdorner : Adorner
    {
        public DropTargetHighlightAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var pen = new Pen(SystemColors.HighlightBrush, 2);
            drawingContext.DrawRectangle(null, pen, new Rect(AdornedElement.RenderSize));
        }
    }
}
