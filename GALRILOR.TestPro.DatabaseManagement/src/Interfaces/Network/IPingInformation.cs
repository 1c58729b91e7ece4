/*
 * Contract for one ping run against a Host value: a result, host name, the PackateSize,
 * PackateSend, PackateReceived and PackateLoss fields, current, average, minimum and maximum
 * times, and an enable flag. All measurement fields are strings.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Network
{
    public interface IPingInformation
    {
        Host Host { get; set; }
        ResultType Result { get; set; }
        string HostName { get; set; }
        string PackateSize { get; set; }
        string PackateSend { get; set; }
        string PackateReceived { get; set; }
        string PackateLoss { get; set; }
        string CurResponseTime { get; set; }
        string AverageTime { get; set; }
        string MinTime { get; set; }
        string MaxTime { get; set; }
        bool Enable { get; set; }
    }
}
