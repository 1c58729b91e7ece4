using Prism.Ioc;
using Prism.Modularity;
using System.Windows;
using Twilight.Infrastructure;
using Twilight.Module.General.RibbonBar;
using Twilight.Module.General.Services;
using Twilight.Module.General.SettingsRibbon;
using Twilight.Module.General.ToolsRibbon;

namespace Twilight.Module.General
{
    /// <summary>
    /// The general part: the ribbon's application menu, the Settings and Tools tabs, and the
    /// dialog service that shows the dialogs asked for by the dialog events.
    /// </summary>
    public class GeneralModule : IModule
    {
        /// <summary>
        /// Held so the dialog service, whose subscriptions show the dialogs, lives as long as the
        /// program.
        /// </summary>
        private MdDialogService _dialogService;

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<MdDialogService, MdDialogService>();
            containerRegistry.RegisterSingleton<RibbonBarViewModel, RibbonBarViewModel>();
            containerRegistry.RegisterSingleton<SettingsRibbonViewModel, SettingsRibbonViewModel>();
            containerRegistry.RegisterSingleton<ToolsRibbonViewModel, ToolsRibbonViewModel>();
        }

        /// <summary>
        /// The Shell is the main window by now and holds the RibbonBarView; the Settings and Tools
        /// tabs follow the tabs that earlier modules added.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            _dialogService = containerProvider.Resolve<MdDialogService>();

            var ribbonBar = (RibbonBarView)Application.Current.MainWindow.FindName(ShellRegions.RibbonBar);
            ribbonBar.DataContext = containerProvider.Resolve<RibbonBarViewModel>();
            ShellRegions.AddRibbonTab(containerProvider.Resolve<SettingsRibbonView>());
            ShellRegions.AddRibbonTab(containerProvider.Resolve<ToolsRibbonView>());
        }
    }
}
