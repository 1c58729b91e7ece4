using System;
using System.Collections.Generic;
using System.IO;

namespace Twilight.Module.Core.TestPro
{
    /// <summary>
    /// Upgrades the instrument directly or prepares a USB drive from a *.upgrade file. Progress,
    /// success and failure are three separate events, so a caller waiting for a download to finish
    /// needs to handle both DownloadCompleted and DownloadError.
    /// </summary>
    public interface ITestProUpgradeService
    {
        /// <summary>
        /// Event được kích hoạt trong quá trình tải.
        /// </summary>
        event EventHandler<DownloadEventArgs> DownloadProgress;

        /// <summary>
        /// Event được kích hoạt khi tải thành công.
        /// </summary>
        event EventHandler<EventArgs> DownloadCompleted;

        /// <summary>
        /// Event được kích hoạt khi lỗi trong quá trình tải.
        /// </summary>
        event EventHandler<EventArgs> DownloadError;

        /// <summary>
        /// Tạo file khởi động của usb.
        /// </summary>
        /// <param name="upgradeFile">File nâng cấp của Testpro (*.upgrade).</param>
        /// <param name="drive">Drive Info.</param>
        void CreateUSBUpgrade(string upgradeFile, DriveInfo drive);

        /// <summary>
        /// Tải file cập nhật của máy đo.
        /// </summary>
        void DownloadPackage();

        /// <summary>
        /// Nâng cấp chương trình Testpro.
        /// </summary>
        /// <param name="upgradeFile">Đường dẫn file nâng cấp.</param>
        /// <returns>True nếu thành công, ngược lại false.</returns>
        bool UpgradeTestPro(string upgradeFile);

        /// <summary>
        /// Kiểm tra các ổ USB trên máy tính.
        /// </summary>
        List<DriveInfo> GetUSBDrives();
    }
}
