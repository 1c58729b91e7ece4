/*
 * Gathers one copper test: the overall verdict, the cable, connector and settings used, one
 * wiremap result, and lists of DC, RF and locator results. Each of these parts has its own
 * serializer in BlockSerializerFactory.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    public class CuTestResult: ICuTestResult
    {
        public ResultType OverallResult { get; set; }
        public ICuCable ICopperCable { get; set; }
        public ICuConnector ICopperConnector { get; set; }
        public ICuTestSettings ICopperTestSettings { get; set; }
        public ICuWiremapResult IWiremapResult { get; set; }
        /// <summary>
        /// The lists start null until assigned.
        /// </summary>
        public List<ICuDCResult> IDCResults { get; set; }
        public List<ICuRFResult> IRFResults { get; set; }
        public List<ICuLocatorResult> ILocatorResults { get; set; }
    }
}
