/*
 * Holds the title and seven display flags for the result table settings control. Each property
 * raises change notification through SetProperty when its value changes. Six flags share names
 * with the option boxes that the view's code-behind compares and unchecks. IsUSTestTime shares its
 * purpose with the time option the view collapses in PDF configuration. The constructor sets
 * nothing, so every flag starts false and Title starts null.
 */
using Prism.Mvvm;

namespace Twilight.Module.Database.ResultTableSettings
{
    /// <summary>
    /// 结果显示页面的参数
    /// </summary>
    public class ResultTableSettingsViewModel : BindableBase
    {
        #region Fields

        private string _title;
        private bool _isRL;
        private bool _isNext;
        private bool _isIL;
        private bool _isDelay;
        private bool _isDelaySkew;
        private bool _isResistance;
        private bool _isUSTestTime;

        #endregion Fields

        #region Constructors

        public ResultTableSettingsViewModel()
        {
        }

        #endregion Constructors

        #region Properties

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// The six test flags keep no rule among themselves here; only the view's handler limits
        /// how many are on, and it does so by acting on the check boxes.
        /// </summary>
        public bool IsRL
        {
            get { return _isRL; }
            set { SetProperty(ref _isRL, value); }
        }

        public bool IsNext
        {
            get { return _isNext; }
            set { SetProperty(ref _isNext, value); }
        }

        public bool IsIL
        {
            get { return _isIL; }
            set { SetProperty(ref _isIL, value); }
        }

        public bool IsDelay
        {
            get { return _isDelay; }
            set { SetProperty(ref _isDelay, value); }
        }

        public bool IsDelaySkew
        {
            get { return _isDelaySkew; }
            set { SetProperty(ref _isDelaySkew, value); }
        }

        public bool IsResistance
        {
            get { return _isResistance; }
            set { SetProperty(ref _isResistance, value); }
        }

        public bool IsUSTestTime
        {
            get { return _isUSTestTime; }
            set { SetProperty(ref _isUSTestTime, value); }
        }

        #endregion Properties
    }
}
