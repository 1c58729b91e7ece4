using Prism.Mvvm;
using System.Collections.ObjectModel;
using Twilight.Module.Core;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Database.FromUSBDialog
{
    /// <summary>
    /// The folders found on the USB drives, each with a check box; the checked ones are imported.
    /// </summary>
    public class FromUSBDialogViewModel : BindableBase
    {
        public FromUSBDialogViewModel(IUSBResultService usbResult)
        {
            Items = new ObservableCollection<USBMenuItem>(usbResult.GetUSBDirectories());
        }

        public ObservableCollection<USBMenuItem> Items { get; }
    }
}
