/*
 * Chooses the raw-result converter for a test-result model type and builds it from the Unity
 * container so the container can inject its dependencies. The five known result types each map to
 * one converter class. Any other type gives null, and so does a resolved converter that does not
 * implement IResultConverter<T>, because the result is cast with as.
 */
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.NetworkTest;
using Unity;
using Unity.Resolution;
using AQTestResult = Twilight.Module.Core.Models.NetworkTest.AQTestResult;
using CuTestResult = Twilight.Module.Core.Models.Copper.CuTestResult;
using FxTestResult = Twilight.Module.Core.Models.Fiber.FxTestResult;
using MVTestResult = Twilight.Module.Core.Models.NetworkTest.MVTestResult;
using NwTestResult = Twilight.Module.Core.Models.Network.NwTestResult;

namespace Twilight.Module.Core.TPDFileParsers
{
    public class ResultConverterFactory
    {
        private readonly IUnityContainer _container;

        public ResultConverterFactory(IUnityContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Callers must check for null: the type test is an exact match, so a type derived from one
        /// of the five models falls through to the final else.
        /// </summary>
        public IResultConverter<T> CreateRawResultConverter<T>()
        {
            if (typeof(T) == typeof(AQTestResult))
                return _container.Resolve<ValidatorConverter>(new ResolverOverride[] { }) as IResultConverter<T>;
            else if (typeof(T) == typeof(MVTestResult))
                return _container.Resolve<BaseTConverter>(new ResolverOverride[] { }) as IResultConverter<T>;
            else if (typeof(T) == typeof(CuTestResult))
                return _container.Resolve<CopperCertifierConverter>(new ResolverOverride[] { }) as IResultConverter<T>;
            else if (typeof(T) == typeof(FxTestResult))
                return _container.Resolve<FiberCertifierConverter>(new ResolverOverride[] { }) as IResultConverter<T>;
            else if (typeof(T) == typeof(NwTestResult))
                return _container.Resolve<NetworkTestCertifierConverter>(new ResolverOverride[] { }) as IResultConverter<T>;
            else
                return null;
        }
    }
}
