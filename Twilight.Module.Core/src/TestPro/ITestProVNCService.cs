namespace Twilight.Module.Core.TestPro
{
    /// <summary>
    /// Each call returns a bool. The main screen and the OTDR screen have separate VNC entry
    /// points.
    /// </summary>
    public interface ITestProVNCService
    {
        /// <summary>
        /// Mở giao diện VNC
        /// </summary>
        bool LaunchVNC();

        /// <summary>
        /// Mở giao diện VNC của OTDR
        /// </summary>
        bool LaunchVNCOTDR();

        /// <summary>
        /// Khởi động lại mặt trước và mặt sau của Testpro
        /// </summary>
        bool RebootMainAndRemote();

        /// <summary>
        /// Tắt máy đo (bắt buộc phải sau 1 thời gian là máy đo tắt nguồn để mở vnc).
        /// </summary>
        bool Shutdown();
    }
}
