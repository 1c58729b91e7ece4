/*
 * Backs the settings ribbon, whose toggles mirror flags in the application settings service. The
 * constructor copies the stored flags into fields without using the setters, so nothing is saved
 * or published at startup. Later, each assignment through a property writes the value back to the
 * service. The commands open MaterialDesign dialogs on the "RootRegion" host, prefill their view
 * models from the settings, and write edited values back only when the dialog returns true.
 * Restoring factory settings goes through a confirmation event, and a Resetted handler reloads the
 * toggles from the service.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Models;
using Twilight.Infrastructure.Services;
using Twilight.Module.Database.PDFSettings;
using Twilight.Module.Database.ResultTableSettings;
using Twilight.Module.General.CompanyInfoDialog;
using Unity;
using MaterialDesignThemes.Wpf;
using Twilight.Infrastructure.Events;

namespace Twilight.Module.General.SettingsRibbon
{
    public class SettingsRibbonViewModel : BindableBase
    {
        #region Members
        private readonly IEventAggregator _event;
        private readonly IAppSettingService _appSetting;
        private readonly IUnityContainer _container;
        /// <summary>
        /// Backing fields for the toggles. The setters keep each one in step with the matching flag
        /// in the settings service.
        /// </summary>
        private bool _isLengthFeet;
        private bool _isFullReport;
        private bool _isDualFiber;
        private bool _EditProjectName;
        private bool _isNetworkTestLength;
        private DelegateCommand _selectCompanyLogo;
        private DelegateCommand _restoreFactorySettings;
        /// <summary>
        /// The six PDF result flags are not read from the settings in the constructor. They change
        /// only through their setters, for example after the PDF configuration dialog is accepted.
        /// </summary>
        private bool _isRL;
        private bool _isNext;
        private bool _isIL;
        private bool _isDelay;
        private bool _isDelaySkew;
        private bool _isResistance;
        private bool _showShield;
        private bool _flipYAxis;
        private bool _isAppendAB;
        private DelegateCommand _pdfConfigurationSettings;

        #endregion
        #region Overrides
        public SettingsRibbonViewModel(IAppSettingService appSetting, IEventAggregator @event, IUnityContainer container)
        {
            _event = @event;
            _appSetting = appSetting;
            _container = container;
            _isLengthFeet = _appSetting.IsLengthFeet;
            _isFullReport = _appSetting.IsFullReport;
            _isDualFiber = _appSetting.IsDualFiber;
            _isNetworkTestLength = _appSetting.IsNetworkTestLength;
            _showShield = _appSetting.ShowShield;
            _flipYAxis = _appSetting.IsFlipYaxis;
            _isAppendAB = _appSetting.IsAppendAB;
            _EditProjectName = _appSetting.EditProjectName;


            // The handler assigns through the properties rather than the fields, so bound controls
            // get PropertyChanged. Each setter also saves again, and IsLengthFeet publishes
            // UnitTypeChangedEvent once more.
            _appSetting.Resetted += (s, e) =>
            {
                IsLengthFeet = _appSetting.IsLengthFeet;
                IsFullReport = _appSetting.IsFullReport;
                IsDualFiber = _appSetting.IsDualFiber;
                IsNetworkTestLength = _appSetting.IsNetworkTestLength;
                EditProjectName = _appSetting.EditProjectName;
                ShowShield = _appSetting.ShowShield;
                FlipYAxis = _appSetting.IsFlipYaxis;
                IsAppendAB = _appSetting.IsAppendAB;
            };
        }

        public bool IsLengthFeet
        {
            get { return _isLengthFeet; }
            set
            {
                // The value is written, saved and announced on every assignment, even when
                // SetProperty finds it unchanged, because its result is not checked.
                SetProperty(ref _isLengthFeet, value);
                _appSetting.IsLengthFeet = _isLengthFeet;
                _appSetting.Save();

                // Subscribers learn that the length unit changed only after the new value is
                // saved.
                _event.GetEvent<UnitTypeChangedEvent>().Publish();
            }
        }

        public bool IsFullReport
        {
            get { return _isFullReport; }
            set
            {
                SetProperty(ref _isFullReport, value);
                _appSetting.IsFullReport = _isFullReport;
                _appSetting.Save();
            }
        }

        public bool IsDualFiber
        {
            get { return _isDualFiber; }
            set
            {
                SetProperty(ref _isDualFiber, value);
                _appSetting.IsDualFiber = _isDualFiber;
                _appSetting.Save();
            }
        }

        public bool EditProjectName
        {
            get { return _EditProjectName; }
            set
            {
                SetProperty(ref _EditProjectName, value);
                _appSetting.EditProjectName = _EditProjectName;
                _appSetting.Save();
            }
        }

        public bool IsNetworkTestLength
        {
            get { return _isNetworkTestLength; }
            set
            {
                SetProperty(ref _isNetworkTestLength, value);
                _appSetting.IsNetworkTestLength = _isNetworkTestLength;
                _appSetting.Save();
            }
        }

        public DelegateCommand SelectCompanyLogo =>
            _selectCompanyLogo ?? (_selectCompanyLogo = new DelegateCommand(async () =>
            {
                // The view comes from the container, and its view model is taken from its
                // DataContext. That DataContext must be a CompanyInfoDialogViewModel, or the
                // following assignments throw on null.
                var dialog = _container.Resolve<CompanyInfoDialogView>();
                var vm = dialog.DataContext as CompanyInfoDialogViewModel;
                vm.Name = _appSetting.CompanyName;
                vm.Contact = _appSetting.CompanyContact;
                vm.Logo = _appSetting.CompanyLogo;

                // The dialog must close with a bool parameter, or the cast throws. Only a true
                // result copies the name and contact back and saves them.
                var result = (bool)await DialogHost.Show(dialog, "RootRegion");

                if (result)
                {
                    _appSetting.CompanyName = vm.Name;
                    _appSetting.CompanyContact = vm.Contact;
                    _appSetting.Save();
                }
            }));


        #endregion
        #region Relay Commands

        public DelegateCommand RestoreFactorySettings =>
            _restoreFactorySettings ?? (_restoreFactorySettings = new DelegateCommand(() =>
            {
                // Reset is wired only to the confirmation's OK callback; no cancel callback is
                // set.
                _event.GetEvent<ShowConfirmationDialogEvent>().Publish(new DialogContent()
                {
                    Title = Resources.Warning,
                    Message = Resources.RestoreFactorySettingsMsg,
                    OkFunc = () =>
                    {
                        _appSetting.Reset();
                    }
                });
            }));


        #endregion
        #region Global Setup
        /// <summary>
        /// Unlike the toggles above, these PDF setters write the flag to the service without
        /// saving, so whoever assigns them must call Save afterwards.
        /// </summary>
        public bool IsRL
        {
            get { return _isRL; }
            set
            {
                SetProperty(ref _isRL, value);
                _appSetting.IsRLPdf = value;
            }
        }
        public bool IsNext
        {
            get { return _isNext; }
            set
            {
                SetProperty(ref _isNext, value);
                _appSetting.IsNextPdf = value;
            }
        }
        public bool IsIL
        {
            get { return _isIL; }
            set
            {
                SetProperty(ref _isIL, value);
                _appSetting.IsILPdf = value;
            }
        }
        public bool IsDelay
        {
            get { return _isDelay; }
            set
            {
                SetProperty(ref _isDelay, value);
                _appSetting.IsDelayPdf = value;
            }
        }
        public bool IsDelaySkew
        {
            get { return _isDelaySkew; }
            set
            {
                SetProperty(ref _isDelaySkew, value);
                _appSetting.IsDelaySkewPdf = value;
            }
        }
        public bool IsResistance
        {
            get { return _isResistance; }
            set
            {
                SetProperty(ref _isResistance, value);
                _appSetting.IsResistancePdf = value;
            }
        }
        public bool ShowShield
        {
            get
            {
                return _showShield;
            }

            set
            {
                SetProperty(ref _showShield, value);
                _appSetting.ShowShield = _showShield;
                _appSetting.Save();
            }
        }

        public bool FlipYAxis
        {
            get
            {
                return _flipYAxis;
            }

            set
            {
                SetProperty(ref _flipYAxis, value);
                _appSetting.IsFlipYaxis = value;
                _appSetting.Save();
            }
        }

        public bool IsAppendAB
        {
            get
            {
                return _isAppendAB;
            }

            set
            {
                SetProperty(ref _isAppendAB, value);
                _appSetting.IsAppendAB = value;
                _appSetting.Save();
            }
        }

        public DelegateCommand PDFConfigurationSettings =>
                    _pdfConfigurationSettings ?? (_pdfConfigurationSettings = new DelegateCommand(async () =>
                    {
                        // The result-table view's model is prefilled with the six stored PDF
                        // flags, so the dialog opens showing the current choices.
                        var view = _container.Resolve<ResultTableSettingsView>();
                        ResultTableSettingsViewModel vm = view.DataContext as ResultTableSettingsViewModel;
                        vm.Title = Resources.PDFConfiguration;
                        vm.IsRL = _appSetting.IsRLPdf;
                        vm.IsNext = _appSetting.IsNextPdf;
                        vm.IsIL = _appSetting.IsILPdf;
                        vm.IsDelay = _appSetting.IsDelayPdf;
                        vm.IsDelaySkew = _appSetting.IsDelaySkewPdf;
                        vm.IsResistance = _appSetting.IsResistancePdf;

                        // As with the company dialog, a close parameter that is not a bool makes
                        // the cast throw, and false leaves every flag as it was.
                        var result = (bool)await DialogHost.Show(view, "RootRegion");

                        if (result)
                        {
                            // Assigning through the properties updates the stored settings. The
                            // single Save after them persists all six.
                            IsRL = vm.IsRL;
                            IsNext = vm.IsNext;
                            IsIL = vm.IsIL;
                            IsDelay = vm.IsDelay;
                            IsDelaySkew = vm.IsDelaySkew;
                            IsResistance = vm.IsResistance;
                            _appSetting.Save();
                        }
                    }));

        private DelegateCommand _pdfGraphSettings;
        public DelegateCommand PDFGraphSettings =>
            _pdfGraphSettings ?? (_pdfGraphSettings = new DelegateCommand(async () =>
            {
                var view = _container.Resolve<PDFSettingsView>();
                var vm = view.DataContext as PDFSettingsViewModel;
                vm.Title = Resources.PDFConfiguration;
                // The graph choices have no mirror properties on this view model; they are read
                // straight from the settings service.
                vm.ShowPSNEXTGraph = _appSetting.ShowPSNEXT;
                vm.ShowPSACRFGraph = _appSetting.ShowPSACRF;
                vm.ShowPSACRNGraph = _appSetting.ShowPSACRN;
                vm.ShowRLLocatorGraph = _appSetting.ShowRLLocator;
                vm.ShowNEXTLocatorGraph = _appSetting.ShowNEXTLocator;
                vm.ShowELTCTLGraph = _appSetting.ShowELTCTL;

                var result = (bool)await DialogHost.Show(view, "RootRegion");

                // Accepted graph flags go directly into the settings service, and a single Save
                // then persists all six.
                if (result)
                {
                    _appSetting.ShowPSNEXT = vm.ShowPSNEXTGraph;
                    _appSetting.ShowPSACRF = vm.ShowPSACRFGraph;
                    _appSetting.ShowPSACRN = vm.ShowPSACRNGraph;
                    _appSetting.ShowRLLocator = vm.ShowRLLocatorGraph;
                    _appSetting.ShowNEXTLocator = vm.ShowNEXTLocatorGraph;
                    _appSetting.ShowELTCTL = vm.ShowELTCTLGraph;
                    _appSetting.Save();
                }
            }));
        #endregion
    }
}
