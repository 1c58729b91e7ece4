/*
 * Backs the ribbon's commands for quitting, showing an about dialog and switching the interface
 * language. Each command is built on first access and cached in its field, so bindings always get
 * the same instance. The commands do not open dialogs themselves; they publish
 * ShowMessageDialogEvent or ShowConfirmationDialogEvent with a DialogContent and leave the display
 * to the subscriber. Changing the language saves the setting first and then asks whether to
 * restart.
 */
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Twilight.Infrastructure.Events;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Models;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core.TestPro;
using System.Reflection;
using System.Diagnostics;
using System.Windows;

namespace Twilight.Module.General.RibbonBar
{
    public class RibbonBarViewModel : BindableBase
    {
        #region Members
        private readonly IDialogService _dialogService;
        private readonly ITestProDebugService _testProDebug;
        private readonly IEventAggregator _event;
        private readonly IAppSettingService _settingService;
        private DelegateCommand _exitAppCommand;
        private DelegateCommand _showHelpCommand;
        private DelegateCommand<string> _changeLanguageCommand;
        #endregion
        #region Overrides
        public RibbonBarViewModel(
           IDialogService dialogService,
           IEventAggregator @event,
           IAppSettingService settingService,
           ITestProDebugService testproDebug)
        {
            _dialogService = dialogService;
            _event = @event;
            _settingService = settingService;
            _testProDebug = testproDebug;
        }
        #endregion

        #region Relay Commands

        public DelegateCommand ExitAppCommand =>
            _exitAppCommand ?? (_exitAppCommand = new DelegateCommand(() =>
            {
                System.Windows.Application.Current.Shutdown();
            }));

        public DelegateCommand ShowHelpCommand =>
            _showHelpCommand ?? (_showHelpCommand = new DelegateCommand(async () =>
            {
                _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                {
                    Title = Resources.AboutTwilight,
                    Ischeckupdate = "Hidden",
                    IsErrorMessage = "Hidden",
                        Isok = "Hidden",
                        IsOkBtn = "Visible",
                        Message = Resources.Version + ": " + Assembly.GetEntryAssembly().GetName().Version.ToString()
                });

                // The debug download starts on a thread-pool task only after the dialog event is
                // published, so the UI thread is not held while it runs.
                await Task.Run(() =>
                {
                    _testProDebug.DownloadDebug();
                });
            }));



        public DelegateCommand<string> ChangeLanguageCommand =>
           _changeLanguageCommand ?? (_changeLanguageCommand = new DelegateCommand<string>((id) =>
           {
               // The parameter is the numeric language id as text, e.g. "1" becomes (LanguageID)1;
               // text that is not an integer makes int.Parse throw before anything is saved.
               _settingService.Language = (LanguageID)int.Parse(id);
               _settingService.Save();
               // The new language is already saved at this point, so it stays stored whether or
               // not the confirmation's OK runs.
               _event.GetEvent<ShowConfirmationDialogEvent>().Publish(new DialogContent()
               {
                   Title = Resources.Language,
                   Message = Resources.ChangeLanguageMsg,
                   OkFunc = () => {
                       // OK restarts the app: a new process is started from the resource
                       // assembly's path, and then the current one is shut down.
                       Process.Start(Application.ResourceAssembly.Location);
                       Application.Current.Shutdown();
                   }
               });
           }));
        #endregion
    }
}
