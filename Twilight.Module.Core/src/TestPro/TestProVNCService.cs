/*
 * Controls the unit's apps over ICommunicator, and each of the four operations first connects and
 * returns false if that fails. The two launch methods stop the running app and read the app
 * version file. They then start the app again with a VNC display, using one command form for major
 * version 4 and later and an older form otherwise, and wait 20 seconds. Reboot and shutdown issue
 * their command and return true.
 */
using Renci.SshNet;
using System;
using System.Threading;

namespace Twilight.Module.Core.TestPro
{
    public class TestProVNCService : ITestProVNCService
    {
        private readonly ICommunicator _communicator;
        /// <summary>
        /// Versions below 4 use -qws with a VNC display, and version 4 and later use the -platform
        /// vnc option; every command runs under nohup in the background.
        /// </summary>
        private const string THUNDERSTORM_VNC = "nohup /root/App/AppExe/ThunderStorm -qws -display VNC::size=480x800:depth=32:0 &";
        private const string THUNDERSTORM_4_0_VNC = "nohup /root/App/AppExe/ThunderStorm -platform vnc:size=480x800:mmsize=180x300 &";
        private const string OTDR_VNC = "nohup /root/App/AppExe/OTDR -qws -display VNC::size=480x800:depth=32:0 &";
        private const string OTDR_4_0_VNC = "nohup /root/App/AppExe/OTDR -platform vnc:size=480x800:mmsize=180x300 &";
        private const string KILL_THUNDERSTORM = "killall ThunderStorm";
        private const string KILL_OTDR = "killall OTDR";

        public TestProVNCService(ICommunicator communicator)
        {
            _communicator = communicator;
        }

        public bool LaunchVNC()
        {
            if (_communicator.Connect())
            {
                KillThunderStorm();

                string result;
                _communicator.ExecuteCommand("cat /root/App/AppExe/version.txt", out result);
                // Reads the major version from the first character of the second tab-separated
                // field on the first line of version.txt. A field beginning with "4" picks the 4.0
                // command, and one beginning with "3" picks the older one.
                if(int.Parse(result.Split('\n')[0].Split('\t')[1].Substring(0, 1)) >= 4)
                {
                    _communicator.SendCommand(THUNDERSTORM_4_0_VNC);                    
                }
                else
                {
                    _communicator.SendCommand(THUNDERSTORM_VNC);
                }

                // Blocks the calling thread for 20 seconds before reporting success.
                Thread.Sleep(20000);
                return true;
            }
            return false;
        }

        private void KillThunderStorm()
        {
            _communicator.SendCommand(KILL_THUNDERSTORM);
        }

        public bool LaunchVNCOTDR()
        {
            if (_communicator.Connect())
            {
                KillOTDR();

                string result;
                _communicator.ExecuteCommand("cat /root/App/AppExe/version.txt", out result);
                if (int.Parse(result.Split('\n')[0].Split('\t')[1].Substring(0, 1)) >= 4)
                {
                    _communicator.SendCommand(OTDR_4_0_VNC);
                }
                else
                {
                    _communicator.SendCommand(OTDR_VNC);
                }

                Thread.Sleep(20000);
                return true;
            }
            return false;
        }

        private void KillOTDR()
        {            
            _communicator.SendCommand(KILL_OTDR);          
        }

        public bool RebootMainAndRemote()
        {
            if (_communicator.Connect())
            {
                string result;
                // The result text is not examined, so true means only that the command was issued.
                _communicator.ExecuteCommand("reboot", out result);
                return true;
            }
            return false;
        }

        public bool Shutdown()
        {
            if(_communicator.Connect())
            {
                string result;
                _communicator.ExecuteCommand("shutdown -h now", out result);
                return true;
            }
            return false;
        }
    }
}
