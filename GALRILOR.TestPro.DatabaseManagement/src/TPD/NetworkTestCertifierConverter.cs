/*
 * Rebuilds the network-test part of a test result from one sequential binary stream. Deserialize
 * creates a fresh NwTestResult on the passed result and calls one private reader per section in a
 * fixed order. Every reader pulls its values from the same serializer, so the order of the calls,
 * and of the reads inside each reader, is the record layout itself. List-like sections arrive as a
 * count followed by ';'-separated strings, which are split and paired by position; ItemAt fills
 * any gaps with empty strings. Ping host names are classified by CheckHost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Network;

namespace GALRILOR.TestPro.DatabaseManagement.TPD
{
    /// <summary>
    /// TPDParser uses this class for TestType.NetworkTestCertifier records after it has read the
    /// common header and the adapter blocks, so the serializer already points at the start of the
    /// network data when Deserialize is called.
    /// </summary>
    public class NetworkTestCertifierConverter : IResultConverter
    {
        /// <summary>
        /// Format version of the record being read; each Deserialize call replaces it.
        /// </summary>
        private ResultVersion _version;
        /// <summary>
        /// Reads the sections in stream order: device info, two ping blocks, discovery, overall
        /// result and speed, VLAN, switch, internet speed, Wi-Fi and limits. The status codes the
        /// helpers return are not examined, so a section that ends early with NoData does not stop
        /// the later sections from being read. The method returns NoError once every read has
        /// completed.
        /// </summary>
        public TPDError Deserialize(ResultVersion version, IQtDataSerializer serializer, ref ITestResult testResult, bool onlySummary)
        {
            _version = version;
            // Replaces any earlier network result on this TestResult; the sections below fill it
            // in.
            testResult.INwTestResult = new NwTestResult();
            DeserializeNetworkDeviceInfo(serializer, out INetworkDeviceInformation networkDeviceInformation);
            testResult.INwTestResult.INetworkDeviceInformation = networkDeviceInformation;
            // Two ping blocks are always read, one after the other, and added in the order read,
            // so index 0 of IPingInformations is the first block in the stream.
            DeserializePingInfo(serializer, out IPingInformation pingInformation1);
            DeserializePingInfo(serializer, out IPingInformation pingInformation2);
            testResult.INwTestResult.IPingInformations.Add(pingInformation1);
            testResult.INwTestResult.IPingInformations.Add(pingInformation2);
            DeserializeNetDiscInfo(serializer, out INetworkDiscInformation networkDiscInformation);
            testResult.INwTestResult.INetworkDiscInformation = networkDiscInformation;
            // The overall verdict and the link speed sit between the discovery and VLAN sections;
            // moving these two reads would shift every field that follows.
            testResult.INwTestResult.Result = (ResultType)serializer.GetInt();
            testResult.INwTestResult.NetworkSpeed = serializer.GetString();
            DeserializeVLanInfo(serializer, out IVLanInformation vLanInformation);
            testResult.INwTestResult.IVLanInformation = vLanInformation;
            DeserializeSwitchData(serializer, out ISwitchData switchData);
            testResult.INwTestResult.ISwitchData = switchData;
            DeserializeIspeedData(serializer, out IInternetSpeedData internetSpeedData);
            testResult.INwTestResult.IInternetSpeedData = internetSpeedData;
            DeserializeWifiData(serializer, out IWiFi wiFi);
            testResult.INwTestResult.IWiFi = wiFi;
            DeserializeLimitData(serializer, out INetworkTestLimit networkTestLimit);
            testResult.INwTestResult.INetworkTestLimit = networkTestLimit;
            return TPDError.NoError;
        }

        /// <summary>
        /// Reads one int verdict and twelve strings. C# object initializers run their assignments
        /// left to right, so the property order here is the stream order.
        /// </summary>
        private TPDError DeserializeNetworkDeviceInfo(IQtDataSerializer serializer, out INetworkDeviceInformation networkDeviceInformation)
        {
            networkDeviceInformation = new NetworkDeviceInformation
            {
                Result = (ResultType)serializer.GetInt(),
                HostName = serializer.GetString(),
                MacAddress = serializer.GetString(),
                IP = serializer.GetString(),
                Subnet = serializer.GetString(),
                Gateway = serializer.GetString(),
                DNSDomain = serializer.GetString(),
                DNSServer = serializer.GetString(),
                DHCPServer = serializer.GetString(),
                LeaseTime = serializer.GetString(),
                NetworkSpeed = serializer.GetString(),
                Duplex = serializer.GetString(),
                AutoNeg = serializer.GetString()
            };
            return TPDError.NoError;
        }

        /// <summary>
        /// Reads a verdict, an enable flag and nine strings, then derives Host from HostName. The
        /// packet and time values stay as the text read from the stream.
        /// </summary>
        private TPDError DeserializePingInfo(IQtDataSerializer serializer, out IPingInformation pingInformation)
        {
            pingInformation = new PingInfo
            {
                Result = (ResultType)serializer.GetInt(),
                Enable = serializer.GetBool(),
                HostName = serializer.GetString(),
                PackateSize = serializer.GetString(),
                PackateSend = serializer.GetString(),
                PackateReceived = serializer.GetString(),
                PackateLoss = serializer.GetString(),
                CurResponseTime = serializer.GetString(),
                AverageTime = serializer.GetString(),
                MinTime = serializer.GetString(),
                MaxTime = serializer.GetString()
            };
            pingInformation.Host = CheckHost(pingInformation.HostName);
            return TPDError.NoError;
        }

        /// <summary>
        /// Reads the discovery section: a verdict, four category counts, up to four name strings,
        /// then up to four MAC strings, and finally four connection strings. A count only decides
        /// whether its strings are present. The number of entries created comes from splitting
        /// those strings on ';'.
        /// </summary>
        private TPDError DeserializeNetDiscInfo(IQtDataSerializer serializer, out INetworkDiscInformation networkDiscInformation)
        {
            networkDiscInformation = new NetDiscInfo();
            networkDiscInformation.Result = (ResultType)serializer.GetInt();

            // All four counts are read before any string because the stream stores them together,
            // ahead of the strings.
            var inetServersCount = serializer.GetInt();
            var networkDevicesCount = serializer.GetInt();
            var networkHostsCount = serializer.GetInt();
            var networkNovellCount = serializer.GetInt();

            string inetServers = "";
            string networkDevices = "";
            string networkHosts = "";
            string networkNovell = "";

            string inetServersMac = "";
            string networkDevicesMac = "";
            string networkHostsMac = "";
            string networkNovellMac = "";
            // All name strings come before all MAC strings, and each is present only when its
            // count is non-zero. With counts 2, 0, 1, 0 the stream holds the server names, host
            // names, server MACs and host MACs, in that order.
            if (inetServersCount > 0)
                inetServers = serializer.GetString();
            if (networkDevicesCount > 0)
                networkDevices = serializer.GetString();
            if (networkHostsCount > 0)
                networkHosts = serializer.GetString();
            if (networkNovellCount > 0)
                networkNovell = serializer.GetString();
            if (inetServersCount > 0)
                inetServersMac = serializer.GetString();
            if (networkDevicesCount > 0)
                networkDevicesMac = serializer.GetString();
            if (networkHostsCount > 0)
                networkHostsMac = serializer.GetString();
            if (networkNovellCount > 0)
                networkNovellMac = serializer.GetString();

            // Names and MACs are paired by position. Names "a;b;c" with MACs "m1;m2" give (a,m1),
            // (b,m2) and (c,""), because ItemAt returns an empty string past the end; extra MACs
            // are dropped. A non-zero count with an empty name string still yields one entry with
            // an empty name, since splitting "" gives one element.
            if (inetServersCount > 0)
            {
                var inetServerList = inetServers.Split(';').ToList();
                var inetServersMacList = inetServersMac.Split(';').ToList();
                for (int i = 0; i < inetServerList.Count; i++)
                {
                    networkDiscInformation.IServers.Add(new NetworkDevice
                    {
                        Name = inetServerList[i],
                        MacName = ItemAt(inetServersMacList, i)
                    });
                }
            }

            if (networkDevicesCount > 0)
            {
                var networkDevicesList = networkDevices.Split(';').ToList();
                var networkDevicesMacList = networkDevicesMac.Split(';').ToList();
                for (int i = 0; i < networkDevicesList.Count; i++)
                {
                    networkDiscInformation.IDevices.Add(new NetworkDevice
                    {
                        Name = networkDevicesList[i],
                        MacName = ItemAt(networkDevicesMacList, i)
                    });
                }
            }

            // Host entries go into ISwitchRouters and the Novell-labelled entries into ITestpros;
            // they are paired the same way as the servers.
            if (networkHostsCount > 0)
            {
                var networkHostsList = networkHosts.Split(';').ToList();
                var networkHostsMacList = networkHostsMac.Split(';').ToList();
                for (int i = 0; i < networkHostsList.Count; i++)
                {
                    networkDiscInformation.ISwitchRouters.Add(new NetworkDevice
                    {
                        Name = networkHostsList[i],
                        MacName = ItemAt(networkHostsMacList, i)
                    });
                }
            }

            if (networkNovellCount > 0)
            {
                var networkNovelList = networkNovell.Split(';').ToList();
                var networkNovelMacList = networkNovellMac.Split(';').ToList();
                for (int i = 0; i < networkNovelList.Count; i++)
                {
                    networkDiscInformation.ITestpros.Add(new NetworkDevice
                    {
                        Name = networkNovelList[i],
                        MacName = ItemAt(networkNovelMacList, i)
                    });
                }
            }

            // These four strings follow the discovery lists whatever the counts were, so they must
            // be read after every conditional read above.
            networkDiscInformation.NetworkConnection = serializer.GetString();
            networkDiscInformation.LinkStatus = serializer.GetString();
            networkDiscInformation.Port = serializer.GetString();
            networkDiscInformation.CurrentInterface = serializer.GetString();
            return TPDError.NoError;
        }
        
        /// <summary>
        /// Reads a verdict, an enable flag and an ID count. With a zero count no strings are read,
        /// NoData is returned and IVLanIds is left as the VLanInformation constructor set it.
        /// Otherwise the IDs and frame names are split on ';' and paired by position, as in the
        /// discovery lists.
        /// </summary>
        private TPDError DeserializeVLanInfo(IQtDataSerializer serializer, out IVLanInformation vLanInformation)
        {
            vLanInformation = new VLanInformation
            {
                Result = (ResultType)serializer.GetInt(),
                Enable = serializer.GetBool()
            };
            var vLanIdsCount = serializer.GetInt();
            if (vLanIdsCount == 0)
            {
                return TPDError.NoData;
            }
            List<IVLanId> vlanIDs = new List<IVLanId>();
            string vLanIdNames = serializer.GetString();
            string frameNames = serializer.GetString();

            var vLanIdList = vLanIdNames.Split(';').ToList();
            var frameNameList = frameNames.Split(';').ToList();
            for (int i = 0; i < vLanIdList.Count; i++)
            {
                var vLanIds = new VLanIds
                {
                    VLanIdName = vLanIdList[i],
                    FrameName = ItemAt(frameNameList, i)
                };
                vlanIDs.Add(vLanIds);
            }
            vLanInformation.IVLanIds = vlanIDs;
            return TPDError.NoError;
        }

        /// <summary>
        /// Has the same layout as the VLAN section: a verdict, a flag, a count, then parameter
        /// names and values as two ';'-separated strings paired by position. A zero count returns
        /// NoData before the strings are read and leaves Data unassigned.
        /// </summary>
        private TPDError DeserializeSwitchData(IQtDataSerializer serializer, out ISwitchData switchData)
        {
            switchData = new SwitchData
            {
                Result = (ResultType)serializer.GetInt(),
                Enable = serializer.GetBool()
            };
            var parameterNameCount = serializer.GetInt();
            List<IDataParameter> iDataParameters = new List<IDataParameter>();
            if (parameterNameCount == 0)
            {
                return TPDError.NoData;
            }
            string parameterNames = serializer.GetString();
            string valueNames = serializer.GetString();

            var parameterNameList = parameterNames.Split(';').ToList();
            var valueNameList = valueNames.Split(';').ToList();
            for (int i = 0; i < parameterNameList.Count; i++)
            {
                var dataParameter = new DataParameter();
                dataParameter.ParameterName = parameterNameList[i];
                dataParameter.ValueName = ItemAt(valueNameList, i);
                iDataParameters.Add(dataParameter);
            }
            switchData.Data = iDataParameters;
            return TPDError.NoError;
        }

        /// <summary>
        /// Has the same layout and handling as DeserializeSwitchData, but fills InternetSpeedData.
        /// </summary>
        private TPDError DeserializeIspeedData(IQtDataSerializer serializer, out IInternetSpeedData speedData)
        {
            speedData = new InternetSpeedData
            {
                Result = (ResultType)serializer.GetInt(),
                Enable = serializer.GetBool()
            };
            var parameterNameCount = serializer.GetInt();
            List<IDataParameter> iDataParameters = new List<IDataParameter>();
            if (parameterNameCount == 0)
            {
                return TPDError.NoData;
            }
            string parameterNames = serializer.GetString();
            string valueNames = serializer.GetString();

            var parameterNameList = parameterNames.Split(';').ToList();
            var valueNameList = valueNames.Split(';').ToList();
            for (int i = 0; i < parameterNameList.Count; i++)
            {
                var dataParameter = new DataParameter();
                dataParameter.ParameterName = parameterNameList[i];
                dataParameter.ValueName = ItemAt(valueNameList, i);
                iDataParameters.Add(dataParameter);
            }
            speedData.Data = iDataParameters;
            return TPDError.NoError;
        }

        /// <summary>
        /// The layout of the Wi-Fi section depends on its flag. When Enable is false only the
        /// verdict and flag are present, so the method returns at once and the limit section starts
        /// right after the flag. When it is enabled, the SSID, signal and channel follow, then an
        /// access point count; a zero count ends the section with IAccessPoints unassigned.
        /// </summary>
        private TPDError DeserializeWifiData(IQtDataSerializer serializer, out IWiFi wifi)
        {
            wifi = new Wifi
            {
                Result = (ResultType)serializer.GetInt(),
                Enable = serializer.GetBool()
            };
            if (!wifi.Enable)
            {
                return TPDError.NoError;
            }
            wifi.SsId = serializer.GetString();
            wifi.DBM = serializer.GetString();
            wifi.Channel = serializer.GetString();
            var accessPointCount = serializer.GetInt();
            List<IAccessPoint> accessPoints = new List<IAccessPoint>();
            if (accessPointCount == 0)
            {
                return TPDError.NoError;
            }
            // Three parallel ';'-separated strings follow, and the name list sets the number of
            // access points. Names "A;B", channels "6" and levels "-40;-70" give A(6, -40) and
            // B("", -70).
            string accessPointNames = serializer.GetString();
            string channels = serializer.GetString();
            string dbms = serializer.GetString();

            var accessPointNameList = accessPointNames.Split(';').ToList();
            var channelsList = channels.Split(';').ToList();
            var dbmsList = dbms.Split(';').ToList();
            for (int i = 0; i < accessPointNameList.Count; i++)
            {
                var accesPoint = new AccessPoint();
                accesPoint.Name = accessPointNameList[i];
                accesPoint.Channel = ItemAt(channelsList, i);
                accesPoint.DBM = ItemAt(dbmsList, i);
                accessPoints.Add(accesPoint);
            }
            wifi.IAccessPoints = accessPoints;
            return TPDError.NoError;
        }

        /// <summary>
        /// Reads the limit settings as fixed-width fields: one enum stored as an int, four unsigned
        /// ints, another enum stored as an int, then four flags. This is the last section
        /// Deserialize reads.
        /// </summary>
        private TPDError DeserializeLimitData(IQtDataSerializer serializer, out INetworkTestLimit limit)
        {
            limit = new NetworkTestLimit
            {
                NetworkDiscMode = (NetworkDiscMode)serializer.GetInt(),
                NetworkDiscTime = serializer.GetUInt(),
                GooglePingCount = serializer.GetUInt(),
                MSNPingCount = serializer.GetUInt(),
                VLanTestTime = serializer.GetUInt(),
                SwitchTestTime = serializer.GetUInt(),
                SwitchTestProtocol = (SwitchTestProtocol)serializer.GetInt(),
                EnableGooglePingTest = serializer.GetBool(),
                EnableMSNPingTest = serializer.GetBool(),
                EnableVLanTest = serializer.GetBool(),
                EnableSwitchTest = serializer.GetBool()
            };
            return TPDError.NoError;
        }

        /// <summary>
        /// Lets shorter companion lists be indexed without throwing. With ["x","y"], index 1 gives
        /// "y" and index 2 gives "".
        /// </summary>
        private static string ItemAt(List<string> list, int index)
        {
            return index < list.Count ? list[index] : string.Empty;
        }

        /// <summary>
        /// Splits the host name on '.' and compares each label, ignoring case, with the enum names
        /// Google, Bing, MSN, Yahoo and Apple. Every label is checked and a later match overwrites
        /// an earlier one, so "msn.google.com" gives Google. With no match the result stays
        /// Host.Other.
        /// </summary>
        private Host CheckHost(string hostName)
        {
            var listHostName = hostName.Split('.');
            var host = Host.Other;
            for (var i = 0; i < listHostName.Length; i++)
            {
                if (listHostName[i].ToLower() == Host.Google.ToString().ToLower())
                {
                    host = Host.Google;
                }

                if (listHostName[i].ToLower() == Host.Bing.ToString().ToLower())
                {
                    host = Host.Bing;
                }
                if (listHostName[i].ToLower() == Host.MSN.ToString().ToLower())
                {
                    host = Host.MSN;
                }
                if (listHostName[i].ToLower() == Host.Yahoo.ToString().ToLower())
                {
                    host = Host.Yahoo;
                }
                if (listHostName[i].ToLower() == Host.Apple.ToString().ToLower())
                {
                    host = Host.Apple;
                }
            }

            return host;
        }
    }
}
