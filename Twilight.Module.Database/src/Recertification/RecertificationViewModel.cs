using Prism.Mvvm;
using System.Collections.ObjectModel;
using Twilight.Module.Core.Recertification;

namespace Twilight.Module.Database.Recertification
{
    /// <summary>
    /// The recertification choices: grade again against SelectedLimit (IsLimit), recompute the
    /// lengths with NVP (IsNVP), or both.
    /// </summary>
    public class RecertificationViewModel : BindableBase
    {
        private bool _isLimit;
        private bool _isNVP;
        private ILimitProvider _selectedLimit;
        private int _nvp;

        public RecertificationViewModel()
        {
            // The same four limit standards as the profile dialog, in the same order.
            LimitProviders = new ObservableCollection<ILimitProvider>(new ILimitProvider[]
            {
               new CAT6ACHPlusPlusLimitProvider(),
               new CAT6ACHPlusLimitProvider(),
               new CAT6ACHLimitProvider(),
               new CAT6APLLimitProvider()
            });
            SelectedLimit = LimitProviders[0];
        }

        public ObservableCollection<ILimitProvider> LimitProviders { get; }

        public bool IsLimit
        {
            get => _isLimit;
            set => SetProperty(ref _isLimit, value);
        }

        public bool IsNVP
        {
            get => _isNVP;
            set => SetProperty(ref _isNVP, value);
        }

        public ILimitProvider SelectedLimit
        {
            get => _selectedLimit;
            set => SetProperty(ref _selectedLimit, value);
        }

        /// <summary>
        /// Nominal velocity of propagation in percent, e.g. 69.
        /// </summary>
        public int NVP
        {
            get => _nvp;
            set => SetProperty(ref _nvp, value);
        }
    }
}
