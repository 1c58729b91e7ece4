/*
 * Checks for newer application software and fetches it using two URLs from app settings.
 * GetLatestSoftwareVersion returns the text at the version URL unchanged, and DownloadSoftware
 * hands the installer URL to Process.Start.
 */
using System.Net;
using Twilight.Infrastructure.Services;

namespace Twilight.Module.Core.TestPro
{
    public class SoftwareUpgradeService : ISoftwareUpgradeService
    {
        private WebClient _client = new WebClient();
        private readonly IAppSettingService _appSettingService;

        public SoftwareUpgradeService(IAppSettingService appSettingService)
        {
            _appSettingService = appSettingService;
        }

        public void DownloadSoftware()
        {
            System.Diagnostics.Process.Start(_appSettingService.SoftwareInstallerUrl);
        }

        public string GetLatestSoftwareVersion()
        {
            // Blocks until the download finishes, and network errors surface as WebException.
            return _client.DownloadString(_appSettingService.SoftwareVersionUrl);
        }
    }
}
