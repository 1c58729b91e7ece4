/*
 * The top-level ITestResult container for one test record, holding its identity, type, verdict,
 * site, time and operator, the local and remote device and adapter details, and one slot for each
 * test family's result.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using System;

namespace Twilight.Module.Database.Models
{
    class TestResultImp : ITestResult
    {
        /// <summary>
        /// UUID is a plain string that is neither generated nor format-checked here.
        /// </summary>
        public string UUID { get; set; }
        public TestType TestType { get; set; }
        public ResultType ResultType { get; set; }
        public string Label { get; set; }
        public string SiteName { get; set; }
        public DateTime TestTime { get; set; }
        public string Operator { get; set; }
        public IDeviceInformation ILocalDevice { get; set; }
        public IDeviceInformation IRemoteDevice { get; set; }
        public IAdapterInformation ILocalAdapter { get; set; }
        public IAdapterInformation IRemoteAdapter { get; set; }
        /// <summary>
        /// There is one slot per test kind, and nothing here ensures that only the slot matching
        /// TestType is filled, so unused slots remain null.
        /// </summary>
        public ICuTestResult ICuTestResult { get; set; }
        public IFxTestResult IFxTestResult { get; set; }
        public IAQTestResult IAQTestResult { get; set; }
        public IMVTestResult IMVTestResult { get; set; }
        public IOTDRTestResult IOTDRTestResult { get; set; }
        public INwTestResult INwTestResult { get; set; }
    }
}
