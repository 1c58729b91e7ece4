/*
 * Reads one fiber certifier test record from a sequential binary serializer into an FxTestResult.
 * Deserialize calls its helpers in the order the fields sit in the stream: cable, connector, fiber
 * limit and network limits, then reference data and attenuation results. It then reads per-network
 * result slots, a skipped block and extras that depend on the record's Version. Every helper
 * consumes bytes as it reads, so reordering a call or dropping a read shifts every later field.
 * Fixed-point values are stored as integers and scaled by 0.1 or 0.01.
 */
using System.Collections.Generic;
using System.Linq;
using GALRILOR.TestPro.DatabaseManagement;
using Prism.Events;
using Twilight.Infrastructure;
using Twilight.Infrastructure.Models;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Core.Models.Fiber;

namespace Twilight.Module.Core.TPDFileParsers
{
	public class FiberCertifierConverter : IResultConverter<FxTestResult>
	{
		private readonly IWiremapInterpreter _wiremapInterpreter;
		/// <summary>
		/// Fixed number of network result slots in the stream, read in full however many network
		/// limits were actually defined.
		/// </summary>
		private const int MAX_NETWORK_LIMITS = 100;
		/// <summary>
		/// Starts empty and is replaced by each wiremap decode, so it holds the result of the
		/// latest record that reached the version 350 branch.
		/// </summary>
		private WiremapResult _wiremapResult;

		public FiberCertifierConverter(IWiremapInterpreter wiremapInterpreter)
		{
			_wiremapInterpreter = wiremapInterpreter;
			_wiremapResult = new WiremapResult();
		}

		public FxTestResult Deserialize(IRawResultSerializer serializer, TestResult testResult)
		{
			// C# evaluates object initializer assignments in textual order, so these helpers
			// consume the stream in exactly this sequence.
			var fxTestResult = new FxTestResult()
			{
				TestResult = testResult,
				FiberCable = DeserializeFiberCable(serializer, testResult),
				FiberConnector = DeserializeFiberConnector(serializer),
				FiberLimit = DeserializeFiberLimit(serializer, testResult),
				NetworkLimits = DeserializeNetworkLimits(serializer, testResult),
			};

			if (testResult.Version >= 250)
			{
				fxTestResult.FiberReference = DeserializeFiberReference(serializer, testResult);
			}

			if (testResult.Version >= 360)
			{
				// Version 360 or later also passes the 250 check above, so FiberReference is
				// already set before its timestamp is read.
				fxTestResult.FiberReference.Timestamp = serializer.GetDateTime();
			}
			

			// Attenuation
			serializer.GetUInt();            // CAT
			fxTestResult.OverallResult = (ResultType)serializer.GetInt();
			// Stored in tenths; a raw value of 1234 gives 123.4.
			fxTestResult.Length = serializer.GetInt() * 0.1; // m
			fxTestResult.Delay = serializer.GetInt() * 0.1; // ns
			// Needs FiberLimit.Configuration, which DeserializeFiberLimit read earlier in the
			// initializer.
			fxTestResult.LossResults = DeserializeFiberLoss(fxTestResult.FiberLimit.Configuration, serializer);
			// The count is discarded because the loop below always reads the fixed slot count.
			serializer.GetInt();             // No. Of Networks

			// With 3 network limits, slots 0 to 2 set their results and the remaining 97 ints are
			// read and dropped, keeping the position aligned.
			for (int i = 0; i < MAX_NETWORK_LIMITS; i++)
			{
				if (i < fxTestResult.NetworkLimits.Count())
				{
					fxTestResult.NetworkLimits[i].Result = (ResultType)serializer.GetInt();
				}
				else
				{
					serializer.GetInt();
				}
			}
			// Reads straight from the underlying reader to skip a fixed 4000-byte block that no
			// field uses.
			serializer.Reader.ReadBytes(4000); //Network limit result define sizoef(result) * 1000
			if (testResult.Version >= 240)
			{
				serializer.GetInt();                // No. Special Losses			
				fxTestResult.PoF = serializer.GetDouble();
			}

			// Resistance and wiremap data exist only from version 350 and follow the PoF value
			// read above.
			if (testResult.Version >= 350)
			{
				fxTestResult.Resistance = serializer.GetDouble();
				DeserializeWiremap(fxTestResult, serializer);
			}
			return fxTestResult;
		}

