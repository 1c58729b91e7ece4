/*
 * Turns a TPDX file or byte buffer into an ITestResult. Both public overloads build a
 * TPDXTestResult and hand it to one private method. That method reads the summary block, decides
 * the test type from which settings blocks are present and copies the summary fields. For copper
 * or OTDR it then fetches the type-specific blocks and assembles them into a CuTestResult or
 * OTDRTestResult. Blocks are only deserialized in GetBlock, so each fetch decodes that block's
 * bytes.
 */
namespace GALRILOR.TestPro.DatabaseManagement.TPDX
{
	using GALRILOR.TestPro.DatabaseManagement.DTOs;
	using GALRILOR.TestPro.DatabaseManagement.Enums;
	using GALRILOR.TestPro.DatabaseManagement.Interfaces;
	using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
	using GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber;
	using GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR;
	using GALRILOR.TestPro.DatabaseManagement.TPD;

	internal class TPDXParser : ITPDXParser
	{
		/// <summary>
		/// Reads the whole file through TPDXTestResult before parsing.
		/// </summary>
		public TPDError Parse(string filename, out ITestResult testResult, bool onlySummary)
		{
			var tpdx = new TPDXTestResult(filename);
			return Parse(tpdx, out testResult, onlySummary);
		}

		public TPDError Parse(byte[] rawData, out ITestResult testResult, bool onlySummary)
		{
			var tpdx = new TPDXTestResult(rawData);
			return Parse(tpdx, out testResult, onlySummary);
		}

