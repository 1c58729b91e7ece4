/*
 * Backs a tools ribbon with Prism commands that pick files, folders or drives, pass the work to
 * injected upgrade, label, limit, remote-control and import services, and report progress and
 * results through the event aggregator. Most commands follow one path: an optional picker or drive
 * dialog, a loading event, the service call on a thread-pool task, a hide-loading event, and a
 * message event whose title and text depend on the returned bool or a caught exception. Two
 * commands put their work inside an OkFunc callback on a confirmation event, so nothing runs until
 * that callback is invoked. The only state read back is the database's open state, which gates the
 * archived-results import and is re-evaluated through the database's loaded and closed events.
 */
namespace Twilight.Module.General.ToolsRibbon
{
    #region

    using System;
    using Twilight.Module.Core;
    using Microsoft.Win32;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Mvvm;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using Unity;
    using Twilight.Infrastructure.Globalization;
    using Twilight.Infrastructure.Events;
    using Twilight.Infrastructure.Models;
    using Twilight.Module.General.USBUpgradeDialog;
    using Twilight.Module.Core.TestPro;
    using MaterialDesignThemes.Wpf;
    using Twilight.Module.Core.Database;

    #endregion

    /// <summary>
    /// Every public member is a command property whose instance is created on first read and cached
    /// in its backing field. As a result, bindings and the constructor's event handlers all share
    /// one command instance, and RaiseCanExecuteChanged reaches the controls bound to it.
    /// </summary>
    public class ToolsRibbonViewModel : BindableBase
    {

        /// <summary>
        /// Read by the CanExecute check of ImportArchivedResultsCommand. Its DatabaseLoaded and
        /// DatabaseClosed events trigger the re-evaluation of that check.
        /// </summary>
        private readonly IDatabaseService _database;
        /// <summary>
        /// Used only to resolve USBUpgradeDialogView, the drive-selection view shared by the USB
        /// upgrade and custom label commands.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// Used only by EmptyArchivedResultsCommand, through RemoveRecycleBin.
        /// </summary>
        private readonly IDataImportService _dataImport;
        /// <summary>
        /// Supplies both firmware paths: CreateUSBUpgrade writes to a chosen drive and reports
        /// failure by throwing, while UpgradeTestPro returns a bool.
        /// </summary>
        private readonly ITestProUpgradeService _upgrade;
        /// <summary>
        /// Serves four commands: the two VNC launches, restart and shutdown. Each call returns a
        /// bool that selects the success or warning message.
        /// </summary>
        private readonly ITestProVNCService _vnc;
        /// <summary>
        /// Carries every loading, confirmation, hide and message request this class makes. The
        /// class never shows a dialog itself, apart from the pickers and DialogHost.
        /// </summary>
        private readonly IEventAggregator _event;
        /// <summary>
        /// Used only by ImportCustomLimitCommand, which passes it a folder path.
        /// </summary>
        private readonly IImportCustomLimitService _customLimitService;
        /// <summary>
        /// Used only by CreateCustomLabelCommand. Its CreateUSBCustomLabel call returns nothing, so
        /// failure shows up only as an exception.
        /// </summary>
        private readonly ICustomLabelService _customLabelService;

        /// <summary>
        /// Beyond storing the services, the only work is subscribing to the two database events
        /// below. The order of the assignments has no effect.
        /// </summary>
        public ToolsRibbonViewModel(IDatabaseService database, IDataImportService dataImport, ITestProUpgradeService upgrade, IEventAggregator @event, IImportCustomLimitService customLimitService, ITestProVNCService vnc, IUnityContainer container, ICustomLabelService customLabel)
        {
            _container = container;
            _upgrade = upgrade;
            _event = @event;
            _customLimitService = customLimitService;
            _vnc = vnc;
            _customLabelService = customLabel;

            _database = database;
            _dataImport = dataImport;

            // Reading ImportArchivedResultsCommand here creates the command if no binding has read
            // it yet. RaiseCanExecuteChanged then makes bound controls call its CanExecute
            // delegate again, so the import button becomes enabled once a database loads.
            _database.DatabaseLoaded += (s, e) =>
            {
                ImportArchivedResultsCommand.RaiseCanExecuteChanged();
            };
            // The mirror case: after a close, _database.Database is checked again, and the import
            // command becomes disabled if that value is now null.
            _database.DatabaseClosed += (s, e) =>
            {
                ImportArchivedResultsCommand.RaiseCanExecuteChanged();
            };
        }



