using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;
using Twilight.Infrastructure.Services;

namespace Twilight.Module.General.CompanyInfoDialog
{
    /// <summary>
    /// The company name, contact and logo shown on reports. The caller reads Name and Contact back
    /// when the dialog closes with true; a logo chosen here is stored in the settings at once.
    /// </summary>
    public class CompanyInfoDialogViewModel : BindableBase
    {
        #region Members
        private readonly IAppSettingService _appSetting;
        private string _name;
        private string _contact;
        private string _logo;
        private DelegateCommand _selectLogoCommand;
        #endregion

        public CompanyInfoDialogViewModel(IAppSettingService appSetting)
        {
            _appSetting = appSetting;
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string Contact
        {
            get { return _contact; }
            set { SetProperty(ref _contact, value); }
        }

        /// <summary>Path of the logo image; empty for none.</summary>
        public string Logo
        {
            get { return _logo; }
            set { SetProperty(ref _logo, value); }
        }

        public DelegateCommand SelectLogoCommand =>
            _selectLogoCommand ?? (_selectLogoCommand = new DelegateCommand(() =>
            {
                OpenFileDialog dialog = new OpenFileDialog()
                {
                    Filter = "Image Files (*.png;*.jpg;*.jpeg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp"
                };

                if (dialog.ShowDialog().Value)
                {
                    Logo = dialog.FileName;
                    _appSetting.CompanyLogo = Logo;
                    _appSetting.Save();
                }
            }));
    }
}
