/*
 * Manages an SSH session to the configured device for interactive shell use, one-off commands and
 * file transfer. The constructor builds SSH, SCP and SFTP clients from one connection description
 * but opens nothing. Connect opens all three, creates a shell whose output is relayed through
 * DataReceived, and forwards SCP download progress. It also restarts a background ping loop that
 * raises Disconnected. Every command and transfer method expects Connect to have succeeded; the
 * folder helpers list entries over SFTP and move files over SCP.
 */
using Renci.SshNet;
using Renci.SshNet.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading;
using Twilight.Infrastructure.Services;

namespace Twilight.Module.Core.TestPro
{
    public class Communicator : ICommunicator, IDisposable
    {
        public event EventHandler<ShellDataEventArgs> DataReceived;

        public event EventHandler<ScpDownloadEventArgs> Downloading;

        public event EventHandler<EventArgs> Connected;

        public event EventHandler<EventArgs> Disconnected;

        /// <summary>
        /// Device address from app settings, used for the clients built here and for every ping.
        /// </summary>
        private readonly string IP;
        private readonly int PORT = 22;

        ConnectionInfo _connInfo;
        SshClient _sshClient;
        ShellStream _shell;
        ScpClient _scpClient;
        SftpClient _sftpClient;
        BackgroundWorker _connectionMonitoring;
        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Creates the clients without connecting, so construction works even when the device is
        /// unreachable. The ping loop exits on the first failed ping or once cancellation is
        /// requested, and raises Disconnected in both cases, including the cancellation Connect
        /// issues before restarting it.
        /// </summary>
        public Communicator(IAppSettingService appSettingService)
        {
            IP = appSettingService.TestProAddress;
            _connInfo = new ConnectionInfo(IP, PORT, "root", new PasswordAuthenticationMethod("root", "<password>"));
            _sshClient = new SshClient(_connInfo);
            _scpClient = new ScpClient(_connInfo);
            _sftpClient = new SftpClient(_connInfo);

            _connectionMonitoring = new BackgroundWorker
            {
                WorkerSupportsCancellation = true // enable cancellation of async task
            };
            _connectionMonitoring.DoWork += (object sender, DoWorkEventArgs e) =>
            {
                var worker = sender as BackgroundWorker;
                do
                {
                    Ping pingSender = new Ping();
                    PingReply reply = pingSender.Send(IP);
                    if (reply.Status != IPStatus.Success)
                        break;
                    Thread.Sleep(1000);
                } while (!worker.CancellationPending);
                Disconnected?.Invoke(this, EventArgs.Empty);
            };
        }

