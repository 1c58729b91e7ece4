using GALRILOR.TestPro.DatabaseManagement.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;

namespace Twilight.Module.Core.Models
{
    /// <summary>
    /// Identity and calibration data of one probe. A TestResult links to it as the local or the
    /// remote probe through separate keys.
    /// </summary>
    public class ProbeInfo
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public ushort Version { get; set; }
        public ProbeID ProbeID { get; set; }
        public ushort SerialNo { get; set; }
        public ushort ProbeCount { get; set; }
        public DateTime CalDate { get; set; }
        public AdapterID AdapterID { get; set; }

        //Hardware Version only supports Byte type value
        //It is needed to declare ushort type value for the DIP-2x for V4.0.
        //DIP-2x is basically same as DIP-25, but with mechanical shutter is added.
        //The FPGA will be setting to 0x2 as same as DIP-25 for backward compatibility.
        //The Mechanical shutter control signal will be added to Spare-Connector PIN #5. 
        public ushort HardwareVersion { get; set; }

        /// <summary>
        /// Cascade All propagates saves and deletes to the linked results.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<TestResult> TestResults { get; set; }
    }
}
