/*
 * Prism module that registers the report controller and services in the Unity container, then
 * resolves the controller so that its event subscriptions exist. Prism calls RegisterTypes before
 * OnInitialized.
 */
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using System.Windows;
using Twilight.Module.Report.Controllers;
using Twilight.Module.Report.Services;
using Unity;
using Unity.Lifetime;

namespace Twilight.Module.Report
{
    public class ReportModule : IModule
    {
        private readonly IUnityContainer _container;
        private readonly IRegionManager _regionManager;

        public ReportModule(IUnityContainer container, IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // The instance is discarded; resolving it runs the constructor, and that is what
            // subscribes the report handlers.
            _container.Resolve<IReportController>();
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {

            // No lifetime manager is given, so Unity creates a new instance on each Resolve.
            _container.RegisterType<IReportController, ReportController>();
            _container.RegisterType<IImageConverter, ImageConverter>();
            _container.RegisterType<IPDFReportService, PDFReportService>();
            _container.RegisterType<IWiremapDrawing, WiremapDrawing>();
            _container.RegisterType<ICSVReportService, CSVReportService>();
        }
    }
}
