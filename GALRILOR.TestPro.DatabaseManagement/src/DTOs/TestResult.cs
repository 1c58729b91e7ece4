/*
 * Serializable root record behind ITestResult for one test, holding identity and labels, test time
 * and operator, local and remote device and adapter information, and one slot per result kind (Cu,
 * Fx, AQ, MV, OTDR, Nw). Only the four device and adapter objects are created up front; every
 * result slot starts null, so a reader must null-check whichever slot it reads. Serializing this
 * graph needs each runtime object behind an interface-typed member to be serializable as well.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class TestResult : Interface.ITestResult
    {
        public TestResult()
        {
            // Local and remote get separate instances, so filling one never changes the other.
            this.ILocalDevice = new DeviceInformation();
            this.IRemoteDevice = new DeviceInformation();
            this.ILocalAdapter = new AdapterInformation();
            this.IRemoteAdapter = new AdapterInformation();
        }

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
        
        public ICuTestResult ICuTestResult { get; set; }

        public IFxTestResult IFxTestResult { get; set; }

        public IAQTestResult IAQTestResult { get; set; }

        public IMVTestResult IMVTestResult { get; set; }

        public IOTDRTestResult IOTDRTestResult { get; set; }

        public INwTestResult INwTestResult { get; set; }
    }
}
