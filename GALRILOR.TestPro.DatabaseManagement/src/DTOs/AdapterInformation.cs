/*
 * Mutable record of an adapter's identity and calibration data behind IAdapterInformation, which
 * BlockSerializerFactory sends to AdapterInformationSerializer for block storage.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using System;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    public class AdapterInformation : IAdapterInformation
    {
        public ushort Version { get; set; }

        public AdapterID AdapterID { get; set; }

        /// <summary>
        /// The numeric fields are 16-bit unsigned, so they range from 0 to 65535.
        /// </summary>
        public ushort SerialNo { get; set; }

        public ushort AdapterCount { get; set; }

        public DateTime CalibrationDate { get; set; }

        public ushort HardwareVersion { get; set; }
    }
}
