using System;
using MaterialDesignThemes.Wpf;
using Prism.Commands;

namespace Twilight.Module.General.MessageDialog
{
    /// <summary>
    /// What the message dialog shows. The Is* members are Visibility names ("Visible", "Hidden"):
    /// IsErrorMessage for the error text, Ischeckupdate for the "Check for update" button, Isok
    /// for the Cancel button beside it, IsOkBtn for the plain OK button.
    /// </summary>
    public class MessageDialogViewModel
    {
        #region Members
        private DelegateCommand _okCommand;
        private DelegateCommand _cancelCommand;
        #endregion

        public string Title { get; set; }
        public string Message { get; set; }
        public string ErrorMessage { get; set; }
        public string IsErrorMessage { get; set; }
        public string Ischeckupdate { get; set; }
        public string Isok { get; set; }
        public string IsOkBtn { get; set; }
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
