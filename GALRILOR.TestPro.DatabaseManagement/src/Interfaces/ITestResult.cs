/*
 * Top-level test record: a string UUID, test and result types, label, site, time and operator. It
 * also holds local and remote device and adapter information, plus one property for each kind of
 * test result.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using System;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces
{
    public interface ITestResult
    {
        string UUID { get; set; }
        TestType TestType { get; set; }
        ResultType ResultType { get; set; }
        string Label { get; set; }
        string SiteName { get; set; }
        DateTime TestTime { get; set; }
        string Operator { get; set; }
        IDeviceInformation ILocalDevice { get; set; }
        IDeviceInformation IRemoteDevice { get; set; }
        IAdapterInformation ILocalAdapter { get; set; }
        IAdapterInformation IRemoteAdapter { get; set; }

        /// <summary>
        /// All six sub-result properties exist side by side. Nothing in this interface ties the one
        /// that is filled to TestType.
        /// </summary>
        ICuTestResult ICuTestResult { get; set; }
        IFxTestResult IFxTestResult { get; set; }
        IAQTestResult IAQTestResult { get; set; }
        IMVTestResult IMVTestResult { get; set; }
        IOTDRTestResult IOTDRTestResult { get; set; }
        INwTestResult INwTestResult { get; set; }
    }
}
