using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using Prism.Events;
using Prism.Unity;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core;
using Unity;

namespace Twilight.Tests.Device
{
    /// <summary>
    /// Starts the stand-in TestPro device (stubs/TestProDevice, on 127.0.0.2 with a temporary root)
    /// and the web stand-in (python3 http.server on 127.0.0.1) for the device and web jobs.
    /// </summary>
    public sealed class DeviceFixture : IDisposable
    {
        public const string Address = "127.0.0.2";
        private static readonly string TestFolder = Path.GetDirectoryName(typeof(DeviceFixture).Assembly.Location);
        /// <summary>Holds the device's root, the web folder, the program folder and the tests' own files.</summary>
        private static readonly string Temp = Path.Combine(Path.GetTempPath(), "twilight-device-" + Guid.NewGuid().ToString("N"));
        public readonly string Root = NewFolder(), Web = NewFolder();
        public readonly int WebPort;
        private readonly string _scripts;
        private readonly Process _web;

        public DeviceFixture()
        {
            var dir = TestFolder;
            while (!File.Exists(Path.Combine(dir, "stubs/TestProDevice/start.sh")))
                dir = Path.GetDirectoryName(dir);
            _scripts = Path.Combine(dir, "stubs/TestProDevice");
            Run("start.sh", $"{Root} {Address}");

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            WebPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _web = Process.Start(new ProcessStartInfo("sh", $"-c 'exec python3 -m http.server --bind 127.0.0.1 {WebPort} --directory {Web} >/dev/null 2>&1'") { UseShellExecute = false });
            for (int i = 0; ; i++)
            {
                try { new TcpClient("127.0.0.1", WebPort).Close(); break; }
                catch (SocketException) when (i < 100) { Thread.Sleep(100); }
            }
        }

        public IUnityContainer Container(string address = Address) => Container(address, WebPort);

        /// <summary>The services as CoreModule registers them, with the device and web addresses of the stand-ins.</summary>
        public static IUnityContainer Container(string address, int webPort)
        {
            // The services start background work (the communicator's link monitor, downloads) through
            // the caller's synchronization context; xunit's would wait for the never-ending monitor.
            SynchronizationContext.SetSynchronizationContext(null);
            var settings = new AppSettingService(Path.Combine(Temp, "unsaved-settings.xml"))
            {
                TestProAddress = address,
                SoftwareVersionUrl = $"http://127.0.0.1:{webPort}/SW%20Ver.txt",
                TestProPackageUrl = $"http://127.0.0.1:{webPort}/OSUpgrade.zip",
            };
            var container = new UnityContainer();
            var registry = new UnityContainerExtension(container);
            registry.RegisterInstance<IAppSettingService>(settings);
            registry.RegisterInstance<IEventAggregator>(new EventAggregator());
            new CoreModule().RegisterTypes(registry);
            return container;
        }

        /// <summary>
        /// Runs a job in an AppDomain whose entry assembly is an empty program in a folder holding what
        /// the build ships beside the program (the test runner's own entry assembly lies elsewhere).
        /// The job reads AppDomain data "argument" and "port", and sets "result".
        /// </summary>
        public object RunAsProgram(CrossAppDomainDelegate job, object argument)
        {
            var folder = NewFolder();
            File.Copy(Path.Combine(TestFolder, "unzipUpgrade.sh"), Path.Combine(folder, "unzipUpgrade.sh"));
            var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("ProgramStandIn"), AssemblyBuilderAccess.Save, folder);
            var type = builder.DefineDynamicModule("ProgramStandIn", "ProgramStandIn.exe").DefineType("Program");
            var main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
            main.GetILGenerator().Emit(OpCodes.Ret);
            type.CreateType();
            builder.SetEntryPoint(main);
            builder.Save("ProgramStandIn.exe");

            var domain = AppDomain.CreateDomain("Twilight", null, new AppDomainSetup { ApplicationBase = TestFolder });
            domain.ExecuteAssembly(Path.Combine(folder, "ProgramStandIn.exe"));
            domain.SetData("argument", argument);
            domain.SetData("port", WebPort);
            domain.DoCallBack(job);
            return domain.GetData("result");
        }

        /// <summary>Writes a file under the stand-in device's root, e.g. Put("root/TSData/a.tpd", "...").</summary>
        public string Put(string path, string content)
        {
            path = Path.Combine(Root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }

        public string Read(string path) => File.ReadAllText(Path.Combine(Root, path));

        public static string NewFolder() => Directory.CreateDirectory(Path.Combine(Temp, Guid.NewGuid().ToString("N"))).FullName;

        private void Run(string script, string args)
        {
            var p = Process.Start(new ProcessStartInfo("bash", $"{Path.Combine(_scripts, script)} {args}") { UseShellExecute = false, RedirectStandardError = true });
            var error = p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0)
                throw new InvalidOperationException($"{script} failed: {error}");
        }

        public void Dispose()
        {
            Run("stop.sh", Address);
            _web.Kill();
            Process.Start("rm", $"-rf {Temp}").WaitForExit();
        }
    }
}
