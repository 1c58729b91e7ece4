using System;
using MaterialDesignThemes.Wpf;
using Prism.Commands;

namespace Twilight.Module.General.YesNoCancelDialog
{
    /// <summary>
    /// A question with Yes, No and Cancel, each running its function when one is given.
    /// </summary>
    public class YesNoCancelDialogViewModel
    {
        #region Members
        private DelegateCommand _yesCommand;
        private DelegateCommand _noCommand;
        private DelegateCommand _cancelCommand;
        #endregion

        public string Title { get; set; }
        public string Message { get; set; }
        public Action YesFunc { get; set; }
        public Action NoFunc { get; set; }
        public Action CancelFunc { get; set; }

        #region Relay Commands

        /// <summary>
        /// Each button closes the dialog first, then runs its function, so a dialog that the
        /// function opens stays open.
        /// </summary>
        public DelegateCommand YesCommand =>
            _yesCommand ?? (_yesCommand = new DelegateCommand(() =>
            {
                DialogHost.CloseDialogCommand.Execute(true, null);
                YesFunc?.Invoke();
            }));

        public DelegateCommand NoCommand =>
            _noCommand ?? (_noCommand = new DelegateCommand(() =>
            {
                DialogHost.CloseDialogCommand.Execute(false, null);
                NoFunc?.Invoke();
            }));

        public DelegateCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(() =>
            {
                DialogHost.CloseDialogCommand.Execute(false, null);
                CancelFunc?.Invoke();
            }));

        #endregion
    }
}
