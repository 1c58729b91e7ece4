/*
 * Declares one operation that downloads debug data and returns it as a TestProDebug.
 */
namespace Twilight.Module.Core.TestPro
{
	public interface ITestProDebugService
	{
		TestProDebug DownloadDebug();
	}
}
