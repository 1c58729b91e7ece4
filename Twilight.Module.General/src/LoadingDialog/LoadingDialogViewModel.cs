using Prism.Mvvm;

namespace Twilight.Module.General.LoadingDialog
{
    /// <summary>
    /// What the loading dialog shows: a message and a progress bar that is either indeterminate or
    /// at Progress percent, with ProgressText beside it.
    /// </summary>
    public class LoadingDialogViewModel : BindableBase
    {
        #region Members
        private bool _isIndeterminate;
        private int _progress;
        private string _message;
        private string _progressText;
        #endregion

        public bool IsIndeterminate
        {
            get { return _isIndeterminate; }
            set { SetProperty(ref _isIndeterminate, value); }
        }

        public int Progress
        {
            get { return _progress; }
            set { SetProperty(ref _progress, value); }
        }

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public string ProgressText
        {
            get { return _progressText; }
            set { SetProperty(ref _progressText, value); }
        }
    }
}
