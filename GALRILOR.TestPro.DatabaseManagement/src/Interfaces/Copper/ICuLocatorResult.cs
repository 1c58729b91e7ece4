/*
 * One locator trace of the kind in LocatorType. Data is a jagged array of float arrays, with
 * StepSize and TotalLocatorPoints alongside it.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper
{
    public interface ICuLocatorResult
    {
        LocatorType LocatorType { get; set; }
        short NoPairs { get; set; }
        int TotalLocatorPoints { get; set; }
        float StepSize { get; set; }
        float[][] Data { get; set; }
    }
}
