/*
 * Central SQLite row for a single test. It ties the local and remote device and probe records, the
 * project and the hierarchy node to whichever type-specific result applies: AQ, MV, copper, fiber,
 * OTDR or network. Most relations cascade on every operation, while Hierarchy is only read through
 * this row. The two compatibility properties check Version against fixed values and are not
 * stored.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Core.Models.Fiber;
using Twilight.Module.Core.Models.Network;
using Twilight.Module.Core.Models.NetworkTest;
using Twilight.Module.Core.Models.OTDR;

namespace Twilight.Module.Core.Models
{
    public class TestResult
    {
        public TestResult()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Two foreign keys point at DeviceInfo, so each ManyToOne below names the key it uses,
        /// which keeps the local and remote devices apart.
        /// </summary>
        [ForeignKey(typeof(DeviceInfo))]
        public int LocalDeviceInfoId { get; set; }
        [ForeignKey(typeof(DeviceInfo))]
        public int RemoteDeviceInfoId { get; set; }

        /// <summary>
        /// UUID is capped at 80 characters, and the text fields below are capped at 50.
        /// </summary>
        [MaxLength(80)]
        public string UUID { get; set; }

        public TestType TestType { get; set; }

        public ResultType ResultType { get; set; }

        public int Version { get; set; }

        [MaxLength(50)]
        public string Label { get; set; }
        [MaxLength(50)]
        public string Project { get; set; }
        [MaxLength(50)]
        public string Profile { get; set; }

        public DateTime TestTime { get; set; }

        [MaxLength(50)]
        public string Operator { get; set; }

        [ForeignKey(typeof(TestProProject))]
        public int TestProProjectId { get; set; }

        [ForeignKey(typeof(Hierarchy))]
        public int HierarchyId { get; set; }

        [ManyToOne("LocalDeviceInfoId", CascadeOperations = CascadeOperation.All)]
        public DeviceInfo LocalDeviceInfo { get; set; }

        [ManyToOne("RemoteDeviceInfoId", CascadeOperations = CascadeOperation.All)]
        public DeviceInfo RemoteDeviceInfo { get; set; }
        

        /// <summary>
        /// Probe records use the same pairing of named keys as the devices.
        /// </summary>
        [ForeignKey(typeof(ProbeInfo))]
        public int LocalProbeInfoId { get; set; }
        [ForeignKey(typeof(ProbeInfo))]
        public int RemoteProbeInfoId { get; set; }

        [ManyToOne("LocalProbeInfoId", CascadeOperations = CascadeOperation.All)]
        public ProbeInfo LocalProbeInfo { get; set; }

        [ManyToOne("RemoteProbeInfoId", CascadeOperations = CascadeOperation.All)]
        public ProbeInfo RemoteProbeInfo { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public AQTestResult AQTestResult { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public MVTestResult MVTestResult { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CuTestResult CuTestResult { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public FxTestResult FxTestResult { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public OTDRTestResult OTDRTestResult { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public NwTestResult NwTestResult { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public TestProProject TestProProject { get; set; }

        /// <summary>
        /// CascadeRead only: saving or deleting a result with its children does not write or delete
        /// the hierarchy node.
        /// </summary>
        [ManyToOne(CascadeOperations = CascadeOperation.CascadeRead)]
        public Hierarchy Hierarchy { get; set; }


        /// <summary>
        /// Accepts only the listed Version values, not ranges, so 300 and 320 pass but 310 and 420
        /// fail.
        /// </summary>
        [Ignore]
        public bool IsVersionCompatible
        {
            get
            {
                return (Version == 130 || Version == 200 || Version == 210 ||
                        Version == 220 || Version == 230 || Version == 240 ||
                        Version == 250 || Version == 260 || Version == 270 ||
                        Version == 280 || Version == 290 || Version == 300 ||
                        Version == 320 || Version == 330 || Version == 340 ||
                        Version == 350 || Version == 360 || Version == 370 ||
                        Version == 380 || Version == 390 || Version == 400 ||
                        Version == 410);
            }
        }

        /// <summary>
        /// OTDR results use a separate scheme in which only version 1 is accepted.
        /// </summary>
        [Ignore]
        public bool IsOTDRVersionCompatible
        {
            get
            {
                return (Version == 1);
            }
        }
    }
}
