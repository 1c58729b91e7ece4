/*
 * Bindable tree node for a checkable menu, where each item has a title, a file path and child
 * items.
 */
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace Twilight.Module.Core.Models
{
    public class USBMenuItem : BindableBase
    {
        private string _title;
        private bool _isChecked;
        private string _filepath;

        public USBMenuItem()
        {
            Items = new ObservableCollection<USBMenuItem>();
        }


        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Setting IsChecked pushes the new value down to every child, which passes it on to its
        /// own children, so the whole subtree follows. Parents are not updated, and the loop runs
        /// even when the value did not change.
        /// </summary>
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                SetProperty(ref _isChecked, value);

                foreach (USBMenuItem usbMenuItem in Items)
                {
                    usbMenuItem.IsChecked = _isChecked;
                }
            }
        }

        public string FilePath
        {
            get => _filepath;
            set => SetProperty(ref _filepath, value);
        }

        public ObservableCollection<USBMenuItem> Items { get; set; }
    }
}
