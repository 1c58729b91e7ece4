/*
 * Declares a remote shell and file-transfer channel that uses SSH.NET event types. Connection
 * changes, incoming shell data and SCP download progress reach callers through events. Callers
 * connect, send or run commands, check whether files exist, and upload, download or delete files
 * and folders.
 */
using Renci.SshNet.Common;

using System;
using System.Collections.Generic;
using System.IO;

namespace Twilight.Module.Core.TestPro
{
    public interface ICommunicator
    {
        event EventHandler<EventArgs> Connected;

        event EventHandler<ShellDataEventArgs> DataReceived;

        event EventHandler<EventArgs> Disconnected;

        /// <summary>
        /// Carries SSH.NET's SCP download progress arguments.
        /// </summary>
        event EventHandler<ScpDownloadEventArgs> Downloading;

        bool Connect();

        /// <summary>
        /// An overload that takes the address to connect to; the other overload takes none.
        /// </summary>
        bool Connect(string address);

        void DownloadFile(string source, DirectoryInfo destination);

        int DownloadFolder(string source, DirectoryInfo destination);

        List<string> DownloadFolderAndDelete(string source, DirectoryInfo destination);

        void DeleteFile(string source);

        void DeleteFolder(string source);

        int ExecuteCommand(string command, out string output);

        bool Exist(string filename);

        void SendCommand(string command);

        void UploadFile(FileInfo source, string destination);

        void UploadFolder(DirectoryInfo source, string destination);
    }
}
