/*
 * Holds the choices made in a profile dialog: a profile, a limit standard, a cable name and wiring
 * code type, a connector name and an operator. The constructor supplies the list of limit
 * providers to choose from. The selections stay unset until something assigns them. Every property
 * raises change notification through SetProperty, including LimitProviders itself, so replacing
 * the whole collection also notifies the view.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System.Collections.ObjectModel;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Serializers;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Core.Recertification;

namespace Twilight.Module.Database.ProfileDialog
{
    public class ProfileDialogViewModel : BindableBase
    {
        #region Fields

        private ObservableCollection<ILimitProvider> _limitProviders;
        private Profile _selectedProfile;
        private ILimitProvider _selectedLimit;
        private string _cableName;
        private WiringCodeType _selectedCableType;
        private string _connectorName;
        private string _operator;

        #endregion Fields

        #region Constructors

        public ProfileDialogViewModel()
        {
            // Fills the list with four providers in this fixed order. SelectedLimit is not set
            // here, so it stays null until a choice is made.
            LimitProviders = new ObservableCollection<ILimitProvider>(new ILimitProvider[]
            {
               new CAT6ACHPlusPlusLimitProvider(),
               new CAT6ACHPlusLimitProvider(),
               new CAT6ACHLimitProvider(),
               new CAT6APLLimitProvider()
            });
        }

        #endregion Constructors

        #region Properties

        public ObservableCollection<ILimitProvider> LimitProviders
        {
            get { return _limitProviders; }
            set { SetProperty(ref _limitProviders, value); }
        }

        public Profile SelectedProfile
        {
            get { return _selectedProfile; }
            set { SetProperty(ref _selectedProfile, value); }
        }

        public ILimitProvider SelectedLimit
        {
            get { return _selectedLimit; }
            set { SetProperty(ref _selectedLimit, value); }
        }

        public string CableName
        {
            get { return _cableName; }
            set { SetProperty(ref _cableName, value); }
        }

        /// <summary>
        /// Until assigned, this holds the enum's default value rather than a real choice.
        /// </summary>
        public WiringCodeType SelectedCableType
        {
            get { return _selectedCableType; }
            set { SetProperty(ref _selectedCableType, value); }
        }

        public string ConnectorName
        {
            get { return _connectorName; }
            set { SetProperty(ref _connectorName, value); }
        }

        public string Operator
        {
            get { return _operator; }
            set { SetProperty(ref _operator, value); }
        }

        #endregion Properties
    }
}
