/*
 * Backs the database ribbon: each ribbon action is a lazily created Prism DelegateCommand that
 * opens a file or view dialog, calls IDatabaseService or an import service, and reports progress
 * and outcome by publishing loading and message events on the aggregator. The constructor also
 * wires outside triggers into the same logic: aggregator events that execute commands, startup
 * file arguments, the main window's Closing event and the database's ImportProgress event. Slow
 * work runs inside Task.Run, and most database-bound commands use `_database.Database != null` as
 * their CanExecute, which RefreshCommands re-evaluates after create, open, close and startup
 * loading. Unsaved changes are checked by CheckModified before new, open and close, and by the
 * Closing handler on exit.
 */
namespace Twilight.Module.Database.DatabaseRibbon
{
    using MaterialDesignThemes.Wpf;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Mvvm;
    using Prism.Regions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using Twilight.Infrastructure.Events;
    using Twilight.Infrastructure.Globalization;
    using Twilight.Infrastructure.Models;
    using Twilight.Infrastructure.Services;
    using Twilight.Module.Core;
    using Twilight.Module.Core.Database;
    using Twilight.Module.Core.Events;
    using Twilight.Module.Core.Models;
    using Twilight.Module.Database.Events;
    using Twilight.Module.Database.FromUSBDialog;
    using Twilight.Module.Database.LabelScheme;
    using Twilight.Module.Database.Recertification;
    using Unity;

    /// <summary>
    /// Holds no state of its own beyond the injected services and the cached command instances;
    /// whether a project is open is always read live from _database.Database.
    /// </summary>
    public class DatabaseRibbonViewModel : BindableBase
    {
        /// <summary>
        /// Prism event aggregator; loading overlays, message dialogs and most hand-offs to other
        /// view models go through it rather than through direct calls.
        /// </summary>
        private readonly IEventAggregator _event;
        private readonly IDatabaseService _database;
        /// <summary>
        /// Used in one place, the error box shown when creating a new database fails.
        /// </summary>
        private readonly IDialogService _dialog;
        private readonly IDataImportService _dataImport;
        private readonly IAppSettingService _appSetting;
        /// <summary>
        /// Resolves the dialog views (USB list, recertification, label scheme) whose DataContext
        /// view models are read after the dialog closes.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// Sorts the items picked in the USB dialog into .tpd and .tpdx file lists.
        /// </summary>
        private readonly IUSBResultService _usbResult;

        /// <summary>
        /// Requires Application.Current.MainWindow to be set at construction, because its Closing
        /// event is subscribed here and a null window would throw.
        /// </summary>
        public DatabaseRibbonViewModel(IEventAggregator @event, IDatabaseService database, IDialogService dialog,
            IDataImportService dataImport, IAppSettingService appSetting, IUnityContainer container, IUSBResultService usbResult)
        {
            this._database = database;
            this._event = @event;
            _dialog = dialog;
            _dataImport = dataImport;
            _appSetting = appSetting;
            _container = container;
            _usbResult = usbResult;
            // These subscriptions let other modules trigger ribbon actions by event; each one runs
            // the same command instance the ribbon button uses.
            this._event.GetEvent<CreateDatabaseEvent>().Subscribe(() => this.NewDatabaseCommand.Execute());
            this._event.GetEvent<OpenDatabaseEvent>().Subscribe(() => this.OpenDatabaseCommand.Execute());
            // The property creates the command on first use, so this works before any ribbon
            // binding has read it.
            this._event.GetEvent<ImportTestResultEvent>().Subscribe(() => ImportFromFileCommand.Execute());
            this._event.GetEvent<ImportArchivedResultsEvent>().Subscribe(() => this.ImportArchivedResultsCommand.Execute());
            // This handler runs on a background thread (ThreadOption.BackgroundThread). App
            // publishes it only when args holds at least one path. The file type is decided only
            // from args[0].
            this._event.GetEvent<AppArgsEvent>().Subscribe((args) =>
            {
                // The loading overlay is shown before branching, and every branch below publishes
                // HideLoadingDialogEvent, including the branch for unrecognised extensions.
                _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                // GetExtension keeps the leading dot, so the checks below match against values
                // such as ".tpp" or ".tpdx".
                string extension = Path.GetExtension(args[0]);

                // The branches are tried in order; for "C:\r\a.tpdx" the extension ".tpdx" fails
                // the "tpp" and "tpd" tests (it ends in "x") and reaches the third branch, while
                // ".tpd" stops at the second.
                if (extension.Contains("tpp")) //project file
                {
                    if (_database.Load(args[0]))
                    {
                        _appSetting.AddRecentOpened(args[0]);
                        _event.GetEvent<HideLoadingDialogEvent>().Publish();
                    }
                    else
                    {
                        _event.GetEvent<HideLoadingDialogEvent>().Publish();
                        _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                        {
                            Title = Resources.Warning,
                            Ischeckupdate = "Hidden",
                            IsErrorMessage = "Hidden",
                            IsOkBtn = "Visible",
                            Isok = "Hidden",
                            Message = Resources.ProjectIncompatibleMsg
                        });
                    }
                }
                else if (extension.EndsWith("tpd")) //data file
                {
                    // A default database is loaded before inserting on both data-file branches;
                    // the project branch instead loads the named file through Load.
                    _database.LoadDefault();
                    string unExtractName;
                    // The whole args array is handed to the insert, so every path on the command
                    // line goes to the .tpd importer even though only args[0] chose the branch.
                    int count = _database.InsertTestResults(args, out unExtractName);
                    _event.GetEvent<HideLoadingDialogEvent>().Publish();
                    // On this path a dialog appears only when some files could not be extracted; a
                    // clean import shows no count message.
                    if (!string.IsNullOrEmpty(unExtractName))
                        _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                        {
                            Title = Resources.Warning,
                            Ischeckupdate = "Hidden",
                            IsErrorMessage = "Hidden",
                            IsOkBtn = "Visible",
                            Isok = "Hidden",
                            Message = $"{Resources.ImportIncompatibleMsg} ({unExtractName})" + Environment.NewLine +
                          $"{count} {Resources.ImportMsg}",
                        });
                }
                else if (extension.EndsWith("tpdx"))// data x file
                {
                    _database.LoadDefault();
                    string unExtractName;
                    int count = _database.InsertOTDRTestResults(args, out unExtractName);
                    _event.GetEvent<HideLoadingDialogEvent>().Publish();
                    if (!string.IsNullOrEmpty(unExtractName))
                        _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                        {
                            Title = Resources.Warning,
                            Ischeckupdate = "Hidden",
                            IsErrorMessage = "Hidden",
                            IsOkBtn = "Visible",
                            Isok = "Hidden",
                            Message = $"{Resources.ImportIncompatibleMsg} ({unExtractName})" + Environment.NewLine +
                          $"{count} {Resources.ImportMsg}",
                        });
                }
                else
                    _event.GetEvent<HideLoadingDialogEvent>().Publish();

