/*
 * One DC measurement of the kind in DCType, with result, data, limit and margin arrays.
 * ICuTestResult keeps a list of these.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper
{
    public interface ICuDCResult
    {
        DCType DCType { get; set; }
        ResultType[] Results { get; set; }
        short NoPairs { get; set; }
        float[] Data { get; set; }
        float[] Limit { get; set; }
        float[] Margin { get; set; }
    }
}
