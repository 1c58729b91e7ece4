/*
 * Registers the core module's services with the Prism container so other code can resolve them by
 * interface. Most are singletons, shared for the application's life. The wiremap interpreter, the
 * communicator and the big-endian TPDX serializer are registered transient, so each resolve yields
 * a new instance. Prism calls RegisterTypes before OnInitialized.
 */
using Prism.Ioc;
using Prism.Modularity;
using Twilight.Module.Core.AutoHierarchy;
using Twilight.Module.Core.Database;
using Twilight.Module.Core.Recertification;
using Twilight.Module.Core.TPDFileParsers;
using Twilight.Module.Core.TestPro;
using Twilight.TPDXParser;

namespace Twilight.Module.Core
{
    public class CoreModule : IModule
    {
        /// <summary>
        /// Left empty: all setup happens through the registrations in RegisterTypes.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {

        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IDataImportService, DataImportService>();
            containerRegistry.RegisterSingleton<IDatabaseService, DatabaseService>();
            containerRegistry.RegisterSingleton<IRawResultSerializer, QtLittleEndianSerializer>();
            containerRegistry.RegisterSingleton<IRawResultParser, QtResultParser>();

            containerRegistry.Register<IWiremapInterpreter, WiremapInterpreter>();

            containerRegistry.RegisterSingleton<IUSBResultService, USBResultService>();

            containerRegistry.RegisterSingleton<IRecertificationService, RecertificationService>();
            // Transient, yet a singleton that takes ICommunicator in its constructor, such as
            // DataImportService, keeps the one instance it received for its whole life.
            containerRegistry.Register<ICommunicator, Communicator>();
            containerRegistry.RegisterSingleton<ITestProUpgradeService, TestProUpgradeService>();
            containerRegistry.RegisterSingleton<IImportCustomLimitService, ImportCustomLimitService>();
            containerRegistry.RegisterSingleton<ITestProVNCService, TestProVNCService>();
            containerRegistry.RegisterSingleton<ITestProDebugService, TestProDebugService>();
            containerRegistry.RegisterSingleton<ICustomLabelService, CustomLabelService>();
            containerRegistry.RegisterSingleton<ISoftwareUpgradeService, SoftwareUpgradeService>();
            containerRegistry.RegisterSingleton<IAutoHierarchyService, AutoHierarchyService>();
            containerRegistry.Register<IRawResultSerializerTPDX, QtBigEndianSerializerTPDX>();
            containerRegistry.RegisterSingleton<IOTDRService, OTDRService>();
        }
    }
}
