/*
 * Builds the Unity container by hand, registers the shared services, sets the UI culture from the
 * saved language and shows the Shell before the modules are made. Every module's RegisterTypes
 * runs before any module's OnInitialized. Only then is the update check hooked to
 * CheckForUpdateEvent and are the arguments published, so subscribers added in OnInitialized are
 * in place to receive them.
 */
using Prism.Events;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using Twilight.Infrastructure.Converters;
using Twilight.Infrastructure.Events;
using Globalization = Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Models;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core;
using Twilight.Module.Core.TestPro;
using Twilight.Module.Database;
using Twilight.Module.General;
using Twilight.Module.Presentation;
using Twilight.Module.Report;
using Unity;

namespace Twilight
{
    /// <summary>
    /// The program's start: creates the container, the Shell and the modules, then hands the
    /// command-line arguments on.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var container = new UnityContainer();
            var registry = new UnityContainerExtension(container);
            // Made here, on the UI thread, so that UIThread subscribers run on it.
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            // Registered as singletons, so every resolve of these interfaces returns the same
            // instance.
            container.RegisterSingleton<IRegionManager, RegionManager>();
            container.RegisterSingleton<IAppSettingService, AppSettingService>();
            container.RegisterSingleton<IDialogService, DialogService>();

            // The culture is set before the Shell is resolved, so resource strings read by its
            // views come out in the saved language. The culture name is the description of the
            // saved LanguageID value.
            var settings = container.Resolve<IAppSettingService>();
            Globalization.Resources.Culture = new CultureInfo(new EnumDescriptionTypeConverter<Globalization.LanguageID>().GetDescription(settings.Language));

            // The Shell is the main window before the modules build their view models.
            MainWindow = container.Resolve<MainWindow>();
            MainWindow.Show();

            // CoreModule is created directly; the others go through the container so that their
            // constructor dependencies are injected.
            IModule[] modules =
            {
                new CoreModule(),
                container.Resolve<ReportModule>(),
                container.Resolve<DatabaseModule>(),
                container.Resolve<GeneralModule>(),
                container.Resolve<PresentationModule>(),
            };
            // All modules register before any initializes, so an OnInitialized can resolve types
            // that another module registered, whatever the array order.
            foreach (var module in modules)
                module.RegisterTypes(registry);
            foreach (var module in modules)
                module.OnInitialized(registry);

            var events = container.Resolve<IEventAggregator>();
            var upgrade = container.Resolve<ISoftwareUpgradeService>();
            // The dialog service is resolved on each check; as a singleton it is the same instance
            // every time.
            events.GetEvent<CheckForUpdateEvent>().Subscribe(() => CheckForUpdate(events, upgrade, container.Resolve<IDialogService>()));
            // Published last, after every module has had its OnInitialized; with no arguments
            // nothing is published.
            if (e.Args.Length > 0)
                events.GetEvent<AppArgsEvent>().Publish(e.Args);
        }

        /// <summary>
        /// Offers the installer when the published version is newer than this program's.
        /// </summary>
        private static void CheckForUpdate(IEventAggregator events, ISoftwareUpgradeService upgrade, IDialogService dialog)
        {
            try
            {
                // A fetched text that does not parse as a version makes the Version constructor
                // throw, which ends in the catch below.
                var latest = new Version(upgrade.GetLatestSoftwareVersion().Trim());
                // Compared with the entry assembly's version; an equal or older published version
                // offers nothing.
                if (latest > Assembly.GetEntryAssembly().GetName().Version)
                    events.GetEvent<ShowConfirmationDialogEvent>().Publish(new DialogContent
                    {
                        Title = Globalization.Resources.SWVersion,
                        Message = latest.ToString(),
                        OkFunc = upgrade.DownloadSoftware,
                    });
            }
            catch (Exception ex)
            {
                // Any failure, whether in fetching or in parsing, is shown as an error box with
                // the exception message, and the program carries on.
                dialog.ShowErrorMessageBox(Globalization.Resources.SWVersion, ex.Message);
            }
        }
    }
}
