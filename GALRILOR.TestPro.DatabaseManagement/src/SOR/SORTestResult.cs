/*
 * Holds one SOR file as a map block plus general, supplier, fixed-parameter and data-point blocks,
 * and loads or saves them through the little-endian reader and writer. Save rebuilds the map from
 * each block's ID and GetSize before writing, so the map's sizes and order match what follows it.
 * Load reads the map first, lets each listed block parse itself, and seeks by the listed sizes.
 * ExportToSOR fills a fresh instance from an ITestResult using one of its two traces, then saves
 * it.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.SOR.Models;
using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;
using GALRILOR.TestPro.SharedKernel;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GALRILOR.TestPro.DatabaseManagement.SOR
{
    public class SORTestResult
    {        
        /// <summary>
        /// Creates every block so Save can run once the properties are filled; the data-points
        /// block still needs its ScaleFactors list.
        /// </summary>
        public SORTestResult()
        {
            MapBlock = new MapBlock();
            GeneralParametersBlock = new GeneralParametersBlock();
            SupplierParametersBlock = new SupplierParametersBlock();
            FixedParametersBlock = new FixedParametersBlock();
            DataPointsBlock = new DataPointsBlock();
        }

        /// <summary>
        /// No defaults are created here, so any block missing from the file's map stays null after
        /// loading.
        /// </summary>
        public SORTestResult(string filename)
        {
            Load(filename);
        }

        //require
        public MapBlock MapBlock { get; set; }
        public GeneralParametersBlock GeneralParametersBlock { get; set; }
        public SupplierParametersBlock SupplierParametersBlock { get; set; }
        public FixedParametersBlock FixedParametersBlock { get; set; }
        public DataPointsBlock DataPointsBlock { get; set; }
        
        public SORError Save(string filename)
        {
            // File.Create replaces any existing file; disposing the writer at the end of the using
            // block also disposes the BinaryWriter and, with it, this stream.
            var fstream = File.Create(filename);
            using (ISORDataWriter writer = new SORLittleEndianWriter(new BinaryWriter(fstream)))
            {
                // Cleared first so repeated saves do not add duplicate entries; entries are added
                // in the order the blocks are written below, which is the order Load walks them.
                MapBlock.Blocks.Clear();
                MapBlock.Blocks.Add(new BlockInformation() { ID = GeneralParametersBlock.ID, Size = GeneralParametersBlock.GetSize() });
                MapBlock.Blocks.Add(new BlockInformation() { ID = SupplierParametersBlock.ID, Size = SupplierParametersBlock.GetSize() });
                MapBlock.Blocks.Add(new BlockInformation() { ID = FixedParametersBlock.ID, Size = FixedParametersBlock.GetSize() });
                MapBlock.Blocks.Add(new BlockInformation() { ID = DataPointsBlock.ID, Size = DataPointsBlock.GetSize() });


                MapBlock.Save(writer);
                GeneralParametersBlock.Save(writer);
                SupplierParametersBlock.Save(writer);
                FixedParametersBlock.Save(writer);
                DataPointsBlock.Save(writer);
            }

            return SORError.NoError;
        }

        /// <summary>
        /// Disposing the reader at the end of the using block closes the file, including on the
        /// early return.
        /// </summary>
        public SORError Load(string filename)
        {
            var fstream = File.OpenRead(filename);
            using (ISORDataReader reader = new SORLittleEndianReader(new BinaryReader(fstream)))
            {
                MapBlock = new MapBlock(reader);
                // On a wrong ID it returns at once, leaving the other blocks as they were.
                if (MapBlock.ID != "Map")
                    return SORError.IncorrectBlockID;


                // Starts at the map's BlockSize as the offset of the first listed block; each
                // block then begins at the map size plus the sizes of all entries before it.
                int itteration = MapBlock.BlockSize;
                foreach (var blockInfo in MapBlock.Blocks)
                {
                    // IDs not listed here, such as "KeyEvents", are not parsed, and the seek below
                    // skips their bytes.
                    switch (blockInfo.ID)
                    {
                        case "GenParams":
                            GeneralParametersBlock = new GeneralParametersBlock(reader);
                            break;
                        case "SupParams":
                            SupplierParametersBlock = new SupplierParametersBlock(reader);
                            break;
                        case "FxdParams":
                            FixedParametersBlock = new FixedParametersBlock(reader);
                            break;
                        case "DataPts":
                            DataPointsBlock = new DataPointsBlock(reader);
                            break;
                    }

                    // The position is set from the map sizes however many bytes the block actually
                    // read, so a wrong size misplaces every later block; with BlockSize 100 and a
                    // 50-byte GenParams the next block is read from offset 150.
                    itteration = itteration + blockInfo.Size;
                    reader.GetBaseStream().Position = itteration;
                }
            }

            return SORError.NoError;
        }

        /// <summary>
        /// isShortLambda selects ITraceData1, otherwise ITraceData2, for every trace-derived value
        /// below.
        /// </summary>
        public static SORError ExportToSOR(string filename, ITestResult testResult, bool isShortLambda)
        {
            var sorFile = new SORTestResult();
            // isAOM1425 is true only for the PROBE_OTDR_SM adapter and decides fibre type and
            // wavelengths.
            var isAOM1425 = testResult.ILocalAdapter.AdapterID == AdapterID.PROBE_OTDR_SM;
            
            # region SORTestResult

            # region GeneralParametersBlock
            sorFile.GeneralParametersBlock.LanguageCode = "EN";
            sorFile.GeneralParametersBlock.CableID = testResult.Label;
            sorFile.GeneralParametersBlock.FiberID = string.Empty;
            sorFile.GeneralParametersBlock.FiberType = isAOM1425 ? ((short)FiberType.SingleMode_G652) : ((short)FiberType.MultiMode_G651);
            // Example: isAOM1425 with isShortLambda gives 1310, without it 1550; otherwise 850 or
            // 1300.
            sorFile.GeneralParametersBlock.NominalWavelength = isAOM1425 ? 
                ((short)(isShortLambda ? 1310 : 1550)) : 
                ((short)(isShortLambda ? 850 : 1300));
            sorFile.GeneralParametersBlock.OriginatingLocation = string.Empty;
            sorFile.GeneralParametersBlock.TerminatingLocation = string.Empty;
            sorFile.GeneralParametersBlock.CableCode = string.Empty;
            sorFile.GeneralParametersBlock.CurrentDataFlag = "NC";
            sorFile.GeneralParametersBlock.UserOffset = 0;
            sorFile.GeneralParametersBlock.UserOffsetDistance = 0;
            sorFile.GeneralParametersBlock.Operator = testResult.Operator;
            sorFile.GeneralParametersBlock.Comment = string.Empty;
            # endregion

            # region SupplierParametersBlock
            sorFile.SupplierParametersBlock.SupplierName = "Example Instruments Ltd.";
            sorFile.SupplierParametersBlock.OTDRMainframeID = testResult.ILocalDevice.DeviceType;
            sorFile.SupplierParametersBlock.OTDRMainframeSN = testResult.ILocalDevice.SerialNo;
            sorFile.SupplierParametersBlock.OpticalModuleID = testResult.ILocalAdapter.AdapterID.ToString();
            sorFile.SupplierParametersBlock.OpticalModuleSN = testResult.ILocalAdapter.SerialNo.ToString();
            sorFile.SupplierParametersBlock.SoftwareRevision = testResult.ILocalDevice.SWVersion;
            sorFile.SupplierParametersBlock.Other = string.Empty;
            #endregion

            # region FixedParametersBlock

            // The test time from ToUnixTime is narrowed to uint for the four-byte field.
            sorFile.FixedParametersBlock.Timestamp = (uint)testResult.TestTime.ToUnixTime();
            sorFile.FixedParametersBlock.UnitsOfDistance = "mt";
            sorFile.FixedParametersBlock.ActualWavelength = sorFile.GeneralParametersBlock.NominalWavelength;
            sorFile.FixedParametersBlock.AcquisitionOffset = 0;
            sorFile.FixedParametersBlock.AcquisitionOffsetDistance = 0;
            // Exactly one pulse width is set, so the three parallel lists each hold one entry, as
            // FixedParametersBlock.Save needs.
            sorFile.FixedParametersBlock.PulseWidthsUsed = isShortLambda ? new List<short> { (short)testResult.IOTDRTestResult.ITraceData1.PulseWidth } : new List<short> { (short)testResult.IOTDRTestResult.ITraceData2.PulseWidth };
            // StepDistance is multiplied by 1000000, halved and truncated; a StepDistance of 2
            // gives 1000000.
            sorFile.FixedParametersBlock.DataSpacing = isShortLambda ? new List<int> { (int)(testResult.IOTDRTestResult.ITraceData1.StepDistance * 1000000 / 2) } : new List<int> { (int)(testResult.IOTDRTestResult.ITraceData2.StepDistance * 1000000 / 2) };
            sorFile.FixedParametersBlock.NumberOfDataPointsForEachPulseWidth = isShortLambda ? new List<int> { testResult.IOTDRTestResult.ITraceData1.Data.Length } : new List<int> { testResult.IOTDRTestResult.ITraceData2.Data.Length };
            // The refractive index times 100000, truncated: 1.5 gives 150000.
            sorFile.FixedParametersBlock.GroupIndex = (int)(isShortLambda ? testResult.IOTDRTestResult.ITraceData1.RefractiveIdx * 100000 : testResult.IOTDRTestResult.ITraceData2.RefractiveIdx * 100000);
            sorFile.FixedParametersBlock.BackscatterCoefficient = 800;
            // The trace's averaging value times 1024, so 4 gives 4096.
            sorFile.FixedParametersBlock.NumberOfAverages = (int)(isShortLambda ? testResult.IOTDRTestResult.ITraceData1.Averaging : testResult.IOTDRTestResult.ITraceData2.Averaging) * 1024; //conservative
            // NumberOfAverages times StepSize times point count, divided by 1e9 and truncated to
            // ushort: 4096 × 5 × 50000 gives 1.024, stored as 1.
            sorFile.FixedParametersBlock.AveragingTime = (ushort)((sorFile.FixedParametersBlock.NumberOfAverages * (isShortLambda ? testResult.IOTDRTestResult.ITraceData1.StepSize : testResult.IOTDRTestResult.ITraceData2.StepSize) * (isShortLambda ? testResult.IOTDRTestResult.ITraceData1.Data.Length : testResult.IOTDRTestResult.ITraceData2.Data.Length)) / 1000000000d);
            // StepSize times point count times 10, e.g. 2 × 1000 × 10 = 20000, passed through a
            // ushort cast before being stored.
            sorFile.FixedParametersBlock.AcquisitionRange = (ushort)((isShortLambda ? testResult.IOTDRTestResult.ITraceData1.StepSize : testResult.IOTDRTestResult.ITraceData2.StepSize) * (isShortLambda ? testResult.IOTDRTestResult.ITraceData1.Data.Length : testResult.IOTDRTestResult.ITraceData2.Data.Length) * 10);
            sorFile.FixedParametersBlock.AcquisitionRangeDistance = 0;
            sorFile.FixedParametersBlock.FrontPanelOffset = 0;
            sorFile.FixedParametersBlock.NoiseFloorLevel = 65535; //unknown
            sorFile.FixedParametersBlock.NoiseFloorScaleFactor = 1000;
            sorFile.FixedParametersBlock.PowerOffsetFirstPoint = 0;
            sorFile.FixedParametersBlock.LossThreshold = 200;
            sorFile.FixedParametersBlock.ReflectanceThreshold = 55000;
            sorFile.FixedParametersBlock.EndOfFiberThreshold = 3000;
            sorFile.FixedParametersBlock.TraceType = "ST";
            sorFile.FixedParametersBlock.WindowCoordinates1 = 0;
            sorFile.FixedParametersBlock.WindowCoordinates2 = 0;
            sorFile.FixedParametersBlock.WindowCoordinates3 = 0;
            sorFile.FixedParametersBlock.WindowCoordinates4 = 0;

            #endregion # FixedParametersBlock

            #region DataPointsBlock

            // The same array supplies the point counts used in the fixed-parameters block above.
            var selectedDataSet = isShortLambda ? testResult.IOTDRTestResult.ITraceData1.Data : testResult.IOTDRTestResult.ITraceData2.Data;
            sorFile.DataPointsBlock.NumberOfDataPoints = isShortLambda ? testResult.IOTDRTestResult.ITraceData1.Data.Length : testResult.IOTDRTestResult.ITraceData2.Data.Length;

            var sf = new ScaleFactor
            {
                ScaleFactorNumber = 1000,
                TotalDataPointsUsingScaleFactor = selectedDataSet.Length
            };

            // The minimum becomes the reference level; Min throws on an empty array, so the trace
            // needs at least one sample.
            var min = selectedDataSet.Min();

            for (int i = 0; i < selectedDataSet.Length; i++)
            {
                // Each sample's offset from the minimum is multiplied by -1000 (the
                // ScaleFactorNumber) and reduced by 1 before the ushort cast; a sample equal to
                // the minimum gives -1 before the cast.
                sf.Data.Add((ushort)(((selectedDataSet[i] - min) * -sf.ScaleFactorNumber) - 1));
            }

            sorFile.DataPointsBlock.ScaleFactors = new List<ScaleFactor> { sf };

            #endregion #DataPointsBlock

            #endregion #SORTestResult

            // Returns whatever Save returns; file errors surface as exceptions, not as SORError
            // values.
            return sorFile.Save(filename);
        }
    }
}
