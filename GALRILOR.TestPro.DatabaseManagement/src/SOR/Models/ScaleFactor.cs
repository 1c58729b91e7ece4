/*
 * One run of trace samples sharing a scale factor, stored as a 4-byte point count, a 2-byte factor
 * and two bytes per sample.
 */
using System.Collections.Generic;
using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Models
{
    public class ScaleFactor : ISORSerializer
    {
        public ScaleFactor(ISORDataReader reader)
        {
            Load(reader);
        }

        public ScaleFactor()
        {
            Data = new List<ushort>();
        }

        public int TotalDataPointsUsingScaleFactor { get; set; }
        public short ScaleFactorNumber { get; set; }
        public List<ushort> Data { get; set; }                

        public int GetSize()
        {
            // 4 for the count, 2 for the factor, 2 per sample: 1000 samples give 2006 bytes.
            return 6 + (2 * Data.Count);
        }

        public SORError Load(ISORDataReader reader)
        {
            Data = new List<ushort>();
            TotalDataPointsUsingScaleFactor = reader.GetInt();
            ScaleFactorNumber = reader.GetShort();

            // The stored count decides how many samples are read; zero or less reads none.
            for (int i = 0; i < TotalDataPointsUsingScaleFactor; i++)
            {
                Data.Add(reader.GetUShort());
            }
            return SORError.NoError;
        }

        public SORError Save(ISORDataWriter writer)
        {
            // The count written is the property, not Data.Count, so the two must agree for a later
            // Load to read the right number of samples.
            writer.SetInt(TotalDataPointsUsingScaleFactor);
            writer.SetShort(ScaleFactorNumber);
            for (int i = 0; i < Data.Count; i++)
            {
                writer.SetUShort(Data[i]);
            }
            return SORError.NoError;
        }

    }
}
