/*
 * Shows and closes the application's modal dialogs in response to events on the Prism event
 * aggregator. The constructor creates one view per dialog kind and subscribes a show handler and a
 * hide handler for each kind. A show handler fills a view model and runs a cached command, which
 * sets the view model as the view's DataContext and awaits DialogHost.Show on the "RootRegion"
 * host. A hide handler sends DialogHost.CloseDialogCommand to the same view instance, so each view
 * must be kept in a field. The loading dialog keeps one view model, so UpdateLoadingDialogEvent
 * changes the dialog that is already showing.
 */
using System.Windows;
using MaterialDesignThemes.Wpf;
using Prism.Commands;
using Twilight.Infrastructure.Events;
using Twilight.Module.General.ConfirmationDialog;
using Twilight.Module.General.CopyLogsDialog;
using Twilight.Module.General.LoadingDialog;
using Twilight.Module.General.MessageDialog;
using Unity;
using Prism.Events;
using System;
using Twilight.Module.General.YesNoCancelDialog;

namespace Twilight.Module.General.Services
{
    public class MdDialogService
    {
        #region Members
        private readonly IUnityContainer _container;
        private readonly IEventAggregator _event;
        /// <summary>
        /// Each view is created once and reused for every show; only its DataContext changes
        /// between calls.
        /// </summary>
        private readonly LoadingDialogView _loadingDialog;
        private readonly MessageDialogView _messageDialog;
        private readonly ConfirmationDialogView _confirmationDialog;
        private readonly YesNoCancelDialogView _yesNoCancelDialog;
        private readonly CopyLogsDialogView _copyLogsDialog;

        /// <summary>
        /// This single loading view model is shared by the show handler and the update handler, so
        /// progress updates change it while the dialog stays open.
        /// </summary>
        private LoadingDialogViewModel _loadingDialogVM;
        private DelegateCommand<LoadingDialogViewModel> _showLoadingDialog;
        private DelegateCommand<MessageDialogViewModel> _showMessageDialog;
        private DelegateCommand<ConfirmationDialogViewModel> _showConfirmationDialog;
        private DelegateCommand<YesNoCancelDialogViewModel> _showYesNoCancelDialog;
        private DelegateCommand<CopyLogsDialogViewModel> _showCopyLogsDialog;
        #endregion

