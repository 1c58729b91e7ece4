/*
 * Holds one RF measurement of a copper test as a SQLite row: scalar results plus byte-array
 * columns. Unstored list properties convert those arrays through int and float serializers or
 * HBCompression. LocalData and RemoteData decode compressed traces block by block, then overwrite
 * selected points with the limit plus or minus a margin. The Get methods turn the decoded lists
 * into chart points keyed by trace or entry index. They read sweep frequencies and the locator
 * step size from the linked CuTestResult, so that relation must be loaded before they run.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Twilight.Infrastructure.Serializers;

namespace Twilight.Module.Core.Models.Copper
{
    public class RFResult
    {
        /// <summary>
        /// Margin entries at or above this value are skipped when traces are rebuilt and when
        /// worst-margin data is built.
        /// </summary>
        private const int MAX_MARGIN_VALUE = 99999;
        /// <summary>
        /// Per-instance serializers shared by every list property that maps to a blobbed column.
        /// </summary>
        private IntSerializer _intSerializer = new IntSerializer();
        private FloatSerializer _floatSerializer = new FloatSerializer();

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(CuTestResult))]
        public int CuTestResultId { get; set; }

        public ResultType Result { get; set; }

        public RFType RFType { get; set; }

        public double WorstMargin { get; set; }
        
        public int LimitTotalPts { get; set; }

        public int TotalSweepPts { get; set; }

        /// <summary>
        /// Each read deserializes the blob afresh, so changing the returned list stores nothing;
        /// assign a whole list to update the column.
        /// </summary>
        [Ignore]
        public List<float> LocalMarginDetail
        {
            get
            {
                return this._floatSerializer.Deserialize(LocalMarginDetailBlobbed);
            }
            set
            {
                this.LocalMarginDetailBlobbed = this._floatSerializer.Serialize(value);
            }
        }

        public byte[] LocalMarginDetailBlobbed { get; set; }

        [Ignore]
        public List<float> RemoteMarginDetail
        {
            get
            {
                return this._floatSerializer.Deserialize(RemoteMarginDetailBlobbed);
            }
            set
            {
                this.RemoteMarginDetailBlobbed = this._floatSerializer.Serialize(value);
            }
        }

        public byte[] RemoteMarginDetailBlobbed { get; set; }

        /// <summary>
        /// Sweep-point indices parallel to LocalMarginDetail: entry i gives the point, within trace
        /// i, that margin i applies to.
        /// </summary>
        [Ignore]
        public List<int> LocalMarginFreq
        {
            get
            {
                return this._intSerializer.Deserialize(LocalMarginFreqBlobbed);
            }
            set
            {
                this.LocalMarginFreqBlobbed = this._intSerializer.Serialize(value);
            }
        }

        public byte[] LocalMarginFreqBlobbed { get; set; }

        [Ignore]
        public List<int> RemoteMarginFreq
        {
            get
            {
                return this._intSerializer.Deserialize(RemoteMarginFreqBlobbed);
            }
            set
            {
                this.RemoteMarginFreqBlobbed = this._intSerializer.Serialize(value);
            }
        }

        public byte[] RemoteMarginFreqBlobbed { get; set; }

        /// <summary>
        /// Values paired by index with LocalValueFreq, whose entries index the sweep and limit
        /// lists in GetWorstValueData.
        /// </summary>
        [Ignore]
        public List<float> LocalValueDetail
        {
            get
            {
                return this._floatSerializer.Deserialize(LocalValueDetailBlobbed);
            }
            set
            {
                this.LocalValueDetailBlobbed = this._floatSerializer.Serialize(value);
            }
        }

        public byte[] LocalValueDetailBlobbed { get; set; }

        [Ignore]
        public List<float> RemoteValueDetail
        {
            get
            {
                return this._floatSerializer.Deserialize(RemoteValueDetailBlobbed);
            }
            set
            {
                this.RemoteValueDetailBlobbed = this._floatSerializer.Serialize(value);
            }
        }

        public byte[] RemoteValueDetailBlobbed { get; set; }

        [Ignore]
        public List<int> LocalValueFreq
        {
            get
            {
                return this._intSerializer.Deserialize(LocalValueFreqBlobbed);
            }
            set
            {
                this.LocalValueFreqBlobbed = this._intSerializer.Serialize(value);
            }
        }

        public byte[] LocalValueFreqBlobbed { get; set; }

        [Ignore]
        public List<int> RemoteValueFreq
        {
            get
            {
                return this._intSerializer.Deserialize(RemoteValueFreqBlobbed);
            }
            set
            {
                this.RemoteValueFreqBlobbed = this._intSerializer.Serialize(value);
            }
        }

        public byte[] RemoteValueFreqBlobbed { get; set; }

        /// <summary>
        /// Decodes LocalDataCompressed in blocks of GetCompressionSize(TotalSweepPts) bytes, each
        /// yielding TotalSweepPts floats, so trace i starts at i * TotalSweepPts. The integer
        /// division drops any trailing partial block.
        /// </summary>
        [Ignore]
        public List<float> LocalData
        {
            get
            {
                HBCompression hbc = new HBCompression();

                List<float> data = new List<float>();
                int sizeWhole = hbc.GetCompressionSize(TotalSweepPts);

                // For example, if a block is 200 bytes and the blob holds 650, three traces are
                // decoded and the last 50 bytes are ignored.
                int wholeDataLen = LocalDataCompressed.Count / sizeWhole;
                for (int i = 0; i < wholeDataLen; i++)
                {
                    List<byte> temp = new List<byte>(LocalDataCompressed).GetRange(i * sizeWhole, sizeWhole);
                    data.AddRange(hbc.Decode(temp.ToArray(), TotalSweepPts));
                }


                // With no limit data, the decoded traces are returned unchanged.
                List<float> limit = this.LimitData;
                if (limit.Count > 0)
                {
                    // Margin entry idx overwrites point pointIdx of trace idx. With TotalSweepPts
                    // 100, idx 2 and pointIdx 7, it writes data[207]; limit 20 and margin 3 give
                    // 17 for RL_forward and 23 otherwise.
                    Parallel.For(0, this.LocalMarginFreq.Count, (int idx) =>
                    {
                        // Each access to LocalMarginFreq or LocalMarginDetail here deserializes
                        // its blob again.
                        int pointIdx = this.LocalMarginFreq[idx];

                        // Points past the end of the limit list keep their decoded value.
                        if (pointIdx >= limit.Count)
                            return;

                        if (this.LocalMarginDetail[idx] < MAX_MARGIN_VALUE && limit.Count > pointIdx)
                        {
                            data[pointIdx + idx * this.TotalSweepPts] = this.RFType == RFType.RL_forward ? limit[pointIdx] - this.LocalMarginDetail[idx] : this.LocalMarginDetail[idx] + limit[pointIdx];
                        }
                    });
                }

                return data;
            }
        }

        /// <summary>
        /// Returns a copy of LocalDataBlobbed, so that column must be set before reading; the
        /// setter stores an array copy of the list.
        /// </summary>
        [Ignore]
        public List<byte> LocalDataCompressed
        {
            get
            {
                return new List<byte>(this.LocalDataBlobbed);
            }
            set
            {
                this.LocalDataBlobbed = value.ToArray();
            }
        }

        public byte[] LocalDataBlobbed { get; set; }

        /// <summary>
        /// Same decode and margin overlay as LocalData, using the remote blobs and remote margin
        /// lists.
        /// </summary>
        [Ignore]
        public List<float> RemoteData
        {
            get
            {
                HBCompression hbc = new HBCompression();

                List<float> data = new List<float>();
                int sizeWhole = hbc.GetCompressionSize(TotalSweepPts);
                int wholeDataLen = RemoteDataCompressed.Count / sizeWhole;
                for (int i = 0; i < wholeDataLen; i++)
                {
                    List<byte> temp = new List<byte>(RemoteDataCompressed).GetRange(i * sizeWhole, sizeWhole);
                    data.AddRange(hbc.Decode(temp.ToArray(), TotalSweepPts));
                }


                List<float> limit = this.LimitData;
                if (limit.Count > 0)
                {
                    Parallel.For(0, this.RemoteMarginFreq.Count, (int idx) =>
                    {
                        int pointIdx = this.RemoteMarginFreq[idx];
                        if (pointIdx >= limit.Count)
                            return;

                        // LimitData is decoded again on each access inside this loop.
                        if (this.RemoteMarginDetail[idx] < MAX_MARGIN_VALUE && this.LimitData.Count > pointIdx)
                        {
                            data[pointIdx + idx * this.TotalSweepPts] = this.RFType == RFType.RL_forward ?
                                this.LimitData[pointIdx] - this.RemoteMarginDetail[idx] :
                                this.RemoteMarginDetail[idx] + this.LimitData[pointIdx];
                        }
                    });
                }

                return data;
            }
        }

        [Ignore]
        public List<byte> RemoteDataCompressed
        {
            get
            {
                return new List<byte>(this.RemoteDataBlobbed);
            }
            set
            {
                this.RemoteDataBlobbed = value.ToArray();
            }
        }

        public byte[] RemoteDataBlobbed { get; set; }

        /// <summary>
        /// Decodes LimitDataBlobbed as one block of LimitTotalPts values. When LimitTotalPts is
        /// zero or less, it returns an empty list, which turns off the margin overlays and makes
        /// the worst-data limits read as 0.
        /// </summary>
        [Ignore]
        public List<float> LimitData
        {
            get
            {
                HBCompression hbc = new HBCompression();
                List<float> data = new List<float>();
                int sizeWhole = hbc.GetCompressionSize(LimitTotalPts);

                if (LimitTotalPts > 0)
                {
                    data.AddRange(hbc.Decode(LimitDataBlobbed, LimitTotalPts));
                }


                return data;
            }
        }
        [Ignore]
        public List<byte>LimitDataCompressed
        {
            get
            {
                return new List<byte>(this.LimitDataBlobbed);
            }
            set
            {
                this.LimitDataBlobbed = value.ToArray();
            }
        }

        public byte[] LimitDataBlobbed { get; set; }

        /// <summary>
        /// Must be loaded before the Get methods run, since they read SweepFreq or LocatorStepSize
        /// from it.
        /// </summary>
        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public CuTestResult CuTestResult { get; set; }

        /// <summary>
        /// Builds maxData series, series n taking the n-th TotalSweepPts block of the chosen trace.
        /// The key is n boxed and then unboxed to T, so T must be int or an int-based enum, or the
        /// cast throws.
        /// </summary>
        public Dictionary<T, List<PointXY>> GetPairsData<T>(bool isRemote, int maxData)
            where T : struct
        {
            // A concurrent dictionary because Parallel.For iterations add series from several
            // threads; it is copied to a plain Dictionary on return.
            ConcurrentDictionary<T, List<PointXY>> result = new ConcurrentDictionary<T, List<PointXY>>();
            List<float> data = isRemote ? this.RemoteData : this.LocalData;
            List<int> sweepFreq = CuTestResult.SweepFreq;

            // Sweep types plot against frequency times 0.001, so 250000 becomes 250. The three
            // locator types plot against LocatorStepSize times the point index, so step 0.5 at
            // point 4 gives 2.
            if (this.RFType != RFType.RLLocator &&
                this.RFType != RFType.NEXTLocator &&
                this.RFType != RFType.ShieldLocator)
            {
                Parallel.For(0, maxData, (int noData) =>
                {
                    List<PointXY> temp = new List<PointXY>();
                    for (int j = 0; j < this.TotalSweepPts; j++)
                    {
                        temp.Add(new PointXY(sweepFreq[j] * 0.001, data[j + (this.TotalSweepPts * noData)]));
                    }

                    while (!result.TryAdd((T)(object)noData, temp)) ;
                });
            }
            else
            {
                Parallel.For(0, maxData, (int noData) =>
                {
                    List<PointXY> temp = new List<PointXY>();
                    for (int j = 0; j < this.TotalSweepPts; j++)
                    {
                        temp.Add(new PointXY(this.CuTestResult.LocatorStepSize * j, data[j + (this.TotalSweepPts * noData)]));
                    }

                    while (!result.TryAdd((T)(object)noData, temp)) ;
                });
            }

            return new Dictionary<T, List<PointXY>>(result);
        }

        /// <summary>
        /// Builds one entry per margin value below MAX_MARGIN_VALUE, keyed by its position, so
        /// skipped entries leave gaps in the keys. Each tuple holds frequency times 0.001, then the
        /// limit minus the margin for RL_forward or plus it otherwise, then the limit (0 when the
        /// point has none), then the margin itself. Limit 20 and margin 3 give (f, 17, 20, 3) for
        /// RL_forward.
        /// </summary>
        public Dictionary<T, Tuple<double, double, double, double>> GetWorstMarginData<T>(bool isRemote, int maxData)
            where T : struct
        {
            Dictionary<T, Tuple<double, double, double, double>> result = new Dictionary<T, Tuple<double, double, double, double>>();

            List<float> data = isRemote ? this.RemoteMarginDetail : this.LocalMarginDetail;
            List<int> marginFreq = isRemote ? this.RemoteMarginFreq : this.LocalMarginFreq;
            List<int> sweepFreq = CuTestResult.SweepFreq;
            List<float> limit = this.LimitData;

            if (marginFreq.Count > 0)
            {
                // Loops over the margin values, so the frequency list must be at least as long.
                for (int i = 0; i < data.Count; i++)
                {
                    int idx = marginFreq[i];
                    if(data[i] < MAX_MARGIN_VALUE)
                        result.Add((T)(object)i, new Tuple<double, double, double, double>(sweepFreq[idx] * 0.001, this.RFType == RFType.RL_forward ? (idx < limit.Count ? limit[idx] : 0 ) - data[i] : data[i] + (idx < limit.Count ? limit[idx] : 0), (idx < limit.Count ? limit[idx] : 0), data[i]));
                }
            }

            return result;
        }

        /// <summary>
        /// Builds maxData entries without the MAX_MARGIN_VALUE filter, so the value and frequency
        /// lists must hold at least maxData items. Each tuple puts the reading before the limit and
        /// the derived value last: limit 20 and value 3 give (f, 3, 20, 17) for RL_forward and (f,
        /// 3, 20, 23) otherwise.
        /// </summary>
        public Dictionary<T, Tuple<double, double, double, double>> GetWorstValueData<T>(bool isRemote, int maxData)
            where T : struct
        {
            Dictionary<T, Tuple<double, double, double, double>> result = new Dictionary<T, Tuple<double, double, double, double>>();

            List<float> data = isRemote ? this.RemoteValueDetail : this.LocalValueDetail;
            List<int> sweepFreq = this.CuTestResult.SweepFreq;
            List<int> valueFreq = isRemote ? this.RemoteValueFreq : this.LocalValueFreq;
            List<float> limit = this.LimitData;

            // An empty frequency list yields an empty result whatever maxData is.
            if (valueFreq.Count > 0)
            {
                for (int i = 0; i < maxData; i++)
                {
                    int idx = valueFreq[i];
                    result.Add((T)(object)i, new Tuple<double, double, double, double>(sweepFreq[idx] * 0.001, data[i], (idx < limit.Count ? limit[idx] : 0), this.RFType == RFType.RL_forward ? (idx < limit.Count ? limit[idx] : 0) - data[i] : data[i] + (idx < limit.Count ? limit[idx] : 0)));
                }
            }

            return result;
        }

        /// <summary>
        /// Pairs each limit value with its sweep frequency times 0.001, keeping only the first
        /// TotalSweepPts; 300 limit points over a 200-point sweep give 200 points.
        /// </summary>
        public List<PointXY> GetLimitData()
        {
            List<PointXY> result = new List<PointXY>();
            List<float> data = this.LimitData;

            for (int i = 0; i < data.Count; i++)
            {
                List<int> sweepFreq = CuTestResult.SweepFreq;

                if (i < TotalSweepPts)
                {
                    result.Add(new PointXY(sweepFreq[i] * 0.001, data[i]));
                }
            }

            return result;
        }
    }
}