		private TPDError Parse(in TPDXTestResult tpdx, out ITestResult testResult, bool onlySummary)
		{
			testResult = new TestResult();
			// GetBlock leaves the output null when a tag is absent, so these fetches also serve as
			// presence tests for the type decision below.
			tpdx.GetBlock(TPDXTag.OTDRTestLimit, out IOTDRLimit iOTDRLimit);
			tpdx.GetBlock(TPDXTag.CopperTestSettingsTag, out ICuTestSettings copperTestSettings);
			tpdx.GetBlock(TPDXTag.TestResultInformationTag, out ITestResult iTestResult);

			// An OTDR limit block takes priority over copper settings, so a file with both is
			// parsed as OTDR. When neither is present, the type stored in the summary block is
			// kept.
			if (iOTDRLimit != null)
			{
				iTestResult.TestType = TestType.OTDR;
			}
			else if (copperTestSettings != null)
			{
				iTestResult.TestType = TestType.CopperCertifier;
			}

			tpdx.GetBlock(TPDXTag.LocalAdapterInformationTag, out IAdapterInformation adapterInformation);
			tpdx.GetBlock(TPDXTag.LocalDeviceInformationTag, out IDeviceInformation deviceInformation);

			// The summary fields are copied after the type decision, so TestType carries the value
			// derived above.
			testResult.Label = iTestResult.Label;
			testResult.ResultType = iTestResult.ResultType;
			testResult.TestType = iTestResult.TestType;
			testResult.SiteName = iTestResult.SiteName;
			testResult.TestTime = iTestResult.TestTime;
			testResult.Operator = iTestResult.Operator;
			testResult.ILocalDevice = deviceInformation;
			testResult.ILocalAdapter = adapterInformation;
			switch (iTestResult.TestType)
			{
				case TestType.CopperCertifier:
					// Remote adapter and device blocks are only fetched for copper results.
					tpdx.GetBlock(TPDXTag.RemoteAdapterInformationTag, out IAdapterInformation remoteAdapterInformation);
					tpdx.GetBlock(TPDXTag.RemoteDeviceInformationTag, out IDeviceInformation remoteDeviceInformation);

					tpdx.GetBlock(TPDXTag.CopperCableTag, out ICuCable copperCable);
					tpdx.GetBlock(TPDXTag.CopperConnectorTag, out ICuConnector copperConnector);
					tpdx.GetBlock(TPDXTag.CopperWiremapResultTag, out ICuWiremapResult copperWiremapResult);

					// The six DC blocks share one serializer and one payload layout, so the tag is
					// the only thing that tells them apart.
					tpdx.GetBlock(TPDXTag.CopperLengthResultTag, out ICuDCResult copperDCLengthResult);
					tpdx.GetBlock(TPDXTag.CopperDelayResultTag, out ICuDCResult copperDCDelayResult);
					tpdx.GetBlock(TPDXTag.CopperDelaySkewResultTag, out ICuDCResult copperDCDelaySkewResult);
					tpdx.GetBlock(TPDXTag.CopperLoopResistanceResultTag, out ICuDCResult copperDCLoopResistanceResult);
					tpdx.GetBlock(TPDXTag.CopperUnbalanceDCResistanceResultTag, out ICuDCResult copperDCUnbalancedDCResistanceResult);
					tpdx.GetBlock(TPDXTag.CopperUnbalanceP2PDCResistanceResultTag, out ICuDCResult copperDCUnbalancedP2PDCResistanceResult);

					tpdx.GetBlock(TPDXTag.InsertionLossResultTag, out ICuRFResult copperRFILResult);
					tpdx.GetBlock(TPDXTag.ReturnLossResultTag, out ICuRFResult copperRFRLResult);
					tpdx.GetBlock(TPDXTag.NEXTResultTag, out ICuRFResult copperRFNEXTResult);
					tpdx.GetBlock(TPDXTag.ACRFResultTag, out ICuRFResult copperRFACRFResult);
					tpdx.GetBlock(TPDXTag.ACRNResultTag, out ICuRFResult copperRFACRNResult);
					tpdx.GetBlock(TPDXTag.PSNEXTResultTag, out ICuRFResult copperRFPSNEXTResult);
					tpdx.GetBlock(TPDXTag.PSACRFResultTag, out ICuRFResult copperRFPSACRFResult);
					tpdx.GetBlock(TPDXTag.PSACRNResultTag, out ICuRFResult copperRFPSACRNResult);
					tpdx.GetBlock(TPDXTag.TCLResultTag, out ICuRFResult copperRFTCLResult);
					tpdx.GetBlock(TPDXTag.ELTCTLResultTag, out ICuRFResult copperRFELTCTLResult);
					tpdx.GetBlock(TPDXTag.ImpedanceResultTag, out ICuRFResult copperRFImpedanceResult);

					tpdx.GetBlock(TPDXTag.ReturnLossLocatorTag, out ICuLocatorResult copperLocatorRLResult);
					tpdx.GetBlock(TPDXTag.NEXTLocatorTag, out ICuLocatorResult copperLocatorNEXTResult);
					tpdx.GetBlock(TPDXTag.ShieldLocatorTag, out ICuLocatorResult copperLocatorShieldResult);

					testResult.IRemoteDevice = remoteDeviceInformation;
					testResult.IRemoteAdapter = remoteAdapterInformation;
					// The copper result takes its overall verdict from the summary block rather
					// than from the individual results.
					var copperTestRetsult = new CuTestResult
					{
						OverallResult = testResult.ResultType,
						ICopperCable = copperCable,
						ICopperConnector = copperConnector,
						ICopperTestSettings = copperTestSettings,
						IWiremapResult = copperWiremapResult
					};

					// The DC payload has no type field, so each result gets its DCType here from
					// the tag it was read under. These assignments need every DC block to be
					// present.
					copperDCLengthResult.DCType = DCType.Length;
					copperDCDelayResult.DCType = DCType.Delay;
					copperDCDelaySkewResult.DCType = DCType.DelaySkew;
					copperDCLoopResistanceResult.DCType = DCType.LoopResistance;
					copperDCUnbalancedDCResistanceResult.DCType = DCType.UnbalancedResistance;
					copperDCUnbalancedP2PDCResistanceResult.DCType = DCType.UnbalancedResistanceP2P;
					// The list keeps a fixed order: length, delay, skew, loop resistance,
					// unbalance, then pair-to-pair unbalance.
					copperTestRetsult.IDCResults = new System.Collections.Generic.List<ICuDCResult>
					{
						copperDCLengthResult, copperDCDelayResult, copperDCDelaySkewResult, copperDCLoopResistanceResult, copperDCUnbalancedDCResistanceResult,
						copperDCUnbalancedP2PDCResistanceResult
					};

					// RF results likewise get their RFType from their tag and are listed in the
					// order they were fetched.
					copperRFILResult.RFType = RFType.IL;
					copperRFRLResult.RFType = RFType.RL;
					copperRFNEXTResult.RFType = RFType.NEXT;
					copperRFACRFResult.RFType = RFType.ACRF;
					copperRFACRNResult.RFType = RFType.ACRN;
					copperRFPSNEXTResult.RFType = RFType.PSNEXT;
					copperRFPSACRFResult.RFType = RFType.PSACRF;
					copperRFPSACRNResult.RFType = RFType.PSACRN;
					copperRFTCLResult.RFType = RFType.TCL;
					copperRFELTCTLResult.RFType = RFType.ELTCTL;
					copperRFImpedanceResult.RFType = RFType.Impedance;

					copperTestRetsult.IRFResults = new System.Collections.Generic.List<ICuRFResult>
					{
						copperRFILResult,
						copperRFRLResult,
						copperRFNEXTResult,
						copperRFACRFResult,
						copperRFACRNResult,
						copperRFPSNEXTResult,
						copperRFPSACRFResult,
						copperRFPSACRNResult,
						copperRFTCLResult,
						copperRFELTCTLResult,
						copperRFImpedanceResult
					};

					// Locator payloads carry no type either, so LocatorType is set from the tag:
					// return loss, NEXT and shield.
					copperLocatorRLResult.LocatorType = LocatorType.RLLocator;
					copperLocatorNEXTResult.LocatorType = LocatorType.NEXTLocator;
					copperLocatorShieldResult.LocatorType = LocatorType.ShieldLocator;
					copperTestRetsult.ILocatorResults = new System.Collections.Generic.List<ICuLocatorResult>
					{
						copperLocatorRLResult,
						copperLocatorNEXTResult,
						copperLocatorShieldResult
					};

					testResult.ICuTestResult = copperTestRetsult;
					break;
				case TestType.OTDR:
					// OTDR results hold up to two wavelengths, each as a trace block and an event
					// block. A missing wavelength leaves its pair null.
					tpdx.GetBlock(TPDXTag.OTDRWavelength1TestResultTag, out IOTDRTraceData traceData1);
					tpdx.GetBlock(TPDXTag.OTDRWavelength1EventDataTag, out IOTDREventData eventData1);
					tpdx.GetBlock(TPDXTag.OTDRWavelength2TestResultTag, out IOTDRTraceData traceData2);
					tpdx.GetBlock(TPDXTag.OTDRWavelength2EventDataTag, out IOTDREventData eventData2);

					tpdx.GetBlock(TPDXTag.FiberCableTag, out IFxCable fxCable);
					tpdx.GetBlock(TPDXTag.FiberConnectorTag, out IFxConnector iFxConnector);

					// The limit block that chose the OTDR type is reused here rather than fetched
					// again.
					var otdrTestResult = new OTDRTestResult
					{
						OverallResult = testResult.ResultType,
						IFiberCable = fxCable,
						IFiberConnector = iFxConnector,
						IOTDRLimit = iOTDRLimit,
						ITraceData1 = traceData1,
						IEventData1 = eventData1,
						ITraceData2 = traceData2,
						IEventData2 = eventData2
					};

					testResult.IOTDRTestResult = otdrTestResult;
					break;
				// NBaseT and BaseT results keep only the summary fields and the local unit
				// details.
				case TestType.NBaseT:
					break;
				case TestType.BaseT:
					break;
			}

			// NoError is returned whatever the individual GetBlock calls reported.
			return TPDError.NoError;
		}
	}
}
