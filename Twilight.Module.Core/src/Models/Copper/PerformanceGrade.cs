namespace Twilight.Module.Core.Models.Copper
{
    /// <summary>
    /// This enum represents the performance grade for copper test results. 
    /// </summary>
    public enum PerformanceGrade  
    {
        /// <summary>
        /// CAT8, CAT8_1 and CAT8_2 are separate members. Inserting a member mid-list shifts every
        /// later value.
        /// </summary>
        CAT3,
        CAT5,
        CAT5E,
        CAT6,
        CAT6A,
        CAT7,
        CAT7A,
        CAT8,
        CAT8_1,
        CAT8_2,
        AUTOMOTIVE,
        RG,
        SP1,
        SPE
    }
}
