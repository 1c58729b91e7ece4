namespace Twilight.Module.Core.Models.Copper
{
    /// <summary>
    /// This enum represents the wiring code types for copper test results. 
    /// </summary>
    public enum WiringCodeType
    {
        /// <summary>
        /// Implicit values from 0: T568A is the default.
        /// </summary>
        T568A,
        T568B,
        Crossover,
        Crossover_1000BASE_T,
        Crossover_2Pairs,
        AS3089
    }
}
