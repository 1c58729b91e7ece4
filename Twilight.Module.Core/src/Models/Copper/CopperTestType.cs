namespace Twilight.Module.Core.Models.Copper
{
    /// <summary>
    /// This enum represents the test type for each copper test result. 
    /// </summary>
    public enum CopperTestType
    {
        /// <summary>
        /// SingleEnded is 0, so an unset value reads as single ended.
        /// </summary>
        SingleEnded,
        DualEnded,
        SingleEndedTerminated
    }
}
