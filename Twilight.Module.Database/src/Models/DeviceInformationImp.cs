/*
 * A mutable holder that implements IDeviceInformation for one device's type, serial number,
 * software and hardware versions, and factory calibration date, without any checks.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using System;

namespace Twilight.Module.Database.Models
{
    class DeviceInformationImp : IDeviceInformation
    {
        public string DeviceType { get; set; }
        public string SerialNo { get; set; }
        public string SWVersion { get; set; }
        public string HwRevisionNo { get; set; }
        public DateTime FactoryCalibrationDate { get; set; }
        /// <summary>
        /// Like the other strings, this stays null until something assigns it.
        /// </summary>
        public string SerialNoCoupledUnit { get; set; }
    }
}