		/// <summary>
		/// Builds two wires labelled DC+ and DC-, lets the interpreter fill each wire's
		/// WireConnections from two raw values, then copies those connections into a new
		/// WiremapResult stored on the result.
		/// </summary>
		private void DeserializeWiremap(FxTestResult fxTestResult, IRawResultSerializer serializer)
		{
			var wiremapData = new WiremapData
			{
				WireDatas = new WireDatas()
			};

			wiremapData.WireDatas.Add(new WireData() { Label = "DC+" });
            wiremapData.WireDatas.Add(new WireData() { Label = "DC-" });
			// The array initializer reads the two unsigned values left to right, so they reach the
			// interpreter in stream order.
			_wiremapInterpreter.Interpret(wiremapData, new decimal[] { serializer.GetUInt(), serializer.GetUInt() });
			_wiremapResult = new WiremapResult();
			foreach (var item in wiremapData.WireDatas)
            {
				var wireResult = new WireResult() { ConnectingWires = new System.Collections.Generic.List<int>(), Label = item.Label };
				// Each connection is cast to int as it is copied into the wire result.
				wireResult.ConnectingWires = new System.Collections.Generic.List<int>(item.WireConnections.ConvertAll<int>(x => (int)x));
				_wiremapResult.WireResults.Add(wireResult);
            }
			fxTestResult.WiremapResult = _wiremapResult;
		}

		/// <summary>
		/// Reads the delay, four power blocks, two attenuation values and the jumper method, then
		/// pairs them into four results. The first block goes to LowerLambda Fiber1, the second to
		/// LowerLambda Fiber2, the third to HigherLambda Fiber1 and the fourth to HigherLambda
		/// Fiber2.
		/// </summary>
		private FiberReference DeserializeFiberReference(IRawResultSerializer serializer, TestResult testResult)
		{
			var fiberReference = new FiberReference()
			{
				Delay = serializer.GetInt(),
			};

			var rfp_11 = DeserializerReferencePower(serializer);
			var rfp_21 = DeserializerReferencePower(serializer);
			var rfp_12 = DeserializerReferencePower(serializer);
			var rfp_22 = DeserializerReferencePower(serializer);

			// The stream holds the Fiber2 value before the Fiber1 value; swapping these reads
			// would pair each fiber with the other's V0.
			var attenReference_Fiber2 = serializer.GetDouble();
			var attenReference_Fiber1 = serializer.GetDouble();
			

			fiberReference.JumperMethod = (FiberJumperMethod)serializer.GetInt();

			//Reference is direction independet. Power is saved. V0 is calculated during referenceing.
			fiberReference.ReferenceResults = new System.Collections.Generic.List<FiberReferenceResult>()
            {
				new FiberReferenceResult()
				{
					Wavelength = Wavelength.LowerLambda,
					FiberWire = FiberWire.Fiber1,
					Power = rfp_11,
					V0 = attenReference_Fiber1
				},
				new FiberReferenceResult()
				{
					Wavelength = Wavelength.LowerLambda,
					FiberWire = FiberWire.Fiber2,
					Power = rfp_21,
					V0 = attenReference_Fiber2
				},
				new FiberReferenceResult()
				{
					Wavelength = Wavelength.HigherLambda,
					FiberWire = FiberWire.Fiber1,
					Power = rfp_12,
					V0 = attenReference_Fiber1
				},
				new FiberReferenceResult()
				{
					Wavelength = Wavelength.HigherLambda,
					FiberWire = FiberWire.Fiber2,
					Power = rfp_22,
					V0 = attenReference_Fiber2
				}
			};

			return fiberReference;
		}

		/// <summary>
		/// Each block is an int, a double and a double; only the middle value is returned, and the
		/// other two are read just to advance the stream.
		/// </summary>
		private double DeserializerReferencePower(IRawResultSerializer serializer)
		{
			serializer.GetInt();                    // Ref. power result
			double refPower = serializer.GetDouble();
			serializer.GetDouble();                 // Ref. Fiber length
			return refPower;
		}

		/// <summary>
		/// Always reads eight loss entries, four per direction with one int between the groups. For
		/// any configuration other than DEBD the direction 2 entries are still read to keep the
		/// stream aligned, then dropped.
		/// </summary>
		private List<FiberLossResult> DeserializeFiberLoss(FiberConfiguration configuration, IRawResultSerializer serializer)
		{
			var lossResults = new List<FiberLossResult>()
				{
					DeserializeFiberLoss(serializer, FiberDirection.Direction1, Wavelength.LowerLambda, FiberWire.Fiber1),
					DeserializeFiberLoss(serializer, FiberDirection.Direction1, Wavelength.LowerLambda, FiberWire.Fiber2),
					DeserializeFiberLoss(serializer, FiberDirection.Direction1, Wavelength.HigherLambda, FiberWire.Fiber1),
					DeserializeFiberLoss(serializer, FiberDirection.Direction1, Wavelength.HigherLambda, FiberWire.Fiber2)
				};

			serializer.GetInt(); //always DIRECTION12

			lossResults.Add(DeserializeFiberLoss(serializer, FiberDirection.Direction2, Wavelength.LowerLambda, FiberWire.Fiber1));
			lossResults.Add(DeserializeFiberLoss(serializer, FiberDirection.Direction2, Wavelength.LowerLambda, FiberWire.Fiber2));
			lossResults.Add(DeserializeFiberLoss(serializer, FiberDirection.Direction2, Wavelength.HigherLambda, FiberWire.Fiber1));
			lossResults.Add(DeserializeFiberLoss(serializer, FiberDirection.Direction2, Wavelength.HigherLambda, FiberWire.Fiber2));

			if (configuration != FiberConfiguration.DEBD)
			{
				// Removes indexes 4 to 7, leaving only the four direction 1 entries.
				lossResults.RemoveRange(4, 4);
			}

			return lossResults;
		}

