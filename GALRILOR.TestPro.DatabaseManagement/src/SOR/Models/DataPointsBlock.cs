/*
 * Holds a trace's sample block and moves it to and from the SOR byte stream: a zero-terminated ID,
 * a point count, a scale-factor count, then each ScaleFactor record in order. GetSize must equal
 * the bytes Save writes, because SORTestResult stores it in the map and seeks by it when loading.
 */
using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Models
{
    public class DataPointsBlock : ISORSerializer
    {
        public const string BLOCK_ID = "DataPts";

        /// <summary>
        /// Load sets ID from the stream, so a block read this way keeps whatever ID the file held.
        /// </summary>
        public DataPointsBlock(ISORDataReader serializer)
        {
            Load(serializer);
        }

        /// <summary>
        /// ScaleFactors stays null here; assign it before calling GetSize or Save.
        /// </summary>
        public DataPointsBlock()
        {
            ID = BLOCK_ID;
        }

        public string ID { get; private set; }
        public int NumberOfDataPoints { get; set; }
        public short TotalNumberOfScaleFactorsUsed { get; private set; }
        public List<ScaleFactor> ScaleFactors { get; set; }

        public int GetSize()
        {
            // Zero-terminated ID, 4 bytes for NumberOfDataPoints and 2 for the count; with one
            // 1000-point ScaleFactor that is 7+1+4+2+2006 = 2020.
            int size = ID.Length + 1 + 4 + 2;
            for (int i = 0; i < ScaleFactors.Count; i++)
            {
                size = size + ScaleFactors[i].GetSize();
            }
            return size;
        }

        public SORError Load(ISORDataReader reader)
        {
            ID = reader.GetString();
            NumberOfDataPoints = reader.GetInt();
            TotalNumberOfScaleFactorsUsed = reader.GetShort();
            ScaleFactors = new List<ScaleFactor>();
            for (int i = 0; i < TotalNumberOfScaleFactorsUsed; i++)
            {
                var sf = new ScaleFactor(reader);
                ScaleFactors.Add(sf);
            }
            return SORError.NoError;
        }

        public SORError Save(ISORDataWriter writer)
        {
            writer.SetString(ID);
            writer.SetInt(NumberOfDataPoints);
            // The count written comes from the list, not from TotalNumberOfScaleFactorsUsed, which
            // only Load sets.
            writer.SetShort((short)ScaleFactors.Count);

            for (int i = 0; i < ScaleFactors.Count; i++)
            {
                ScaleFactors[i].Save(writer);
            }            
            return SORError.NoError;
        }
    }
}
