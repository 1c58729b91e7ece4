/*
 * Serializable record of device identity strings and a calibration date behind IDeviceInformation;
 * with no declared constructor, the compiler supplies a parameterless one.
 */
using System;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class DeviceInformation : Interface.IDeviceInformation
    {
        public string DeviceType { get; set; }

        public string SerialNo { get; set; }

        public string SWVersion { get; set; }

        public string HwRevisionNo { get; set; }

        /// <summary>
        /// Left unset, this holds DateTime.MinValue rather than null, because DateTime is a value
        /// type.
        /// </summary>
        public DateTime FactoryCalibrationDate { get; set; }

        public string SerialNoCoupledUnit { get; set; }
    }
}
