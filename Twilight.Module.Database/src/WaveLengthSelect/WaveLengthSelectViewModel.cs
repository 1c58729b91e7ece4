using Prism.Mvvm;

namespace Twilight.Module.Database.WaveLengthSelect
{
    /// <summary>
    /// This class represents WaveLengthSelectViewModel object.
    /// </summary>
    public class WaveLengthSelectViewModel : BindableBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public WaveLengthSelectViewModel()
        {
        }

        /// <summary>
        /// The title of page.
        /// </summary>
        private string _title;

        /// <summary>
        /// SetProperty raises PropertyChanged only when the new value differs from the stored one.
        /// </summary>
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Set the display WAVELENGTH1 or not.
        /// true：WAVELENGTH1 or not.
        /// </summary>
        private bool _isWavelength1;

        /// <summary>
        /// The two flags are independent here. Nothing in this class clears one when the other is
        /// set.
        /// </summary>
        public bool IsWavelength1
        {
            get => _isWavelength1;
            set => SetProperty(ref _isWavelength1, value);
        }

        /// <summary>
        /// Set the display WAVELENGTH2 or not.
        /// true：WAVELENGTH2 or not.
        /// </summary>
        private bool _isWavelength2;

        public bool IsWavelength2
        {
            get => _isWavelength2;
            set => SetProperty(ref _isWavelength2, value);
        }
    }
}
