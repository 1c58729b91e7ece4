using System;
using MaterialDesignThemes.Wpf;
using Prism.Commands;

namespace Twilight.Module.General.CopyLogsDialog
{
    /// <summary>
    /// Asks whether to copy the logs: Copy runs YesFunc, Cancel runs CancelFunc.
    /// </summary>
    public class CopyLogsDialogViewModel
    {
        #region Members
        private DelegateCommand _yesCommand;
        private DelegateCommand _cancelCommand;
        #endregion

        public string Title { get; set; }
        public string Message { get; set; }
        public Action YesFunc { get; set; }
        public Action CancelFunc { get; set; }

        #region Relay Commands

        /// <summary>
        /// Closes the dialog first, then runs YesFunc, so a dialog that YesFunc opens stays open.
        /// </summary>
        public DelegateCommand YesCommand =>
            _yesCommand ?? (_yesCommand = new DelegateCommand(() =>
            {
                DialogHost.CloseDialogCommand.Execute(true, null);
                YesFunc?.Invoke();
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
