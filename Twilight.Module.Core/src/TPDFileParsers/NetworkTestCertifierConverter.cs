/*
 * Reads one network certifier test record from an IRawResultSerializer into a new NwTestResult,
 * walking the stream strictly in order: device info, two ping entries, network discovery, a
 * network speed pair, VLAN, switch, internet speed, Wi-Fi and limit settings. InitResult runs
 * first because every section reader writes into the sub-objects it creates rather than allocating
 * its own. The serializer's read position is the state all readers share, so adding, dropping or
 * reordering a single read shifts every field after it. Counts or flags at the start of a section
 * decide whether its semicolon-separated name and value strings follow, and CheckHost classifies
 * each ping host name.
 */
using System.Collections.Generic;
using System.Linq;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Network;

namespace Twilight.Module.Core.TPDFileParsers
{
    /// <summary>
    /// Keeps no fields of its own; all state lives in the serializer position and the result object
    /// built during each call.
    /// </summary>
    public class NetworkTestCertifierConverter : IResultConverter<NwTestResult>
    {
        /// <summary>
        /// The caller's TestResult is attached as given, and every other property comes from the
        /// serializer, whose position must sit at the start of this record. Nothing is caught here,
        /// so an exception from any read leaves this method without returning a result.
        /// </summary>
        public NwTestResult Deserialize(IRawResultSerializer serializer, TestResult testResult)
        {
            var nwTestResult = new NwTestResult { TestResult = testResult };

            // Must come before the section readers, which set properties on DevInfo, PingInfos,
            // NetDiscInfo and the rest without creating them.
            InitResult(nwTestResult);

            DeserializeDeviceInfo(nwTestResult, serializer);

            DeserializePingInfo(nwTestResult, serializer);

            DeserializeNetDiscInfo(nwTestResult, serializer);

            // This speed pair sits between the discovery and VLAN sections in the stream, so it
            // cannot be moved. The int is cast to ResultType without a range check, so an unknown
            // value is kept as an unnamed enum value.
            nwTestResult.NetworkSpeedResultType = (ResultType)serializer.GetInt();
            nwTestResult.NetworkSpeed = serializer.GetString();

            DeserializeVLanInfo(nwTestResult, serializer);
            DeserializeSwitchData(nwTestResult, serializer);
            DeserializeIspeedData(nwTestResult, serializer);
            DeserializeWifiData(nwTestResult, serializer);
            DeserializeLimitData(nwTestResult, serializer);

            return nwTestResult;
        }

        /// <summary>
        /// Allocates each section object fresh for this record. The lists inside VLanInfo,
        /// SwitchData, IspeedData and Wifi are set neither here nor by their readers when the
        /// matching count is zero, so they keep whatever the new objects start with.
        /// </summary>
        private void InitResult(NwTestResult nwTestResult)
        {
            nwTestResult.DevInfo = new DevInfo();
            nwTestResult.PingInfos = new List<PingInfo>();
            nwTestResult.NetDiscInfo = new NetDiscInfo();
            nwTestResult.VLanInfo = new VLanInfo();
            nwTestResult.SwitchData = new SwitchData();
            nwTestResult.IspeedData = new IspeedData();
            nwTestResult.Wifi = new Wifi();
            nwTestResult.Limit = new Limit();
        }

