/*
 * Contract for a WiFi test: a result, SsId, DBM and Channel strings, an enable flag, and a list of
 * access points.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Network
{
    public interface IWiFi
    {
        ResultType Result { get; set; }
        string SsId { get; set; }
        string DBM { get; set; }
        string Channel { get; set; }
        bool Enable { get; set; }

        List<IAccessPoint> IAccessPoints { get; set; }
    }
}
