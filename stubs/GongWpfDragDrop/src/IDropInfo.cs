// Stand-in for GongSolutions.Wpf.DragDrop.IDropInfo / DropInfo of the gong-wpf-dragdrop library:
// what a drop handler learns about a drag over its target and how it answers.
using System;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropInfo
    {
        /// <summary>
        /// The dragged data: the one selected item of the source, a List&lt;object&gt; of them when
        /// several are selected, or the IDataObject of a drag that came from elsewhere.
        /// </summary>
        object Data { get; }

        /// <summary>The item of the target under the mouse, or null.</summary>
        object TargetItem { get; }

        /// <summary>Adorner type shown on the target item while the drop is accepted (e.g. DropTargetAdorners.Highlight).</summary>
        Type DropTargetAdorner { get; set; }

        /// <summary>The effects the handler allows; None refuses the drop.</summary>
        DragDropEffects Effects { get; set; }
    }

    public class DropInfo : IDropInfo
    {
        public DropInfo(object data, object targetItem)
        {
            Data = data;
            TargetItem = targetItem;
            Effects = DragDropEffects.None;
        }

        public object Data { get; }

        public object TargetItem { get; }

        public Type DropTargetAdorner { get; set; }

        public DragDropEffects Effects { get; set; }
    }
}
