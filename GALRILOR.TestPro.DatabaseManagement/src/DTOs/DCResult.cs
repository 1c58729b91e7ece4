/*
 * Holds the results for one DC measurement type, with arrays for results, data, limit and margin
 * and a pair count stored as a short.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    public class DCResult : ICuDCResult
    {
        public DCType DCType { get; set; }
        public ResultType[] Results { get; set; }
        public float[] Data { get; set; }
        public float[] Limit { get; set; }
        public float[] Margin { get; set; }
        public short NoPairs { get; set; }
    }
}
