/*
 * Declares getting the latest software version as a string, and downloading the software.
 */
namespace Twilight.Module.Core.TestPro
{
    public interface ISoftwareUpgradeService
    {
        string GetLatestSoftwareVersion();

        void DownloadSoftware();
    }
}
