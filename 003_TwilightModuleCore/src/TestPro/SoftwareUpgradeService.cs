using System.Net;

namespace Twilight.Module.Core.TestPro
{
    public class SoftwareUpgradeService : ISoftwareUpgradeService
    {
        private WebClient _client = new WebClient();

        public void DownloadSoftware()
        {
            // Opens the installer address with the default handler rather than downloading it
            // here.
            System.Diagnostics.Process.Start("https://helpcenter.example/hubfs/Software%20and%20Firmware%20Updates/Current%20Release/TestDataProInstaller.exe");
        }

        public string GetLatestSoftwareVersion()
        {
            // Returns the version text as is; network errors from WebClient propagate.
            return _client.DownloadString("https://helpcenter.example/hubfs/Software%20and%20Firmware%20Updates/Current%20Release/SW%20Ver.txt");
        }
    }
}
