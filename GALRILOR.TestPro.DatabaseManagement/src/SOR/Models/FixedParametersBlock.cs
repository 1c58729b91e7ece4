/*
 * Holds the acquisition-settings block of a SOR file and reads or writes its fields in one fixed
 * order. Most fields are fixed-width integers, plus a two-character unit field and a
 * zero-terminated trace type. Pulse widths, data spacings and point counts are three parallel
 * lists, all sized by one count and stored one whole list after another rather than interleaved.
 * GetSize adds up the same widths Save writes, so a change to field order or types in Load or Save
 * needs the matching change in the other two methods.
 */
using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Models
{
    public class FixedParametersBlock : ISORSerializer
    {
        public const string BLOCK_ID = "FxdParams";

        /// <summary>
        /// ID is read from the stream rather than set to BLOCK_ID, and nothing compares the two.
        /// </summary>
        public FixedParametersBlock(ISORDataReader serializer)
        {
            Load(serializer);
        }

        /// <summary>
        /// The lists and strings stay null here; GetSize and Save dereference UnitsOfDistance,
        /// TraceType and all three lists, so they must be assigned first.
        /// </summary>
        public FixedParametersBlock()
        {
            ID = BLOCK_ID;
        }

        public string ID { get; private set; }
        public uint Timestamp { get; set; }
        public string UnitsOfDistance { get; set; }
        public short ActualWavelength { get; set; }
        public int AcquisitionOffset { get; set; }
        public int AcquisitionOffsetDistance { get; set; }
        /// <summary>
        /// Set only by Load; Save writes the PulseWidthsUsed count instead.
        /// </summary>
        public short TotalNumberOfPulseWidthsUsed { get; private set; }
        public List<short> PulseWidthsUsed { get; set; }
        public List<int> DataSpacing { get; set; }
        public List<int> NumberOfDataPointsForEachPulseWidth { get; set; }
        public int GroupIndex { get; set; }
        public short BackscatterCoefficient { get; set; }
        public int NumberOfAverages { get; set; }
        public ushort AveragingTime { get; set; }
        public int AcquisitionRange { get; set; }
        public int AcquisitionRangeDistance { get; set; }
        public int FrontPanelOffset { get; set; }
        public ushort NoiseFloorLevel { get; set; }
        public short NoiseFloorScaleFactor { get; set; }
        public ushort PowerOffsetFirstPoint { get; set; }
        public ushort LossThreshold { get; set; }
        public ushort ReflectanceThreshold { get; set; }
        public ushort EndOfFiberThreshold { get; set; }
        public string TraceType { get; set; }
        public int WindowCoordinates1 { get; set; }
        public int WindowCoordinates2 { get; set; }
        public int WindowCoordinates3 { get; set; }
        public int WindowCoordinates4 { get; set; }

        /// <summary>
        /// For the values ExportToSOR fills in (one pulse width, units "mt", trace type "ST") the
        /// total is 10+4+2+2+8+2+10+4+2+4+2+12+12+3+16 = 93 bytes.
        /// </summary>
        public int GetSize()
        {
            int size = ID.Length + 1;
            size = size + 4; //timestamp
            // The units field is written as exactly two characters with no terminator, so it adds
            // no extra byte and its length must be 2 to match Save.
            size = size + UnitsOfDistance.Length;
            size = size + 2;//short
            size = size + 4;
            size = size + 4;

            size = size + 2; //total number of pulse widths used
            for (int i = 0; i < PulseWidthsUsed.Count; i++)
            {
                // Each pulse width adds a 2-byte width, a 4-byte spacing and a 4-byte point count
                // from the three parallel lists.
                size = size + 10;
            }
            // From GroupIndex onward the widths follow Save: 4, 2, 4, 2, then three 4-byte ints
            // and six 2-byte values.
            size = size + 4;

            size = size + 2; //short
            size = size + 4;

            size = size + 2; //short
            size = size + 4;
            size = size + 4;
            size = size + 4;
            size = size + 2;
            size = size + 2;
            size = size + 2;
            size = size + 2;
            size = size + 2;
            size = size + 2;
            // TraceType is written zero-terminated, unlike the units field, hence the extra byte.
            size = size + TraceType.Length + 1; //char
            size = size + 4;
            size = size + 4;
            size = size + 4;
            size = size + 4;
            return size;
        }

        public SORError Load(ISORDataReader reader)
        {
            ID = reader.GetString();
            Timestamp = reader.GetUInt();
            // Reads exactly two characters, with no terminator to look for.
            UnitsOfDistance = reader.GetString(2);
            ActualWavelength = reader.GetShort();
            AcquisitionOffset = reader.GetInt();
            AcquisitionOffsetDistance = reader.GetInt();

            TotalNumberOfPulseWidthsUsed = reader.GetShort();
            PulseWidthsUsed = new List<short>();
            for (int i = 0; i < TotalNumberOfPulseWidthsUsed; i++)
            {
                PulseWidthsUsed.Add(reader.GetShort());
            }

            // All pulse widths come first, then all spacings, then all point counts, each list
            // using the count read above; a count of zero leaves all three lists empty.
            DataSpacing = new List<int>();
            for (int i = 0; i < TotalNumberOfPulseWidthsUsed; i++)
            {
                DataSpacing.Add(reader.GetInt());
            }

            NumberOfDataPointsForEachPulseWidth = new List<int>();
            for (int i = 0; i < TotalNumberOfPulseWidthsUsed; i++)
            {
                NumberOfDataPointsForEachPulseWidth.Add(reader.GetInt());
            }

            GroupIndex = reader.GetInt();
            BackscatterCoefficient = reader.GetShort();
            NumberOfAverages = reader.GetInt();
            AveragingTime = reader.GetUShort();
            AcquisitionRange = reader.GetInt();
            AcquisitionRangeDistance = reader.GetInt();
            FrontPanelOffset = reader.GetInt();
            NoiseFloorLevel = reader.GetUShort();
            NoiseFloorScaleFactor = reader.GetShort();
            PowerOffsetFirstPoint = reader.GetUShort();
            LossThreshold = reader.GetUShort();
            ReflectanceThreshold = reader.GetUShort();
            EndOfFiberThreshold = reader.GetUShort();
            // Read up to and including its zero byte.
            TraceType = reader.GetString();
            WindowCoordinates1 = reader.GetInt();
            WindowCoordinates2 = reader.GetInt();
            WindowCoordinates3 = reader.GetInt();
            WindowCoordinates4 = reader.GetInt();
            return SORError.NoError;
        }

        public SORError Save(ISORDataWriter writer)
        {
            writer.SetString(ID);
            writer.SetUInt(Timestamp);
            writer.SetString(UnitsOfDistance, 2);
            writer.SetShort(ActualWavelength);
            writer.SetInt(AcquisitionOffset);
            writer.SetInt(AcquisitionOffsetDistance);
            // The count comes from PulseWidthsUsed alone, while the next two loops write each list
            // at its own length, so Load stays aligned only when DataSpacing and
            // NumberOfDataPointsForEachPulseWidth have the same length as PulseWidthsUsed.
            writer.SetShort((short)PulseWidthsUsed.Count);
            for (int i = 0; i < PulseWidthsUsed.Count; i++)
            {
                writer.SetShort(PulseWidthsUsed[i]);
            }

            for (int i = 0; i < DataSpacing.Count; i++)
            {
                writer.SetInt(DataSpacing[i]);
            }

            for (int i = 0; i < NumberOfDataPointsForEachPulseWidth.Count; i++)
            {
                writer.SetInt(NumberOfDataPointsForEachPulseWidth[i]);
            }

            writer.SetInt(GroupIndex);
            writer.SetShort(BackscatterCoefficient);
            writer.SetInt(NumberOfAverages);
            writer.SetUShort(AveragingTime);
            writer.SetInt(AcquisitionRange);
            writer.SetInt(AcquisitionRangeDistance);
            writer.SetInt(FrontPanelOffset);
            writer.SetUShort(NoiseFloorLevel);
            writer.SetShort(NoiseFloorScaleFactor);
            writer.SetUShort(PowerOffsetFirstPoint);
            writer.SetUShort(LossThreshold);
            writer.SetUShort(ReflectanceThreshold);
            writer.SetUShort(EndOfFiberThreshold);
            writer.SetString(TraceType);
            writer.SetInt(WindowCoordinates1);
            writer.SetInt(WindowCoordinates2);
            writer.SetInt(WindowCoordinates3);
            writer.SetInt(WindowCoordinates4);
            return SORError.NoError;
        }
    }
}