                // Re-runs CanExecute for the database-bound commands, since a project may now be
                // open where none was before.
                this.RefreshCommands();
            }, ThreadOption.BackgroundThread);
            // Override the default closing behaviour
            Application.Current.MainWindow.Closing += this.MainWindow_Closing;

            // Forwards each progress report as a loading-dialog update, so e.Total 10 and
            // e.Current 3 become MaxValue 10 and Progress 3.
            this._database.ImportProgress += (s, e) =>
            {
                this._event.GetEvent<UpdateLoadingDialogEvent>().Publish(new ProgressContent()
                {
                    MaxValue = e.Total,
                    Progress = e.Current
                });
            };
        }

        /// <summary>
        /// async void because it is an event handler; only the part before the first await can
        /// affect the Closing event's outcome.
        /// </summary>
        private async void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Set the event to cancel to true so if an event requires user input we can cancel the close
            if (this._database.IsModified)
            {
                // Cancel must be set before the await below, since WPF reads e.Cancel as soon as
                // the handler yields; once cancelled, only the dialog callbacks can end the
                // application.
                e.Cancel = true;

                // The dialog supplies no cancel callback, so choosing cancel just leaves the
                // window open with the close already cancelled.
                await Task.Run(() =>
                {
                    this._event.GetEvent<ShowYesNoCancelDialogEvent>().Publish(new DialogContent()
                    {
                        Title = Resources.Warning,
                        Message = Resources.UnsavedMsg,
                        YesFunc = () => //yes
                        {
                            // Saving must finish before Shutdown, otherwise the pending changes
                            // would be lost when the application exits.
                            this._database.Save(true);
                            Application.Current.Shutdown();
                        },
                        NoFunc = () => //no
                        {
                            Application.Current.Shutdown();
                        },
                    });
                });
            }
        }

        /// <summary>
        /// Each listed command has a CanExecute tied to the open database; commands without a
        /// CanExecute are not listed because their state never changes.
        /// </summary>
        private void RefreshCommands()
        {
            ImportFromUSBCommand.RaiseCanExecuteChanged();
            ImportTestResultDeviceCommand.RaiseCanExecuteChanged();
            SaveDatabaseCommand.RaiseCanExecuteChanged();
            SaveAsDatabaseCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            CopyCommand.RaiseCanExecuteChanged();
            PasteCommand.RaiseCanExecuteChanged();
            RecertificationCommand.RaiseCanExecuteChanged();
            ImportFromFileCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Read from settings on every get; this class raises no change notification for it, so a
        /// binding sees a new value only when it re-reads.
        /// </summary>
        public bool ShowHiddenMenu => _appSetting.ShowHiddenMenu;

        private DelegateCommand _newDatabaseCommand;
        /// <summary>
        /// Creates a project file, overwriting an existing one at the chosen path after the save
        /// dialog's own prompt.
        /// </summary>
        public DelegateCommand NewDatabaseCommand =>
            _newDatabaseCommand ?? (_newDatabaseCommand = new DelegateCommand(async () =>
            {
                // A true result means the user cancelled the unsaved-changes prompt, so nothing
                // else happens.
                if (CheckModified())
                    return;

                await Task.Run(() =>
                {
                    var saveFileDialog = new Microsoft.Win32.SaveFileDialog
                    {
                        DefaultExt = "tpp",
                        Filter = "TestPro Project (*.tpp)|*.tpp"
                    };
                    // Both conditions must hold; a dismissed dialog skips straight to
                    // RefreshCommands.
                    if (saveFileDialog.ShowDialog() == true && saveFileDialog.OverwritePrompt)
                    {
                        if (File.Exists(saveFileDialog.FileName))
                        {
                            // Any open database is closed and disposed before the delete, even
                            // when it points at a different file than the one being overwritten.
                            if (_database.Database != null)
                            {
                                _database.Database.Close();
                                _database.Database.Dispose();
                            }
                            File.Delete(saveFileDialog.FileName);
                        }

                        // On success the new path is announced through DatabaseOpenedEvent and
                        // added to the recent list; on failure only an error box is shown.
                        if (this._database.CreateNew(saveFileDialog.FileName))
                        {
                            this._event.GetEvent<DatabaseOpenedEvent>().Publish(saveFileDialog.FileName);
                            this._appSetting.AddRecentOpened(saveFileDialog.FileName);
                        }
                        else
                        {
                            this._dialog.ShowErrorMessageBox(Resources.Warning, Resources.ErrorCreateDatabaseMsg);
                        }
                    }

                    // Runs whether or not a file was chosen, because an existing database may
                    // already have been closed above.
                    this.RefreshCommands();
                });
            }));

        private DelegateCommand _openDatabaseCommand;
        /// <summary>
        /// Loads an existing .tpp project; unlike the new-database path, this command itself
        /// publishes no DatabaseOpenedEvent.
        /// </summary>
        public DelegateCommand OpenDatabaseCommand =>
            _openDatabaseCommand ?? (_openDatabaseCommand = new DelegateCommand(async () =>
            {
                if (CheckModified())
                    return;
                await Task.Run(() =>
                {
                    // Use open file dialog to locate the database file
                    var dialog = new Microsoft.Win32.OpenFileDialog
                    {
                        DefaultExt = "tpp",
                        Filter = "TestPro Project (*.tpp)|*.tpp"
                    };

                    if (dialog.ShowDialog() == true)
                    {
                        _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                        // Load reports success as a bool; a false result leaves the recent list
                        // unchanged and shows the incompatible-project message instead.
                        if (this._database.Load(dialog.FileName))
                        {
                            this._appSetting.AddRecentOpened(dialog.FileName);
                            _event.GetEvent<HideLoadingDialogEvent>().Publish();
                        }
                        else
                        {
                            _event.GetEvent<HideLoadingDialogEvent>().Publish();
                            this._event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                            {
                                Title = Resources.Warning,
                                Ischeckupdate = "Hidden",
                                IsErrorMessage = "Hidden",
                                Isok = "Hidden",
                                IsOkBtn = "Visible",
                                Message = Resources.ProjectIncompatibleMsg
                            });
                        }
                    }

                    this.RefreshCommands();
                });
            }));

        private DelegateCommand _closeDatabaseCommand;
        /// <summary>
        /// Runs synchronously on the calling thread; Cancel on the unsaved prompt leaves the
        /// database open.
        /// </summary>
        public DelegateCommand CloseDatabaseCommand =>
            this._closeDatabaseCommand ?? (this._closeDatabaseCommand = new DelegateCommand(() =>
            {
                if (CheckModified())
                    return;

                this._database.CloseDatabase();
                this.RefreshCommands();
            }));

        private DelegateCommand _importFromUSBCommand;
        /// <summary>
        /// Imports results from files chosen in the USB dialog, enabled only while a database is
        /// open.
        /// </summary>
        public DelegateCommand ImportFromUSBCommand =>
            _importFromUSBCommand ?? (_importFromUSBCommand = new DelegateCommand(async () =>
            {
                var usblist = _container.Resolve<FromUSBDialogView>();
                var vm = usblist.DataContext as FromUSBDialogViewModel;
                // The dialog must be closed with a bool parameter for this cast to succeed; false
                // or true decides whether any import happens.
                var result = (bool)await DialogHost.Show(usblist, "RootRegion");
                if (result)
                {
                    await Task.Run(() =>
                    {
                        _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);

                        List<string> datasource = new List<string>();
                        List<string> datax = new List<string>();

                        // Both lists are built from the same selection, each keeping the files of
                        // one kind.
                        datasource = _usbResult.GetTPDFiles(vm.Items.ToList());
                        datax = _usbResult.GetTPDXFiles(vm.Items.ToList());

                        int countX = datax.Count;
                        int count = datasource.Count;
                        string unExtractName = "";
                        string unExtractNameX = "";
                        int count1 = 0;
                        int count2 = 0;

                        // Each insert runs only when its list is non-empty, so its counter and
                        // unextracted name keep their initial 0 and "" otherwise.
                        if (datasource.Count > 0)
                            count1 = _database.InsertTestResults(datasource.ToArray(), out unExtractName);

                        if (datax.Count > 0)
                            count2 = _database.InsertOTDRTestResults(datax.ToArray(), out unExtractNameX);

                        _event.GetEvent<HideLoadingDialogEvent>().Publish();
                        // Reaching this branch needs only one of the two importers to report an
                        // unextracted name.
                        if (!string.IsNullOrEmpty(unExtractName) || !string.IsNullOrEmpty(unExtractNameX))
                        {
                            // With unExtractName "a.tpd" and an empty X name, the message shows
                            // "(a.tpd )" followed by count1 + count2 on the next line.
                            if (string.IsNullOrEmpty(unExtractName))
                                unExtractName = "";
                            if (string.IsNullOrEmpty(unExtractNameX))
                                unExtractNameX = "";

                            int sum = count2 + count1;
                            _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                            {
                                Title = Resources.Warning,
                                Ischeckupdate = "Hidden",
                                IsErrorMessage = "Hidden",
                                Isok = "Hidden",
                                IsOkBtn = "Visible",
                                Message = $"{Resources.ImportIncompatibleMsg} ({unExtractName + " " + unExtractNameX})" + Environment.NewLine +
                                $"{sum} {Resources.ImportMsg}",
                                OkFunc = () =>
                                {
                                    _event.GetEvent<HideMessageDialogEvent>().Publish();
                                    _event.GetEvent<CheckForUpdateEvent>().Publish();
                                },
                            });
                        }
                        else
                        {
                            // In the clean case the reported number is the count of files found,
                            // not the value the inserts returned; 2 .tpd and 1 .tpdx give "3".
                            int sum = datasource.Count + datax.Count;
                            _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                            {
                                Title = Resources.Import,
                                Ischeckupdate = "Hidden",
                                IsErrorMessage = "Hidden",
                                Isok = "Hidden",
                                IsOkBtn = "Visible",
                                Message = $"{sum} {Resources.ImportMsg}",
                            });
                        }

                        if (countX == 0 && count == 0)
                        {
                            _event.GetEvent<HideLoadingDialogEvent>().Publish();
                            _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                            {
                                Title = Resources.Import,
                                Ischeckupdate = "Hidden",
                                IsErrorMessage = "Hidden",
                                Isok = "Hidden",
                                IsOkBtn = "Visible",
                                Message = $"{0} {Resources.ImportMsg}",
                            });
                        }
                        // Hides the loading overlay again on the way out, whatever branch ran
                        // above.
                        _event.GetEvent<HideLoadingDialogEvent>().Publish();
                    });
                }
            }, () => _database.Database != null));

        private DelegateCommand _importFromFileCommand;
        /// <summary>
        /// Imports .tpd and .tpdx files picked from disk; also executed by ImportTestResultEvent.
        /// </summary>
        public DelegateCommand ImportFromFileCommand =>
            _importFromFileCommand ?? (_importFromFileCommand = new DelegateCommand(async () =>
            {
                await Task.Run(() =>
                {
                    var dialog = new Microsoft.Win32.OpenFileDialog
                    {
                        DefaultExt = "tpd",
                        Filter = "TestPro Data (*tpd,*tpdx)|*.tpd;*.tpdx;",
                        Title = Resources.ImportTitle,
                        Multiselect = true,
                    };
                    if (dialog.ShowDialog() == true)
                    {
                        List<string> datasource = new List<string>();
                        List<string> datax = new List<string>();
                        // Extensions are compared exactly and case-sensitively, so "r.TPD" lands
                        // in neither list and is neither imported nor counted.
                        foreach (var item in dialog.FileNames)
                        {
                            var extension = Path.GetExtension(item);

                            if (extension == ".tpd")
                            {
                                datasource.Add(item);
                            }

                            if (extension == ".tpdx")
                            {
                                datax.Add(item);
                            }
                        }

                        string unExtractName = "";
                        string unExtractNameX = "";
                        int count1 = 0;
                        int count2 = 0;

                        _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                        
                        if (datasource.Count > 0)
                            count1 = _database.InsertTestResults(datasource.ToArray(), out unExtractName);
                        
                        if (datax.Count>0)
                            count2 = _database.InsertOTDRTestResults(datax.ToArray(), out unExtractNameX);
                        
                        _event.GetEvent<HideLoadingDialogEvent>().Publish();
                        // Unlike the other import paths, this warning shows the update hint and
                        // check-for-update button, and its OK callback publishes
                        // CheckForUpdateEvent after hiding the message.
                        if (!string.IsNullOrEmpty(unExtractName) || !string.IsNullOrEmpty(unExtractNameX))
                        {
                            if (string.IsNullOrEmpty(unExtractName))
                                unExtractName = "";
                            if (string.IsNullOrEmpty(unExtractNameX))
                                unExtractNameX = "";
                            
                            int sum = count2 + count1;
                            this._event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                            {
                                Title = Resources.Warning,
                                Message = $"{Resources.ImportIncompatibleMsg} ({unExtractName+" "+unExtractNameX})"+Environment.NewLine +
                                $"{sum} {Resources.ImportMsg}",
                                ErrorMessage = "This can be resolved by updating to the latest version of the software. " +
                                "Select \"Check for update\" to check the website for the latest version of TestDataPro.",
                                Ischeckupdate = "Visible",
                                IsErrorMessage = "Visible",
                                Isok = "Visible",
                                IsOkBtn = "Hidden",
                                CancelFunc = () =>
                                {
                                    _event.GetEvent<HideMessageDialogEvent>().Publish();
                                },
                                OkFunc = () =>
                                {
                                    _event.GetEvent<HideMessageDialogEvent>().Publish();
                                    _event.GetEvent<CheckForUpdateEvent>().Publish();
                                }
                            });
                        }
                        else
                        {
                            // As in the USB path, the clean-case number is the count of selected
                            // files of the two kinds, so 3 .tpd and 2 .tpdx report "5".
                            int sum = datasource.Count + datax.Count;
                            _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                            {
                                Title = Resources.Import,
                                Ischeckupdate = "Hidden",
                                IsErrorMessage = "Hidden",
                                Isok = "Hidden",
                                IsOkBtn = "Visible",
                                Message = $"{sum} {Resources.ImportMsg}",
                            });
                        }
                    }
                });
            }, () => _database.Database != null));

        private DelegateCommand _importTestResultDeviceCommand;
        /// <summary>
        /// Downloads results from a connected device through IDataImportService, then imports them;
        /// enabled only while a database is open.
        /// </summary>
        public DelegateCommand ImportTestResultDeviceCommand =>
            _importTestResultDeviceCommand ?? (_importTestResultDeviceCommand = new DelegateCommand(async () =>
            {
                await Task.Run(() =>
                {
                    _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                    // A false result skips all importing and shows the device-connection error
                    // instead.
                    bool res = _dataImport.Download();
                    if (res)
                    {
                        // GetTPDXFiles and GetTPDFiles are called once for counting and again for
                        // inserting, so both calls must return the same files.
                        int countX = _dataImport.GetTPDXFiles().ToArray().Count();
                        int count = _dataImport.GetTPDFiles().ToArray().Count();
                        int countOTDR = 0;

                        if (countX > 0)
                        {
                            countOTDR = _database.InsertOTDRTestResults(_dataImport.GetTPDXFiles().ToArray(), out string unExtractNamex);

                            _event.GetEvent<HideLoadingDialogEvent>().Publish();

                            // When .tpd files are also present, no message is shown here; the .tpd
                            // branch below reports for both kinds.
                            if (count == 0)
                            {
                                if (!string.IsNullOrEmpty(unExtractNamex))
                                {
                                    _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                                    {
                                        Title = Resources.Warning,
                                        Ischeckupdate = "Hidden",
                                        IsErrorMessage = "Hidden",
                                        Isok = "Hidden",
                                        IsOkBtn = "Visible",
                                        Message = $"{Resources.ImportIncompatibleMsg} ({unExtractNamex})" + Environment.NewLine +
                                       $"{countOTDR} {Resources.ImportMsg}",
                                        OkFunc = () =>
                                        {
                                            _event.GetEvent<HideMessageDialogEvent>().Publish();
                                            _event.GetEvent<CheckForUpdateEvent>().Publish();
                                        },
                                    });
                                }
                                else
                                {
                                    _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                                    {
                                        Title = Resources.Import,
                                        Ischeckupdate = "Hidden",
                                        IsErrorMessage = "Hidden",
                                        Isok = "Hidden",
                                        IsOkBtn = "Visible",
                                        Message = $"{countOTDR} {Resources.ImportMsg}",
                                    });
                                }
                            }
                        }

                        if (count > 0)
                        {
                            int count1 = _database.InsertTestResults(_dataImport.GetTPDFiles().ToArray(), out string unExtractName);

                            _event.GetEvent<HideLoadingDialogEvent>().Publish();

                            if (!string.IsNullOrEmpty(unExtractName))
                            {
                                _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                                {
                                    Title = Resources.Warning,
                                    Ischeckupdate = "Hidden",
                                    IsErrorMessage = "Hidden",
                                    Isok = "Hidden",
                                    IsOkBtn = "Visible",
                                    Message = $"{Resources.ImportIncompatibleMsg} ({unExtractName})" + Environment.NewLine +
                                   $"{count1} {Resources.ImportMsg}",
                                 
                                });
                            }
                            else
                            {
                                // The clean-case count combines both importers, so 4 OTDR results
                                // and 2 standard results report "6".
                                _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                                {
                                    Title = Resources.Import,
                                    Ischeckupdate = "Hidden",
                                    IsErrorMessage = "Hidden",
                                    Isok = "Hidden",
                                    IsOkBtn = "Visible",
                                    Message = $"{count1+countOTDR} {Resources.ImportMsg}",
                                });
                            }
                        }

                        if (countX == 0 && count == 0)
                        {
                            _event.GetEvent<HideLoadingDialogEvent>().Publish();
                            _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                            {
                                Title = Resources.Import,
                                Ischeckupdate = "Hidden",
                                IsErrorMessage = "Hidden",
                                Isok = "Hidden",
                                IsOkBtn = "Visible",
                                Message = $"{0} {Resources.ImportMsg}",
                            });
                        }
                    }
                    else
                    {
                        // The overlay is hidden before the error so the message is not covered by
                        // it.
                        _event.GetEvent<HideLoadingDialogEvent>().Publish();
                        this._event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                        {
                            Title = Resources.Warning,
                            Ischeckupdate = "Hidden",
                            IsErrorMessage = "Hidden",
                            Isok = "Hidden",
                            IsOkBtn = "Visible",
                            Message = Resources.DeviceConnectionErrorMsg,
                        });
                    }

                    // A final hide on every path, after any branch-specific hide above.
                    _event.GetEvent<HideLoadingDialogEvent>().Publish();
                });
            }, () => _database.Database != null));

        private DelegateCommand _printSelectedPDFCommand;
        /// <summary>
        /// Asks only for a target folder; the export itself is done by whoever handles
        /// PrintSelectedMultiPDFEvent for the current selection.
        /// </summary>
        public DelegateCommand PrintSelectedPDFCommand =>
            this._printSelectedPDFCommand ?? (this._printSelectedPDFCommand = new DelegateCommand(() =>
            {
                System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this._event.GetEvent<PrintSelectedMultiPDFEvent>().Publish(fbd.SelectedPath);
                }
            }));

        private DelegateCommand _printSelectedSinglePDFCommand;
        /// <summary>
        /// Asks for a single .pdf path and passes it on through PrintSelectedPDFEvent; a cancelled
        /// dialog publishes nothing.
        /// </summary>
        public DelegateCommand PrintSelectedSinglePDFCommand =>
            _printSelectedSinglePDFCommand ?? (_printSelectedSinglePDFCommand = new DelegateCommand(() =>
            {
                var saveFileDialog = new Microsoft.Win32.SaveFileDialog
                {
                    DefaultExt = "pdf",
                    Filter = "PDF (*.pdf)|*.pdf",
                };

                if (saveFileDialog.ShowDialog() == true)
                {
                    this._event.GetEvent<PrintSelectedPDFEvent>().Publish(saveFileDialog.FileName);
                }
            }));

        private DelegateCommand _printSelectedSummaryPDFCommand;
        /// <summary>
        /// Same pattern as the single-PDF command, but the chosen path goes to
        /// PrintSelectedSummaryPDFEvent.
        /// </summary>
        public DelegateCommand PrintSelectedSummaryPDFCommand
        {
            get
            {
                return this._printSelectedSummaryPDFCommand ?? (this._printSelectedSummaryPDFCommand = new DelegateCommand(() =>
                {
                    var saveFileDialog = new Microsoft.Win32.SaveFileDialog
                    {
                        DefaultExt = "pdf",
                        Filter = "PDF (*.pdf)|*.pdf",
                    };
                    if (saveFileDialog.ShowDialog() == true)
                    {
                        this._event.GetEvent<PrintSelectedSummaryPDFEvent>().Publish(saveFileDialog.FileName);
                    }
                }));
            }
        }

        private DelegateCommand _printSelectedPlotCSVCommand;
        /// <summary>
        /// Folder-based export like the multi-PDF command; the handler of PrintSelectedPlotCSVEvent
        /// decides the file names inside the folder.
        /// </summary>
        public DelegateCommand PrintSelectedPlotCSVCommand =>
            this._printSelectedPlotCSVCommand ?? (this._printSelectedPlotCSVCommand = new DelegateCommand(() =>
            {
                System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this._event.GetEvent<PrintSelectedPlotCSVEvent>().Publish(fbd.SelectedPath);
                }
            }));

        private DelegateCommand _printSelectedDetailCSVCommand;
        /// <summary>
        /// Folder-based export whose handling is left to subscribers of
        /// PrintSelectedDetailCSVEvent.
        /// </summary>
        public DelegateCommand PrintSelectedDetailCSVCommand =>
            this._printSelectedDetailCSVCommand ?? (this._printSelectedDetailCSVCommand = new DelegateCommand(() =>
            {
                System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this._event.GetEvent<PrintSelectedDetailCSVEvent>().Publish(fbd.SelectedPath);
                }
            }));

        private DelegateCommand _printSelectedSummaryCSVCommand;
        /// <summary>
        /// Single-file export: the chosen .csv path goes to PrintSelectedSummaryCSVEvent.
        /// </summary>
        public DelegateCommand PrintSelectedSummaryCSVCommand =>
            _printSelectedSummaryCSVCommand ?? (_printSelectedSummaryCSVCommand = new DelegateCommand(() =>
            {
                var saveFileDialog = new Microsoft.Win32.SaveFileDialog
                {
                    DefaultExt = "csv",
                    Filter = "CSV (*.csv)|*.csv",
                };
                if (saveFileDialog.ShowDialog() == true)
                {
                    this._event.GetEvent<PrintSelectedSummaryCSVEvent>().Publish(saveFileDialog.FileName);
                }
            }));


        private DelegateCommand _deleteCommand;
        /// <summary>
        /// Only announces the request; the view holding the selection performs the deletion.
        /// </summary>
        public DelegateCommand DeleteCommand =>
            _deleteCommand ?? (_deleteCommand = new DelegateCommand(() =>
            {
                _event.GetEvent<DeleteTestResultsEvent>().Publish();
            }, () => _database.Database != null));

        private DelegateCommand _copyCommand;
        /// <summary>
        /// The information message is published before CopyTestResultsEvent, so it appears whether
        /// or not the copy handler succeeds.
        /// </summary>
        public DelegateCommand CopyCommand =>
            _copyCommand ?? (_copyCommand = new DelegateCommand(() =>
            {
                _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                {
                    Title = Resources.Information,
                    Ischeckupdate = "Hidden",
                    IsErrorMessage = "Hidden",
                    Isok = "Hidden",
                    IsOkBtn = "Visible",
                    Message = string.Format(Resources.CopyTestResultMsg),
                });
                _event.GetEvent<CopyTestResultsEvent>().Publish();
            }, () => _database.Database != null));

        private DelegateCommand _pasteCommand;
        public DelegateCommand PasteCommand =>
            _pasteCommand ?? (_pasteCommand = new DelegateCommand(async () =>
            {
                // The clipboard is read here on the UI thread, because WPF clipboard access needs
                // an STA thread and the Task.Run thread below is not one.
                if (Clipboard.ContainsData("TestDataProFormat"))
                {
                    // The "as" cast yields null when the clipboard data is not a
                    // TransferTestResult, and that null is still published.
                    var transData = Clipboard.GetData("TestDataProFormat") as TransferTestResult;
                    await Task.Run(() =>
                    {
                        _event.GetEvent<PasteTestResultsEvent>().Publish(transData);
                    });
                }
            }, () => _database.Database != null));

        private DelegateCommand _recertificationCommand;
        /// <summary>
        /// Opens the recertification dialog and forwards its view model only on confirmation.
        /// </summary>
        public DelegateCommand RecertificationCommand =>
            _recertificationCommand ?? (_recertificationCommand = new DelegateCommand(async () =>
            {
                var view = _container.Resolve<RecertificationView>();
                var vm = view.DataContext as RecertificationViewModel;
                var result = (bool)await DialogHost.Show(view, "RootRegion");
                if (result)
                {
                    // At least one of the two options must be set; a confirmed dialog with neither
                    // publishes nothing.
                    if (vm.IsLimit || vm.IsNVP)
                    {
                        _event.GetEvent<RecertifyTestResultsEvent>().Publish(vm);
                    }
                    else return;
                }
            }, () => _database.Database != null));

        private DelegateCommand _autoHierarchyCommand;
        /// <summary>
        /// Opens the label-scheme dialog; not tied to an open database, so it is always enabled.
        /// </summary>
        public DelegateCommand AutoHierarchyCommand =>
            _autoHierarchyCommand ?? (_autoHierarchyCommand = new DelegateCommand(async () =>
            {
                var view = _container.Resolve<LabelSchemeView>();
                var vm = view.DataContext as LabelSchemeViewModel;
                var result = (bool)await DialogHost.Show(view, "RootRegion");
                if (result)
                {
                    // ToList passes a copy of the hierarchy list, so later edits to the dialog's
                    // collection do not reach the subscribers.
                    _event.GetEvent<AutoHierarchyEvent>().Publish(vm.LabelHierarchies.ToList());
                }
            }));

        private DelegateCommand _importArchivedResultsCommand;
        /// <summary>
        /// Restores archived results from the device; also executed by ImportArchivedResultsEvent.
        /// </summary>
        public DelegateCommand ImportArchivedResultsCommand =>
            _importArchivedResultsCommand ?? (_importArchivedResultsCommand = new DelegateCommand(async () =>
            {
                await Task.Run(() =>
                {
                    this._event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                    // Only .tpd files are inserted after this download; this path does not call
                    // the .tpdx importer.
                    bool res = this._dataImport.DownloadRecycleBin();
                    if (res)
                    {
                        int count = this._database.InsertTestResults(this._dataImport.GetTPDFiles().ToArray(), out string unExtractName);

                        this._event.GetEvent<HideLoadingDialogEvent>().Publish();

                        if (!string.IsNullOrEmpty(unExtractName))
                        {
                            this._event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                            {
                                Title = Resources.Warning,
                                Ischeckupdate = "Hidden",
                                IsErrorMessage = "Hidden",
                                Isok = "Hidden",
                                IsOkBtn = "Visible",
                                Message = $"{Resources.ImportIncompatibleMsg} ({unExtractName})" + Environment.NewLine +
                               $"{count} {Resources.ImportMsg}",
                            });
                        }
                        else
                        {
                            this._event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                            {
                                Title = Resources.Import,
                                Ischeckupdate = "Hidden",
                                IsErrorMessage = "Hidden",
                                Isok = "Hidden",
                                IsOkBtn = "Visible",
                                Message = $"{count} {Resources.ImportMsg}",
                            });
                        }
                    }
                    else
                    {
                        this._event.GetEvent<HideLoadingDialogEvent>().Publish();
                        this._event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                        {
                            Title = Resources.Warning,
                            Ischeckupdate = "Hidden",
                            IsErrorMessage = "Hidden",
                            Isok = "Hidden",
                            IsOkBtn = "Visible",
                            Message = Resources.DeviceConnectionErrorMsg,
                        });
                    }
                });
            }, () => _database.Database != null));

        private DelegateCommand _saveDatabaseCommand;
        /// <summary>
        /// Saves in place behind the saving overlay; passes false, whereas the unsaved-changes
        /// prompts pass true.
        /// </summary>
        public DelegateCommand SaveDatabaseCommand =>
            _saveDatabaseCommand ?? (_saveDatabaseCommand = new DelegateCommand(async () =>
            {
                await Task.Run(() =>
                {
                    this._event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.SavingMsg);
                    this._database.Save(false);

                    this._event.GetEvent<HideLoadingDialogEvent>().Publish();
                });
            }, () => _database.Database != null));

        private DelegateCommand _saveAsDatabaseCommand;
        /// <summary>
        /// Saves to a chosen .tpp path and records it in the recent list; a cancelled dialog does
        /// nothing.
        /// </summary>
        public DelegateCommand SaveAsDatabaseCommand =>
            _saveAsDatabaseCommand ?? (_saveAsDatabaseCommand = new DelegateCommand(async () =>
            {
                await Task.Run(() =>
                {
                    var dialog = new Microsoft.Win32.SaveFileDialog
                    {
                        DefaultExt = "tpp",
                        Filter = "TestPro Project (*.tpp)|*.tpp"
                    };

                    if (dialog.ShowDialog() == true)
                    {
                        this._event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.SavingMsg);
                        this._database.SaveAs(dialog.FileName);
                        this._appSetting.AddRecentOpened(dialog.FileName);
                        this._event.GetEvent<HideLoadingDialogEvent>().Publish();
                    }
                });
            }, () => _database.Database != null));

        /// <summary>
        /// Returns true only when the user cancels, meaning the caller must stop; Yes saves and No
        /// rolls back, and both let the caller continue.
        /// </summary>
        private bool CheckModified()
        {
            if (_database.IsModified)
            {
                // Yes is the default button, so pressing Enter saves before continuing.
                var result = MessageBox.Show(Resources.UnsavedMsg, Resources.Warning, MessageBoxButton.YesNoCancel, MessageBoxImage.Warning, MessageBoxResult.Yes);
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        this._event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.SavingMsg);
                        this._database.Save(true);

                        this._event.GetEvent<HideLoadingDialogEvent>().Publish();
                        return false;
                    case MessageBoxResult.No:
                        // Rollback discards the pending changes, so a later open or create starts
                        // without them.
                        this._database.Rollback();
                        return false;
                    case MessageBoxResult.Cancel:
                        return true;
                }
            }

            return false;
        }

        private DelegateCommand _exportToSORCommand;
        /// <summary>
        /// Asks for a .sor target path; the export is done by the ExportToSOREvent handler.
        /// </summary>
        public DelegateCommand ExportToSORCommand =>
            _exportToSORCommand ?? (_exportToSORCommand = new DelegateCommand(async () =>
            {
                var dialog = new Microsoft.Win32.SaveFileDialog
                {
                    DefaultExt = "sor",
                    Filter = "SOR (*.sor)|*.sor"
                };

                if (dialog.ShowDialog() == true)
                {
                    _event.GetEvent<ExportToSOREvent>().Publish(dialog.FileName);
                }
            }));

        private DelegateCommand _exportSORToCSVCommand;
        /// <summary>
        /// Picks one existing .sor file and passes its path on through ExportSORToCSVEvent for
        /// conversion.
        /// </summary>
        public DelegateCommand ExportSORToCSVCommand =>
            _exportSORToCSVCommand ?? (_exportSORToCSVCommand = new DelegateCommand(async () =>
            {
                var dialog = new Microsoft.Win32.OpenFileDialog
                {
                    DefaultExt = "sor",
                    Filter = "SOR (*.sor)|*.sor",
                    Multiselect = false,
                };

                if (dialog.ShowDialog() == true)
                {
                    _event.GetEvent<ExportSORToCSVEvent>().Publish(dialog.FileName);
                }
            }));
    }
}
