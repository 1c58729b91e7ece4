/*
 * Stores one test instrument's type, serial number, software and hardware versions, calibration
 * date and result type as a SQLite row. Its TestResults list cascades on every operation, so
 * saving or deleting a device also writes or deletes its results.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;

namespace Twilight.Module.Core.Models
{
    public class DeviceInfo
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string InstrumentType { get; set; }
        public string SerialNo { get; set; }
        public string SWVersion { get; set; }
        public string HWVersion { get; set; }
        public DateTime CalibrationDate { get; set; }
        public string CoupledUnit { get; set; }
        public ResultType ResultType { get; set; }
        public string DeviceType { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<TestResult> TestResults { get; set; }
    }
}
