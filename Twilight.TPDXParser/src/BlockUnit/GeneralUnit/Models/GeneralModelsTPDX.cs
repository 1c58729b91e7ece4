/*
 * Defines the record built from general blocks and the enums it uses, plus four plain sqlite-net
 * row types for devices and adapters. TestResult derives from BlockData, so it can sit in a
 * Block's Value.
 */
using SQLite;
using System;
using System.ComponentModel;
using Twilight.Infrastructure.Converters;
using Twilight.TPDXParser.BlockUnit.Models;

namespace Twilight.TPDXParser.BlockUnit.GeneralUnit.Models
{
    /// <summary>
    /// The TypeConverter attribute registers EnumDescriptionTypeConverter for this enum. The
    /// Description texts are the display names, and the values run from 0 to 5 in declaration
    /// order.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<ResultType>))]
    public enum ResultType
    {
        [Description("Pass")] Pass,
        [Description("Fail")] Fail,
        [Description("Marginal Pass")] MPass,
        [Description("Marginal Fail")] MFail,
        [Description("Info")] Info,
        [Description("Untested")] Untested
    }

    /// <summary>
    /// General_v1 casts a raw ushort to this enum, so wire value 3 becomes FiberCertifier, and
    /// values above 4 give an unnamed enum value without any error.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<TestType>))]
    public enum TestType
    {
        [Description("Multi Gig")] NBaseT,
        [Description("Base T")] BaseT,

        [Description("Copper Certifier")] CopperCertifier,

        [Description("Fiber Certifier")] FiberCertifier,

        [Description("Network Test Certifier")] NetworkTestCertifier
    }

    public class TestResult : BlockData
    {
        /// <summary>
        /// sqlite-net makes Id the table key and assigns it on insert; the parser leaves it at 0.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public TestType TestType { get; set; }
        /// <summary>
        /// Holds the raw string read from the block, not a ResultType enum value.
        /// </summary>
        public string ResultType { get; set; }

        /// <summary>
        /// MaxLength only shapes the sqlite-net column definition, and the parser does not shorten
        /// longer strings.
        /// </summary>
        [MaxLength(50)]
        public string Label { get; set; }
        public DateTime TestTime { get; set; }
        [MaxLength(50)]
        public string Operator { get; set; }
        [MaxLength(50)]
        public string SiteName { get; set; }
    }
    /// <summary>
    /// LocalDevice and RemoteDevice have the same shape but are separate classes, so sqlite-net
    /// maps them to separate tables. The two adapter classes follow the same pattern.
    /// </summary>
    public class LocalDevice
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string InstrumentType { get; set; }
        public string SerialNo { get; set; }
        public string SWVersion { get; set; }
        public string HWVersion { get; set; }
        public DateTime CalibrationDate { get; set; }
        public string CoupledUnit { get; set; }
    }
    public class RemoteDevice
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string InstrumentType { get; set; }
        public string SerialNo { get; set; }
        public string SWVersion { get; set; }
        public string HWVersion { get; set; }
        public DateTime CalibrationDate { get; set; }
        public string CoupledUnit { get; set; }
    }
    public class LocalAdapter
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public ushort AdapterID { get; set; }
        public ushort SerialNo { get; set; }
        public ushort TestCount { get; set; }
    }
    public class RemoteAdapter
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public ushort AdapterID { get; set; }
        public ushort SerialNo { get; set; }
        public ushort TestCount { get; set; }
    }
}
