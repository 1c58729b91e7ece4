using System.Collections.Generic;
using System.IO;
using Prism.Mvvm;
using Twilight.Module.Core.TestPro;

namespace Twilight.Module.General.USBUpgradeDialog
{
    /// <summary>
    /// Lets the user pick one of the USB drives found when the view model was made. SelectedDrive
    /// stays null when none is picked.
    /// </summary>
    public class USBUpgradeDialogViewModel : BindableBase
    {
        #region Members
        private string _title;
        private string _comboTitle;
        private string _footerMsg;
        private DriveInfo _selectedDrive;
        #endregion

        public USBUpgradeDialogViewModel(ITestProUpgradeService upgrade)
        {
            Drives = upgrade.GetUSBDrives();
        }

        public List<DriveInfo> Drives { get; }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public string ComboTitle
        {
            get { return _comboTitle; }
            set { SetProperty(ref _comboTitle, value); }
        }

        public string FooterMsg
        {
            get { return _footerMsg; }
            set { SetProperty(ref _footerMsg, value); }
        }

        public DriveInfo SelectedDrive
        {
            get { return _selectedDrive; }
            set { SetProperty(ref _selectedDrive, value); }
        }
    }
}
