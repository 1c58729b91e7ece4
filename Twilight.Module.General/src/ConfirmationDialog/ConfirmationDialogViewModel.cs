using System;
using MaterialDesignThemes.Wpf;
using Prism.Commands;

namespace Twilight.Module.General.ConfirmationDialog
{
    /// <summary>
    /// A question with OK and Cancel; OK runs OkFunc, Cancel runs CancelFunc.
    /// </summary>
    public class ConfirmationDialogViewModel
    {
        #region Members
        private DelegateCommand _okCommand;
        private DelegateCommand _cancelCommand;
        #endregion

        public string Title { get; set; }
        public string Message { get; set; }
        public Action OkFunc { get; set; }
        public Action CancelFunc { get; set; }

        #region Relay Commands

        /// <summary>
        /// Closes the dialog first, then runs OkFunc, so a dialog that OkFunc opens stays open.
        /// </summary>
        public DelegateCommand OkCommand =>
            _okCommand ?? (_okCommand = new DelegateCommand(() =>
            {
                DialogHost.CloseDialogCommand.Execute(true, null);
                OkFunc?.Invoke();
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