		/// <summary>
		/// The stream order is result, loss, then margin, and the initializer reads them in that
		/// order.
		/// </summary>
		private FiberLossResult DeserializeFiberLoss(IRawResultSerializer serializer, FiberDirection direction, Wavelength lambda, FiberWire fiber)
		{
			return new FiberLossResult()
			{
				FiberDirection = direction,
				Wavelength = lambda,
				FiberWire = fiber,
				Result = (ResultType)serializer.GetInt(),
				Loss = serializer.GetFloat(),
				Margin = serializer.GetFloat()
			};
		}

		private List<FiberNetworkLimit> DeserializeNetworkLimits(IRawResultSerializer serializer, TestResult testResult)
		{
			var networkLimits = new List<FiberNetworkLimit>();
			// If the count is zero or negative, the loop does not run and the list stays empty.
			int noLimits = serializer.GetInt();

			for (int i = 0; i < noLimits; i++)
			{
				var networkLimit = new FiberNetworkLimit()
				{
					Name = serializer.GetString(),
					Standard = serializer.GetString(),
					Speed = serializer.GetString(),
					PerformanceGrade = (FiberPerformanceGrade)serializer.GetInt(),
					LossLimit1 = serializer.GetShort() * 0.01,
					LossLimit2 = serializer.GetShort() * 0.01,
				};

				// Before version 230 the length limit is a short; from 230 it is an int. Both are
				// scaled by 0.01.
				if (testResult.Version >= 230)
				{
					networkLimit.LengthLimit = serializer.GetInt() * 0.01;
				}
				else
				{
					networkLimit.LengthLimit = serializer.GetShort() * 0.01;
				}

				networkLimits.Add(networkLimit);
			}

			return networkLimits;
		}

		private FiberLimit DeserializeFiberLimit(IRawResultSerializer serializer, TestResult testResult)
		{
			var fiberLimit = new FiberLimit();

			// From version 240, name, standard and grade come before the limit type, and end
			// connector fields follow the splice loss.
			if (testResult.Version >= 240)
			{
				fiberLimit.Name = serializer.GetString();
				fiberLimit.Standard = serializer.GetString();
				fiberLimit.PerformanceGrade = (FiberPerformanceGrade)serializer.GetInt();
			}

			fiberLimit.LimitType = (FiberLimitType)serializer.GetInt();
			fiberLimit.Configuration = (FiberConfiguration)serializer.GetInt();
			fiberLimit.TotalLoss1 = serializer.GetShort() * 0.01;
			fiberLimit.TotalLoss2 = serializer.GetShort() * 0.01;
			fiberLimit.LossPerKM1 = serializer.GetShort() * 0.01;
			fiberLimit.LossPerKM2 = serializer.GetShort() * 0.01;
			fiberLimit.NoConnectors = serializer.GetShort();
			fiberLimit.NoSplices = serializer.GetShort();
			fiberLimit.ConnectorLoss = serializer.GetShort() * 0.01;
			fiberLimit.SpliceLoss = serializer.GetShort() * 0.01;

			if (testResult.Version >= 240)
			{
				fiberLimit.NoEndConnectors = serializer.GetShort();
				fiberLimit.EndConnectorLoss = serializer.GetShort() * 0.01;
			}

			return fiberLimit;
		}

		private FiberConnector DeserializeFiberConnector(IRawResultSerializer serializer)
		{
			var connector = new FiberConnector()
			{
				Name = serializer.GetString(),
				Manufacturer = serializer.GetString(),
			};

			return connector;
		}

		private FiberCable DeserializeFiberCable(IRawResultSerializer serializer, TestResult testResult)
		{
			var cable = new FiberCable();

			cable.Name = serializer.GetString();
			cable.Manufacturer = serializer.GetString();
			cable.PerformanceGrade = (FiberPerformanceGrade)serializer.GetInt();

			cable.RefractiveIdx1 = serializer.GetDouble();
			cable.RefractiveIdx2 = serializer.GetDouble();

			// From version 290 two shorts follow the refractive indexes; they are read only to
			// move past them.
			if (testResult.Version >= 290)
			{
				serializer.GetShort();
				serializer.GetShort();
			}

			return cable;
		}
	}
}
