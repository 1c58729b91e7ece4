/*
 * Device identity as strings plus a factory calibration date. ITestResult keeps one for the local
 * device and one for the remote device.
 */
using System;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces
{
    public interface IDeviceInformation
    {
        string DeviceType { get; set; }
        string SerialNo { get; set; }
        string SWVersion { get; set; }
        string HwRevisionNo { get; set; }
        DateTime FactoryCalibrationDate { get; set; }
        string SerialNoCoupledUnit { get; set; }
    }
}
