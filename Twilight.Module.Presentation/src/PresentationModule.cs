using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Twilight.Infrastructure;
using Twilight.Module.Core.Events;
using Twilight.Module.Core.Models;
using Twilight.Module.Presentation.CuResult;
using Twilight.Module.Presentation.NWResult;
using Twilight.Module.Presentation.OTDRResult;
using Twilight.Module.Presentation.Providers;
using Twilight.Module.Presentation.Services;
using Unity;

namespace Twilight.Module.Presentation
{
    /// <summary>
    /// Module of the result viewers: shows the result that OpenResultPresenterEvent (or one of the
    /// static presenter events) carries in the Shell's result viewer place, in the viewer of its
    /// test type.
    /// </summary>
    public class PresentationModule : IModule
    {
        private readonly IUnityContainer _container;
        private readonly IEventAggregator _eventAggregator;

        public PresentationModule(IUnityContainer container, IEventAggregator eventAggregator)
        {
            _container = container;
            _eventAggregator = eventAggregator;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Transient, so each plot's colours start again with the first one.
            containerRegistry.Register<IColorGenerator, ColorGenerator>();
            containerRegistry.Register<IReportService, ReportService>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            _eventAggregator.GetEvent<OpenResultPresenterEvent>().Subscribe(ShowResult, ThreadOption.UIThread);
            _eventAggregator.GetEvent<OpenStaticPresenterEvent>().Subscribe(ShowResult, ThreadOption.UIThread);
            _eventAggregator.GetEvent<ChangeResultStaticPresenterEvent>().Subscribe(ShowResult, ThreadOption.UIThread);
        }

        /// <summary>
        /// Results of a type without a viewer here (fiber, Multi Gig, Base T) leave the viewer as it is.
        /// </summary>
        private void ShowResult(TestResult testResult)
        {
            var view = CreateView(testResult);
            if (view != null)
            {
                ShellRegions.Show(ShellRegions.ResultViewer, view);
            }
        }

        private object CreateView(TestResult testResult)
        {
            switch (testResult.TestType)
            {
                case TestType.CopperCertifier:
                    var cuResultViewModel = _container.Resolve<CuResultViewModel>();
                    cuResultViewModel.SetCuTestResult(testResult);
                    return new CuResultView { DataContext = cuResultViewModel };
                case TestType.NetworkTestCertifier:
                    var nwResultViewModel = _container.Resolve<NwResultViewModel>();
                    nwResultViewModel.SetNwTestResult(testResult);
                    return new NwResultView { DataContext = nwResultViewModel };
                case TestType.OTDR:
                    var otdrResultViewModel = _container.Resolve<OTDRResultViewModel>();
                    otdrResultViewModel.SetOTDRTestResult(testResult);
                    return new OTDRTrace1 { DataContext = otdrResultViewModel };
                default:
                    return null;
            }
        }
    }
}