        /// <summary>
        /// Fixed layout with no counts or flags: one result-type int, then twelve strings from host
        /// name through auto-negotiation.
        /// </summary>
        private void DeserializeDeviceInfo(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {
            nwTestResult.DevInfo.ResultType = (ResultType)serializer.GetInt();
            nwTestResult.DevInfo.HostName = serializer.GetString();
            nwTestResult.DevInfo.MacAddress = serializer.GetString();
            nwTestResult.DevInfo.IP = serializer.GetString();
            nwTestResult.DevInfo.Subnet = serializer.GetString();
            nwTestResult.DevInfo.Gateway = serializer.GetString();
            nwTestResult.DevInfo.DNSDomain = serializer.GetString();
            nwTestResult.DevInfo.DNSServer = serializer.GetString();
            nwTestResult.DevInfo.DHCPServer = serializer.GetString();
            nwTestResult.DevInfo.LeaseTime = serializer.GetString();
            nwTestResult.DevInfo.NetworkSpeed = serializer.GetString();
            nwTestResult.DevInfo.Duplex = serializer.GetString();
            nwTestResult.DevInfo.AutoNeg = serializer.GetString();
        }

        /// <summary>
        /// Always reads exactly two ping records with the same layout: an int, a bool and nine
        /// strings each. Enable is stored but skips no reads, so a disabled entry still takes its
        /// full space in the stream. PingInfos receives the two records in stream order.
        /// </summary>
        private void DeserializePingInfo(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {
            var ping1 = new PingInfo();
            ping1.ResultType = (ResultType)serializer.GetInt();
            ping1.Enable = serializer.GetBool();
            ping1.HostName = serializer.GetString();
            ping1.PackateSize = serializer.GetString();
            ping1.PackateSend = serializer.GetString();
            ping1.PackateReceived = serializer.GetString();
            ping1.PackateLoss = serializer.GetString();
            ping1.CurResponseTime = serializer.GetString();
            ping1.AverageTime = serializer.GetString();
            ping1.MinTime = serializer.GetString();
            ping1.MaxTime = serializer.GetString();
            // Host is derived from the name read just above, so this line must follow the HostName
            // read.
            ping1.Host = CheckHost(ping1.HostName);

            var ping2 = new PingInfo();
            ping2.ResultType = (ResultType)serializer.GetInt();
            ping2.Enable = serializer.GetBool();
            ping2.HostName = serializer.GetString();
            ping2.PackateSize = serializer.GetString();
            ping2.PackateSend = serializer.GetString();
            ping2.PackateReceived = serializer.GetString();
            ping2.PackateLoss = serializer.GetString();
            ping2.CurResponseTime = serializer.GetString();
            ping2.AverageTime = serializer.GetString();
            ping2.MinTime = serializer.GetString();
            ping2.MaxTime = serializer.GetString();
            ping2.Host = CheckHost(ping2.HostName);

            nwTestResult.PingInfos.Add(ping1);
            nwTestResult.PingInfos.Add(ping2);
        }

        /// <summary>
        /// Layout: four counts, then one names string for each nonzero count in the order servers,
        /// devices, switch/routers, testpros, then one MAC string for each nonzero count in that
        /// same order, then four trailing strings. For counts 2, 0, 1, 0 the reader takes server
        /// names, switch/router names, server MACs and switch/router MACs, four strings in all. A
        /// count only decides whether its strings are present; the number of entries built comes
        /// from the split.
        /// </summary>
        private void DeserializeNetDiscInfo(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {
            nwTestResult.NetDiscInfo.ResultType = (ResultType)serializer.GetInt();
            nwTestResult.NetDiscInfo.ServerCount = serializer.GetInt();
            nwTestResult.NetDiscInfo.DeviceCount = serializer.GetInt();
            nwTestResult.NetDiscInfo.SwitchRouterCount = serializer.GetInt();
            nwTestResult.NetDiscInfo.TestProCount = serializer.GetInt();

            var servers = new List<Servers>();
            var devices = new List<Devices>();
            var switchRouters = new List<SwitchRouters>();
            var testpros = new List<Testpros>();

            // Empty defaults cover zero counts. Those strings are never split, so a zero count
            // yields an empty list rather than one blank entry.
            string serverNames = "";
            string deviceNames = "";
            string switchRouterNames = "";
            string testproNames = "";
            string serverMacNames = "";
            string deviceMacNames = "";
            string switchRouterMacNames = "";
            string testproMacNames = "";

            if (nwTestResult.NetDiscInfo.ServerCount > 0)
            {
                serverNames = serializer.GetString(); // qsl ";"
            }

            if (nwTestResult.NetDiscInfo.DeviceCount > 0)
            {
                deviceNames = serializer.GetString(); // qsl ";"
            }

            if (nwTestResult.NetDiscInfo.SwitchRouterCount > 0)
            {
                switchRouterNames = serializer.GetString(); // qsl ";"
            }

            if (nwTestResult.NetDiscInfo.TestProCount > 0)
            {
                testproNames = serializer.GetString(); // qsl ";"
            }

            if (nwTestResult.NetDiscInfo.ServerCount > 0)
            {
                serverMacNames = serializer.GetString(); // qsl ";"
            }

            if (nwTestResult.NetDiscInfo.DeviceCount > 0)
            {
                deviceMacNames = serializer.GetString(); // qsl ";"
            }

            if (nwTestResult.NetDiscInfo.SwitchRouterCount > 0)
            {
                switchRouterMacNames = serializer.GetString(); // qsl ";"
            }

            if (nwTestResult.NetDiscInfo.TestProCount > 0)
            {
                testproMacNames = serializer.GetString();

            }

            // Names and MACs pair by index. The entry count follows the names split, not
            // ServerCount, so "a;b;c" gives three servers even if the count was 2. The MAC string
            // must split into at least as many items, or indexing throws
            // ArgumentOutOfRangeException. An empty names string still splits into one empty item,
            // which gives one blank server.
            if (nwTestResult.NetDiscInfo.ServerCount > 0)
            {
                var serverNamesSplit = serverNames.Split(';').ToList();
                var serverMacNamesSplit = serverMacNames.Split(';').ToList();
                for (int i = 0; i < serverNamesSplit.Count; i++)
                {
                    Servers server = new Servers();
                    server.ServerName = serverNamesSplit[i];
                    server.ServerMacName = serverMacNamesSplit[i];
                    servers.Add(server);
                }

            }

            // Same pairing as for servers, and the same for the switch/router and testpro blocks
            // below: entries follow the names split, and the MAC split needs at least that many
            // items.
            if (nwTestResult.NetDiscInfo.DeviceCount > 0)
            {
                var deviceNamesSplit = deviceNames.Split(';').ToList();
                var deviceMacNamesSplit = deviceMacNames.Split(';').ToList();
                for (int i = 0; i < deviceNamesSplit.Count; i++)
                {
                    Devices device = new Devices();
                    device.DeviceName = deviceNamesSplit[i];
                    device.DeviceMacName = deviceMacNamesSplit[i];
                    devices.Add(device);
                }
            }

            if (nwTestResult.NetDiscInfo.SwitchRouterCount > 0)
            {
                var switchRouterNamessSplit = switchRouterNames.Split(';').ToList();
                var switchRouterMacNamessSplit = switchRouterMacNames.Split(';').ToList();
                for (int i = 0; i < switchRouterNamessSplit.Count; i++)
                {
                    SwitchRouters switchRouter = new SwitchRouters();
                    switchRouter.SwitchRouterName = switchRouterNamessSplit[i];
                    switchRouter.SwitchRouterMacName = switchRouterMacNamessSplit[i];
                    switchRouters.Add(switchRouter);
                }
            }

            if (nwTestResult.NetDiscInfo.TestProCount > 0)
            {
                var testproNamesSplit = testproNames.Split(';').ToList();
                var testproMacNamesSplit = testproMacNames.Split(';').ToList();
                for (int i = 0; i < testproNamesSplit.Count; i++)
                {
                    Testpros testpro = new Testpros();
                    testpro.TestproName = testproNamesSplit[i];
                    testpro.TestproMacName = testproMacNamesSplit[i];
                    testpros.Add(testpro);
                }
            }

            // All four lists are assigned even when empty, so this section always exposes non-null
            // lists, unlike the VLAN, switch and internet speed readers.
            nwTestResult.NetDiscInfo.Servers = servers;
            nwTestResult.NetDiscInfo.Devices = devices;
            nwTestResult.NetDiscInfo.SwitchRouters = switchRouters;
            nwTestResult.NetDiscInfo.Testpros = testpros;

            // These four strings follow the discovery lists whatever the counts were.
            nwTestResult.NetDiscInfo.NetorkConnection = serializer.GetString();
            nwTestResult.NetDiscInfo.LinkStatus = serializer.GetString();
            nwTestResult.NetDiscInfo.Port = serializer.GetString();
            nwTestResult.NetDiscInfo.CurrentInterface = serializer.GetString();
        }

        /// <summary>
        /// Enable is stored but does not gate any reads; only a positive VlanCount makes an IDs
        /// string and a frame-types string follow. Entries follow the ID split, and the frame-type
        /// split must have at least as many items. VLanIds is assigned only when the count is
        /// positive.
        /// </summary>
        private void DeserializeVLanInfo(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {

            nwTestResult.VLanInfo.ResultType = (ResultType)serializer.GetInt();
            nwTestResult.VLanInfo.Enable = serializer.GetBool();
            nwTestResult.VLanInfo.VlanCount = serializer.GetInt();
            string frameTypes = "";
            var vlanIds = new List<VLanIds>();

            if (nwTestResult.VLanInfo.VlanCount > 0)
            {
                string vlanIDNames = serializer.GetString();
                frameTypes = serializer.GetString();
                var vlanIdSplit = vlanIDNames.Split(';').ToList();
                var frameTypeSplit = frameTypes.Split(';').ToList();
                for (int i = 0; i < vlanIdSplit.Count; i++)
                {
                    VLanIds vLanId = new VLanIds();
                    vLanId.VLanIdName = vlanIdSplit[i];
                    vLanId.FrameName = frameTypeSplit[i];
                    vlanIds.Add(vLanId);
                }
                nwTestResult.VLanInfo.VLanIds = vlanIds;
            }

        }

        /// <summary>
        /// Same layout as the VLAN section: result type, flag and count, then a parameter-names
        /// string and a values string only when the count is positive, paired by index after
        /// splitting on ';'.
        /// </summary>
        private void DeserializeSwitchData(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {

            nwTestResult.SwitchData.ResultType = (ResultType)serializer.GetInt();
            nwTestResult.SwitchData.Enable = serializer.GetBool();
            nwTestResult.SwitchData.ParamCount = serializer.GetInt();
            string switchDataValueNames;
            var switchDatas = new List<SwitchDataParam>();

            if (nwTestResult.SwitchData.ParamCount > 0)
            {
                string switchDataParamName = serializer.GetString();
                switchDataValueNames = serializer.GetString();
                var switchDataParamNameSplit = switchDataParamName.Split(';').ToList();
                var switchDataValueNameSplit = switchDataValueNames.Split(';').ToList();
                for (int i = 0; i < switchDataParamNameSplit.Count; i++)
                {
                    SwitchDataParam SwitchDataParam = new SwitchDataParam();
                    SwitchDataParam.SwitchDataParamName = switchDataParamNameSplit[i];
                    SwitchDataParam.SwitchDataValueName = switchDataValueNameSplit[i];
                    switchDatas.Add(SwitchDataParam);
                }
                nwTestResult.SwitchData.SwitchDataParams = switchDatas;
            }

        }

        /// <summary>
        /// Same layout as the switch section; Enable is stored without changing which fields are
        /// read.
        /// </summary>
        private void DeserializeIspeedData(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {

            nwTestResult.IspeedData.ResultType = (ResultType)serializer.GetInt();
            nwTestResult.IspeedData.Enable = serializer.GetBool();
            nwTestResult.IspeedData.IspeedDataCount = serializer.GetInt();
            string ispeedItemValueName;
            var ispeedItemParams = new List<InternetSpeedDataParam>();

            // Both strings are read so that the Wi-Fi section that follows starts at the right
            // offset. Names and values pair by index after splitting on ';'.
            if (nwTestResult.IspeedData.IspeedDataCount > 0)
            {
                string ispeedItemParamName = serializer.GetString();
                ispeedItemValueName = serializer.GetString();
                var ispeedItemParamNameSplit = ispeedItemParamName.Split(';').ToList();
                var ispeedItemValueNameSplit = ispeedItemValueName.Split(';').ToList();
                for (int i = 0; i < ispeedItemParamNameSplit.Count; i++)
                {
                    InternetSpeedDataParam ispeedItemParam = new InternetSpeedDataParam();
                    ispeedItemParam.InternetSpeedDataParamName = ispeedItemParamNameSplit[i];
                    ispeedItemParam.InternetSpeedDataValueName = ispeedItemValueNameSplit[i];
                    ispeedItemParams.Add(ispeedItemParam);
                }
                nwTestResult.IspeedData.InternetSpeedDataParams = ispeedItemParams;
            }

        }

        /// <summary>
        /// Unlike the other sections, Enable gates the reads here. When it is false, only the
        /// result type and flag are consumed and the limit section follows directly. When it is
        /// true, SSID, signal and channel strings and an AP count follow.
        /// </summary>
        private void DeserializeWifiData(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {

            nwTestResult.Wifi.ResultType = (ResultType)serializer.GetInt();
            nwTestResult.Wifi.Enable = serializer.GetBool();

            if (nwTestResult.Wifi.Enable)
            {
                nwTestResult.Wifi.SsId = serializer.GetString();
                nwTestResult.Wifi.DBM = serializer.GetString();
                nwTestResult.Wifi.Channel = serializer.GetString();
                nwTestResult.Wifi.ApCount = serializer.GetInt();
                var aps = new List<Aps>();
                var apChannels = new List<ApChannels>();
                var apDBMs = new List<ApDBMs>();
                string apChannelNames = "";
                string apDBMNames = "";

                // With a positive ApCount, three semicolon-separated strings follow: names,
                // channels and signal levels.
                if (nwTestResult.Wifi.ApCount > 0)
                {
                    string apNames = serializer.GetString();
                    apChannelNames = serializer.GetString();
                    apDBMNames = serializer.GetString();
                    var apNamesSplit = apNames.Split(';').ToList();
                    var apChannelNamesSplit = apChannelNames.Split(';').ToList();
                    var apDBMNamesSplit = apDBMNames.Split(';').ToList();
                    // The loop runs to ApCount rather than to the split lengths, so each of the
                    // three splits needs at least ApCount items, and any extra items are dropped.
                    // With ApCount 2 and names "x;y;z", two Aps are built and z is ignored. Each
                    // pass adds one item to every list, so the three lists stay index-aligned.
                    for (int i = 0; i < nwTestResult.Wifi.ApCount; i++)
                    {
                        Aps ap = new Aps();
                        ApChannels apChannel = new ApChannels();
                        ApDBMs apDBM = new ApDBMs();
                        ap.ApName = apNamesSplit[i];
                        apChannel.ApChannelName = apChannelNamesSplit[i];
                        apDBM.ApDBMName = apDBMNamesSplit[i];
                        aps.Add(ap);
                        apChannels.Add(apChannel);
                        apDBMs.Add(apDBM);
                    }
                    nwTestResult.Wifi.Aps = aps;
                    nwTestResult.Wifi.ApChannels = apChannels;
                    nwTestResult.Wifi.ApDBMs = apDBMs;
                }
            }

        }

        /// <summary>
        /// Fixed trailing block: a mode int, five uints of times and counts, a protocol int and
        /// four enable flags. It is the last section, so Deserialize returns with the serializer
        /// positioned just after it. The enum casts do no range check.
        /// </summary>
        private void DeserializeLimitData(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {
            nwTestResult.Limit.NetworkDiscMode = (NetworkDiscMode)serializer.GetInt();
            nwTestResult.Limit.NetworkDiscTime = serializer.GetUInt();
            nwTestResult.Limit.GooglePingCount = serializer.GetUInt();
            nwTestResult.Limit.MSNPingCount = serializer.GetUInt();
            nwTestResult.Limit.VLanTestTime = serializer.GetUInt();
            nwTestResult.Limit.SwitchTestTime = serializer.GetUInt();
            nwTestResult.Limit.SwitchTestProtocol = (SwitchTestProtocol)serializer.GetInt();
            nwTestResult.Limit.EnableGooglePingTest = serializer.GetBool();
            nwTestResult.Limit.EnableMSNPingTest = serializer.GetBool();
            nwTestResult.Limit.EnableVLanTest = serializer.GetBool();
            nwTestResult.Limit.EnableSwitchTest = serializer.GetBool();

        }
        /// <summary>
        /// Splits the name on '.' and compares each label, lowercased, to the lowercased names of
        /// five Host members. Labels are checked left to right and a later match overwrites an
        /// earlier one, so the rightmost matching label wins; with no match the result is
        /// Host.Other. For labels www, yahoo and com the result is Host.Yahoo, and an empty name
        /// gives one empty label and Host.Other.
        /// </summary>
        private Host CheckHost(string hostName)
        {
            var hostNameSplit = hostName.Split('.');
            Host host = Models.Host.Other;
            for (int i = 0; i < hostNameSplit.Length; i++)
            {
                if (hostNameSplit[i].ToLower() == Host.Google.ToString().ToLower())
                {
                    host = Host.Google;
                }
                else if (hostNameSplit[i].ToLower() == Host.Bing.ToString().ToLower())
                {
                    host = Host.Bing;
                }
                else if (hostNameSplit[i].ToLower() == Host.MSN.ToString().ToLower())
                {
                    host = Host.MSN;
                }
                else if (hostNameSplit[i].ToLower() == Host.Yahoo.ToString().ToLower())
                {
                    host = Host.Yahoo;
                }
                else if (hostNameSplit[i].ToLower() == Host.Apple.ToString().ToLower())
                {
                    host = Host.Apple;
                }
            }
            return host;
        }

    }
}