        #region Overrides
        public MdDialogService(IEventAggregator @event, IUnityContainer container)
        {
            _container = container;
            _event = @event;

            _loadingDialog = new LoadingDialogView();
            _messageDialog = new MessageDialogView();
            _confirmationDialog = new ConfirmationDialogView();
            _loadingDialogVM = new LoadingDialogViewModel();
            _yesNoCancelDialog = new YesNoCancelDialogView();
            _copyLogsDialog = new CopyLogsDialogView();

            // A new loading run resets the bar to indeterminate, at 0, with empty text, so figures
            // from an earlier run do not show.
            _event.GetEvent<ShowLoadingDialogEvent>().Subscribe((message) =>
            {
                _loadingDialogVM.IsIndeterminate = true;
                _loadingDialogVM.Progress = 0;
                _loadingDialogVM.Message = message;
                _loadingDialogVM.ProgressText = string.Empty;
                ShowLoadingDialog.Execute(_loadingDialogVM);
            }, ThreadOption.UIThread);

            // This subscription passes no thread option, so it runs on the publisher's thread;
            // every other subscription here asks for the UI thread.
            _event.GetEvent<UpdateLoadingDialogEvent>().Subscribe((progress) =>
            {
                // The first progress update turns the indeterminate bar into a determinate one.
                if (_loadingDialogVM.IsIndeterminate)
                {
                    _loadingDialogVM.IsIndeterminate = false;
                }

                // Reaching the maximum makes the bar indeterminate again and leaves Progress and
                // ProgressText at their last values. When MaxValue and Progress are both 0, this
                // branch is taken and no division happens.
                if (progress.MaxValue == progress.Progress)
                {
                    _loadingDialogVM.IsIndeterminate = true;
                }
                else
                {
                    // Example: Progress 25 of MaxValue 200 gives 12.5, which the int cast
                    // truncates to 12, so ProgressText becomes "12%".
                    _loadingDialogVM.Progress = (int)((double)progress.Progress / (double)progress.MaxValue * 100);
                    _loadingDialogVM.ProgressText = _loadingDialogVM.Progress + "%";
                }
            });

            _event.GetEvent<HideLoadingDialogEvent>().Subscribe(() =>
            {
                // The close command is executed with the loading view as its target, so it routes
                // to the DialogHost that shows that view.
                DialogHost.CloseDialogCommand.Execute(null, _loadingDialog);
            }, ThreadOption.UIThread);

            _event.GetEvent<ShowMessageDialogEvent>().Subscribe((content) =>
            {
                // Each message gets a view model resolved from the container. Every DialogContent
                // field is copied onto it, including the visibility strings and the OK and cancel
                // callbacks.
                var vm = _container.Resolve<MessageDialogViewModel>();
                vm.Title = content.Title;
                vm.Message = content.Message;
                vm.OkFunc = content.OkFunc;
                vm.ErrorMessage = content.ErrorMessage;
                vm.IsErrorMessage = content.IsErrorMessage;
                vm.Ischeckupdate = content.Ischeckupdate;
                vm.Isok = content.Isok;
                vm.IsOkBtn = content.IsOkBtn;
                vm.CancelFunc = content.CancelFunc;
                ShowMessageDialog.Execute(vm);
            }, ThreadOption.UIThread);

            _event.GetEvent<HideMessageDialogEvent>().Subscribe(() =>
            {
                DialogHost.CloseDialogCommand.Execute(null, _messageDialog);
            }, ThreadOption.UIThread);

            _event.GetEvent<ShowConfirmationDialogEvent>().Subscribe((content) =>
            {
                // Confirmations also resolve a view model for each show; only the title, the
                // message and the OK and cancel callbacks are copied.
                var vm = _container.Resolve<ConfirmationDialogViewModel>();
                vm.Title = content.Title;
                vm.Message = content.Message;
                vm.OkFunc = content.OkFunc;
                vm.CancelFunc = content.CancelFunc;
                ShowConfirmationDialog.Execute(vm);
            }, ThreadOption.UIThread);

            _event.GetEvent<HideConfirmationDialogEvent>().Subscribe(() =>
            {
                DialogHost.CloseDialogCommand.Execute(null, _confirmationDialog);
            }, ThreadOption.UIThread);


            _event.GetEvent<ShowYesNoCancelDialogEvent>().Subscribe((content) =>
            {
                // The yes/no/cancel dialog takes three separate callbacks from the DialogContent:
                // YesFunc, NoFunc and CancelFunc.
                var vm = _container.Resolve<YesNoCancelDialogViewModel>();
                vm.Title = content.Title;
                vm.Message = content.Message;
                vm.NoFunc = content.NoFunc;
                vm.YesFunc = content.YesFunc;
                vm.CancelFunc = content.CancelFunc;
                ShowYesNoCancelDialog.Execute(vm);
            }, ThreadOption.UIThread);

            _event.GetEvent<HideYesNoCancelDialogEvent>().Subscribe(() =>
            {
                DialogHost.CloseDialogCommand.Execute(null, _yesNoCancelDialog);
            }, ThreadOption.UIThread);

            _event.GetEvent<ShowCopyLogsDialogEvent>().Subscribe((content) =>
            {
                // The copy-logs dialog takes the Yes and Cancel callbacks but not NoFunc.
                var vm = _container.Resolve<CopyLogsDialogViewModel>();
                vm.Title = content.Title;
                vm.Message = content.Message;
                vm.YesFunc = content.YesFunc;
                vm.CancelFunc = content.CancelFunc;
                ShowCopyLogsDialog.Execute(vm);
            }, ThreadOption.UIThread);

            _event.GetEvent<HideCopyLogsDialogEvent>().Subscribe(() =>
            {
                DialogHost.CloseDialogCommand.Execute(null, _copyLogsDialog);
            }, ThreadOption.UIThread);
        }

        #endregion

        #region Relay Commands

        public DelegateCommand<LoadingDialogViewModel> ShowLoadingDialog =>
            _showLoadingDialog ?? (_showLoadingDialog = new DelegateCommand<LoadingDialogViewModel>(async(vm) =>
            {
                // DialogHost.Show completes only when the dialog closes, so this async lambda
                // stays pending until then; the close result is ignored.
                _loadingDialog.DataContext = vm;
                await DialogHost.Show(_loadingDialog, "RootRegion");
            }));

        public DelegateCommand<MessageDialogViewModel> ShowMessageDialog =>
            _showMessageDialog ?? (_showMessageDialog = new DelegateCommand<MessageDialogViewModel>(async (vm) =>
            {
                _messageDialog.DataContext = vm;
                // Only the message command sends the close command, with no target, on the UI
                // dispatcher before showing its view; the other show commands go straight to
                // DialogHost.Show.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DialogHost.CloseDialogCommand.Execute(null, null);
                });
                await DialogHost.Show(_messageDialog, "RootRegion");
            }));

        public DelegateCommand<ConfirmationDialogViewModel> ShowConfirmationDialog =>
            _showConfirmationDialog ?? (_showConfirmationDialog = new DelegateCommand<ConfirmationDialogViewModel>(async (vm) =>
            {
                _confirmationDialog.DataContext = vm;
                await DialogHost.Show(_confirmationDialog, "RootRegion");                
            }));

        public DelegateCommand<YesNoCancelDialogViewModel> ShowYesNoCancelDialog =>
           _showYesNoCancelDialog ?? (_showYesNoCancelDialog = new DelegateCommand<YesNoCancelDialogViewModel>(async (vm) =>
           {
               _yesNoCancelDialog.DataContext = vm;
               await DialogHost.Show(_yesNoCancelDialog, "RootRegion");
           }));

        public DelegateCommand<CopyLogsDialogViewModel> ShowCopyLogsDialog =>
          _showCopyLogsDialog ?? (_showCopyLogsDialog = new DelegateCommand<CopyLogsDialogViewModel>(async (vm) =>
          {
              _copyLogsDialog.DataContext = vm;
              await DialogHost.Show(_copyLogsDialog, "RootRegion");
          }));

        #endregion
    }
}