        #region Commands

        private DelegateCommand _downloadTestProSoftwareCommand;
        /// <summary>
        /// Passes a fixed web address to Process.Start. No picker, event, confirmation or result
        /// check is involved, and the command cannot be disabled.
        /// </summary>
        public DelegateCommand DownloadTestProSoftwareCommand => _downloadTestProSoftwareCommand ?? (_downloadTestProSoftwareCommand = new DelegateCommand(() =>
                                                                  {
                                                                      // The address is a literal, so changing the download
                                                                      // location means editing this string.
                                                                      Process.Start("https://downloads.example/hubfs/Software%20and%20Firmware%20Updates/Current%20Release/OSUpgrade.zip");
                                                                  }));
        

        private DelegateCommand _createUSBUpgradeCommand;
        /// <summary>
        /// Three gates come before the upgrade runs: a ZIP file must be picked, the drive dialog
        /// must close with true, and a drive must be selected. Only then does the service write the
        /// upgrade, followed by an Information or Warning message.
        /// </summary>
        public DelegateCommand CreateUSBUpgradeCommand => _createUSBUpgradeCommand ?? (_createUSBUpgradeCommand = new DelegateCommand(async () =>
                                                          {
                                                              // DefaultExt and Filter limit the picker to .zip
                                                              // files. The chosen path is read later, from inside
                                                              // the background task, through dialog.FileName,
                                                              // which the closure keeps alive.
                                                              OpenFileDialog dialog = new OpenFileDialog()
                                                              {
                                                                  DefaultExt = "zip",
                                                                  Filter = "ZIP Compressed File (*.zip)|*.zip"
                                                              };

                                                              // ShowDialog returns a nullable bool whose Value is
                                                              // true when the user confirmed a file. Cancelling
                                                              // ends the command without publishing any event.
                                                              if(dialog.ShowDialog().Value)
                                                              {
                                                                  // The view comes from the Unity container, and its
                                                                  // view model is reached through DataContext. Because
                                                                  // CreateCustomLabelCommand uses the same view type,
                                                                  // the captions are set for each use just before the
                                                                  // view is shown.
                                                                  USBUpgradeDialogView v = _container.Resolve<USBUpgradeDialogView>();
                                                                  USBUpgradeDialogViewModel vm = v.DataContext as USBUpgradeDialogViewModel;
                                                                  // FooterMsg reuses UpgradeTestProWarningMsg, the
                                                                  // same text UpgradeTestProCommand shows in its
                                                                  // confirmation dialog.
                                                                  vm.Title = Resources.CreateUSBUpgrade;
                                                                  vm.ComboTitle = Resources.TestProUSBUpgradeMsg;
                                                                  vm.FooterMsg = Resources.UpgradeTestProWarningMsg;
                                                                  // DialogHost.Show places the view in the host with
                                                                  // the identifier RootRegion and completes when that
                                                                  // dialog closes, yielding its close parameter. That
                                                                  // parameter is cast to bool, and only true
                                                                  // continues.
                                                                  if((bool)await DialogHost.Show(v, "RootRegion"))
                                                                  {
                                                                      // The drive check and the service call run on a
                                                                      // thread-pool task so the UI thread is not held
                                                                      // while CreateUSBUpgrade runs. Every event below is
                                                                      // published from that task.
                                                                      await Task.Run(() =>
                                                                      {
                                                                          // SelectedDrive is whatever the dialog's view model
                                                                          // holds after closing. When it is null, the command
                                                                          // skips the service call and publishes a
                                                                          // NoUSBUpgradeMsg warning instead.
                                                                          if(vm.SelectedDrive != null)
                                                                          {
                                                                              // Publishes a request to hide any confirmation
                                                                              // dialog, then the loading request with LoadingMsg,
                                                                              // before the service call starts.
                                                                              _event.GetEvent<HideConfirmationDialogEvent>().Publish();
                                                                              _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                                                                              // CreateUSBUpgrade returns no status, so the
                                                                              // completion message is shown whenever it returns
                                                                              // without throwing. A throw hides the loading dialog
                                                                              // and shows the exception message as a warning.
                                                                              try
                                                                              {
                                                                                  _upgrade.CreateUSBUpgrade(dialog.FileName, vm.SelectedDrive);
                                                                              }
                                                                              catch (Exception ex)
                                                                              {
                                                                                  // The loading event is hidden before the warning is
                                                                                  // shown. The exception's own Message becomes the
                                                                                  // dialog text, so the wording comes from whatever
                                                                                  // CreateUSBUpgrade threw.
                                                                                  _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                                  // Every message dialog in this class uses the same
                                                                                  // flag set: the strings "Hidden" for Ischeckupdate,
                                                                                  // IsErrorMessage and Isok, and "Visible" for
                                                                                  // IsOkBtn. Only Title and Message vary.
                                                                                  _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                                  {
                                                                                      Title = Resources.Warning,
                                                                                      Ischeckupdate = "Hidden",
                                                                                      IsErrorMessage = "Hidden",
                                                                                      Isok = "Hidden",
                                                                                      IsOkBtn = "Visible",
                                                                                      Message = ex.Message
                                                                                  });
                                                                                  // Returning here skips the completion message below.
                                                                                  // Without it, a failed upgrade would show the
                                                                                  // warning and then also report success.
                                                                                  return;
                                                                              }
                                                                              // This point is reached only when CreateUSBUpgrade
                                                                              // returned without throwing. The completion text
                                                                              // then appears under the Information title.
                                                                              _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                              _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                              {
                                                                                  Title = Resources.Information,
                                                                                  Ischeckupdate = "Hidden",
                                                                                  IsErrorMessage = "Hidden",
                                                                                  Isok = "Hidden",
                                                                                  IsOkBtn = "Visible",
                                                                                  Message = Resources.TestProUSBUpgradeCompletedMsg
                                                                              });
                                                                          }
                                                                          else {
                                                                              _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                              _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                              {
                                                                                  Title = Resources.Warning,
                                                                                  Ischeckupdate = "Hidden",
                                                                                  IsErrorMessage = "Hidden",
                                                                                  Isok = "Hidden",
                                                                                  IsOkBtn = "Visible",
                                                                                  Message = Resources.NoUSBUpgradeMsg
                                                                              });
                                                                          }
                                                                      });
                                                                  }
                                                              }
                                                          }));

        private DelegateCommand _upgradeTestProCommand;
        /// <summary>
        /// Unlike CreateUSBUpgradeCommand, this command only publishes ShowConfirmationDialogEvent.
        /// The upgrade itself runs when whatever handles that event invokes OkFunc, so declining
        /// leaves nothing to run.
        /// </summary>
        public DelegateCommand UpgradeTestProCommand => _upgradeTestProCommand ?? (_upgradeTestProCommand = new DelegateCommand(() =>
                                                        {
                                                            // Uses the same ZIP-only picker as the USB upgrade.
                                                            // Here, though, the path is consumed by
                                                            // UpgradeTestPro rather than written to a drive.
                                                            OpenFileDialog dialog = new OpenFileDialog()
                                                            {
                                                                DefaultExt = "zip",
                                                                Filter = "ZIP Compressed File (*.zip)|*.zip"
                                                            };

                                                            // Cancelling the picker ends the command. The OkFunc
                                                            // closure captures dialog, so FileName is read only
                                                            // after the user confirms.
                                                            if (dialog.ShowDialog().Value)
                                                            {
                                                                // The confirmation carries UpgradeTestProWarningMsg
                                                                // under the Information title. The upgrade is wired
                                                                // only through its OkFunc.
                                                                _event.GetEvent<ShowConfirmationDialogEvent>().Publish(new DialogContent()
                                                                {
                                                                    Title = Resources.Information,
                                                                    Message = Resources.UpgradeTestProWarningMsg,
                                                                    OkFunc = async () =>
                                                                    {
                                                                        // Inside OkFunc, the confirmation is hidden first.
                                                                        // The loading text then joins LoadingMsg and
                                                                        // UpgradeTimeMsg with "\n", for example "Loading..."
                                                                        // on one line and the time notice on the next.
                                                                        _event.GetEvent<HideConfirmationDialogEvent>().Publish();
                                                                        _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg + "\n" + Resources.UpgradeTimeMsg);
                                                                        // UpgradeTestPro blocks until it finishes, so it
                                                                        // runs on a thread-pool task. OkFunc returns control
                                                                        // to its caller at this await.
                                                                        await Task.Run(() =>
                                                                        {
                                                                            // UpgradeTestPro reports its outcome as a bool. True
                                                                            // gives the UpgradeTestProCompletedMsg under the
                                                                            // UpgradeFirmware title; false gives a Warning with
                                                                            // DeviceConnectionErrorMsg.
                                                                            if (_upgrade.UpgradeTestPro(dialog.FileName))
                                                                            {
                                                                                // Each branch hides the loading event before
                                                                                // publishing its message, so the two dialogs are
                                                                                // never requested together.
                                                                                _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                                _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                                {
                                                                                    Title = Resources.UpgradeFirmware,
                                                                                    Ischeckupdate = "Hidden",
                                                                                    IsErrorMessage = "Hidden",
                                                                                    Isok = "Hidden",
                                                                                    IsOkBtn = "Visible",
                                                                                    Message = Resources.UpgradeTestProCompletedMsg
                                                                                });
                                                                            }
                                                                            else {
                                                                                _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                                _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                                {
                                                                                    Title = Resources.Warning,
                                                                                    Ischeckupdate = "Hidden",
                                                                                    IsErrorMessage = "Hidden",
                                                                                    Isok = "Hidden",
                                                                                    IsOkBtn = "Visible",
                                                                                    Message = Resources.DeviceConnectionErrorMsg
                                                                                });
                                                                            }
                                                                        });
                                                                    }
                                                                });
                                                            }
                                                        }));



        private DelegateCommand _importCustomLimitCommand;
        /// <summary>
        /// Picks a folder rather than a file, using the Windows Forms folder browser. Its
        /// SelectedPath is the only input passed to the import service.
        /// </summary>
        public DelegateCommand ImportCustomLimitCommand => _importCustomLimitCommand ?? (_importCustomLimitCommand = new DelegateCommand(async () =>
                                                           {
                                                               System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                                                               // Only DialogResult.OK continues. Cancel or close
                                                               // ends the command without publishing anything.
                                                               if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                                               {
                                                                   // Here the loading request is published from inside
                                                                   // the pool task, after the task starts, rather than
                                                                   // before it as in UpgradeTestProCommand.
                                                                   await Task.Run(() =>
                                                                   {
                                                                       _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.ImportingMsg);
                                                                       // ImportCustomLimit returns a bool. Success only
                                                                       // hides the loading event and shows no message,
                                                                       // while failure hides it and shows the
                                                                       // DeviceConnectionErrorMsg warning.
                                                                       if(_customLimitService.ImportCustomLimit(dialog.SelectedPath))
                                                                       {
                                                                           _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                       }
                                                                       else {
                                                                           _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                           _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                           {
                                                                               Title = Resources.Warning,
                                                                               Ischeckupdate = "Hidden",
                                                                               IsErrorMessage = "Hidden",
                                                                               Isok = "Hidden",
                                                                               IsOkBtn = "Visible",
                                                                               Message = Resources.DeviceConnectionErrorMsg
                                                                           });
                                                                       }
                                                                   });
                                                               }
                                                           }));


        private DelegateCommand _createCustomLabelCommand;
        /// <summary>
        /// Sends labels built from one or more CSV files to a chosen drive. It reuses the drive
        /// dialog of CreateUSBUpgradeCommand and follows the same gates, but passes every picked
        /// file and sets no footer text.
        /// </summary>
        public DelegateCommand CreateCustomLabelCommand => _createCustomLabelCommand ?? (_createCustomLabelCommand = new DelegateCommand(async () =>
                                                          {
                                                              // Multiselect lets the user pick several CSV files
                                                              // in one go. That is why the service later receives
                                                              // dialog.FileNames, the full array, rather than
                                                              // FileName.
                                                              OpenFileDialog dialog = new OpenFileDialog()
                                                              {
                                                                  DefaultExt = "csv",
                                                                  Filter = "Comma Seperated Value File (*.csv)|*.csv",
                                                                  Multiselect = true
                                                              };

                                                              if (dialog.ShowDialog().Value)
                                                              {
                                                                  // Resolves the same view type as the USB upgrade
                                                                  // command, so the captions set on its view model are
                                                                  // what distinguish the two uses.
                                                                  USBUpgradeDialogView v = _container.Resolve<USBUpgradeDialogView>();
                                                                  USBUpgradeDialogViewModel vm = v.DataContext as USBUpgradeDialogViewModel;
                                                                  // Title becomes ImportCustomLabel, while ComboTitle
                                                                  // reuses TestProUSBUpgradeMsg, the same drive prompt
                                                                  // the upgrade command shows.
                                                                  vm.Title = Resources.ImportCustomLabel;
                                                                  vm.ComboTitle = Resources.TestProUSBUpgradeMsg;
                                                                  // As in the upgrade command, only a close parameter
                                                                  // of true continues. Any other close ends the
                                                                  // command here.
                                                                  if ((bool)await DialogHost.Show(v, "RootRegion"))
                                                                  {
                                                                      // The drive check and the label write run on a pool
                                                                      // task, so the picker and dialog stay on the UI
                                                                      // thread while the write does not.
                                                                      await Task.Run(() =>
                                                                      {
                                                                          // This branch has no else, so when no drive is
                                                                          // selected the task ends without publishing any
                                                                          // event or message.
                                                                          if(vm.SelectedDrive != null)
                                                                          {
                                                                              // Hides any confirmation dialog and shows the
                                                                              // loading request before the write starts, in the
                                                                              // same order as the upgrade command.
                                                                              _event.GetEvent<HideConfirmationDialogEvent>().Publish();
                                                                              _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                                                                              // Like CreateUSBUpgrade, this call returns no
                                                                              // status, so the success message follows any return
                                                                              // without an exception; a throw is shown as a warning.
                                                                              try
                                                                              {
                                                                                  _customLabelService.CreateUSBCustomLabel(dialog.FileNames, vm.SelectedDrive);
                                                                              }
                                                                              catch (Exception ex)
                                                                              {
                                                                                  // Hides the loading event first, then surfaces the
                                                                                  // exception's Message as a Warning.
                                                                                  _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                                  _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                                  {
                                                                                      Title = Resources.Warning,
                                                                                      Ischeckupdate = "Hidden",
                                                                                      IsErrorMessage = "Hidden",
                                                                                      Isok = "Hidden",
                                                                                      IsOkBtn = "Visible",
                                                                                      Message = ex.Message
                                                                                  });
                                                                                  // Returning skips the success message, so a failed
                                                                                  // write reports only the warning.
                                                                                  return;
                                                                              }
                                                                              // Reached only after CreateUSBCustomLabel returned
                                                                              // normally. USBCustomLabelCreated is shown under the
                                                                              // Information title.
                                                                              _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                              _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                              {
                                                                                  Title = Resources.Information,
                                                                                  Ischeckupdate = "Hidden",
                                                                                  IsErrorMessage = "Hidden",
                                                                                  Isok = "Hidden",
                                                                                  IsOkBtn = "Visible",
                                                                                  Message = Resources.USBCustomLabelCreated
                                                                              });
                                                                          }
                                                                      });
                                                                  }
                                                              }
                                                          }));


        private DelegateCommand _launchVNCCommand;
        /// <summary>
        /// Takes no input. It shows the loading request, calls LaunchVNC on the pool, and reports
        /// the bool: true gives VNCSuccessMsg and false gives DeviceConnectionErrorMsg. The OTDR,
        /// restart and shutdown commands below follow the same shape.
        /// </summary>
        public DelegateCommand LaunchVNCCommand => _launchVNCCommand ?? (_launchVNCCommand = new DelegateCommand(async () =>
                                                   {
                                                       // The loading request and the call sit together
                                                       // inside Task.Run, so both happen on a pool thread
                                                       // and the command returns at this await.
                                                       await Task.Run(() =>
                                                       {
                                                           _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                                                           // Whatever LaunchVNC returns, the loading event is
                                                           // hidden before the result message is published.
                                                           if (_vnc.LaunchVNC())
                                                           {
                                                               _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                               _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                               {
                                                                   Title = Resources.Information,
                                                                   Ischeckupdate = "Hidden",
                                                                   IsErrorMessage = "Hidden",
                                                                   Isok = "Hidden",
                                                                   IsOkBtn = "Visible",
                                                                   Message = Resources.VNCSuccessMsg
                                                               });
                                                           }
                                                           else
                                                           {
                                                               _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                               _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                               {
                                                                   Title = Resources.Warning,
                                                                   Ischeckupdate = "Hidden",
                                                                   IsErrorMessage = "Hidden",
                                                                   Isok = "Hidden",
                                                                   IsOkBtn = "Visible",
                                                                   Message = Resources.DeviceConnectionErrorMsg
                                                               });
                                                           }
                                                       });
                                                   }));

        private DelegateCommand _launchVNCOTDRCommand;
        /// <summary>
        /// Same flow as LaunchVNCCommand, calling LaunchVNCOTDR instead. Success shows
        /// VNCOTDRSuccessMsg, and failure shows the shared connection warning.
        /// </summary>
        public DelegateCommand LaunchVNCOTDRCommand => _launchVNCOTDRCommand ?? (_launchVNCOTDRCommand = new DelegateCommand(async () =>
                                                       {
                                                           await Task.Run(() =>
                                                           {
                                                               _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                                                               // The bool from LaunchVNCOTDR alone picks between
                                                               // the Information and Warning dialogs.
                                                               if (_vnc.LaunchVNCOTDR())
                                                               {
                                                                   _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                   _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                   {
                                                                       Title = Resources.Information,
                                                                       Ischeckupdate = "Hidden",
                                                                       IsErrorMessage = "Hidden",
                                                                       Isok = "Hidden",
                                                                       IsOkBtn = "Visible",
                                                                       Message = Resources.VNCOTDRSuccessMsg
                                                                   });
                                                               }
                                                               else
                                                               {
                                                                   _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                   _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                   {
                                                                       Title = Resources.Warning,
                                                                       Ischeckupdate = "Hidden",
                                                                       IsErrorMessage = "Hidden",
                                                                       Isok = "Hidden",
                                                                       IsOkBtn = "Visible",
                                                                       Message = Resources.DeviceConnectionErrorMsg
                                                                   });
                                                               }
                                                           });
                                                       }));

        private DelegateCommand _restartDeviceCommand;
        /// <summary>
        /// Calls RebootMainAndRemote on the VNC service. True shows RebootMsg and false shows the
        /// connection warning, and the call runs as soon as the command executes, with no
        /// confirmation step.
        /// </summary>
        public DelegateCommand RestartDeviceCommand => _restartDeviceCommand ?? (_restartDeviceCommand = new DelegateCommand(async () =>
                                                       {
                                                           await Task.Run(() =>
                                                           {
                                                               _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                                                               // A false return shows DeviceConnectionErrorMsg, the
                                                               // same text as the other device commands, so the
                                                               // user cannot tell a failed reboot from a failed
                                                               // launch by wording.
                                                               if (_vnc.RebootMainAndRemote())
                                                               {
                                                                   _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                   _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                   {
                                                                       Title = Resources.Information,
                                                                       Ischeckupdate = "Hidden",
                                                                       IsErrorMessage = "Hidden",
                                                                       Isok = "Hidden",
                                                                       IsOkBtn = "Visible",
                                                                       Message = Resources.RebootMsg
                                                                   });
                                                               }
                                                               else
                                                               {
                                                                   _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                   _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                   {
                                                                       Title = Resources.Warning,
                                                                       Ischeckupdate = "Hidden",
                                                                       IsErrorMessage = "Hidden",
                                                                       Isok = "Hidden",
                                                                       IsOkBtn = "Visible",
                                                                       Message = Resources.DeviceConnectionErrorMsg
                                                                   });
                                                               }
                                                           });
                                                       }));


        private DelegateCommand _shutdownDeviceCommand;
        /// <summary>
        /// Calls Shutdown on the VNC service. True shows ShutdownMsg and false shows the connection
        /// warning, and like restart it runs without asking for confirmation.
        /// </summary>
        public DelegateCommand ShutdownDeviceCommand => _shutdownDeviceCommand ?? (_shutdownDeviceCommand = new DelegateCommand(async () =>
                                                        {
                                                            await Task.Run(() =>
                                                            {
                                                                _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                                                                // Both branches hide the loading event first. Only
                                                                // the title and text differ between success and
                                                                // failure.
                                                                if (_vnc.Shutdown())
                                                                {
                                                                    _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                    _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                    {
                                                                        Title = Resources.Information,
                                                                        Ischeckupdate = "Hidden",
                                                                        IsErrorMessage = "Hidden",
                                                                        Isok = "Hidden",
                                                                        IsOkBtn = "Visible",
                                                                        Message = Resources.ShutdownMsg
                                                                    });
                                                                }
                                                                else
                                                                {
                                                                    _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                    _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                    {
                                                                        Title = Resources.Warning,
                                                                        Ischeckupdate = "Hidden",
                                                                        IsErrorMessage = "Hidden",
                                                                        Isok = "Hidden",
                                                                        IsOkBtn = "Visible",
                                                                        Message = Resources.DeviceConnectionErrorMsg
                                                                    });
                                                                }
                                                            });
                                                        }));
       
        private DelegateCommand _importArchivedResultsCommand;
        /// <summary>
        /// Executing only publishes ImportArchivedResultsEvent with no payload. The import itself
        /// happens in whatever subscribes to that event.
        /// </summary>
        public DelegateCommand ImportArchivedResultsCommand => _importArchivedResultsCommand ?? (_importArchivedResultsCommand = new DelegateCommand(() =>
                                                               {
                                                                   _event.GetEvent<ImportArchivedResultsEvent>().Publish();
                                                               }, () =>
                                                               {
                                                                   // The command is enabled only while a database is
                                                                   // open. Prism's DelegateCommand does not re-query
                                                                   // this on its own, which is why the constructor
                                                                   // raises CanExecuteChanged on each load and close.
                                                                   return _database.Database != null;
                                                               }));

        private DelegateCommand _emptyArchivedResultsCommand;
        /// <summary>
        /// Asks for confirmation, then runs RemoveRecycleBin. Unlike most commands here, it reports
        /// only failure and shows no message on success.
        /// </summary>
        public DelegateCommand EmptyArchivedResultsCommand => _emptyArchivedResultsCommand ?? (_emptyArchivedResultsCommand = new DelegateCommand(async () =>
                                                              {
                                                                  // Only the publishing of the confirmation runs on
                                                                  // this pool task. The removal runs later, inside
                                                                  // OkFunc, on a separate task.
                                                                  await Task.Run(() =>{
                                                                      // OkFunc and its inner task share result through the
                                                                      // closure. The initial false only satisfies definite
                                                                      // assignment: the awaited task overwrites it before
                                                                      // it is read, and if RemoveRecycleBin throws, the
                                                                      // await rethrows before the check.
                                                                      bool result = false;
                                                                      // The confirmation uses EmptyArchivedResults as its
                                                                      // title and EmptyRecycleBinQuestion1 as its text.
                                                                      // Nothing is removed unless OkFunc is invoked.
                                                                      _event.GetEvent<ShowConfirmationDialogEvent>().Publish(new DialogContent()
                                                                      {
                                                                          Title = Resources.EmptyArchivedResults,
                                                                          Message = Resources.EmptyRecycleBinQuestion1,
                                                                          OkFunc = async () =>
                                                                          {
                                                                              // Hides the confirmation before showing the loading
                                                                              // request, the same order UpgradeTestProCommand
                                                                              // uses.
                                                                              _event.GetEvent<HideConfirmationDialogEvent>().Publish();
                                                                              _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                                                                              // RemoveRecycleBin blocks until it finishes, so it
                                                                              // runs on its own pool task. Its bool lands in
                                                                              // result once the await completes.
                                                                              await Task.Run(() => { result = _dataImport.RemoveRecycleBin(); });
                                                                              // The loading event is hidden whatever the outcome,
                                                                              // and before result is checked.
                                                                              _event.GetEvent<HideLoadingDialogEvent>().Publish();
                                                                              // False shows the DeviceConnectionErrorMsg warning.
                                                                              // True ends here with no further event, so a
                                                                              // successful empty is silent.
                                                                              if(!result)
                                                                              {
                                                                                  _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent()
                                                                                  {
                                                                                      Title = Resources.Warning,
                                                                                      Ischeckupdate = "Hidden",
                                                                                      IsErrorMessage = "Hidden",
                                                                                      Isok = "Hidden",
                                                                                      IsOkBtn = "Visible",
                                                                                      Message = Resources.DeviceConnectionErrorMsg
                                                                                  });
                                                                              }
                                                                          }
                                                                      });
                                                                  });
                                                              }));
        #endregion
    }
}
