using Prism.Ioc;
using Prism.Modularity;
using System.Windows;
using Twilight.Infrastructure;
using Twilight.Module.Database.DatabaseRibbon;
using Twilight.Module.Database.PDFSettings;
using Twilight.Module.Database.ProfileDialog;
using Twilight.Module.Database.ResultTable;
using Twilight.Module.Database.ResultTableSettings;
using Twilight.Module.Database.ResultTree;
using Unity;
using Unity.Injection;

namespace Twilight.Module.Database
{
    /// <summary>
    /// The project database part: the Database ribbon tab, the result tree and the result table.
    /// </summary>
    public class DatabaseModule : IModule
    {
        private readonly IUnityContainer _container;

        public DatabaseModule(IUnityContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// The ribbon, tree and table view models are shared: each subscribes to the events it
        /// serves once, and the views bind to that one instance. Dialog view models are made anew
        /// for each dialog.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<DatabaseRibbonViewModel, DatabaseRibbonViewModel>();
            containerRegistry.RegisterSingleton<ResultTreeViewModel, ResultTreeViewModel>();
            containerRegistry.RegisterSingleton<ResultTableViewModel, ResultTableViewModel>();
            containerRegistry.Register<HierarchyViewModel, HierarchyViewModel>();
        }

        /// <summary>
        /// Views are resolved here, after every module has registered its types; the Shell is the
        /// main window by now, which DatabaseRibbonViewModel needs.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Views made without a view model in their constructor get theirs as DataContext.
            RegisterView<ResultTableView, ResultTableViewModel>();
            RegisterView<ResultTableSettingsView, ResultTableSettingsViewModel>();
            RegisterView<PDFSettingsView, PDFSettingsViewModel>();
            RegisterView<ProfileDialogView, ProfileDialogViewModel>();

            ShellRegions.AddRibbonTab(containerProvider.Resolve<DatabaseRibbonView>());
            ShellRegions.Show(ShellRegions.ResultTree, containerProvider.Resolve<ResultTreeView>());
            ShellRegions.Show(ShellRegions.ResultTable, containerProvider.Resolve<ResultTableView>());
        }

        private void RegisterView<TView, TViewModel>()
        {
            _container.RegisterType<TView>(new InjectionProperty(nameof(FrameworkElement.DataContext), new ResolvedParameter<TViewModel>()));
        }
    }
}
