/*
 * Drives the General module's view models (Settings ribbon, Tools ribbon and application menu)
 * over a Core container from CoreHost, with the settings service bound to a settings file in a
 * temporary folder. A setting counts as kept only if a new AppSettingService reading the same file
 * sees it, which is how RestartedSettingsRibbon stands in for a restart. Dialogs are observed
 * through the event aggregator: a test subscribes to the show events and captures the
 * DialogContent, running its OkFunc itself to stand in for the user's answer. UnreachableDevice
 * replaces the VNC service so that a device command fails.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Prism.Events;
using Twilight.Infrastructure.Events;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Models;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core.Database;
using Twilight.Module.Core.TestPro;
using Twilight.Module.General.RibbonBar;
using Twilight.Module.General.SettingsRibbon;
using Twilight.Module.General.ToolsRibbon;
using Twilight.Tests.Core;
using Unity;
using Xunit;

namespace Twilight.Tests.General
{
    /// <summary>
    /// The Settings and Tools tabs and the application menu, over Core registered as the program's
    /// start does. A restart is a new settings service reading the same file.
    /// </summary>
    public class GeneralModuleTests
    {
        /// <summary>
        /// Each test gets a new container and temporary folder, since xUnit builds a new instance
        /// of the class per test.
        /// </summary>
        private readonly IUnityContainer _c = CoreHost.Create();
        private readonly string _dir = CoreHost.TempDir();
        private readonly IEventAggregator _events;

        public GeneralModuleTests()
        {
            // The settings service is registered as one instance, so every view model resolved
            // from the container shares it and its in-memory values.
            _c.RegisterInstance<IAppSettingService>(new AppSettingService(SettingsFile));
            _c.RegisterType<IDialogService, DialogService>();
            _events = _c.Resolve<IEventAggregator>();
        }

        private string SettingsFile => Path.Combine(_dir, "settings.xml");

        /// <summary>
        /// Builds the ribbon on a fresh AppSettingService, so its toggles show only what was
        /// written to the file.
        /// </summary>
        private SettingsRibbonViewModel RestartedSettingsRibbon() => new SettingsRibbonViewModel(new AppSettingService(SettingsFile), _events, _c);

        /// <summary>
        /// The eight toggles in a fixed order, which is the order of the expected arrays in the
        /// tests below.
        /// </summary>
        private static bool[] Toggles(SettingsRibbonViewModel r) =>
            new[] { r.IsLengthFeet, r.IsFullReport, r.IsDualFiber, r.EditProjectName, r.IsNetworkTestLength, r.ShowShield, r.FlipYAxis, r.IsAppendAB };

        [Fact]
        public void EachToggleIsKeptAcrossARestart()
        {
            var unitChanged = 0;
            // Counts UnitTypeChangedEvent publications; only the length unit setting is expected
            // to raise one, so the count after all eight changes must be 1.
            _events.GetEvent<UnitTypeChangedEvent>().Subscribe(() => unitChanged++);
            var ribbon = _c.Resolve<SettingsRibbonViewModel>();

            ribbon.IsLengthFeet = ribbon.IsFullReport = ribbon.IsDualFiber = ribbon.EditProjectName = true;
            ribbon.IsNetworkTestLength = ribbon.FlipYAxis = ribbon.IsAppendAB = true;
            ribbon.ShowShield = false;

            // Reading through a restarted ribbon proves that each setter saved to the file;
            // ShowShield is the sixth value and the only false one.
            Assert.Equal(new[] { true, true, true, true, true, false, true, true }, Toggles(RestartedSettingsRibbon()));
            Assert.Equal(1, unitChanged);
        }

        [Fact]
        public void RestoreFactorySettingsResetsOnlyOnOkAndTheTogglesShowTheDefaults()
        {
            var ribbon = RestartedSettingsRibbon();
            ribbon.IsLengthFeet = ribbon.IsAppendAB = ribbon.EditProjectName = true;
            ribbon.ShowShield = false;
            DialogContent asked = null;
            _events.GetEvent<ShowConfirmationDialogEvent>().Subscribe(content => asked = content);

            // Executing the command only asks for confirmation, so the file still holds the
            // changed values until OkFunc runs.
            ribbon.RestoreFactorySettings.Execute();
            Assert.Equal(Resources.RestoreFactorySettingsMsg, asked.Message);
            Assert.True(RestartedSettingsRibbon().IsLengthFeet);

            asked.OkFunc();
            // The defaults are all false except ShowShield; both the live ribbon and a restarted
            // one must show them after OkFunc.
            var defaults = new[] { false, false, false, false, false, true, false, false };
            Assert.Equal(defaults, Toggles(ribbon));
            Assert.Equal(defaults, Toggles(RestartedSettingsRibbon()));
        }

        [Fact]
        public void ChangeLanguageKeepsTheChoiceAndAsksForARestart()
        {
            var settings = _c.Resolve<IAppSettingService>();
            // A stored language is saved first, so reading English back afterwards shows that the
            // command itself wrote and saved the new choice.
            settings.Language = (LanguageID)7;
            settings.Save();
            DialogContent asked = null;
            _events.GetEvent<ShowConfirmationDialogEvent>().Subscribe(content => asked = content);

            // The command takes the language as the text form of its enum number.
            _c.Resolve<RibbonBarViewModel>().ChangeLanguageCommand.Execute(((int)LanguageID.English).ToString());

            Assert.Equal(LanguageID.English, new AppSettingService(SettingsFile).Language);
            Assert.Equal(Resources.ChangeLanguageMsg, asked.Message);
            Assert.NotNull(asked.OkFunc);
        }

        [Fact]
        public void ImportArchivedResultsIsEnabledOnceAProjectIsOpen()
        {
            var tools = _c.Resolve<ToolsRibbonViewModel>();
            int imports = 0, changed = 0;
            _events.GetEvent<ImportArchivedResultsEvent>().Subscribe(() => imports++);
            // Counts CanExecuteChanged events: creating a project must raise exactly one, so the
            // button refreshes when a project opens.
            tools.ImportArchivedResultsCommand.CanExecuteChanged += (s, e) => changed++;
            Assert.False(tools.ImportArchivedResultsCommand.CanExecute());

            Assert.True(_c.Resolve<IDatabaseService>().CreateNew(Path.Combine(_dir, "project.tpp")));
            Assert.True(tools.ImportArchivedResultsCommand.CanExecute());
            Assert.Equal(1, changed);

            tools.ImportArchivedResultsCommand.Execute();
            Assert.Equal(1, imports);
        }

        [Fact]
        public void RestartDeviceWithoutADeviceShowsTheConnectionError()
        {
            // This registration replaces Core's VNC service, so RestartDeviceCommand gets false
            // from every call.
            _c.RegisterInstance<ITestProVNCService>(new UnreachableDevice());
            var shown = new List<string>();
            var done = new ManualResetEventSlim();
            _events.GetEvent<ShowLoadingDialogEvent>().Subscribe(shown.Add);
            _events.GetEvent<HideLoadingDialogEvent>().Subscribe(() => shown.Add("hidden"));
            // The error dialog is the last step; the signal lets the test wait for it, because the
            // command need not finish before Execute returns.
            _events.GetEvent<ShowMessageDialogEvent>().Subscribe(content => { shown.Add(content.Message); done.Set(); });

            _c.Resolve<ToolsRibbonViewModel>().RestartDeviceCommand.Execute();

            Assert.True(done.Wait(10000));
            // The loading message is shown, then hidden, then the connection error follows, in
            // that order.
            Assert.Equal(new[] { Resources.LoadingMsg, "hidden", Resources.DeviceConnectionErrorMsg }, shown);
        }

        /// <summary>A tester that cannot be reached: every call fails as Core's service does without a connection.</summary>
        private class UnreachableDevice : ITestProVNCService
        {
            public bool LaunchVNC() => false;
            public bool LaunchVNCOTDR() => false;
            public bool RebootMainAndRemote() => false;
            public bool Shutdown() => false;
        }
    }
}
