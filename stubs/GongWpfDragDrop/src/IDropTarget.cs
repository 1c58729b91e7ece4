// Stand-in for GongSolutions.Wpf.DragDrop.IDropTarget of the gong-wpf-dragdrop library: the handler
// that a drop target (DragDrop.DropHandler) asks whether it accepts the dragged data and that
// receives the drop.
namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropTarget
    {
        /// <summary>
        /// Called while data is dragged over the target. Leaving Effects at None refuses the drop.
        /// </summary>
        void DragOver(IDropInfo dropInfo);

        /// <summary>Called when accepted data is dropped on the target.</summary>
        void Drop(IDropInfo dropInfo);
    }
}
