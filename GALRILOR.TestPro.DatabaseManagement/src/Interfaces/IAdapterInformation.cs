/*
 * Adapter record with its AdapterID code, ushort serial, count and version fields, and a
 * calibration date. ITestResult holds a local and a remote one.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using System;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces
{
    public interface IAdapterInformation
    {
        ushort Version { get; set; }
        AdapterID AdapterID { get; set; }
        ushort SerialNo { get; set; }
        ushort AdapterCount { get; set; }
        DateTime CalibrationDate { get; set; }
        ushort HardwareVersion { get; set; }
    }
}
