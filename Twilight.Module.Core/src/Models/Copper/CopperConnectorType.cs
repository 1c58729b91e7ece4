namespace Twilight.Module.Core.Models.Copper
{
    /// <summary>
    /// This enum represents the connector types for copper test results. 
    /// </summary>
    public enum CopperConnectorType   
    {
        /// <summary>
        /// Shielded is 0, so an unset value reads as shielded.
        /// </summary>
        Shielded,
        Unshielded
    }
}