        /// <summary>
        /// Does the connect sequence only when the SSH client is not already connected; otherwise
        /// it just reports the current state. Only SocketException is turned into false, and
        /// authentication or other SSH errors reach the caller.
        /// </summary>
        public bool Connect()
        {
            try
            {
                if (!_sshClient.IsConnected)
                {
                    _sshClient.Connect();
                    _scpClient.Connect();
                    _sftpClient.Connect();
                    _shell = _sshClient.CreateShellStream("hidden", 80, 24, 800, 600, 1024);
                    _shell.DataReceived += (sender, e) =>
                    {
                        DataReceived?.Invoke(sender, e);
                    };

                    _scpClient.Downloading += (sender, e) =>
                    {
                        Downloading?.Invoke(sender, e);
                    };

                    // The worker may still be running from an earlier connection. Cancelling it
                    // and waiting longer than its one-second ping interval lets it finish first,
                    // since RunWorkerAsync throws while the worker is busy.
                    _connectionMonitoring.CancelAsync();
                    Thread.Sleep(1200); //This sleep is reserved for Timeslot cancellation for Async Ping (1000 ms)
                    _connectionMonitoring.RunWorkerAsync();

                    Connected?.Invoke(this, EventArgs.Empty);
                }

                return _sshClient.IsConnected;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds all three clients for the given address. The new SSH client starts unconnected,
        /// so Connect() runs the full sequence against it.
        /// </summary>
        public bool Connect(string address)
        {
            _connInfo = new ConnectionInfo(address, PORT, "root", new PasswordAuthenticationMethod("root", "<password>"));
            _sshClient = new SshClient(_connInfo);

            _scpClient = new ScpClient(_connInfo);
            _sftpClient = new SftpClient(_connInfo);
            return Connect();
        }

        /// <summary>
        /// Writes into the interactive shell, and its output arrives asynchronously through
        /// DataReceived. The shell exists only after a successful Connect.
        /// </summary>
        public void SendCommand(string command)
        {
            _shell.WriteLine(command);
        }

        /// <summary>
        /// Runs the command on its own channel, separate from the interactive shell, and waits for
        /// it to finish. The output is standard output followed by standard error, and -1 is
        /// returned when no exit status was reported.
        /// </summary>
        public int ExecuteCommand(string command, out string output)
        {
            output = string.Empty;
            using (var cmd = _sshClient.CreateCommand(command))
            {
                output = cmd.Execute();
                output = output + cmd.Error;
                return cmd.ExitStatus ?? -1;
            }
        }

        public void DownloadFile(string source, DirectoryInfo destination)
        {
            _scpClient.Download(source, destination);
        }

        /// <summary>
        /// Copies only the regular files at the top level of the folder, not subfolders, and
        /// returns how many it copied.
        /// </summary>
        public int DownloadFolder(string source, DirectoryInfo destination)
        {
            int total = 0;
            var files = _sftpClient.ListDirectory(source);
            foreach (var file in files)
            {
                if (file.IsRegularFile)
                {
                    DownloadFile(file.FullName, destination);
                    total++;
                }
            }
            return total;
        }

        /// <summary>
        /// Deletes each remote file right after downloading it, so if a transfer throws, the files
        /// handled before it are already gone from the device. The returned paths are built locally
        /// from destination and each remote file name.
        /// </summary>
        public List<string> DownloadFolderAndDelete(string source, DirectoryInfo destination)
        {
            List<string> fullpaths = new List<string>();
            var files = _sftpClient.ListDirectory(source);
            foreach (var file in files)
            {
                if (file.IsRegularFile)
                {
                    DownloadFile(file.FullName, destination);
                    DeleteFile(file.FullName);
                    fullpaths.Add(Path.Combine(destination.FullName, Path.GetFileName(file.FullName)));
                }
            }
            return fullpaths;
        }

        /// <summary>
        /// Only regular files are deleted before the folder itself, so the final DeleteDirectory
        /// needs no subfolders or other entries to remain.
        /// </summary>
        public void DeleteFolder(string source)
        {
            var files = _sftpClient.ListDirectory(source);
            foreach (var file in files)
            {
                if (file.IsRegularFile)
                {
                    DeleteFile(file.FullName);
                }
            }
            _sftpClient.DeleteDirectory(source);
        }

        public void DeleteFile(string source)
        {
            _sftpClient.DeleteFile(source);
        }

        public bool Exist(string filename)
        {
            return _sftpClient.Exists(filename);
        }

        public void UploadFile(FileInfo source, string destination)
        {
            _scpClient.Upload(source, destination);
        }

        /// <summary>
        /// Recurses depth-first, creating each remote directory with mkdir before uploading its
        /// contents. The exit code is discarded, so a directory that already exists does not stop
        /// the upload. Remote paths are joined with "/".
        /// </summary>
        public void UploadFolder(DirectoryInfo source, string destination)
        {
            var files = source.EnumerateFileSystemInfos();
            // The destination is shell-quoted because it goes through the remote shell.
            ExecuteCommand("mkdir " + Renci.SshNet.RemotePathTransformation.ShellQuote.Transform(destination), out _);
            foreach (var file in files)
            {
                if (file.Attributes.HasFlag(FileAttributes.Directory))
                {
                    UploadFolder(new DirectoryInfo(file.FullName), destination + "/" + file.Name);
                }
                else
                {
                    UploadFile(new FileInfo(file.FullName), destination + "/" + file.Name);
                }
            }
        }

        /// <summary>
        /// disposedValue makes repeated calls do nothing. The shell is null-checked because it
        /// exists only after a Connect.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _sshClient.Dispose();
                    _scpClient.Dispose();
                    _sftpClient.Dispose();
                    _connectionMonitoring.Dispose();
                    _shell?.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

    public class DownloadEventArgs : EventArgs
    {
        /// <summary>
        /// Download Progress in Percentage
        /// </summary>
        public double Progress { get; set; }
    }
}
