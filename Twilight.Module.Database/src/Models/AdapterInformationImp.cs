/*
 * A settable property bag that implements IAdapterInformation, so adapter details can be filled in
 * one field at a time and passed wherever that interface is expected; it has no logic or
 * validation.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using System;

namespace Twilight.Module.Database.Models
{
    class AdapterInformationImp : IAdapterInformation
    {
        public ushort Version { get; set; }
        public AdapterID AdapterID { get; set; }
        public ushort SerialNo { get; set; }
        public ushort ProbeCount { get; set; }
        /// <summary>
        /// CalDate and CalibrationDate are separate auto-properties, so setting one leaves the
        /// other unchanged.
        /// </summary>
        public DateTime CalDate { get; set; }
        public ushort AdapterCount { get; set; }
        public DateTime CalibrationDate { get; set; }
        public ushort HardwareVersion { get; set; }
    }
}
